/*
 * Runs a three-layer matching game. Animal roots slide in, each shows its assigned choice, the
 * animals swap places by tween, and the player then picks, for each animal from left to right, the
 * choice animalsFavorites gave it. Start leads through ShowTitle and NextGame to StartGame1, 2 or
 * 3, which chain timed steps through DelayDo until AfterGameInit opens input. Update moves the
 * highlight with the arrow keys and sends Enter to OnChoiceGameN, whose OnAnswerCorrect or
 * OnAnswerError path returns to NextGame. gameLayer, the progress indexes, toShowList and
 * animalsFavorites are shared state that each layer start must build first.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using System;
using DG.Tweening;
using Solraro;

using Spine;

using Spine.Unity;
using UnityEngine.SceneManagement;

namespace ETHotfix
{
    /// <summary>
    /// The class is not partial, so the members it uses without declaring come from GameBasePanel:
    /// timerCount, currectCount, errorCount, isTips, GetPause and GameOverSendScore. No public
    /// GameObject field is assigned in this class, so each must be set from outside, for example in
    /// the Unity inspector. Most are dereferenced through GetComponent&lt;SkeletonGraphic&gt;()
    /// without a null check, so those objects need that component.
    /// </summary>
    public class GamePrimaryT8L4 : GameBasePanel
    {

        /// <summary>
        /// ShowTitle shows this for four seconds and then hides it when it activates gameContent.
        /// </summary>
        public GameObject title;
        /// <summary>
        /// Parent of the play area. Awake parks it at local x -2000 and each StartGame call returns
        /// it to the origin, so a layer only appears once its setup has begun.
        /// </summary>
        public GameObject gameContent;

        /// <summary>
        /// In HightLightTarget, cursor1 to cursor4 pair with toShowList[0] to toShowList[3].
        /// InitRandomList orders toShowList by x, so cursor1 marks the leftmost choice slot and
        /// cursor4 the rightmost.
        /// </summary>
        public GameObject cursor1;
        public GameObject cursor2;
        public GameObject cursor3;
        public GameObject cursor4;

        /// <summary>
        /// Feedback skeleton. OnAnswerCorrect plays its O animation after the last animal of a
        /// layer is answered, and OnAnswerError plays X after a wrong pick. In both cases the
        /// object deactivates itself when the animation completes.
        /// </summary>
        public GameObject ox_spine;

        /// <summary>
        /// The xiongguo group and the four groups below share one layout. The Root slides, swaps,
        /// and is the key in animalsFavorites and animalsSortByPosition. The unsuffixed object
        /// plays daiji, huidazhengque and huidacuowu. kuang and wenhao enter while that animal is
        /// asked. Each other child stands for one choice kind and shows in the kuang as a hint or
        /// as the revealed answer. xiongguo appears in all three layers.
        /// </summary>
        public GameObject xiongguoRoot;
        public GameObject xiongguo;
        public GameObject xiongguoKuang;
        public GameObject xiongguowenhao;
        public GameObject xiongguorouchuan;
        public GameObject xiongguoshenghao;
        public GameObject xiongguotudou;
        public GameObject xiongguoxia;
        public GameObject xiongguoxiangchang;
        public GameObject xiongguoxianggu;
        public GameObject xiongguoyu;
        public GameObject xiongguoyumi;

        /// <summary>
        /// The hutao group, used in layers 2 and 3, with the same layout as the xiongguo group.
        /// </summary>
        public GameObject hutaoRoot;
        public GameObject hutao;
        public GameObject hutaokuang;
        public GameObject hutaowenhao;
        public GameObject hutaorouchuan;
        public GameObject hutaoshenghao;
        public GameObject hutaotudou;
        public GameObject hutaoxia;
        public GameObject hutaoxiangchang;
        public GameObject hutaoxianggu;
        public GameObject hutaoyu;
        public GameObject hutaoyumi;

        /// <summary>
        /// The shushu group, used only by StartGame2 and OnChoiceGame2.
        /// </summary>
        public GameObject shushuRoot;
        public GameObject shushu;
        public GameObject shushukuang;
        public GameObject shushuwenhao;
        public GameObject shushurouchuan;
        public GameObject shushushenghao;
        public GameObject shushutudou;
        public GameObject shushuxia;
        public GameObject shushuxiangchang;
        public GameObject shushuxianggu;
        public GameObject shushuyu;
        public GameObject shushuyumi;

        /// <summary>
        /// The tumeimei group, used in layers 1 and 3.
        /// </summary>
        public GameObject tumeimeiRoot;
        public GameObject tumeimei;
        public GameObject tumeimeikuang;
        public GameObject tumeimeiwenhao;
        public GameObject tumeimeirouchuan;
        public GameObject tumeimeishenghao;
        public GameObject tumeimeitudou;
        public GameObject tumeimeixia;
        public GameObject tumeimeixiangchang;
        public GameObject tumeimeixianggu;
        public GameObject tumeimeiyu;
        public GameObject tumeimeiyumi;

        /// <summary>
        /// The yali group, used in layers 1 and 3. Layer 1 treats it as the fall-through animal in
        /// QuestionKuangGame1 and DoTipContent.
        /// </summary>
        public GameObject yaliRoot;
        public GameObject yali;
        public GameObject yalikuang;
        public GameObject yaliwenhao;
        public GameObject yalirouchuan;
        public GameObject yalishenghao;
        public GameObject yalitudou;
        public GameObject yalixia;
        public GameObject yalixiangchang;
        public GameObject yalixianggu;
        public GameObject yaliyu;
        public GameObject yaliyumi;

        /// <summary>
        /// Platform under the choices. Each layer start snaps it to y -520 and slides it up to y
        /// -227. The layer exit in OnAnswerCorrect slides it back to -520 and then hides the
        /// choices.
        /// </summary>
        public GameObject pan;
        /// <summary>
        /// Stage 1 choices, registered as navigation layer 1. StartGame1 passes them to
        /// RandomFavorite and InitRandomList. Only three animals take part, so the one choice
        /// RandomFavorite leaves unassigned can only ever be a wrong pick.
        /// </summary>
        public GameObject choiceYuStage1;
        public GameObject choiceXiaStage1;
        public GameObject choiceYumiStage1;
        public GameObject choiceXiangchangStage1;

        /// <summary>
        /// Stage 2 choices, registered as navigation layer 2. StartGame2 uses them with three
        /// animals, so again one of the four is assigned to no animal.
        /// </summary>
        public GameObject choiceXiangchangStage2;
        public GameObject choiceRouchuanStage2;
        public GameObject choiceTudouStage2;
        public GameObject choiceYuStage2;


        /// <summary>
        /// Stage 3 choices, registered as navigation layer 3. StartGame3 has four animals, so each
        /// of these four is exactly one animal's correct answer.
        /// </summary>
        public GameObject choiceXiangguStage3;
        public GameObject choiceShenghaoStage3;
        public GameObject choiceXiangchangStage3;
        public GameObject choiceRouchuanStage3;


        /// <summary>
        /// Seconds the idle counter in Update must reach before DoTipContent shows the hint once.
        /// </summary>
        private float tipMaxTime = 15f;



        /// <summary>
        /// The layer being played, 1 to 3. Outside PK mode NextGame increments it, and reaching 4
        /// ends the game. PK mode sets it once from pkRound. It selects the checker in Update and
        /// the branches in OnAnswerCorrect and DoTipContent.
        /// </summary>
        private int gameLayer;

        private Dictionary<GameObject, GameObject> remapCursor;



        //结果记录
        private bool PKResult, ReAnswer;

        /// <summary>
        /// tip means the idle counter is running. doTip marks that the hint for this run has fired,
        /// which stops further counting until ReTip or PauseTip clears it.
        /// </summary>
        private bool tip, doTip;
        /// <summary>
        /// Seconds that Update adds while tip is set and doTip is not. It is compared against
        /// tipMaxTime and reset to zero by NextGame, ReTip and PauseTip.
        /// </summary>
        private float tipCurrentTime;

        /// <summary>
        /// In PK mode the first NextGame sets this and starts a layer. The next NextGame, reached
        /// after the answer sequence, finds it set and reports PKResult instead of starting
        /// anything.
        /// </summary>
        private bool playedPK;

        //随机排序的4个可选物体
        private List<GameObject> toShowList;

        //正确答案
        private GameObject currentChoiceTarget;

        //当前光标
        private GameObject currentCursor;

        //每一层动物的食物偏好
        private Dictionary<GameObject, GameObject> animalsFavorites;

        //按照Position.x排序的动物
        private List<GameObject> animalsSortByPosition;

        /// <summary>
        /// The list NextRandomStep is shuffling. Each step sorts it in place by x, and at the end
        /// this same list object becomes animalsSortByPosition.
        /// </summary>
        private List<GameObject> animalsToRandomPositionSet;

        /*
         排序规则，按照位置大小排序，左一右二右三右四。。。
         */
        private bool sortByX = true;
        //位置交换所需要的时间
        private float tweenTime = 1f;
        //位置交换需要的次数
        private int randomCount;
        /// <summary>
        /// Swaps started so far in the current shuffle. NextRandomStep ends the chain when this
        /// reaches randomCount.
        /// </summary>
        private int currentRandomCount;

        //位置调度间隔
        private float delayTime = 0f;
        //位置调度完成回调函数
        private Action tweenCallBack;


        /// <summary>
        /// Index into animalsSortByPosition of the animal currently asked in layer 3. It runs from
        /// 0 to 3 across four animals, and only OnAnswerCorrect advances it.
        /// </summary>
        private int progress3;
        /// <summary>
        /// Same role for layer 2, running from 0 to 2 across three animals.
        /// </summary>
        private int progress2;
        /// <summary>
        /// Same role for layer 1, running from 0 to 2. animalsSortByPosition is ordered by x, so
        /// the animals are asked from left to right.
        /// </summary>
        private int progress1;


        /// <summary>
        /// NextGame sets this, and nothing in this class clears it. While it is set, Update adds
        /// each unpaused frame's time to the inherited timerCount.
        /// </summary>
        private bool isGameStart;
        /// <summary>
        /// Gates the arrow and Enter handling in Update. Enter clears it so each question takes one
        /// answer; AfterGameInit and RestartGame set it again.
        /// </summary>
        private bool canChoice;

        /// <summary>
        /// Layer index read from PkQuestionMgr in IsPKMode. NextGame maps 1 and 2 to those layers
        /// and any other value to layer 3.
        /// </summary>
        private int pkRound;

        /// <summary>
        /// Cached from IsPKMode during Start and used unchanged for the rest of the panel's life.
        /// </summary>
        private bool isPKModel;





        /// <summary>
        /// First local position recorded for each object passed to DoAndDelayShowGameObject. The
        /// dictionary is created lazily on the first such call.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// Navigation groups keyed by layer number. GetNextInputObject searches only the list for
        /// currentLayer, so the arrow keys cannot move the highlight onto another stage's choices,
        /// even while they are active.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// The choice navigation starts from. GetNextInputObject replaces it with the nearest
        /// choice in the pressed direction, or returns it unchanged when there is none.
        /// </summary>
        private GameObject lastCheck;
        /// <summary>
        /// Stays -1 until SetDefaultInputObject finds the layer of a registered choice.
        /// GetNextInputObject indexes inputLayerChecks with it, so a starting choice must be set
        /// before any arrow press is handled.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// Half-width in degrees of the cone GetNextInputObject searches. 60 gives a cosine of 0.5,
        /// so candidates less than 60 degrees off the pressed direction qualify.
        /// </summary>
        private float angleOfCheck = 60;


        /// <summary>
        /// Runs before Start. It moves the play area out of view and clears the cursors, so nothing
        /// of the game shows while the title plays.
        /// </summary>
        public void Awake()
        {


            // Kept off-screen until a StartGame call sets this back to the origin.
            gameContent.transform.localPosition = new Vector3(-2000f, 0f, 0f);

            // This also nulls currentCursor, which stops Update from reactivating a cursor before
            // the first highlight exists.
            HideAllCursor();
        }

        /// <summary>
        /// Starts the layer's introduction clip one second into each StartGame call.
        /// OnAnswerCorrect and OnAnswerError stop it through StopSoundDetal.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT8L4");
        }

        /// <summary>
        /// Called once as each of the four choices enters, so this clip plays four times, half a
        /// second apart.
        /// </summary>
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }

        /// <summary>
        /// Stops the clip PlaySoundDetal starts, using the same name, so it does not run under the
        /// answer feedback.
        /// </summary>
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT8L4");
        }

        /// <summary>
        /// Order matters here. The shaders are set first. inputLayerChecks must exist before
        /// ShowTitle's delayed InitAllGameStates registers the choices. isPKModel must be read
        /// before ShowTitle schedules the first NextGame, which branches on it.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            //所有spine动画都要统一shader
            SetDefaultShader(xiongguo);
            // Each object passed to SetDefaultShader must carry a SkeletonGraphic. A missing
            // component throws a NullReferenceException, which ends Start before ShowTitle runs.
            SetDefaultShader(xiongguoKuang);
            SetDefaultShader(xiongguorouchuan);
            SetDefaultShader(xiongguoshenghao);
            SetDefaultShader(xiongguotudou);
            SetDefaultShader(xiongguowenhao);
            SetDefaultShader(xiongguoxia);
            SetDefaultShader(xiongguoxiangchang);
            SetDefaultShader(xiongguoxianggu);
            SetDefaultShader(xiongguoyu);
            SetDefaultShader(xiongguoyumi);


            SetDefaultShader(hutao);
            SetDefaultShader(hutaokuang);
            SetDefaultShader(hutaorouchuan);
            SetDefaultShader(hutaoshenghao);
            SetDefaultShader(hutaotudou);
            SetDefaultShader(hutaowenhao);
            SetDefaultShader(hutaoxia);
            SetDefaultShader(hutaoxiangchang);
            SetDefaultShader(hutaoxianggu);
            SetDefaultShader(hutaoyu);
            SetDefaultShader(hutaoyumi);



            SetDefaultShader(shushu);
            SetDefaultShader(shushukuang);
            SetDefaultShader(shushurouchuan);
            SetDefaultShader(shushushenghao);
            SetDefaultShader(shushutudou);
            SetDefaultShader(shushuwenhao);
            SetDefaultShader(shushuxia);
            SetDefaultShader(shushuxiangchang);
            SetDefaultShader(shushuxianggu);
            SetDefaultShader(shushuyu);
            SetDefaultShader(shushuyumi);



            SetDefaultShader(tumeimei);
            SetDefaultShader(tumeimeikuang);
            SetDefaultShader(tumeimeirouchuan);
            SetDefaultShader(tumeimeishenghao);
            SetDefaultShader(tumeimeitudou);
            SetDefaultShader(tumeimeiwenhao);
            SetDefaultShader(tumeimeixia);
            SetDefaultShader(tumeimeixiangchang);
            SetDefaultShader(tumeimeixianggu);
            SetDefaultShader(tumeimeiyu);
            SetDefaultShader(tumeimeiyumi);

            // The choice skeletons get the same shader as the animals, because they play the
            // ruchang, daantixing and answer animations in the same scene.
            SetDefaultShader(choiceYuStage1);
            SetDefaultShader(choiceXiaStage1);
            SetDefaultShader(choiceYumiStage1);
            SetDefaultShader(choiceXiangchangStage1);

            SetDefaultShader(choiceXiangchangStage2);
            SetDefaultShader(choiceRouchuanStage2);
            SetDefaultShader(choiceTudouStage2);
            SetDefaultShader(choiceYuStage2);

            SetDefaultShader(choiceXiangguStage3);
            SetDefaultShader(choiceShenghaoStage3);
            SetDefaultShader(choiceXiangchangStage3);
            SetDefaultShader(choiceRouchuanStage3);

            SetDefaultShader(ox_spine);



            // Creates the empty map that InitAllGameStates fills four seconds later, once the
            // title ends.
            InitLayerChecks();


            // IsPKMode also stores pkRound when the mode is PK. The mode is not read again
            // afterwards.
            isPKModel = IsPKMode();
            ShowTitle();
        }



        /// <summary>
        /// Looks up the shader by name through Shader.Find and assigns it to the material of g's
        /// SkeletonGraphic. The call fails on an object without that component.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }


        /// <summary>
        /// Plays the background music and the title clip, then after four seconds swaps the title
        /// for the play area and starts the first question.
        /// </summary>
        public void ShowTitle()
        {

            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT8L4");
            // 2 * 2f is a four-second delay before the play area replaces the title.
            DelayDo(() =>
            {
                title.SetActive(false);


                gameContent.SetActive(true);
                // InitAllGameStates must run before NextGame. AfterGameInit later calls
                // SetDefaultInputObject, which only finds choices that have been registered.
                InitAllGameStates();
                NextGame();

            }, 2 * 2f);
        }



        /// <summary>
        /// Registers each stage's four choices under the layer number that the matching gameLayer
        /// uses. This lets SetDefaultInputObject derive currentLayer from the first highlighted
        /// choice. AddCheckTarget ignores repeats, so a second call adds nothing.
        /// </summary>
        public void InitAllGameStates()
        {


            AddCheckTarget(choiceXiangchangStage1, 1);
            AddCheckTarget(choiceXiaStage1, 1);
            AddCheckTarget(choiceYumiStage1, 1);
            AddCheckTarget(choiceYuStage1, 1);


            AddCheckTarget(choiceRouchuanStage2, 2);
            AddCheckTarget(choiceTudouStage2, 2);
            AddCheckTarget(choiceXiangchangStage2, 2);
            AddCheckTarget(choiceYuStage2, 2);


            AddCheckTarget(choiceRouchuanStage3, 3);
            AddCheckTarget(choiceShenghaoStage3, 3);
            AddCheckTarget(choiceXiangchangStage3, 3);
            AddCheckTarget(choiceXiangguStage3, 3);


        }

        /// <summary>
        /// Central step between questions and layers, called after the title, after every answer
        /// sequence and after each layer exit. It restarts the idle count if one is running. It
        /// then repeats the current question, starts or reports a PK layer, or moves on to the next
        /// normal layer or the score.
        /// </summary>
        public void NextGame()
        {
            //开始一个问题时，总会暂停提示
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Restarts the idle count from zero without stopping it. The branches below that start
            // a layer also call PauseTip.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;

            }


            // Only OnAnswerError sets ReAnswer, and only outside PK mode. Progress is unchanged,
            // so RestartGame reopens the same question for the same animal.
            if (ReAnswer)
            {
                RestartGame();
            }
            else
            {

                if (isPKModel)
                {
                    //PK模式要从1 2 3 每次循环游戏一次

                    if (!playedPK)
                    {
                        // Set before the layer starts, so the NextGame reached after the final
                        // correct answer, or after a wrong one, reports a result instead of
                        // starting another layer.
                        playedPK = true;

                        // Example: pkRound 2 plays only layer 2. pkRound 5, or any value other
                        // than 1 or 2, plays layer 3.
                        if (pkRound == 1)
                        {
                            // PauseTip stops the idle counter and clears hint animations during
                            // the layer intro. AfterGameInit restarts the counter with ReTip once
                            // input opens.
                            PauseTip();
                            gameLayer = 1;
                            StartGame1();
                        }
                        else if (pkRound == 2)
                        {
                            PauseTip();
                            gameLayer = 2;
                            StartGame2();
                        }
                        else
                        {
                            PauseTip();
                            gameLayer = 3;
                            StartGame3();
                        }

                    }
                    else
                    {
                        // Reached on the second call in PK mode. PKResult is true after the
                        // layer's last correct answer and false after a wrong one.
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
                    // Example: the first call moves 0 to 1 and starts layer 1. After the last
                    // correct answer of layer 3 the value becomes 4, and the inherited
                    // GameOverSendScore runs.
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
        /// Reopens the current question after a wrong answer outside PK mode. Input is enabled
        /// again, PauseTip clears any hint animation, and ReTip restarts the idle counter from
        /// zero. The cursor and currentChoiceTarget are left as they were, so the highlight stays
        /// on the choice just picked.
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
            SetCanChoice();

            PauseTip();
            ReTip();

        }

        /// <summary>
        /// Moves the highlight to defaultTarget. It plays the select effect, scales the target to
        /// 1.2, shows the one cursor whose index matches the target's position in toShowList, and
        /// records the target as currentChoiceTarget. toShowList must hold four items. A target not
        /// among them changes no cursor but is still recorded.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget)
        {
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            defaultTarget.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

            // After InitRandomList, index 0 is the leftmost slot, so cursor1 sits over the
            // leftmost choice. The other cursors are turned off so only one shows.
            if (defaultTarget == toShowList[0])
            {
                cursor2.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(false);


                cursor1.SetActive(true);
                // Sets isPlay on the first Animator found in the cursor's children. Update sets it
                // again when it reactivates a cursor after a pause.
                cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor1;

            }
            else if (defaultTarget == toShowList[1])
            {
                cursor1.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(false);


                cursor2.SetActive(true);
                cursor2.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor2;
            }
            else if (defaultTarget == toShowList[2])
            {
                cursor1.SetActive(false);
                cursor2.SetActive(false);
                cursor4.SetActive(false);


                cursor3.SetActive(true);
                cursor3.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor3;
            }
            else if (defaultTarget == toShowList[3])
            {
                cursor1.SetActive(false);
                cursor2.SetActive(false);
                cursor3.SetActive(false);


                cursor4.SetActive(true);
                cursor4.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor4;
            }




            // Recorded here as well as in Update, so AfterGameInit and RestartGame can reuse it as
            // the next starting point.
            currentChoiceTarget = defaultTarget;
            // Moves the target last among its siblings, so a UI canvas draws it above the other
            // choices.
            defaultTarget.transform.SetAsLastSibling();

        }

        /// <summary>
        /// Brings in the kuang over the animal asked now, animalsSortByPosition[progress1], with
        /// its ruchang animation, and half a second later its wenhao. The final branch covers yali,
        /// the only other animal in layer 1.
        /// </summary>
        public void QuestionKuangGame1()
        {

            // Comparing against fixed roots selects which group to animate. Any root not matched
            // by the first two tests falls through to yali.
            if (animalsSortByPosition[progress1] == xiongguoRoot)
            {
                DoAndDelayShowGameObject(xiongguoKuang, () =>
                {
                    xiongguoKuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    // The wenhao follows 0.5 s after the kuang action runs. The OnChoiceGame
                    // methods use the same 0.5 s when a wenhao is not yet active.
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(xiongguowenhao, () =>
                        {
                            xiongguowenhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                            {

                            };
                        });
                    }, 0.5f);
                });
            }
            else if (animalsSortByPosition[progress1] == tumeimeiRoot)
            {
                DoAndDelayShowGameObject(tumeimeikuang, () =>
                {
                    tumeimeikuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(tumeimeiwenhao, () =>
                        {
                            tumeimeiwenhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                            {

                            };
                        });
                    }, 0.5f);
                });
            }
            else
            {
                DoAndDelayShowGameObject(yalikuang, () =>
                {
                    yalikuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(yaliwenhao, () =>
                        {
                            yaliwenhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                            {

                            };
                        });
                    }, 0.5f);
                });
            }







        }

        /// <summary>
        /// Layer 2 version, keyed by progress2. hutao and xiongguo are tested, and anything else is
        /// treated as shushu.
        /// </summary>
        public void QuestionKuangGame2()
        {
            if (animalsSortByPosition[progress2] == hutaoRoot)
            {
                DoAndDelayShowGameObject(hutaokuang, () =>
                {
                    hutaokuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(hutaowenhao, () =>
                        {
                            hutaowenhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                            {

                            };
                        });
                    }, 0.5f);
                });
            }
            else if (animalsSortByPosition[progress2] == xiongguoRoot)
            {
                DoAndDelayShowGameObject(xiongguoKuang, () =>
                {
                    xiongguoKuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(xiongguowenhao, () =>
                        {
                            xiongguowenhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                            {

                            };
                        });
                    }, 0.5f);
                });
            }
            else
            {
                DoAndDelayShowGameObject(shushukuang, () =>
                {
                    shushukuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(shushuwenhao, () =>
                        {
                            shushuwenhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                            {

                            };
                        });
                    }, 0.5f);
                });
            }




        }

        /// <summary>
        /// Layer 3 version with four animals, keyed by progress3. tumeimei, xiongguo and hutao are
        /// tested, and the final branch covers yali.
        /// </summary>
        public void QuestionKuangGame3()
        {
            if (animalsSortByPosition[progress3] == tumeimeiRoot)
            {
                DoAndDelayShowGameObject(tumeimeikuang, () =>
                {
                    tumeimeikuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(tumeimeiwenhao, () =>
                        {
                            tumeimeiwenhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                            {

                            };
                        });
                    }, 0.5f);
                });
            }
            else if (animalsSortByPosition[progress3] == xiongguoRoot)
            {
                DoAndDelayShowGameObject(xiongguoKuang, () =>
                {
                    xiongguoKuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(xiongguowenhao, () =>
                        {
                            xiongguowenhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                            {

                            };
                        });
                    }, 0.5f);
                });
            }
            else if (animalsSortByPosition[progress3] == hutaoRoot)
            {
                DoAndDelayShowGameObject(hutaokuang, () =>
                {
                    hutaokuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(hutaowenhao, () =>
                        {
                            hutaowenhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                            {

                            };
                        });
                    }, 0.5f);
                });
            }
            else
            {
                DoAndDelayShowGameObject(yalikuang, () =>
                {
                    yalikuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(yaliwenhao, () =>
                        {
                            yaliwenhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                            {

                            };
                        });
                    }, 0.5f);
                });
            }




        }


        /// <summary>
        /// Opens input for the current question. It restarts the idle counter, sets the highlight
        /// and the navigation start, brings in the kuang and wenhao for the animal at the current
        /// progress, and enables input last. continueGame is false when a layer starts and true
        /// when OnAnswerCorrect moves on to the next animal.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            // The counter starts from zero here, so the hint comes tipMaxTime seconds after each
            // question opens.
            ReTip();
            if (gameLayer == 1)
            {
                // A new layer starts on toShowList[0], the leftmost choice. A continued layer
                // keeps the choice just answered correctly, so the cursor stays where the player
                // left it.
                if (!continueGame)
                {
                    //被接受的input不需要直接写出，只要放到update函数里面，有输入就好了
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);


                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }

                // When continueGame is true, OnAnswerCorrect has already advanced progress1, so
                // this shows the kuang over the next animal.
                QuestionKuangGame1();
            }
            else if (gameLayer == 2)
            {

                if (!continueGame)
                {
                    //被接受的input不需要直接写出，只要放到update函数里面，有输入就好了
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);

                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }

                // Same for layer 2. progress2 names the animal whose kuang enters now.
                QuestionKuangGame2();

            }
            else if (gameLayer == 3)
            {

                if (!continueGame)
                {
                    //被接受的input不需要直接写出，只要放到update函数里面，有输入就好了
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);

                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }

                // Same for layer 3. progress3 can reach 3 here because that layer has four
                // animals.
                QuestionKuangGame3();
            }

            // Enabled only after the highlight is set, so Update never handles Enter before a
            // target has been highlighted.
            SetCanChoice();
        }

        /// <summary>
        /// Shuffles the given choices over the slots they already occupy and leaves them in
        /// toShowList, ordered left to right. It collects world positions, sorts them by x, draws
        /// the objects in random order, and places the i-th drawn object at the i-th leftmost
        /// position. RemoveAt empties the passed list, which is why callers pass a new one.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> allPositions = new List<Vector3>();
            foreach (var g in gameObjects)
            {
                allPositions.Add(g.transform.position);
            }
            // Exchange sort ascending by x: any later slot with a smaller x swaps forward.
            // Example: x values 300, -300, 100, -100 end as -300, -100, 100, 300.
            if (sortByX)
            {
                for (int i = 0; i < allPositions.Count; i++)
                {
                    for (int j = i + 1; j < allPositions.Count; j++)
                    {
                        if (allPositions[i].x > allPositions[j].x)
                        {
                            var v = allPositions[i];
                            allPositions[i] = allPositions[j];
                            allPositions[j] = v;
                        }
                    }
                }
            }

            // A new list on each call, so the previous layer's order does not carry into this one.
            toShowList = new List<GameObject>();
            int lenth = gameObjects.Count;
            // j is decremented and incremented in the same step, so it stays 0 while i counts down
            // from the item count to 1. The loop therefore runs once per item. Integer
            // Random.Range excludes its upper bound, so n indexes the i items still left. With
            // four items the draws are from 4, 3, 2 and 1 remaining.
            for (int i = lenth, j = 0; j < i; i--, j--, j++)
            {
                int n = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[n]);
                gameObjects.RemoveAt(n);
            }


            // Assigns the sorted slots in draw order. The first object drawn lands on the leftmost
            // slot, which is why list index order matches screen order.
            for (int i = 0; i < allPositions.Count; i++)
            {
                toShowList[i].transform.position = allPositions[i];
            }
        }

        /// <summary>
        /// Deactivates the twelve choice objects of all three stages. Each layer start calls this
        /// before bringing in its own four choices.
        /// </summary>
        public void HideAllChoices()
        {
            choiceXiangchangStage1.SetActive(false);
            choiceXiaStage1.SetActive(false);
            choiceYumiStage1.SetActive(false);
            choiceYuStage1.SetActive(false);

            choiceRouchuanStage2.SetActive(false);
            choiceTudouStage2.SetActive(false);
            choiceXiangchangStage2.SetActive(false);
            choiceYuStage2.SetActive(false);

            choiceRouchuanStage3.SetActive(false);
            choiceShenghaoStage3.SetActive(false);
            choiceXiangchangStage3.SetActive(false);
            choiceXiangguStage3.SetActive(false);




        }

        /// <summary>
        /// Deactivates the five animal roots. Each StartGame then brings back only the animals of
        /// its layer through the show helper.
        /// </summary>
        public void HideAllPerson()
        {
            xiongguoRoot.SetActive(false);
            tumeimeiRoot.SetActive(false);
            yaliRoot.SetActive(false);
            hutaoRoot.SetActive(false);
            shushuRoot.SetActive(false);
        }

        /// <summary>
        /// Deactivates the kuang, wenhao and choice children of every animal group, leaving the
        /// roots and the animal skeletons alone. StartGame calls it at layer start and again six
        /// seconds into the hint phase.
        /// </summary>
        public void HideAllPersonsSet()
        {
            HideXiongguosSet();
            HideTumeimeisSet();
            HideYalisSet();
            HideHutaosSet();
            HideShushusSet();
        }

        /// <summary>
        /// Hides the ten children of the shushu group, leaving the shushu skeleton itself
        /// untouched.
        /// </summary>
        public void HideShushusSet()
        {
            shushukuang.SetActive(false);
            shushurouchuan.SetActive(false);
            shushushenghao.SetActive(false);
            shushutudou.SetActive(false);
            shushuwenhao.SetActive(false);
            shushuxia.SetActive(false);
            shushuxiangchang.SetActive(false);
            shushuxianggu.SetActive(false);
            shushuyu.SetActive(false);
            shushuyumi.SetActive(false);

        }

        /// <summary>
        /// Hides the ten children of the hutao group, leaving the hutao skeleton itself untouched.
        /// </summary>
        public void HideHutaosSet()
        {
            hutaokuang.SetActive(false);
            hutaorouchuan.SetActive(false);
            hutaoshenghao.SetActive(false);
            hutaotudou.SetActive(false);
            hutaowenhao.SetActive(false);
            hutaoxia.SetActive(false);
            hutaoxiangchang.SetActive(false);
            hutaoxianggu.SetActive(false);
            hutaoyu.SetActive(false);
            hutaoyumi.SetActive(false);

        }

        /// <summary>
        /// Hides the ten children of the yali group, leaving the yali skeleton itself untouched.
        /// </summary>
        public void HideYalisSet()
        {
            yalikuang.SetActive(false);
            yalirouchuan.SetActive(false);
            yalishenghao.SetActive(false);
            yalitudou.SetActive(false);
            yaliwenhao.SetActive(false);
            yalixia.SetActive(false);
            yalixiangchang.SetActive(false);
            yalixianggu.SetActive(false);
            yaliyu.SetActive(false);
            yaliyumi.SetActive(false);

        }

        /// <summary>
        /// Hides the ten children of the tumeimei group, leaving the tumeimei skeleton itself
        /// untouched.
        /// </summary>
        public void HideTumeimeisSet()
        {
            tumeimeikuang.SetActive(false);
            tumeimeirouchuan.SetActive(false);
            tumeimeishenghao.SetActive(false);
            tumeimeitudou.SetActive(false);
            tumeimeiwenhao.SetActive(false);
            tumeimeixia.SetActive(false);
            tumeimeixiangchang.SetActive(false);
            tumeimeixianggu.SetActive(false);
            tumeimeiyu.SetActive(false);
            tumeimeiyumi.SetActive(false);

        }

        /// <summary>
        /// Hides the ten children of the xiongguo group, leaving the xiongguo skeleton itself
        /// untouched.
        /// </summary>
        public void HideXiongguosSet()
        {
            xiongguoKuang.SetActive(false);
            xiongguorouchuan.SetActive(false);
            xiongguoshenghao.SetActive(false);
            xiongguotudou.SetActive(false);
            xiongguowenhao.SetActive(false);
            xiongguoxia.SetActive(false);
            xiongguoxiangchang.SetActive(false);
            xiongguoxianggu.SetActive(false);
            xiongguoyu.SetActive(false);
            xiongguoyumi.SetActive(false);

        }




        /// <summary>
        /// Gives each animal, in list order, a distinct random choice and stores the pairs in
        /// animalsFavorites, emptying both lists. The do-while body runs before its check, so
        /// animals must hold at least one item and favorites at least as many items as animals.
        /// Example: three animals and four choices draw from 4, then 3, then 2, leaving one choice
        /// unassigned.
        /// </summary>
        public void RandomFavorite(List<GameObject> animals, List<GameObject> favorites)
        {
            // Replaced for each layer, so only the current layer's animals are keys. Later lookups
            // for an animal outside the layer would not find it.
            animalsFavorites = new Dictionary<GameObject, GameObject>();

            do
            {
                int random = UnityEngine.Random.Range(0, favorites.Count);
                var kv = animals[0];
                animals.RemoveAt(0);
                // Dictionary.Add throws if the same animal appears twice in the list.
                animalsFavorites.Add(kv, favorites[random]);
                // Removing the drawn choice keeps the pairing one-to-one, so no two animals share
                // an answer.
                favorites.RemoveAt(random);
            } while (animals.Count != 0);
        }

        //在指定的容器内随机按照x轴的大小排序，得到animalsSortByPosition
        public void StartRandomPositionSetBetweenAnimals(List<GameObject> animals, int randomCount1, Action tweenCallBack1)
        {
            // Stores the list, the swap count and the callback, then starts the swap chain, using
            // the tweenTime field of 1 s per slot of distance. The list is reordered in place and
            // becomes animalsSortByPosition when the chain ends, after which tweenCallBack runs.
            animalsToRandomPositionSet = animals;

            randomCount = randomCount1;
            currentRandomCount = 0;

            delayTime = 0f;

            tweenCallBack = tweenCallBack1;
            // Passes the field's value. NextRandomStep's parameter of the same name hides the
            // field and is forwarded unchanged at each step.
            NextRandomStep(tweenTime);
        }

        /// <summary>
        /// One step of the shuffle, re-entered from a tween's OnComplete. While swaps remain, it
        /// sorts by x, picks two different indexes and tweens those two animals into each other's
        /// local positions. Once the count is reached, it sorts a final time, publishes the order
        /// and invokes the callback.
        /// </summary>
        public void NextRandomStep(float tweenTime)
        {
            // Example: with randomCount 3, calls one to three each perform a swap and the fourth
            // call ends the chain here.
            if (currentRandomCount >= randomCount)
            {
                //按照对动物容器的大小进行最泡泡排序，得到最终的排序结果
                for (int i = 0; i < animalsToRandomPositionSet.Count; i++)
                {
                    for (int j = i + 1; j < animalsToRandomPositionSet.Count; j++)
                    {
                        if (animalsToRandomPositionSet[i].transform.position.x > animalsToRandomPositionSet[j].transform.position.x)
                        {
                            GameObject a = animalsToRandomPositionSet[i];
                            animalsToRandomPositionSet[i] = animalsToRandomPositionSet[j];
                            animalsToRandomPositionSet[j] = a;
                        }
                    }
                }


                // The list is shared, not copied. progress1, progress2 and progress3 index it from
                // left to right.
                animalsSortByPosition = animalsToRandomPositionSet;

                // Invoked synchronously. The StartGame callbacks bring in the choices and schedule
                // AfterGameInit.
                tweenCallBack();

            }
            else
            {
                // Counted before the tween starts, so the chain stops after exactly randomCount
                // swaps.
                currentRandomCount++;

                //以现在的顺序按照动物位置重新排序
                for (int i = 0; i < animalsToRandomPositionSet.Count; i++)
                {
                    // Re-sorting on every step makes the gap between indexes equal the gap between
                    // slots, which the tween duration below depends on.
                    for (int j = i + 1; j < animalsToRandomPositionSet.Count; j++)
                    {
                        if (animalsToRandomPositionSet[i].transform.position.x > animalsToRandomPositionSet[j].transform.position.x)
                        {
                            GameObject a = animalsToRandomPositionSet[i];
                            animalsToRandomPositionSet[i] = animalsToRandomPositionSet[j];
                            animalsToRandomPositionSet[j] = a;
                        }
                    }
                }

                //随机取值要交换顺序的两个动物
                int randomOne = UnityEngine.Random.Range(0, animalsToRandomPositionSet.Count);
                int randomTwo;



                // Redraws until the second index differs from the first. The list needs at least
                // two animals, otherwise this loop cannot end.
                while (true)
                {
                    randomTwo = UnityEngine.Random.Range(0, animalsToRandomPositionSet.Count);
                    if (randomTwo != randomOne)
                    {
                        //确保不相等
                        break;
                    }

                }
                //动物位置互动
                GameObject go1 = animalsToRandomPositionSet[randomOne];
                // The two local positions are read before either tween starts, so each animal
                // heads for the other's starting point.
                Vector3 v1 = go1.transform.localPosition;

                GameObject go2 = animalsToRandomPositionSet[randomTwo];
                Vector3 v2 = go2.transform.localPosition;


                // Number of slots between the two animals. With three animals, neighbours give 1
                // and the outer pair gives 2.
                int distanceRange = Mathf.Abs(randomTwo - randomOne);

                // Duration grows with distance, so the speed per slot stays constant. Example:
                // tweenTime 1 and indexes 0 and 2 give a two-second swap.
                float time = tweenTime * distanceRange;



                // The swap clip plays once per swap, at the start of the move.
                SingletonMono<SoundMgr>.Instance.PlayClip("T8L4JH");
                go1.transform.DOLocalMove(v2, time).SetEase(Ease.Linear);
                // Only the second tween continues the chain. Both tweens share the same duration
                // and the linear ease, so they finish together.
                go2.transform.DOLocalMove(v1, time).SetEase(Ease.Linear).OnComplete(() =>
                {
                    NextRandomStep(tweenTime);
                });



            }


        }



        /// <summary>
        /// Sets up layer 1 and runs its intro on timers measured from this call. At 0 s the animals
        /// slide in and the pan rises. At 1 s the introduction clip plays and each kuang shows the
        /// animal's assigned choice. At 7 s these hide and the animals swap 3 to 5 times. The
        /// choices then enter half a second apart, and AfterGameInit(1) opens input 3 s after the
        /// swaps end.
        /// </summary>
        public void StartGame1()
        {


            //初始化animals
            List<GameObject> posFavarites = new List<GameObject>() { xiongguoRoot, tumeimeiRoot, yaliRoot };
            // Three animals and four choices, so one stage-1 choice belongs to no animal.
            RandomFavorite(posFavarites, new List<GameObject>()
            { choiceXiangchangStage1, choiceXiaStage1, choiceYumiStage1,choiceYuStage1 });
            //当开始时，表格或者相反方向的元素必须是0的状态，立刻生效
            pan.transform.localPosition = new Vector3(0f, -520f, 0f);
            // Activated at the low position so it slides into view instead of appearing in place.
            pan.SetActive(true);

            // A 1 s OutQuint rise to y -227, timed to match the 1 s animal slide-ins.
            pan.transform.DOLocalMove(new Vector3(0f, -227f, 0f), 1f).SetEase(Ease.OutQuint);
            //开始一局游戏的时候才显示集体
            HideAllPerson();
            // Clears the previous layer's animals, kuang contents and choices before this layer
            // shows its own.
            HideAllPersonsSet();
            HideAllChoices();

            // Starts at the leftmost animal once the shuffle has finished.
            progress1 = 0;



            // Brings the play area back from its off-screen parking spot.
            gameContent.transform.localPosition = new Vector3(0, 0f, 0f);



            // Shuffles the stage-1 choices over their slots, so toShowList is ready for the entry
            // sequence and for HightLightTarget.
            InitRandomList(new List<GameObject>() { choiceXiangchangStage1, choiceXiaStage1, choiceYumiStage1, choiceYuStage1 });
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter");

            //让动物都放到需要的位置
            xiongguoRoot.transform.localPosition = new Vector3(-1551, 0f, 0f);

            // Each root starts 1200 units left of its target and slides in over 1 s: -1551 to
            // -351, -1200 to 0, and -838 to 362.
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(xiongguoRoot, () =>
            {
                xiongguoRoot.transform.DOLocalMove(new Vector3(-351f, 0f, 0f), 1f).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    // daiji loops only once the root has arrived.
                    xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });
            });
            // tumeimei goes to the middle slot at 0.
            tumeimeiRoot.transform.localPosition = new Vector3(-1200f, 0f, 0f);
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(tumeimeiRoot, () =>
            {
                tumeimeiRoot.transform.DOLocalMove(new Vector3(0, 0f, 0f), 1f).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });
            });
            // yali goes to the right slot at 362.
            yaliRoot.transform.localPosition = new Vector3(-838f, 0f, 0f);
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(yaliRoot, () =>
            {
                yaliRoot.transform.DOLocalMove(new Vector3(362, 0f, 0f), 1f).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    yali.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });
            });


            // At one second, when the slide-ins end.
            DelayDo(() =>
            {
                PlaySoundDetal();

                //随机显示每个animal的口味

                DoAndDelayShowGameObject(xiongguoKuang, () =>
                {
                    // The kuang enters first, and the object for the assigned choice follows 0.5 s
                    // later. That object plays ruchang once and then loops daantixing, the same
                    // animation name DoTipContent uses on the choices.
                    xiongguoKuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        // animalsFavorites decides which of this animal's four stage-1 objects is
                        // shown. Exactly one branch matches, because every stage-1 choice is
                        // tested.
                        if (animalsFavorites[xiongguoRoot] == choiceXiangchangStage1)
                        {
                            DoAndDelayShowGameObject(xiongguoxiangchang, () =>
                            {
                                // Chaining on Complete keeps the daantixing loop from starting
                                // before ruchang has played through.
                                xiongguoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    xiongguoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[xiongguoRoot] == choiceXiaStage1)
                        {
                            DoAndDelayShowGameObject(xiongguoxia, () =>
                            {
                                xiongguoxia.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    xiongguoxia.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[xiongguoRoot] == choiceYumiStage1)
                        {
                            DoAndDelayShowGameObject(xiongguoyumi, () =>
                            {
                                xiongguoyumi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    xiongguoyumi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[xiongguoRoot] == choiceYuStage1)
                        {
                            DoAndDelayShowGameObject(xiongguoyu, () =>
                            {
                                xiongguoyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    xiongguoyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                    }, 0.5f);

                });
                // tumeimei's branches place the 0.5 s delay inside each case rather than around
                // them. The timing is the same as for the other animals.
                DoAndDelayShowGameObject(tumeimeikuang, () =>
                {
                    tumeimeikuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    if (animalsFavorites[tumeimeiRoot] == choiceXiangchangStage1)
                    {
                        DelayDo(() =>
                        {
                            DoAndDelayShowGameObject(tumeimeixiangchang, () =>
                            {
                                tumeimeixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    tumeimeixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }, 0.5f);

                    }
                    else if (animalsFavorites[tumeimeiRoot] == choiceXiaStage1)
                    {
                        DelayDo(() =>
                        {
                            DoAndDelayShowGameObject(tumeimeixia, () =>
                            {
                                tumeimeixia.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    tumeimeixia.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }, 0.5f);

                    }
                    else if (animalsFavorites[tumeimeiRoot] == choiceYumiStage1)
                    {
                        DelayDo(() =>
                        {
                            DoAndDelayShowGameObject(tumeimeiyumi, () =>
                            {
                                tumeimeiyumi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    tumeimeiyumi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }, 0.5f);

                    }
                    else if (animalsFavorites[tumeimeiRoot] == choiceYuStage1)
                    {
                        DelayDo(() =>
                        {
                            DoAndDelayShowGameObject(tumeimeiyu, () =>
                            {
                                tumeimeiyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    tumeimeiyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }, 0.5f);

                    }

                });
                // yali follows the xiongguo pattern with its own children.
                DoAndDelayShowGameObject(yalikuang, () =>
                {
                    yalikuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                   {
                       if (animalsFavorites[yaliRoot] == choiceXiangchangStage1)
                       {
                           DoAndDelayShowGameObject(yalixiangchang, () =>
                           {
                               yalixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                               {

                                   yalixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                               };
                           });
                       }
                       else if (animalsFavorites[yaliRoot] == choiceXiaStage1)
                       {
                           DoAndDelayShowGameObject(yalixia, () =>
                           {
                               yalixia.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                               {

                                   yalixia.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                               };
                           });
                       }
                       else if (animalsFavorites[yaliRoot] == choiceYumiStage1)
                       {
                           DoAndDelayShowGameObject(yaliyumi, () =>
                           {
                               yaliyumi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                               {

                                   yaliyumi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                               };
                           });
                       }
                       else if (animalsFavorites[yaliRoot] == choiceYuStage1)
                       {
                           DoAndDelayShowGameObject(yaliyu, () =>
                           {
                               yaliyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                               {

                                   yaliyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                               };
                           });
                       }
                   }, 0.5f);

                });

                // The hint clip, timed with the 0.5 s entry of the hint objects.
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4SHIWUTANCHU");
                }, 0.5f);

                // 2 * 3f is six seconds after the one-second mark, so the hints stay visible for
                // about five and a half seconds after they enter.
                DelayDo(() =>
                {
                    //6秒之后隐藏食物提示
                    HideAllPersonsSet();
                }, 2 * 3f);
                // Starts at the same moment the hints hide, so the player has to follow the
                // animals' moves.
                DelayDo(() =>
                {
                    //6s后每个动物随机位置对换排序3-5次，之后可选物体依次出现
                    List<GameObject> animals = new List<GameObject>() { xiongguoRoot, tumeimeiRoot, yaliRoot };
                    // Integer Random.Range excludes its upper bound, so the shuffle makes 3, 4 or
                    // 5 swaps.
                    int random = UnityEngine.Random.Range(3, 6);
                    StartRandomPositionSetBetweenAnimals(animals, random, () =>
                   {
                       // chuxian is the entry animation used for all four choices.
                       string chuxian = "ruchang";


                       // Entries follow toShowList order, which is left to right, at 0, 0.5, 1 and
                       // 1.5 s after the swaps end.
                       DoAndDelayShowGameObject(toShowList[0], () =>
                      {
                          // The sound and ruchang start together when the helper runs the action.
                          playSoundChoiceObjectEnter();
                          toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                      });
                       // Each delay here is counted from the swap callback, not from the previous
                       // entry.
                       DelayDo(() =>
                      {
                          DoAndDelayShowGameObject(toShowList[1], () =>
                         {
                             playSoundChoiceObjectEnter();
                             toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                         });
                      }, 0.5f);
                       DelayDo(() =>
                      {

                          DoAndDelayShowGameObject(toShowList[2], () =>
                        {
                            playSoundChoiceObjectEnter();
                            toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                        });
                      }, 1f);
                       DelayDo(() =>
                      {

                          DoAndDelayShowGameObject(toShowList[3], () =>
                        {
                            playSoundChoiceObjectEnter();
                            toShowList[3].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                        });
                      }, 1.5f);
                       // 3 s after the swaps end, which is 1.5 s after the last choice starts to
                       // enter.
                       float finalTime = 3f;
                       DelayDo(() =>
                      {
                          // continueGame is false, so the leftmost choice is highlighted first.
                          AfterGameInit(1);
                      }, finalTime);
                   });

                }, 2 * 3f);
            }, 1f);








        }

        /// <summary>
        /// Layer 2 follows StartGame1's timeline with hutao, xiongguo and shushu and the stage-2
        /// choices.
        /// </summary>
        public void StartGame2()
        {

            //初始化animals
            List<GameObject> posFavarites = new List<GameObject>() { hutaoRoot, xiongguoRoot, shushuRoot };
            // Three animals and four stage-2 choices, so one choice stays unassigned.
            RandomFavorite(posFavarites, new List<GameObject>()
            { choiceRouchuanStage2, choiceTudouStage2, choiceXiangchangStage2,choiceYuStage2 });
            //当开始时，表格或者相反方向的元素必须是0的状态，立刻生效
            pan.transform.localPosition = new Vector3(0f, -520f, 0f);
            pan.SetActive(true);

            // Same 1 s rise as in layer 1, from y -520 to -227.
            pan.transform.DOLocalMove(new Vector3(0f, -227f, 0f), 1f).SetEase(Ease.OutQuint);
            //开始一局游戏的时候才显示集体
            HideAllPerson();
            HideAllPersonsSet();
            HideAllChoices();

            // Questions start from the leftmost animal after the shuffle.
            progress2 = 0;


            gameContent.transform.localPosition = new Vector3(0, 0f, 0f);



            // The list order differs from the one given to RandomFavorite. InitRandomList shuffles
            // anyway, so the order here has no effect.
            InitRandomList(new List<GameObject>() { choiceXiangchangStage2, choiceRouchuanStage2, choiceTudouStage2,choiceYuStage2 });
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter");


            //让动物都放到需要的位置
            hutaoRoot.transform.localPosition = new Vector3(-1551, 0f, 0f);
            // Same slide-ins as layer 1: hutao from -1551 to -351, xiongguo from -1200 to 0,
            // shushu from -838 to 362.
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(hutaoRoot, () =>
            {
                hutaoRoot.transform.DOLocalMove(new Vector3(-351f, 0f, 0f), 1f).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });
            });
            xiongguoRoot.transform.localPosition = new Vector3(-1200f, 0f, 0f);
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(xiongguoRoot, () =>
            {
                xiongguoRoot.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 1f).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });
            });
            shushuRoot.transform.localPosition = new Vector3(-838f, 0f, 0f);
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(shushuRoot, () =>
            {
                shushuRoot.transform.DOLocalMove(new Vector3(362, 0f, 0f), 1f).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    shushu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });
            });

            // At one second: the introduction clip and the assigned-choice hints for the three
            // animals.
            DelayDo(() =>
            {
                PlaySoundDetal();

                //随机显示每个animal的口味

                DoAndDelayShowGameObject(hutaokuang, () =>
                {
                    hutaokuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                   {
                       // Shows inside hutao's kuang the child that matches its assigned stage-2
                       // choice.
                       if (animalsFavorites[hutaoRoot] == choiceRouchuanStage2)
                       {
                           DoAndDelayShowGameObject(hutaorouchuan, () =>
                           {
                               hutaorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                               {

                                   hutaorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                               };
                           });
                       }
                       else if (animalsFavorites[hutaoRoot] == choiceTudouStage2)
                       {
                           DoAndDelayShowGameObject(hutaotudou, () =>
                           {
                               hutaotudou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                               {

                                   hutaotudou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                               };
                           });
                       }
                       else if (animalsFavorites[hutaoRoot] == choiceXiangchangStage2)
                       {
                           DoAndDelayShowGameObject(hutaoxiangchang, () =>
                           {
                               hutaoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                               {

                                   hutaoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                               };
                           });
                       }
                       else if (animalsFavorites[hutaoRoot] == choiceYuStage2)
                       {
                           DoAndDelayShowGameObject(hutaoyu, () =>
                           {
                               hutaoyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                               {

                                   hutaoyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                               };
                           });
                       }
                   }, 0.5f);

                });
                DoAndDelayShowGameObject(xiongguoKuang, () =>
                {
                    xiongguoKuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        // Same lookup for xiongguo, using the stage-2 choices this time.
                        if (animalsFavorites[xiongguoRoot] == choiceRouchuanStage2)
                        {
                            DoAndDelayShowGameObject(xiongguorouchuan, () =>
                            {
                                xiongguorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    xiongguorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[xiongguoRoot] == choiceTudouStage2)
                        {
                            DoAndDelayShowGameObject(xiongguotudou, () =>
                            {
                                xiongguotudou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    xiongguotudou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[xiongguoRoot] == choiceXiangchangStage2)
                        {
                            DoAndDelayShowGameObject(xiongguoxiangchang, () =>
                            {
                                xiongguoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    xiongguoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[xiongguoRoot] == choiceYuStage2)
                        {
                            DoAndDelayShowGameObject(xiongguoyu, () =>
                            {
                                xiongguoyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    xiongguoyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                    }, 0.5f);

                });
                DoAndDelayShowGameObject(shushukuang, () =>
                {
                    shushukuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        // Same lookup for shushu.
                        if (animalsFavorites[shushuRoot] == choiceRouchuanStage2)
                        {
                            DoAndDelayShowGameObject(shushurouchuan, () =>
                            {
                                shushurouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    shushurouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[shushuRoot] == choiceTudouStage2)
                        {
                            DoAndDelayShowGameObject(shushutudou, () =>
                            {
                                shushutudou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    shushutudou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[shushuRoot] == choiceXiangchangStage2)
                        {
                            DoAndDelayShowGameObject(shushuxiangchang, () =>
                            {
                                shushuxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    shushuxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[shushuRoot] == choiceYuStage2)
                        {
                            DoAndDelayShowGameObject(shushuyu, () =>
                            {
                                shushuyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    shushuyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                    }, 0.5f);

                });
                // The hint clip, 0.5 s after the one-second mark.
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4SHIWUTANCHU");
                }, 0.5f);
                // The hints hide six seconds after the one-second mark.
                DelayDo(() =>
                {
                    //6秒之后隐藏食物提示
                    HideAllPersonsSet();
                }, 2 * 3f);
                // At the same six-second mark the shuffle begins.
                DelayDo(() =>
                {
                    //6s后每个动物随机位置对换排序3-5次，之后可选物体依次出现
                    List<GameObject> animals = new List<GameObject>() { hutaoRoot, xiongguoRoot, shushuRoot };
                    // 3, 4 or 5 swaps, as in layer 1.
                    int random = UnityEngine.Random.Range(3, 6);
                    StartRandomPositionSetBetweenAnimals(animals, random, () =>
                    {
                        string chuxian = "ruchang";


                        DoAndDelayShowGameObject(toShowList[0], () =>
                        {
                            playSoundChoiceObjectEnter();
                            toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                        });
                        DelayDo(() =>
                        {
                            DoAndDelayShowGameObject(toShowList[1], () =>
                            {
                                playSoundChoiceObjectEnter();
                                toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                            });
                        }, 0.5f);
                        DelayDo(() =>
                        {

                            DoAndDelayShowGameObject(toShowList[2], () =>
                            {
                                playSoundChoiceObjectEnter();
                                toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                            });
                        }, 1f);
                        DelayDo(() =>
                        {

                            DoAndDelayShowGameObject(toShowList[3], () =>
                            {
                                playSoundChoiceObjectEnter();
                                toShowList[3].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                            });
                        }, 1.5f);
                        float finalTime = 3f;
                        DelayDo(() =>
                        {
                            // Opens input for layer 2 with continueGame false, so the leftmost
                            // choice is highlighted.
                            AfterGameInit(2);
                        }, finalTime);
                    });

                }, 2 * 3f);
            }, 1f);

        }

        /// <summary>
        /// Layer 3 follows the same timeline with four animals (tumeimei, xiongguo, hutao and yali)
        /// and the four stage-3 choices, each assigned to one animal.
        /// </summary>
        public void StartGame3()
        {

            //初始化animals
            List<GameObject> posFavarites = new List<GameObject>() { tumeimeiRoot, xiongguoRoot, hutaoRoot, yaliRoot };
            // Four animals and four choices, so RandomFavorite uses every choice and the pairing
            // is a permutation.
            RandomFavorite(posFavarites, new List<GameObject>()
            { choiceRouchuanStage3, choiceShenghaoStage3, choiceXiangchangStage3, choiceXiangguStage3 });
            //当开始时，表格或者相反方向的元素必须是0的状态，立刻生效
            pan.transform.localPosition = new Vector3(0f, -520f, 0f);
            pan.SetActive(true);

            pan.transform.DOLocalMove(new Vector3(0f, -227f, 0f), 1f).SetEase(Ease.OutQuint);
            //开始一局游戏的时候才显示集体
            HideAllPerson();
            HideAllPersonsSet();
            HideAllChoices();

            // progress3 can reach 3 in this layer, one more step than the other layers.
            progress3 = 0;


            gameContent.transform.localPosition = new Vector3(0, 0f, 0f);



            InitRandomList(new List<GameObject>() { choiceXiangguStage3, choiceShenghaoStage3, choiceXiangchangStage3, choiceRouchuanStage3 });
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter");

            //让动物都放到需要的位置
            tumeimeiRoot.transform.localPosition = new Vector3(-1551, 0f, 0f);
            // Each slide-in covers 1200 units: -1551 to -351, -1312 to -112, -1077 to 123, and
            // -838 to 362.
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(tumeimeiRoot, () =>
            {
                tumeimeiRoot.transform.DOLocalMove(new Vector3(-351f, 0f, 0f), 1f).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });
            });
            xiongguoRoot.transform.localPosition = new Vector3(-1312f, 0f, 0f);
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(xiongguoRoot, () =>
            {
                xiongguoRoot.transform.DOLocalMove(new Vector3(-112f, 0f, 0f), 1f).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });
            });
            hutaoRoot.transform.localPosition = new Vector3(-1077f, 0f, 0f);
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(hutaoRoot, () =>
            {
                hutaoRoot.transform.DOLocalMove(new Vector3(123f, 0f, 0f), 1f).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });
            });
            yaliRoot.transform.localPosition = new Vector3(-838f, 0f, 0f);
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(yaliRoot, () =>
            {
                yaliRoot.transform.DOLocalMove(new Vector3(362, 0f, 0f), 1f).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    yali.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });
            });

            // At one second: the introduction clip and hints for all four animals.
            DelayDo(() =>
            {
                PlaySoundDetal();

                //随机显示每个animal的口味

                DoAndDelayShowGameObject(tumeimeikuang, () =>
                {
                    tumeimeikuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        // tumeimei's stage-3 child that matches its assignment enters in its
                        // kuang.
                        if (animalsFavorites[tumeimeiRoot] == choiceRouchuanStage3)
                        {
                            DoAndDelayShowGameObject(tumeimeirouchuan, () =>
                            {
                                tumeimeirouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    tumeimeirouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[tumeimeiRoot] == choiceShenghaoStage3)
                        {
                            DoAndDelayShowGameObject(tumeimeishenghao, () =>
                            {
                                tumeimeishenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    tumeimeishenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[tumeimeiRoot] == choiceXiangchangStage3)
                        {
                            DoAndDelayShowGameObject(tumeimeixiangchang, () =>
                            {
                                tumeimeixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    tumeimeixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[tumeimeiRoot] == choiceXiangguStage3)
                        {
                            DoAndDelayShowGameObject(tumeimeixianggu, () =>
                            {
                                tumeimeixianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    tumeimeixianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                    }, 0.5f);

                });
                DoAndDelayShowGameObject(xiongguoKuang, () =>
                {
                    xiongguoKuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        // Same lookup for xiongguo with the stage-3 choices.
                        if (animalsFavorites[xiongguoRoot] == choiceRouchuanStage3)
                        {
                            DoAndDelayShowGameObject(xiongguorouchuan, () =>
                            {
                                xiongguorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    xiongguorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[xiongguoRoot] == choiceShenghaoStage3)
                        {
                            DoAndDelayShowGameObject(xiongguoshenghao, () =>
                            {
                                xiongguoshenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    xiongguoshenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[xiongguoRoot] == choiceXiangchangStage3)
                        {
                            DoAndDelayShowGameObject(xiongguoxiangchang, () =>
                            {
                                xiongguoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    xiongguoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[xiongguoRoot] == choiceXiangguStage3)
                        {
                            DoAndDelayShowGameObject(xiongguoxianggu, () =>
                            {
                                xiongguoxianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {
                                    xiongguoxianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                    }, 0.5f);

                });
                DoAndDelayShowGameObject(hutaokuang, () =>
                {
                    hutaokuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                    {
                        // Same lookup for hutao.
                        if (animalsFavorites[hutaoRoot] == choiceRouchuanStage3)
                        {
                            DoAndDelayShowGameObject(hutaorouchuan, () =>
                            {
                                hutaorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    hutaorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[hutaoRoot] == choiceShenghaoStage3)
                        {
                            DoAndDelayShowGameObject(hutaoshenghao, () =>
                            {
                                hutaoshenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    hutaoshenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[hutaoRoot] == choiceXiangchangStage3)
                        {
                            DoAndDelayShowGameObject(hutaoxiangchang, () =>
                            {
                                hutaoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    hutaoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                        else if (animalsFavorites[hutaoRoot] == choiceXiangguStage3)
                        {
                            DoAndDelayShowGameObject(hutaoxianggu, () =>
                            {
                                hutaoxianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                                {

                                    hutaoxianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                                };
                            });
                        }
                    }, 0.5f);

                });
                DoAndDelayShowGameObject(yalikuang, () =>
                {
                    yalikuang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    DelayDo(() =>
                   {
                       // Same lookup for yali.
                       if (animalsFavorites[yaliRoot] == choiceRouchuanStage3)
                       {
                           DoAndDelayShowGameObject(yalirouchuan, () =>
                           {
                               yalirouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                               {
                                   yalirouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                               };
                           });
                       }
                       else if (animalsFavorites[yaliRoot] == choiceShenghaoStage3)
                       {
                           DoAndDelayShowGameObject(yalishenghao, () =>
                           {
                               yalishenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                               {
                                   yalishenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                               };
                           });
                       }
                       else if (animalsFavorites[yaliRoot] == choiceXiangchangStage3)
                       {
                           DoAndDelayShowGameObject(yalixiangchang, () =>
                           {
                               yalixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                               {
                                   yalixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                               };
                           });
                       }
                       else if (animalsFavorites[yaliRoot] == choiceXiangguStage3)
                       {
                           DoAndDelayShowGameObject(yalixianggu, () =>
                           {
                               yalixianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                               {

                                   yalixianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


                               };
                           });
                       }
                   }, 0.5f);

                });
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4SHIWUTANCHU");
                }, 0.5f);
                // The hints hide six seconds after the one-second mark.
                DelayDo(() =>
                {
                    //6秒之后隐藏食物提示
                    HideAllPersonsSet();
                }, 2 * 3f);
                // Four animals shuffle here. A swap between the two outer animals spans three
                // slots and lasts 3 s.
                DelayDo(() =>
                {
                    //6s后每个动物随机位置对换排序3-5次，之后可选物体依次出现
                    List<GameObject> animals = new List<GameObject>() { tumeimeiRoot, xiongguoRoot, hutaoRoot, yaliRoot };
                    // Same 3 to 5 swaps as in the other layers.
                    int random = UnityEngine.Random.Range(3, 6);
                    StartRandomPositionSetBetweenAnimals(animals, random, () =>
                   {
                       string chuxian = "ruchang";


                       DoAndDelayShowGameObject(toShowList[0], () =>
                      {
                          playSoundChoiceObjectEnter();
                          toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                      });
                       DelayDo(() =>
                      {
                          DoAndDelayShowGameObject(toShowList[1], () =>
                         {
                             playSoundChoiceObjectEnter();
                             toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                         });
                      }, 0.5f);
                       DelayDo(() =>
                      {

                          DoAndDelayShowGameObject(toShowList[2], () =>
                         {
                             playSoundChoiceObjectEnter();
                             toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                         });
                      }, 1f);
                       DelayDo(() =>
                      {

                          DoAndDelayShowGameObject(toShowList[3], () =>
                        {
                            playSoundChoiceObjectEnter();
                            toShowList[3].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                        });
                      }, 1.5f);
                       float finalTime = 3f;
                       DelayDo(() =>
                      {
                          // Opens input for layer 3 on the leftmost choice.
                          AfterGameInit(3);
                      }, finalTime);
                   });

                }, 2 * 3f);
            }, 1f);

        }

        /// <summary>
        /// Runs every frame. It handles pause, the play timer, arrow navigation and Enter while
        /// canChoice is set, and the idle hint counter.
        /// </summary>
        private void Update()
        {
            // GetPause is inherited. While paused, the active cursor is hidden and the rest of the
            // frame is skipped, including timers and input.
            if (GetPause())
            {
                if(currentCursor!=null&&currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }
            // Restores the cursor after a pause. Once HideAllCursor has nulled currentCursor,
            // nothing reappears until the next highlight.
            if (currentCursor != null && !currentCursor.activeSelf)
            {
                currentCursor.SetActive(true);
                // The Animator flag is set again because the cursor object was just reactivated.
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }


            if (isGameStart)
            {
                // timerCount is inherited. It counts only unpaused frames once the first question
                // is under way.
                timerCount = timerCount + Time.deltaTime;
            }
            if (canChoice)
            {

                // Each arrow adds a unit vector. Pressing Up and Right in the same frame gives (1,
                // 1, 0), which GetNextInputObject normalizes to a 45-degree direction.
                Vector3 inputDirection = Vector3.zero;

                if (Input.GetKeyDown(KeyCode.UpArrow))
                    inputDirection += Vector3.up;

                if (Input.GetKeyDown(KeyCode.DownArrow))
                    inputDirection += Vector3.down;

                if (Input.GetKeyDown(KeyCode.RightArrow))
                    inputDirection += Vector3.right;

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                    inputDirection += Vector3.left;

                // Opposite arrows pressed together cancel to zero, so no move happens.
                if (inputDirection != Vector3.zero)
                {
                    GameObject nextGameObject = GetNextInputObject(inputDirection);

                    // When no choice lies in the pressed direction, GetNextInputObject returns the
                    // current one. The highlight then stays put, but the select effect still
                    // plays.
                    currentChoiceTarget = nextGameObject;
                    HightLightTarget(nextGameObject);

                }


                // Enter is read through InputMgr, while the arrows are read directly through
                // Input.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    // Input closes before the answer is judged, so a second Enter during the
                    // feedback is ignored. PauseTip removes any hint loop from the choices.
                    SetCannotChoice();
                    PauseTip();


                    // gameLayer selects the checker, and that layer's progress names the animal
                    // being answered.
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
            // Idle hint: counts only while tip is set and the hint has not yet fired.
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
                // isTips is inherited. When it is false the counter keeps running but no hint is
                // shown.
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    doTip = true;
                    // Setting doTip stops the counting, so the hint starts only once per ReTip.
                    DoTipContent();
                }
            }

        }

        /// <summary>
        /// Stops and zeroes the idle counter, then resets every choice skeleton to its setup pose.
        /// That also ends any daantixing loop DoTipContent started.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;

            StopTipContent();

        }

        /// <summary>
        /// Restarts the idle counter from zero. It does not clear hint animations, which is why
        /// RestartGame calls PauseTip first.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Judges a pick in layer 1. The animal asked is animalsSortByPosition[progress1], and the
        /// pick is correct when it equals that animal's entry in animalsFavorites. Both outcomes
        /// animate the animal and the picked choice, play the animal's clip, and end in
        /// OnAnswerCorrect or OnAnswerError. The parameter hides the field of the same name.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {

            if (animalsSortByPosition[progress1] == xiongguoRoot)
            {
                if (currentChoiceTarget == animalsFavorites[xiongguoRoot])
                {


                    // Returns the picked choice to its setup pose once its huidazhengque
                    // completes.
                    Spine.AnimationState.TrackEntryDelegate xiongguoanimalAnswerHandler = null;
                    xiongguoanimalAnswerHandler = (v) =>
                    {
                        SetDefaultSpineAnimation(currentChoiceTarget);
                    };
                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += xiongguoanimalAnswerHandler;
                    // The animal plays huidazhengque once, then goes back to its daiji loop.
                    xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += delegate
                    {
                        xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                    };

                    // If the wenhao is not active yet, it is hidden after 0.5 s, the delay
                    // QuestionKuangGame1 uses before bringing it in.
                    if (xiongguowenhao.activeSelf)
                    {
                        xiongguowenhao.SetActive(false);
                    }
                    else
                    {
                        DelayDo(() =>
                        {
                            xiongguowenhao.SetActive(false);
                        }, 0.5f);
                    }




                    // Reveals the answer inside the kuang, using xiongguo's child for the picked
                    // stage-1 choice.
                    if (currentChoiceTarget == choiceXiangchangStage1)
                    {
                        DoAndDelayShowGameObject(xiongguoxiangchang, () =>
                        {
                            xiongguoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                        });
                    }
                    else if (currentChoiceTarget == choiceXiaStage1)
                    {
                        DoAndDelayShowGameObject(xiongguoxia, () =>
                        {
                            // This handler plays huidazhengque once ruchang completes on the
                            // returned track entry.
                            Spine.AnimationState.TrackEntryDelegate xiongguoxiaHandler = null;
                            xiongguoxiaHandler = (v) =>
                            {
                                xiongguoxia.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                xiongguoxia.GetComponent<SkeletonGraphic>().AnimationState.Complete -= xiongguoxiaHandler;
                            };

                            xiongguoxia.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += xiongguoxiaHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceYumiStage1)
                    {
                        DoAndDelayShowGameObject(xiongguoyumi, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate xiongguoyumiHandler = null;
                            xiongguoyumiHandler = (v) =>
                            {
                                xiongguoyumi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                xiongguoyumi.GetComponent<SkeletonGraphic>().AnimationState.Complete -= xiongguoyumiHandler;
                            };

                            xiongguoyumi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += xiongguoyumiHandler;

                        });
                    }
                    else if (currentChoiceTarget == choiceYuStage1)
                    {
                        DoAndDelayShowGameObject(xiongguoyu, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate xiongguoyuHandler = null;
                            xiongguoyuHandler = (v) =>
                            {
                                xiongguoyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                xiongguoyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= xiongguoyuHandler;
                            };

                            xiongguoyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += xiongguoyuHandler;


                        });

                    }


                    // xiongguo's clip for a correct pick.
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4XIONGGUOXIAO");
                    OnAnswerCorrect();
                }
                else
                {

                    // Wrong pick: the animal plays huidacuowu and returns to daiji. The kuang and
                    // wenhao are left as they are for the retry.
                    xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                    // Copied to a local so the completion handler resets the choice that was
                    // actually picked.
                    GameObject x = currentChoiceTarget;
                    x.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        SetDefaultSpineAnimation(x);
                    };
                    // xiongguo's clip for a wrong pick.
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4XIONGGUOKU");
                    OnAnswerError();
                }
            }
            else if (animalsSortByPosition[progress1] == tumeimeiRoot)
            {
                // Same structure for tumeimei: a correct pick animates both and reveals tumeimei's
                // matching child.
                if (currentChoiceTarget == animalsFavorites[tumeimeiRoot])
                {

                    Spine.AnimationState.TrackEntryDelegate tumeimeiAnswerHandler = null;
                    tumeimeiAnswerHandler = (v) =>
                    {
                        SetDefaultSpineAnimation(currentChoiceTarget);
                    };

                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += tumeimeiAnswerHandler;
                    tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += delegate
                    {
                        tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                    };

                    // Same wenhao rule: hide now, or after 0.5 s if it has not appeared yet.
                    if (tumeimeiwenhao.activeSelf)
                    {
                        tumeimeiwenhao.SetActive(false);
                    }
                    else
                    {
                        DelayDo(() =>
                        {
                            tumeimeiwenhao.SetActive(false);
                        }, 0.5f);
                    }



                    // tumeimei's children for the four stage-1 choices. Each plays ruchang, then
                    // huidazhengque.
                    if (currentChoiceTarget == choiceXiangchangStage1)
                    {
                        DoAndDelayShowGameObject(tumeimeixiangchang, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate tumeimeixiangchangHandler = null;
                            tumeimeixiangchangHandler = (v) =>
                            {
                                tumeimeixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                tumeimeixiangchang.GetComponent<SkeletonGraphic>().AnimationState.Complete -= tumeimeixiangchangHandler;
                            };
                            tumeimeixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += tumeimeixiangchangHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceXiaStage1)
                    {
                        DoAndDelayShowGameObject(tumeimeixia, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate tumeimeixiaHandler = null;
                            tumeimeixiaHandler = (v) =>
                            {
                                tumeimeixia.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                tumeimeixia.GetComponent<SkeletonGraphic>().AnimationState.Complete -= tumeimeixiaHandler;
                            };

                            tumeimeixia.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += tumeimeixiaHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceYumiStage1)
                    {
                        DoAndDelayShowGameObject(tumeimeiyumi, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate tumeimeiyumiHandler = null;
                            tumeimeiyumiHandler = (v) =>
                            {
                                tumeimeiyumi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                tumeimeiyumi.GetComponent<SkeletonGraphic>().AnimationState.Complete -= tumeimeiyumiHandler;
                            };

                            tumeimeiyumi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += tumeimeiyumiHandler;

                        });
                    }
                    else if (currentChoiceTarget == choiceYuStage1)
                    {
                        DoAndDelayShowGameObject(tumeimeiyu, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate tumeimeiyuHandler = null;
                            tumeimeiyuHandler = (v) =>
                            {
                                tumeimeiyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                tumeimeiyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= tumeimeiyuHandler;
                            };

                            tumeimeiyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += tumeimeiyuHandler;


                        });

                    }



                    // tumeimei's clip for a correct pick.
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4TUMEIMEIXIAO");
                    OnAnswerCorrect();
                }
                else
                {
                    // Wrong pick for tumeimei: the same huidacuowu-then-daiji sequence as
                    // xiongguo.
                    tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                    GameObject x = currentChoiceTarget;
                    x.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        SetDefaultSpineAnimation(x);
                    };
                    // tumeimei's clip for a wrong pick.
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4TUMEIMEIKU");
                    OnAnswerError();
                }
            }
            else if (animalsSortByPosition[progress1] == yaliRoot)
            {
                // yali branch, reached when yali is the animal at progress1.
                if (currentChoiceTarget == animalsFavorites[yaliRoot])
                {

                    Spine.AnimationState.TrackEntryDelegate yaliAnswerHandler = null;
                    yaliAnswerHandler = (v) =>
                    {
                        SetDefaultSpineAnimation(currentChoiceTarget);
                    };
                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += yaliAnswerHandler;
                    yali.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += delegate
                    {
                        yali.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                    };

                    // Same wenhao rule as the other animals.
                    if (yaliwenhao.activeSelf)
                    {
                        yaliwenhao.SetActive(false);
                    }
                    else
                    {
                        DelayDo(() =>
                        {
                            yaliwenhao.SetActive(false);
                        }, 0.5f);
                    }



                    // yali's children for the stage-1 choices reveal the answer in its kuang.
                    if (currentChoiceTarget == choiceXiangchangStage1)
                    {
                        DoAndDelayShowGameObject(yalixiangchang, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate yalixiangchangHandler = null;
                            yalixiangchangHandler = (v) =>
                            {
                                yalixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                yalixiangchang.GetComponent<SkeletonGraphic>().AnimationState.Complete -= yalixiangchangHandler;
                            };
                            yalixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += yalixiangchangHandler;


                        });
                    }
                    else if (currentChoiceTarget == choiceXiaStage1)
                    {
                        DoAndDelayShowGameObject(yalixia, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate yalixiaHandler = null;
                            yalixiaHandler = (v) =>
                            {
                                yalixia.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                yalixia.GetComponent<SkeletonGraphic>().AnimationState.Complete -= yalixiaHandler;
                            };

                            yalixia.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += yalixiaHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceYumiStage1)
                    {
                        DoAndDelayShowGameObject(yaliyumi, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate yaliyumiHandler = null;
                            yaliyumiHandler = (v) =>
                            {
                                yaliyumi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                yaliyumi.GetComponent<SkeletonGraphic>().AnimationState.Complete -= yaliyumiHandler;
                            };
                            yaliyumi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += yaliyumiHandler;

                        });
                    }
                    else if (currentChoiceTarget == choiceYuStage1)
                    {
                        DoAndDelayShowGameObject(yaliyu, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate yaliyuHandler = null;
                            yaliyuHandler = (v) =>
                            {
                                yaliyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                yaliyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= yaliyuHandler;
                            };
                            yaliyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += yaliyuHandler;


                        });

                    }

                    // yali's clip for a correct pick.
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4YALIXIAO");
                    OnAnswerCorrect();
                }
                else
                {
                    // Wrong pick for yali: huidacuowu, then back to daiji.
                    yali.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        yali.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                    GameObject x = currentChoiceTarget;
                    x.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        SetDefaultSpineAnimation(x);
                    };

                    // yali's clip for a wrong pick.
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4YALIKU");
                    OnAnswerError();
                }
            }




        }

        /// <summary>
        /// Layer 2 checker, keyed by progress2, with branches for hutao, xiongguo and shushu. It
        /// matches OnChoiceGame1 but uses the stage-2 choices.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            // Debug output on each layer 2 answer.
            Debug.Log("progress 2 check");
            if (animalsSortByPosition[progress2] == hutaoRoot)
            {
                // Correct when the pick is hutao's assigned stage-2 choice.
                if (currentChoiceTarget == animalsFavorites[hutaoRoot])
                {

                    Spine.AnimationState.TrackEntryDelegate hutaoAnswerHandler = null;
                    hutaoAnswerHandler = (v) =>
                    {
                        SetDefaultSpineAnimation(currentChoiceTarget);

                    };
                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += hutaoAnswerHandler;
                    hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += delegate
                    {
                        hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                    };

                    // Same wenhao rule, with the 0.5 s delay from QuestionKuangGame2.
                    if (hutaowenhao.activeSelf)
                    {
                        hutaowenhao.SetActive(false);
                    }
                    else
                    {
                        DelayDo(() =>
                        {
                            hutaowenhao.SetActive(false);
                        }, 0.5f);
                    }





                    // hutao's stage-2 children reveal the answer.
                    if (currentChoiceTarget == choiceRouchuanStage2)
                    {
                        DoAndDelayShowGameObject(hutaorouchuan, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate hutaorouchuanHandler = null;
                            hutaorouchuanHandler = (v) =>
                            {
                                hutaorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                hutaorouchuan.GetComponent<SkeletonGraphic>().AnimationState.Complete -= hutaorouchuanHandler;
                            };
                            hutaorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += hutaorouchuanHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceTudouStage2)
                    {
                        DoAndDelayShowGameObject(hutaotudou, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate hutaotudouHandler = null;
                            hutaotudouHandler = (v) =>
                            {
                                hutaotudou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                hutaotudou.GetComponent<SkeletonGraphic>().AnimationState.Complete -= hutaotudouHandler;
                            };

                            hutaotudou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += hutaotudouHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceXiangchangStage2)
                    {
                        DoAndDelayShowGameObject(hutaoxiangchang, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate hutaoxiangchangHandler = null;
                            hutaoxiangchangHandler = (v) =>
                            {
                                hutaoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                hutaoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.Complete -= hutaoxiangchangHandler;
                            };
                            hutaoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += hutaoxiangchangHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceYuStage2)
                    {
                        DoAndDelayShowGameObject(hutaoyu, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate hutaoyuHandler = null;
                            hutaoyuHandler = (v) =>
                            {
                                hutaoyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                hutaoyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= hutaoyuHandler;
                            };
                            hutaoyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += hutaoyuHandler;


                        });

                    }
                    // hutao's clip for a correct pick.
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4HUTAOXIAO");
                    OnAnswerCorrect();
                }
                else
                {

                    // Wrong pick for hutao.
                    hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                    GameObject x = currentChoiceTarget;
                    x.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        SetDefaultSpineAnimation(x);
                    };
                    // hutao's clip for a wrong pick.
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4HUTAOKU");
                    OnAnswerError();
                }
            }
            else if (animalsSortByPosition[progress2] == xiongguoRoot)
            {
                // xiongguo in layer 2 uses its stage-2 children: rouchuan, tudou, xiangchang and
                // yu.
                if (currentChoiceTarget == animalsFavorites[xiongguoRoot])
                {

                    Spine.AnimationState.TrackEntryDelegate xiongguoAnswerHandler = null;
                    xiongguoAnswerHandler = (v) =>
                    {
                        SetDefaultSpineAnimation(currentChoiceTarget);

                    };
                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += xiongguoAnswerHandler;
                    xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += delegate
                    {
                        xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                    };

                    // Same wenhao rule.
                    if (xiongguowenhao.activeSelf)
                    {
                        xiongguowenhao.SetActive(false);
                    }
                    else
                    {
                        DelayDo(() =>
                        {
                            xiongguowenhao.SetActive(false);
                        }, 0.5f);
                    }





                    // xiongguo's reveal for the picked stage-2 choice.
                    if (currentChoiceTarget == choiceRouchuanStage2)
                    {
                        DoAndDelayShowGameObject(xiongguorouchuan, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate xiongguorouchuanHandler = null;
                            xiongguorouchuanHandler = (v) =>
                            {
                                xiongguorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                xiongguorouchuan.GetComponent<SkeletonGraphic>().AnimationState.Complete -= xiongguorouchuanHandler;
                            };
                            xiongguorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += xiongguorouchuanHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceTudouStage2)
                    {
                        DoAndDelayShowGameObject(xiongguotudou, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate xiongguotudouHandler = null;
                            xiongguotudouHandler = (v) =>
                            {
                                xiongguotudou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                xiongguotudou.GetComponent<SkeletonGraphic>().AnimationState.Complete -= xiongguotudouHandler;
                            };

                            xiongguotudou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += xiongguotudouHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceXiangchangStage2)
                    {
                        DoAndDelayShowGameObject(xiongguoxiangchang, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate xiongguoxiangchangHandler = null;
                            xiongguoxiangchangHandler = (v) =>
                            {
                                xiongguoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                xiongguoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.Complete -= xiongguoxiangchangHandler;
                            };
                            xiongguoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += xiongguoxiangchangHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceYuStage2)
                    {
                        DoAndDelayShowGameObject(xiongguoyu, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate xiongguoyuHandler = null;
                            xiongguoyuHandler = (v) =>
                            {
                                xiongguoyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                xiongguoyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= xiongguoyuHandler;
                            };
                            xiongguoyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += xiongguoyuHandler;


                        });

                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4XIONGGUOXIAO");
                    OnAnswerCorrect();
                }
                else
                {

                    // Wrong pick for xiongguo in layer 2.
                    xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                    GameObject x = currentChoiceTarget;
                    x.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        SetDefaultSpineAnimation(x);
                    };
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4XIONGGUOKU");
                    OnAnswerError();
                }
            }
            else if (animalsSortByPosition[progress2] == shushuRoot)
            {
                // shushu branch, reached only in layer 2.
                if (currentChoiceTarget == animalsFavorites[shushuRoot])
                {

                    Spine.AnimationState.TrackEntryDelegate shushuAnswerHandler = null;
                    shushuAnswerHandler = (v) =>
                    {
                        SetDefaultSpineAnimation(currentChoiceTarget);

                    };
                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += shushuAnswerHandler;
                    shushu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += delegate
                    {
                        shushu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                    };

                    // Same wenhao rule for shushu.
                    if (shushuwenhao.activeSelf)
                    {
                        shushuwenhao.SetActive(false);
                    }
                    else
                    {
                        DelayDo(() =>
                        {
                            shushuwenhao.SetActive(false);
                        }, 0.5f);
                    }




                    // shushu's stage-2 children reveal the answer.
                    if (currentChoiceTarget == choiceRouchuanStage2)
                    {
                        DoAndDelayShowGameObject(shushurouchuan, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate shushurouchuanHandler = null;
                            shushurouchuanHandler = (v) =>
                            {
                                shushurouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                shushurouchuan.GetComponent<SkeletonGraphic>().AnimationState.Complete -= shushurouchuanHandler;
                            };
                            shushurouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += shushurouchuanHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceTudouStage2)
                    {
                        DoAndDelayShowGameObject(shushutudou, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate shushutudouHandler = null;
                            shushutudouHandler = (v) =>
                            {
                                shushutudou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                shushutudou.GetComponent<SkeletonGraphic>().AnimationState.Complete -= shushutudouHandler;
                            };

                            shushutudou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += shushutudouHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceXiangchangStage2)
                    {
                        DoAndDelayShowGameObject(shushuxiangchang, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate shushuxiangchangHandler = null;
                            shushuxiangchangHandler = (v) =>
                            {
                                shushuxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                shushuxiangchang.GetComponent<SkeletonGraphic>().AnimationState.Complete -= shushuxiangchangHandler;
                            };
                            shushuxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += shushuxiangchangHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceYuStage2)
                    {
                        DoAndDelayShowGameObject(shushuyu, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate shushuyuHandler = null;
                            shushuyuHandler = (v) =>
                            {
                                shushuyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                shushuyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= shushuyuHandler;
                            };
                            shushuyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += shushuyuHandler;


                        });

                    }
                    // shushu's clip for a correct pick.
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4SHUSHUXIAO");
                    OnAnswerCorrect();
                }
                else
                {
                    // Wrong pick for shushu.
                    shushu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        shushu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                    GameObject x = currentChoiceTarget;
                    x.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        SetDefaultSpineAnimation(x);
                    };
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4SHUSHUKU");
                    OnAnswerError();
                }
            }





        }

        /// <summary>
        /// Layer 3 checker, keyed by progress3, with branches for xiongguo, tumeimei, yali and
        /// hutao, which are the four animals of StartGame3.
        /// </summary>
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {

            if (animalsSortByPosition[progress3] == xiongguoRoot)
            {
                // Correct when the pick is xiongguo's assigned stage-3 choice.
                if (currentChoiceTarget == animalsFavorites[xiongguoRoot])
                {

                    Spine.AnimationState.TrackEntryDelegate xiongguoAnswerHandler = null;
                    xiongguoAnswerHandler = (v) =>
                    {
                        SetDefaultSpineAnimation(currentChoiceTarget);

                    };
                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += xiongguoAnswerHandler;
                    xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += delegate
                    {
                        xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                    };

                    // Same wenhao rule, with the delay QuestionKuangGame3 uses.
                    if (xiongguowenhao.activeSelf)
                    {
                        xiongguowenhao.SetActive(false);
                    }
                    else
                    {
                        DelayDo(() =>
                        {
                            xiongguowenhao.SetActive(false);
                        }, 0.5f);
                    }




                    // xiongguo's stage-3 children: rouchuan, shenghao, xiangchang and xianggu.
                    if (currentChoiceTarget == choiceRouchuanStage3)
                    {
                        DoAndDelayShowGameObject(xiongguorouchuan, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate xiongguorouchuanHandler = null;
                            xiongguorouchuanHandler = (v) =>
                            {
                                xiongguorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                xiongguorouchuan.GetComponent<SkeletonGraphic>().AnimationState.Complete -= xiongguorouchuanHandler;
                            };
                            xiongguorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += xiongguorouchuanHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceShenghaoStage3)
                    {
                        DoAndDelayShowGameObject(xiongguoshenghao, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate xiongguoshenghaoHandler = null;
                            xiongguoshenghaoHandler = (v) =>
                            {
                                xiongguoshenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                xiongguoshenghao.GetComponent<SkeletonGraphic>().AnimationState.Complete -= xiongguoshenghaoHandler;
                            };

                            xiongguoshenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += xiongguoshenghaoHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceXiangchangStage3)
                    {
                        DoAndDelayShowGameObject(xiongguoxiangchang, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate xiongguoxiangchangHandler = null;
                            xiongguoxiangchangHandler = (v) =>
                            {
                                xiongguoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                xiongguoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.Complete -= xiongguoxiangchangHandler;
                            };
                            xiongguoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += xiongguoxiangchangHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceXiangguStage3)
                    {
                        DoAndDelayShowGameObject(xiongguoxianggu, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate xiongguoxiangguHandler = null;
                            xiongguoxiangguHandler = (v) =>
                            {
                                xiongguoxianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                xiongguoxianggu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= xiongguoxiangguHandler;
                            };
                            xiongguoxianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += xiongguoxiangguHandler;


                        });

                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4XIONGGUOXIAO");
                    OnAnswerCorrect();
                }
                else
                {

                    // Wrong pick for xiongguo in layer 3.
                    xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                    GameObject x = currentChoiceTarget;
                    x.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        SetDefaultSpineAnimation(x);
                    };
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4XIONGGUOKU");
                    OnAnswerError();
                }
            }
            else if (animalsSortByPosition[progress3] == tumeimeiRoot)
            {
                // tumeimei branch for layer 3.
                if (currentChoiceTarget == animalsFavorites[tumeimeiRoot])
                {

                    Spine.AnimationState.TrackEntryDelegate tumeimeiAnswerHandler = null;
                    tumeimeiAnswerHandler = (v) =>
                    {
                        SetDefaultSpineAnimation(currentChoiceTarget);

                    };
                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += tumeimeiAnswerHandler;
                    tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += delegate
                    {
                        tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                    };

                    // Same wenhao rule.
                    if (tumeimeiwenhao.activeSelf)
                    {
                        tumeimeiwenhao.SetActive(false);
                    }
                    else
                    {
                        DelayDo(() =>
                        {
                            tumeimeiwenhao.SetActive(false);
                        }, 0.5f);
                    }




                    // tumeimei's stage-3 children reveal the answer.
                    if (currentChoiceTarget == choiceRouchuanStage3)
                    {
                        DoAndDelayShowGameObject(tumeimeirouchuan, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate tumeimeirouchuanHandler = null;
                            tumeimeirouchuanHandler = (v) =>
                            {
                                tumeimeirouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                tumeimeirouchuan.GetComponent<SkeletonGraphic>().AnimationState.Complete -= tumeimeirouchuanHandler;
                            };
                            tumeimeirouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += tumeimeirouchuanHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceShenghaoStage3)
                    {
                        DoAndDelayShowGameObject(tumeimeishenghao, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate tumeimeishenghaoHandler = null;
                            tumeimeishenghaoHandler = (v) =>
                            {
                                tumeimeishenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                tumeimeishenghao.GetComponent<SkeletonGraphic>().AnimationState.Complete -= tumeimeishenghaoHandler;
                            };

                            tumeimeishenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += tumeimeishenghaoHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceXiangchangStage3)
                    {
                        DoAndDelayShowGameObject(tumeimeixiangchang, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate tumeimeixiangchangHandler = null;
                            tumeimeixiangchangHandler = (v) =>
                            {
                                tumeimeixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                tumeimeixiangchang.GetComponent<SkeletonGraphic>().AnimationState.Complete -= tumeimeixiangchangHandler;
                            };
                            tumeimeixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += tumeimeixiangchangHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceXiangguStage3)
                    {
                        DoAndDelayShowGameObject(tumeimeixianggu, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate tumeimeixiangguHandler = null;
                            tumeimeixiangguHandler = (v) =>
                            {
                                tumeimeixianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                tumeimeixianggu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= tumeimeixiangguHandler;
                            };
                            tumeimeixianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += tumeimeixiangguHandler;


                        });

                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4TUMEIMEIXIAO");
                    OnAnswerCorrect();
                }
                else
                {
                    // Wrong pick for tumeimei in layer 3.
                    tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                    GameObject x = currentChoiceTarget;
                    x.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        SetDefaultSpineAnimation(x);
                    };
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4TUMEIMEIKU");
                    OnAnswerError();
                }
            }
            else if (animalsSortByPosition[progress3] == yaliRoot)
            {
                // yali branch for layer 3.
                if (currentChoiceTarget == animalsFavorites[yaliRoot])
                {

                    Spine.AnimationState.TrackEntryDelegate yaliAnswerHandler = null;
                    yaliAnswerHandler = (v) =>
                    {
                        SetDefaultSpineAnimation(currentChoiceTarget);

                    };
                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += yaliAnswerHandler;
                    yali.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += delegate
                    {
                        yali.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                    };

                    // Same wenhao rule.
                    if (yaliwenhao.activeSelf)
                    {
                        yaliwenhao.SetActive(false);
                    }
                    else
                    {
                        DelayDo(() =>
                        {
                            yaliwenhao.SetActive(false);
                        }, 0.5f);
                    }




                    // yali's stage-3 children reveal the answer.
                    if (currentChoiceTarget == choiceRouchuanStage3)
                    {
                        DoAndDelayShowGameObject(yalirouchuan, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate yalirouchuanHandler = null;
                            yalirouchuanHandler = (v) =>
                            {
                                yalirouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                yalirouchuan.GetComponent<SkeletonGraphic>().AnimationState.Complete -= yalirouchuanHandler;
                            };
                            yalirouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += yalirouchuanHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceShenghaoStage3)
                    {
                        DoAndDelayShowGameObject(yalishenghao, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate yalishenghaoHandler = null;
                            yalishenghaoHandler = (v) =>
                            {
                                yalishenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                yalishenghao.GetComponent<SkeletonGraphic>().AnimationState.Complete -= yalishenghaoHandler;
                            };

                            yalishenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += yalishenghaoHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceXiangchangStage3)
                    {
                        DoAndDelayShowGameObject(yalixiangchang, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate yalixiangchangHandler = null;
                            yalixiangchangHandler = (v) =>
                            {
                                yalixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                yalixiangchang.GetComponent<SkeletonGraphic>().AnimationState.Complete -= yalixiangchangHandler;
                            };
                            yalixiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += yalixiangchangHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceXiangguStage3)
                    {
                        DoAndDelayShowGameObject(yalixianggu, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate yalixiangguHandler = null;
                            yalixiangguHandler = (v) =>
                            {
                                yalixianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                yalixianggu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= yalixiangguHandler;
                            };
                            yalixianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += yalixiangguHandler;


                        });

                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4YALIXIAO");
                    OnAnswerCorrect();
                }
                else
                {
                    // Wrong pick for yali in layer 3.
                    yali.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        yali.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                    GameObject x = currentChoiceTarget;
                    x.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        SetDefaultSpineAnimation(x);
                    };

                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4YALIKU");
                    OnAnswerError();
                }
            }
            else if (animalsSortByPosition[progress3] == hutaoRoot)
            {
                // hutao branch for layer 3.
                if (currentChoiceTarget == animalsFavorites[hutaoRoot])
                {

                    Spine.AnimationState.TrackEntryDelegate hutaoAnswerHandler = null;
                    hutaoAnswerHandler = (v) =>
                    {
                        SetDefaultSpineAnimation(currentChoiceTarget);

                    };
                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += hutaoAnswerHandler;
                    hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += delegate
                    {
                        hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                    };

                    // Same wenhao rule.
                    if (hutaowenhao.activeSelf)
                    {
                        hutaowenhao.SetActive(false);
                    }
                    else
                    {
                        DelayDo(() =>
                        {
                            hutaowenhao.SetActive(false);
                        }, 0.5f);
                    }




                    if (currentChoiceTarget == choiceRouchuanStage3)
                    {
                        DoAndDelayShowGameObject(hutaorouchuan, () =>
                        {
                            // This case chains huidazhengque after ruchang with an inline delegate
                            // instead of a named handler.
                            hutaorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
                            {
                                hutaorouchuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);

                            };
                        });
                    }
                    else if (currentChoiceTarget == choiceShenghaoStage3)
                    {
                        DoAndDelayShowGameObject(hutaoshenghao, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate hutaoshenghaoHandler = null;
                            hutaoshenghaoHandler = (v) =>
                            {
                                hutaoshenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                hutaoshenghao.GetComponent<SkeletonGraphic>().AnimationState.Complete -= hutaoshenghaoHandler;
                            };

                            hutaoshenghao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += hutaoshenghaoHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceXiangchangStage3)
                    {
                        DoAndDelayShowGameObject(hutaoxiangchang, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate hutaoxiangchangHandler = null;
                            hutaoxiangchangHandler = (v) =>
                            {
                                hutaoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                hutaoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.Complete -= hutaoxiangchangHandler;
                            };
                            hutaoxiangchang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += hutaoxiangchangHandler;
                        });
                    }
                    else if (currentChoiceTarget == choiceXiangguStage3)
                    {
                        DoAndDelayShowGameObject(hutaoxianggu, () =>
                        {
                            Spine.AnimationState.TrackEntryDelegate hutaoxiangguHandler = null;
                            hutaoxiangguHandler = (v) =>
                            {
                                hutaoxianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                hutaoxianggu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= hutaoxiangguHandler;
                            };
                            hutaoxianggu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += hutaoxiangguHandler;


                        });

                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4HUTAOXIAO");
                    OnAnswerCorrect();
                }
                else
                {
                    // Wrong pick for hutao in layer 3.
                    hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                    GameObject x = currentChoiceTarget;
                    x.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate
                    {
                        SetDefaultSpineAnimation(x);
                    };
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L4HUTAOKU");
                    OnAnswerError();
                }
            }
        }

        /// <summary>
        /// Hides the four cursors and forgets currentCursor, so Update will not bring one back
        /// until HightLightTarget sets it again.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            cursor2.SetActive(false);
            cursor3.SetActive(false);
            cursor4.SetActive(false);

            currentCursor = null;
        }

        /// <summary>
        /// Handles a correct pick: it counts the answer, stops the introduction clip and hides the
        /// cursor. At 1 s it plays the correct sound, plus the O animation if this was the layer's
        /// last animal. At 2.5 s it opens the next animal's question or, after the last animal,
        /// runs the layer exit when one is due and calls NextGame 1 s later.
        /// </summary>
        public void OnAnswerCorrect()
        {
            // currectCount is inherited.
            currectCount++;
            StopSoundDetal();
            HideAllCursor();
            // PK mode records a win. Otherwise ReAnswer is cleared so NextGame advances instead of
            // repeating.
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {

                ReAnswer = false;

            }

            // t1 is an int of 1, so t1 + t2 below gives 2.5 seconds.
            var t1 = 1;
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                // Progress only advances in the 2.5 s step, so here it still names the animal just
                // answered. Index 2 is the third and last animal in layers 1 and 2, and index 3 is
                // the fourth in layer 3.
                if ((gameLayer == 1 && progress1 == 2) || (gameLayer == 2 && progress2 == 2) || (gameLayer == 3 && progress3 == 3))
                {
                    DoAndDelayShowGameObject(ox_spine, () =>
                    {

                        ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false).Complete += delegate
                        {
                            ox_spine.SetActive(false);
                        };


                    });
                }

            }, t1);

            var t2 = 1.5f;
            DelayDo(() =>
            {

                // Advances to the next animal and calls AfterGameInit with continueGame true,
                // which keeps the highlight and brings in that animal's kuang. Example: after the
                // first correct answer of layer 1, progress1 goes from 0 to 1.
                if (gameLayer == 1 && progress1 == 0)
                {
                    progress1 = 1;
                    AfterGameInit(1, true);
                }
                else if (gameLayer == 1 && progress1 == 1)
                {
                    progress1 = 2;
                    AfterGameInit(1, true);
                }
                else if (gameLayer == 2 && progress2 == 0)
                {
                    progress2 = 1;
                    AfterGameInit(2, true);
                }
                else if (gameLayer == 2 && progress2 == 1)
                {
                    progress2 = 2;
                    AfterGameInit(2, true);
                }
                else if (gameLayer == 3 && progress3 == 0)
                {
                    // Layer 3 has a fourth animal, so its chain goes one step further, up to
                    // progress3 3.
                    progress3 = 1;
                    AfterGameInit(3, true);
                }
                else if (gameLayer == 3 && progress3 == 1)
                {
                    progress3 = 2;
                    AfterGameInit(3, true);

                }
                else if (gameLayer == 3 && progress3 == 2)
                {
                    progress3 = 3;
                    AfterGameInit(3, true);

                }
                else
                {
                    //过层特效
                    if (gameLayer + 1 <= 3 && !isPKModel)
                    {

                        // The exit runs only outside PK mode and only when another layer follows,
                        // that is after layers 1 and 2. The three animals, taken left to right,
                        // slide to x -1551, -1200 and -838, the same start points StartGame1 and
                        // StartGame2 use.
                        if (gameLayer == 1)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicQuit");
                            GameObject x1 = animalsSortByPosition[0];
                            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(x1, () =>
                            {
                                x1.transform.DOLocalMove(new Vector3(-1551, 0f, 0f), 1).SetEase(Ease.InOutQuint);
                            });
                            GameObject x2 = animalsSortByPosition[1];
                            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(x2, () =>
                            {
                                x2.transform.DOLocalMove(new Vector3(-1200f, 0f, 0f), 1).SetEase(Ease.InOutQuint);
                            });
                            GameObject x3 = animalsSortByPosition[2];
                            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(x3, () =>
                            {
                                x3.transform.DOLocalMove(new Vector3(-838f, 0f, 0f), 1).SetEase(Ease.InOutQuint);
                            });
                            // The choices are hidden once the pan has slid back down.
                            pan.transform.DOLocalMove(new Vector3(0, -520f, 0f), 1).SetEase(Ease.InOutQuint).OnComplete(() =>
                           {

                               for (int i = 0; i < toShowList.Count; i++)
                               {
                                   toShowList[i].SetActive(false);
                               }

                           });
                        }
                        else if (gameLayer == 2)
                        {
                            // Layer 2's exit is identical, so the next layer starts from a
                            // consistent off-screen layout.
                            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicQuit");
                            GameObject x1 = animalsSortByPosition[0];
                            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(x1, () =>
                            {
                                x1.transform.DOLocalMove(new Vector3(-1551, 0f, 0f), 1).SetEase(Ease.InOutQuint);
                            });
                            GameObject x2 = animalsSortByPosition[1];
                            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(x2, () =>
                            {
                                x2.transform.DOLocalMove(new Vector3(-1200f, 0f, 0f), 1).SetEase(Ease.InOutQuint);
                            });
                            GameObject x3 = animalsSortByPosition[2];
                            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(x3, () =>
                            {
                                x3.transform.DOLocalMove(new Vector3(-838f, 0f, 0f), 1).SetEase(Ease.InOutQuint);
                            });
                            pan.transform.DOLocalMove(new Vector3(0, -520f, 0f), 1).SetEase(Ease.InOutQuint).OnComplete(() =>
                           {

                               for (int i = 0; i < toShowList.Count; i++)
                               {
                                   toShowList[i].SetActive(false);
                               }

                           });

                        }



                    }

                    // NextGame runs 1 s later, 3.5 s after the answer. In PK mode it reports the
                    // result, and after layer 3 it ends the game.
                    var t3 = 1f;
                    DelayDo(() =>
                        {

                            NextGame();

                        }, t3);

                }


            }, t1 + t2);
        }

        /// <summary>
        /// Handles a wrong pick: it stops the introduction clip, records the outcome, plays the
        /// error sound and the X animation, then calls NextGame after a delay. Outside PK mode that
        /// repeats the question through RestartGame; in PK mode it reports a loss.
        /// </summary>
        public void OnAnswerError()
        {
            StopSoundDetal();
            if (isPKModel)
            {
                // ReAnswer stays false in PK mode, so NextGame reports the result instead of
                // repeating.
                ReAnswer = false;
                PKResult = false;
            }
            else
            {

                // errorCount is inherited. ReAnswer makes the next NextGame reopen the same
                // question.
                errorCount++;
                ReAnswer = true;
            }

            SingletonMono<SoundMgr>.Instance.PlayError();
            // The X animation deactivates ox_spine when it completes.
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false).Complete += delegate
                {
                    ox_spine.SetActive(false);
                };


            });


            // NextGame follows 1 s later outside PK mode and 2 s later in PK mode.
            float finalTime = 1f;
            if (isPKModel)
            {
                finalTime = 2f;
            }
            DelayDo(() =>
            {
                NextGame();
            }, finalTime);
        }



        /// <summary>
        /// Idle hint: loops daantixing on the choice assigned in animalsFavorites to the animal
        /// asked now. The layer and its progress select the branch. In each layer's checks for the
        /// animal, the final else covers the remaining animal, and in each check for the choice it
        /// covers the remaining choice.
        /// </summary>
        private void DoTipContent()
        {
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            string tipName = "daantixing";
            // Layer 1 checks xiongguo and tumeimei, with yali in the else.
            if (gameLayer == 1)
            {
                //问XIAO的时候会清楚掉提示动画
                if (animalsSortByPosition[progress1] == xiongguoRoot)
                {



                    // When xiongguo's favorite is none of the first three stage-1 choices, the
                    // else plays the hint on choiceYuStage1.
                    if (animalsFavorites[xiongguoRoot] == choiceXiangchangStage1)
                    {
                        choiceXiangchangStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[xiongguoRoot] == choiceXiaStage1)
                    {
                        choiceXiaStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[xiongguoRoot] == choiceYumiStage1)
                    {
                        choiceYumiStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else
                    {
                        choiceYuStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                }
                else if (animalsSortByPosition[progress1] == tumeimeiRoot)
                {
                    // Same lookup for tumeimei.
                    if (animalsFavorites[tumeimeiRoot] == choiceXiangchangStage1)
                    {
                        choiceXiangchangStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[tumeimeiRoot] == choiceXiaStage1)
                    {
                        choiceXiaStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[tumeimeiRoot] == choiceYumiStage1)
                    {
                        choiceYumiStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else
                    {
                        choiceYuStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                }
                else
                {
                    // yali's lookup in layer 1.
                    if (animalsFavorites[yaliRoot] == choiceXiangchangStage1)
                    {
                        choiceXiangchangStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[yaliRoot] == choiceXiaStage1)
                    {
                        choiceXiaStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[yaliRoot] == choiceYumiStage1)
                    {
                        choiceYumiStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else
                    {
                        choiceYuStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                }
            }
            else if (gameLayer == 2)
            {
                // Layer 2 checks hutao and xiongguo, with shushu in the else.
                if (animalsSortByPosition[progress2] == hutaoRoot)
                {
                    if (animalsFavorites[hutaoRoot] == choiceRouchuanStage2)
                    {
                        choiceRouchuanStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[hutaoRoot] == choiceTudouStage2)
                    {
                        choiceTudouStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[hutaoRoot] == choiceXiangchangStage2)
                    {
                        choiceXiangchangStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else
                    {
                        choiceYuStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                }
                else if (animalsSortByPosition[progress2] == xiongguoRoot)
                {
                    // xiongguo's stage-2 lookup.
                    if (animalsFavorites[xiongguoRoot] == choiceRouchuanStage2)
                    {
                        choiceRouchuanStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[xiongguoRoot] == choiceTudouStage2)
                    {
                        choiceTudouStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[xiongguoRoot] == choiceXiangchangStage2)
                    {
                        choiceXiangchangStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else
                    {
                        choiceYuStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                }
                else
                {
                    // shushu's stage-2 lookup.
                    if (animalsFavorites[shushuRoot] == choiceRouchuanStage2)
                    {
                        choiceRouchuanStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[shushuRoot] == choiceTudouStage2)
                    {
                        choiceTudouStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[shushuRoot] == choiceXiangchangStage2)
                    {
                        choiceXiangchangStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else
                    {
                        choiceYuStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }

                }
            }
            else if (gameLayer == 3)
            {
                // Layer 3 checks xiongguo, tumeimei and yali, with hutao in the else.
                if (animalsSortByPosition[progress3] == xiongguoRoot)
                {
                    if (animalsFavorites[xiongguoRoot] == choiceRouchuanStage3)
                    {
                        choiceRouchuanStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[xiongguoRoot] == choiceShenghaoStage3)
                    {
                        choiceShenghaoStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[xiongguoRoot] == choiceXiangchangStage3)
                    {
                        choiceXiangchangStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else
                    {
                        choiceXiangguStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                }
                else if (animalsSortByPosition[progress3] == tumeimeiRoot)
                {
                    // tumeimei's stage-3 lookup.
                    if (animalsFavorites[tumeimeiRoot] == choiceRouchuanStage3)
                    {
                        choiceRouchuanStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[tumeimeiRoot] == choiceShenghaoStage3)
                    {
                        choiceShenghaoStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[tumeimeiRoot] == choiceXiangchangStage3)
                    {
                        choiceXiangchangStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else
                    {
                        choiceXiangguStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                }
                else if (animalsSortByPosition[progress3] == yaliRoot)
                {
                    // yali's stage-3 lookup.
                    if (animalsFavorites[yaliRoot] == choiceRouchuanStage3)
                    {
                        choiceRouchuanStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[yaliRoot] == choiceShenghaoStage3)
                    {
                        choiceShenghaoStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[yaliRoot] == choiceXiangchangStage3)
                    {
                        choiceXiangchangStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else
                    {
                        choiceXiangguStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                }
                else
                {
                    // hutao's stage-3 lookup, which the else reaches.
                    if (animalsFavorites[hutaoRoot] == choiceRouchuanStage3)
                    {
                        choiceRouchuanStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[hutaoRoot] == choiceShenghaoStage3)
                    {
                        choiceShenghaoStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else if (animalsFavorites[hutaoRoot] == choiceXiangchangStage3)
                    {
                        choiceXiangchangStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                    else
                    {
                        choiceXiangguStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, tipName, true);
                    }
                }
            }

            Debug.Log("do tip content");



        }

        /// <summary>
        /// Resets all twelve choice skeletons to their setup pose and clears their tracks, ending
        /// the hint loop on whichever choice DoTipContent set.
        /// </summary>
        private void StopTipContent()
        {
            SetDefaultSpineAnimation(choiceXiaStage1);
            SetDefaultSpineAnimation(choiceYumiStage1);
            SetDefaultSpineAnimation(choiceXiangchangStage1);
            SetDefaultSpineAnimation(choiceYuStage1);
            SetDefaultSpineAnimation(choiceRouchuanStage2);
            SetDefaultSpineAnimation(choiceTudouStage2);
            SetDefaultSpineAnimation(choiceYuStage2);
            SetDefaultSpineAnimation(choiceXiangchangStage2);
            SetDefaultSpineAnimation(choiceShenghaoStage3);
            SetDefaultSpineAnimation(choiceXiangguStage3);
            SetDefaultSpineAnimation(choiceRouchuanStage3);
            SetDefaultSpineAnimation(choiceXiangchangStage3);
            Debug.Log("stop tip content");
        }



        /// <summary>
        /// Opens input in Update. AfterGameInit and RestartGame call it.
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
        }

        /// <summary>
        /// Closes input. Update calls it as soon as Enter is read.
        /// </summary>
        public void SetCannotChoice()
        {
            canChoice = false;
        }

        /// <summary>
        /// Puts a skeleton back to its setup pose and clears all its tracks. It does nothing when
        /// the SkeletonGraphic has no Skeleton yet.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {

            SkeletonGraphic sg = g.GetComponent<SkeletonGraphic>();
            // Skeleton is null before the graphic has been initialized, so this guard skips the
            // reset in that case.
            if (sg.Skeleton != null)
            {
                sg.Skeleton.SetToSetupPose();
                sg.AnimationState.ClearTracks();
            }
        }



        /// <summary>
        /// Maps the play mode from DataMgr. Review, DayTask and DayTaskRestart give normal play, Pk
        /// gives PK mode and stores the PK layer index, and any other mode gives normal play.
        /// </summary>
        private bool IsPKMode()
        {
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Review) { return false; }
            else if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.DayTask) { return false; }
            else if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.DayTaskRestart) { return false; }
            else if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                // pkRound is set only here, and only in PK mode.
                pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                return true;
            }

            return false;

        }

        /// <summary>
        /// 一定不能直接设置对象的坐标，0的时候Display为false，无法再设置了
        /// </summary>
        void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            // Created on first use.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            // Only the first local position of each object is kept. Later calls for the same
            // object pass that original position even if the object has moved since.
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }

            // Each call adds a new DelayPlayer to g itself and hands it g, the stored position and
            // the action.
            var pt1 = g.AddComponent<DelayPlayer>();
            pt1.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {

            // Adds a new DelayPlayer to g and hands over g and the action without a stored
            // position. The slide-ins use this because they move the roots with their own tweens.
            var pt1 = g.AddComponent<DelayPlayer>();
            pt1.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        DelayPlayer DelayDo(Action action, float v)
        {
            // Adds a new DelayPlayer to this panel's own object, passes it the action and v, and
            // returns the component.
            var pt1 = gameObject.AddComponent<DelayPlayer>();
            return pt1.DelayDo(action, v);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Kills every running DOTween tween, including the swap and slide tweens, so their
            // OnComplete callbacks do not run against the destroyed panel.
            DOTween.KillAll();

        }



        /// <summary>
        /// Empty map. It must exist before AddCheckTarget runs.
        /// </summary>
        void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Adds gameObject to the list for layer, creating the list on first use and skipping an
        /// object already present.
        /// </summary>
        void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            List<GameObject> list = inputLayerChecks[layer];
            if (!list.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Makes g the navigation start and sets currentLayer to the layer containing it. When g is
        /// in no layer, both stay unchanged.
        /// </summary>
        void SetDefaultInputObject(GameObject g)
        {

            // InitAllGameStates registers each choice in exactly one layer, so the first match is
            // the only match.
            foreach (var layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = layer;//标记为now层
                    break;
                }
            }
        }

        /// <summary>
        /// Picks the nearest choice in the current layer whose direction from lastCheck lies within
        /// angleOfCheck of inputDirection, makes it lastCheck and returns it. With no candidate it
        /// returns lastCheck unchanged. Example: choices sit at x -300, -100, 100 and 300 on one
        /// line, with lastCheck at -100. Right finds 100 and 300 straight ahead and picks the
        /// nearer 100; Up finds nothing and stays.
        /// </summary>
        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Diagonal input from two arrows becomes a unit vector, so the dot product below is a
            // true cosine.
            inputDirection = Vector3.Normalize(inputDirection);
            // currentLayer must already be set by SetDefaultInputObject. The dictionary indexer
            // throws for a key it does not hold, such as -1.
            List<GameObject> checks = inputLayerChecks[currentLayer];
            //限制角度的余弦值
            float angleCos = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            //到目标最小距离
            float minDistance = float.MaxValue;
            GameObject targetGameObject = null;


            foreach (var go in checks)
            {
                if (go != lastCheck)
                {
                    // Uses world positions, the same space InitRandomList places the choices in.
                    Vector3 distanceVector = go.transform.position - lastCheck.transform.position;

                    Vector3 normalizedDistanceVector = Vector3.Normalize(distanceVector);

                    // The dot product of two unit vectors is the cosine of the angle between them.
                    float eulerAngle = Vector3.Dot(normalizedDistanceVector, inputDirection);

                    // The comparison is strict, so only directions less than 60 degrees off count,
                    // since cosine 0.5 is not above 0.5.
                    if (eulerAngle > angleCos)
                    {
                        // Squared distance ranks candidates the same way as distance, without a
                        // square root.
                        float distance = Vector3.SqrMagnitude(distanceVector);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            targetGameObject = go;
                        }
                    }
                }
            }


            // Only a found target replaces lastCheck, so a press with no candidate keeps the
            // selection.
            if (targetGameObject != null)
            {
                lastCheck = targetGameObject;
            }

            return lastCheck;
        }

      

    }
}
