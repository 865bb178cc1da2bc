/*
 * Runs a three-round exercise on a Unity UI panel. Three or four guanzi objects, each a back part
 * with a separate clickable front (qian), slide in. A qiu clip plays toward one random front,
 * which becomes targetAnswer. Animator clips then swap two or three objects per pass, and the
 * player picks one with arrow keys and Enter or by click. Start wires the clicks and calls
 * ShowTitle, whose four-second delay calls NextGame to pick StartGame1, 2 or 3. Each StartGame
 * chains timed DelayDo steps, shuffles through RandomPositions, registers the fronts as navigation
 * targets and calls AfterGameInit; OnChoiceGame1 then leads to OnAnswerCorrect or OnAnswerError,
 * which call NextGame again.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using Solraro;
using Random = UnityEngine.Random;

namespace ETHotfix
{
    /// <summary>
    /// Reads state it doesn't declare, such as isPause, isTips, timerCount, currectCount and
    /// errorCount, and calls GetPause and GameOverSendScore, all through its GameBasePanel base.
    /// </summary>
    public class GamePrimaryT15L4 : GameBasePanel
    {
        #region element

        /// <summary>
        /// Public so Unity serializes them; Start, ShowTitle and the round methods use them without
        /// null checks, so each one must be set.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;
        public GameObject bg;

        /// <summary>
        /// Each guanzi group is a back object, its parts and a front. The rounds reach the parts
        /// through transform.Find paths relative to the back (hou, qiu/guang_spine, qiu/qiu_spine,
        /// posui_spine), so those child names must exist under every back object.
        /// </summary>
        public GameObject guanzi1;
        public GameObject guanzi1_hou;
        public GameObject guanzi1_qiu;
        public GameObject guanzi1_qiu_guang_spine;
        public GameObject guanzi1_qiu_qiu_spine;
        public GameObject guanzi1_qian;
        public GameObject guanzi1_posui_spine;

        public GameObject guanzi2;
        public GameObject guanzi2_hou;
        public GameObject guanzi2_qiu;
        public GameObject guanzi2_qiu_guang_spine;
        public GameObject guanzi2_qiu_qiu_spine;
        public GameObject guanzi2_qian;
        public GameObject guanzi2_posui_spine;

        public GameObject guanzi3;
        public GameObject guanzi3_hou;
        public GameObject guanzi3_qiu;
        public GameObject guanzi3_qiu_guang_spine;
        public GameObject guanzi3_qiu_qiu_spine;
        public GameObject guanzi3_qian;
        public GameObject guanzi3_posui_spine;

        public GameObject guanzi4;
        public GameObject guanzi4_hou;
        public GameObject guanzi4_qiu;
        public GameObject guanzi4_qiu_guang_spine;
        public GameObject guanzi4_qiu_qiu_spine;
        public GameObject guanzi4_qian;
        public GameObject guanzi4_posui_spine;
        #endregion

        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        private Canvas canvas;
        /// <summary>
        /// Seconds the tip timer must run in Update, while isTips is set, before DoTipContent fires
        /// once.
        /// </summary>
        private float tipMaxTime = 10f;
        private Animator qiuAnimator;
        public GameObject qiu;
        private bool playPrologue = true;
        /// <summary>
        /// Time scale for one swap pass. DoRandom sets each Animator speed to 1 / randomSpeed and
        /// waits the nominal clip time multiplied by randomSpeed. Each StartGame overwrites it
        /// (0.5, 0.45, 0.35) before shuffling.
        /// </summary>
        private float randomSpeed = 0.2f;
        private float maxGuanzi = 3;
        private bool isPrologue;
        /// <summary>
        /// Plays the intro clip without looping. StopSoundDetal stops it by the same name, and both
        /// answer handlers call that so it doesn't overlap the feedback sounds.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT15L4", false);
        }
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false);
        }
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT15L4");
        }
   
        /// <summary>
        /// Current round, 1 to 3. Normal mode increments it in NextGame, so reaching 4 ends the
        /// session; PK mode sets it directly from pkRound.
        /// </summary>
        private int gameLayer = 0;
        /// <summary>
        /// Walks up from the parent until a transform carrying a Canvas is found, then caches it,
        /// so the walk runs only while the cached canvas is null.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                var p = gameObject.transform.parent;
                while (true)
                {
                    if (p.GetComponent<Canvas>() != null)
                    {
                        break;
                    }
                    else
                    {
                        p = p.transform.parent;
                    }
                }
                this.canvas = p.GetComponent<Canvas>();
                return canvas;
            }
            return canvas;
        }

        /// <summary>
        /// Sizes the RectTransform to the screen in canvas units by dividing pixels by the canvas
        /// scale factor. For example, a 1920x1080 screen with scaleFactor 1.5 gives 1280x720.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            var rectTransform = g.GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }
        /// <summary>
        /// Horizontal offset added to each base position, so objects start 1300 local units to the
        /// right of their slot and slide in with DOLocalMove.
        /// </summary>
        private float startPositionX =  1300;
        private string introduceString = string.Empty;

        private Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Key into inputLayerChecks for arrow navigation; stays -1 until SetDefaultInputObject
        /// finds the layer that contains the default object.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// Half-angle in degrees of the cone that GetNextInputObject searches along the pressed
        /// direction.
        /// </summary>
        private float angleOfCheck = 60;
        /// <summary>
        /// PK-mode outcome of the single round, reported to PkQuestionMgr on the following NextGame
        /// call.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// Set after a wrong answer outside PK mode so NextGame replays the same gameLayer instead
        /// of advancing.
        /// </summary>
        private bool ReAnswer;
        /// <summary>
        /// tip arms the tip timer in Update; doTip records that DoTipContent already fired for the
        /// current timer run.
        /// </summary>
        private bool tip;
        private bool doTip;
        private float tipCurrentTime;
        /// <summary>
        /// In PK mode the first NextGame call starts a round and sets this; the next call reports
        /// the result instead.
        /// </summary>
        private bool playedPK;

        private List<GameObject> toShowList;
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;
        /// <summary>
        /// Resets each of the four posui spines to setup pose with no tracks, so a replayed round
        /// doesn't begin from the last frame of an earlier break animation.
        /// </summary>
        public void SetDeafultSpinePosui()
        {
            SetDefaultSpineAnimation(guanzi1_posui_spine);
            SetDefaultSpineAnimation(guanzi2_posui_spine);
            SetDefaultSpineAnimation(guanzi3_posui_spine);
            SetDefaultSpineAnimation(guanzi4_posui_spine);
        }
        /// <summary>
        /// Shuffle state. RandomPositions stores the callback and sets currentRandomCount to 1, and
        /// each DoRandom pass compares it with randomCount before running another. That makes
        /// randomCount passes in total, e.g. 8 for rounds 1 and 2.
        /// </summary>
        Action randomPositionsCallBack;
        int randomCount = 0;
        int currentRandomCount = 0;
        protected override void Start()
        {
            // Swaps the shaders on the dui and cuo images under ox_spine for UI/drawDui and
            // UI/drawCuo, looked up by name with Shader.Find.
            ox_spine.transform.Find("dui").GetComponent<UnityEngine.UI.Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<UnityEngine.UI.Image>().material.shader = Shader.Find("UI/drawCuo");

            // Each front reacts to a click only while the panel isn't paused and canChoice is set.
            // It moves the cursor onto that front and submits it to OnChoiceGame1, the same
            // evaluation Enter uses.
            guanzi1_qian.AddClickEvent().OnClick(() =>
            {
                var b = false;
                if (this.isPause)
                {
                    b = true;
                }
                if (!canChoice)
                {
                    b = true;
                }
                if (b)
                {
                    return;
                }
                HightLightTarget(guanzi1_qian);
                OnChoiceGame1(guanzi1_qian);
            });
            guanzi2_qian.AddClickEvent().OnClick(() =>
            {
                var b = false;
                if (this.isPause)
                {
                    b = true;
                }
                if (!canChoice)
                {
                    b = true;
                }
                if (b)
                {
                    return;
                }
                HightLightTarget(guanzi2_qian);
                OnChoiceGame1(guanzi2_qian);
            });
            guanzi3_qian.AddClickEvent().OnClick(() =>
            {
                var b = false;
                if (this.isPause)
                {
                    b = true;
                }
                if (!canChoice)
                {
                    b = true;
                }
                if (b)
                {
                    return;
                }
                HightLightTarget(guanzi3_qian);
                OnChoiceGame1(guanzi3_qian);
            });
            guanzi4_qian.AddClickEvent().OnClick(() =>
            {
                var b = false;
                if (this.isPause)
                {
                    b = true;
                }
                if (!canChoice)
                {
                    b = true;
                }
                if (b)
                {
                    return;
                }
                HightLightTarget(guanzi4_qian);
                OnChoiceGame1(guanzi4_qian);
            });

            // Must be found before any StartGame runs, since each one reads frontsParent.transform
            // first; the rounds later reassign it to the fronts' actual parent.
            frontsParent = gameObject.transform.Find("Game/Front").gameObject;

            SetDeafultSpinePosui();
            // 隐藏所有内容
            guanzi1.SetActive(false);
            guanzi1_qian.SetActive(false);
            guanzi2.SetActive(false);
            guanzi2_qian.SetActive(false);
            guanzi3.SetActive(false);
            guanzi3_qian.SetActive(false);
            guanzi4.SetActive(false);
            guanzi4_qian.SetActive(false);
            // qiu stays inactive until the 1.2 s step of a round shows it; its Animator is cached
            // here for the later clip calls.
            qiuAnimator = qiu.GetComponent<Animator>();
            qiu.SetActive(false);

            // base.Start runs after everything is hidden and before the play mode is read.
            base.Start();
            this.isPrologue = false;

            // inputLayerChecks must exist before any lookup; each round recreates it again before
            // registering its fronts.
            InitLayerChecks();

            // In PK mode IsPKMode also sets pkRound, which NextGame needs on its first call.
            isPKModel = IsPKMode();

            ShowTitle();
        }
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
        /// <summary>
        /// Shows the title with background music and the name clip, then after four seconds swaps
        /// to the game content and starts the first round through NextGame.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT15L4");
            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);

                InitAllGameStates();
                NextGame();
            },4);
        }

        public void InitAllGameStates()
        {

        }


        private int pkRound;
        /// <summary>
        /// Decides what runs after the title or after an answer. ReAnswer replays the current
        /// gameLayer. In PK mode the first call starts the round chosen by pkRound (1, 2, otherwise
        /// 3) and the second reports Win or Lose. In normal mode gameLayer is incremented and 1 to
        /// 3 start that round; e.g. after a correct round 3 it becomes 4 and GameOverSendScore
        /// runs.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // The tip timer is reset only if one was already armed.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            if (ReAnswer)
            {//再答一次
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
                    {//没有玩过
                        playedPK = true;
                        //根据pk轮次，进入特定游戏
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
                    {//结算结果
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
        /// Replays the intro clip and re-enters the choosing state of the current round without a
        /// new shuffle, relying on the navigation targets that round registered still being
        /// present.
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
        /// Places cursor1 at the target's world position, shifts it by (100, -50) in local space
        /// and loops its daiji animation. It also records the target as currentChoiceTarget and
        /// moves the target last among its siblings so it draws above them in the UI.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }
            // 高亮目标图片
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
            currentCursor.SetActive(true);
            currentCursor.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            currentCursor.transform.localPosition += new UnityEngine.Vector3(100f, -50f, 0f);
            currentChoiceTarget = defaultTarget;
            defaultTarget.transform.SetAsLastSibling();
        }
        public void DoGameProgress()
        {
         
        }
        /// <summary>
        /// Gives the round its starting selection and restarts the tip timer. The registered
        /// layer-1 target nearest a center marker becomes lastCheck and currentChoiceTarget and is
        /// highlighted; centerNearPos2_1 is the marker for round 1 and centetNearPos2_2 for rounds
        /// 2 and 3. The gameLayer parameter shadows the field of the same name.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
           
            DoGameProgress();
            ReTip();
            // 开启可选择性
            if (gameLayer == 1)
            {
                GameObject defaultGameObject = GetNearestInputObject(centerNearPos2_1);
             
                SetDefaultInputObject(defaultGameObject);
                HightLightTarget(defaultGameObject);
            }
            else if (gameLayer == 2)
            {
                GameObject defaultGameObject = GetNearestInputObject(centetNearPos2_2);

                SetDefaultInputObject(defaultGameObject);
                HightLightTarget(defaultGameObject);
            }
            else if (gameLayer == 3)
            {
                GameObject defaultGameObject = GetNearestInputObject(centetNearPos2_2);
          
                SetDefaultInputObject(defaultGameObject);
                HightLightTarget(defaultGameObject);
            }

            SetCanChoice();
        }
        /// <summary>
        /// Shuffles the given objects among their own current positions. It records positions in
        /// list order, then moves objects into toShowList by drawing random indices from those left
        /// (the int overload of Random.Range excludes the upper bound). Finally toShowList[i] gets
        /// the i-th recorded position. The passed list ends empty because items are removed from
        /// it.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // 洗牌
            List<Vector3> positions = new List<Vector3>();
            foreach (GameObject g in gameObjects)
            {
                positions.Add(g.transform.position);
            }

            toShowList = new List<GameObject>();

            for (int i = gameObjects.Count, j = 0; i > 0; i--, j--, j++)
            {
                int value = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[value]);
                gameObjects.RemoveAt(value);
            }

            // 重新排列位置
            for (int i = 0; i < positions.Count; i++)
            {
                toShowList[i].transform.position = positions[i];
            }
        }



        private void prologue()
        {
        }

        /// <summary>
        /// Starts the chain of randomCount swap passes; callBack runs once, after the delay of the
        /// last pass.
        /// </summary>
        public void RandomPositions(Action callBack)
        {
            randomPositionsCallBack = callBack;
            currentRandomCount = 1;
            DoRandom();
        }
        /// <summary>
        /// Linear remap from the range baseA..baseB onto targetA..targetB; for example x = 5 over
        /// 0..10 onto 100..200 gives 150.
        /// </summary>
        float remap12(float x, float baseA, float baseB, float targetA, float targetB)
        {
            return (x - baseA) / (baseB - baseA) * (targetB - targetA) + targetA;
        }

        /// <summary>
        /// One shuffle pass. With equal odds it swaps two random objects or rotates three, playing
        /// per object an Animator clip whose name encodes the round group and the from/to slots. It
        /// then schedules the next pass or the final callback after the scaled clip time.
        /// </summary>
        private void DoRandom()
        {
            // 按照位置排序

            for (int i = 0; i < guanzis.Count - 1; i++)
            {
                // Exchange sort of guanzis by world x, ascending, so index i means the i-th slot
                // from the left before names are assigned.
                for (int j = i + 1; j < guanzis.Count; j++)
                {
                    if (guanzis[i].transform.position.x > guanzis[j].transform.position.x)
                    {
                        GameObject g = guanzis[i];
                        guanzis[i] = guanzis[j];
                        guanzis[j] = g;
                    }
                }
            }
            // Names become slot numbers 1..n from the left, read back below to build clip names
            // such as layer1_1to3. Each Animator runs at 1 / randomSpeed (2x for 0.5) and stays
            // disabled unless its object moves in this pass.
            for (int i = 0; i < guanzis.Count; i++)
            {
                guanzis[i].name = (i + 1).ToString();
                var animator = guanzis[i].GetComponent<Animator>();
                animator.speed = 1 / randomSpeed;
                animator.enabled = false;
            }
            SingletonMono<SoundMgr>.Instance.PlayClip("T15L4GuanziHuanwei");
            // Random.Range(0, 2) yields 0 or 1, so each pass is a two-object swap or a
            // three-object rotation with even odds.
            int value = UnityEngine.Random.Range(0, 2);
            if (value == 1)
            {
                // Redraws until right differs from left, which needs at least two objects to
                // finish.
                int left = UnityEngine.Random.Range(0, guanzis.Count);
                int right = 0;
                while (true)
                {
                    right = UnityEngine.Random.Range(0, guanzis.Count);
                    if (left != right)
                    {
                        break;
                    }
                }
                GameObject guanziLeft = guanzis[left];
                GameObject guanziRight = guanzis[right];
                GameObject guanziLeftFront = guanzisFront[left];
                GameObject guanziRightFront = guanzisFront[right];
                // 交换
                GameObject temp = guanzis[left];
                guanzis[left] = guanzis[right];
                guanzis[right] = temp;
                GameObject tempFront = guanzisFront[left];
                guanzisFront[left] = guanzisFront[right];
                guanzisFront[right] = tempFront;
                int abs = Mathf.Abs(left - right);
                string ln = guanziLeft.name;
                string rn = guanziRight.name;
                guanziLeft.GetComponent<Animator>().enabled = true;
                guanziRight.GetComponent<Animator>().enabled = true;
                // Moves the object within its parent's child order to just before frontsParent's
                // index; in Unity UI later siblings draw on top.
                guanziLeft.transform.SetSiblingIndex(frontsParent.transform.GetSiblingIndex() - 1);
                guanziRight.transform.SetSiblingIndex(frontsParent.transform.GetSiblingIndex() - 1);

                // Round 1 uses layer1_ clips for three slots; rounds 2 and 3 share layer2_ clips
                // for four slots.
                int id = gameLayer == 1 ? 1 : 2;

                // Each object plays the clip from its own slot to the other's; slots 1 and 3 give
                // layer1_1to3 and layer1_3to1.
                guanziLeft.GetComponent<Animator>().Play("layer" + id + "_" + ln + "to" + rn);
                guanziRight.GetComponent<Animator>().Play("layer" + id + "_" + rn + "to" + ln);
                Debug.Log("2:layer" + id + "_" + ln + "to" + rn);
                Debug.Log("2:layer" + id + "_" + rn + "to" + ln);

                // Slot distance picks the wait: adjacent slots use 1.2 nominal seconds, farther
                // ones 1.7, scaled by randomSpeed. Slots 1 and 3 at 0.5 wait 0.85 s.
                var abs2 = Mathf.Abs(int.Parse(ln) - int.Parse(rn));
                var absEnd = abs2;
                float time = 1.2f;
                if (absEnd > 1)
                {
                    time = 1.7f;
                }
                DelayDo(() =>
                {

                    // Runs another pass until currentRandomCount reaches randomCount, then hands
                    // control to the stored callback.
                    if (currentRandomCount < this.randomCount)
                    {
                        currentRandomCount += 1;
                        this.DoRandom();
                    }
                    else
                    {
                        randomPositionsCallBack();
                    }

                }, time * randomSpeed);
            }
            else
            {
                // Draws three distinct indices by retrying, so this branch needs at least three
                // objects to finish.
                int left = UnityEngine.Random.Range(0, guanzis.Count);
                int middle = 0;
                while (true)
                {
                    middle = UnityEngine.Random.Range(0, guanzis.Count);
                    if (middle != left)
                    {
                        break;
                    }
                }
                int right = 0;
                while (true)
                {
                    right = UnityEngine.Random.Range(0, guanzis.Count);
                    if (right != left && right != middle)
                    {
                        break;
                    }
                }
                int part1 = Mathf.Abs(middle - left);
                int part2 = Mathf.Abs(right - middle);
                int part3 = Mathf.Abs(left - right);
                int leftMove = 1;
                int max = part1;
                if (max < part2)
                {
                    max = part2;
                    leftMove = 2;
                }
                if (max < part3)
                {
                    max = part3;
                    leftMove = 3;
                }

                GameObject firstGameObject = guanzis[left];
                GameObject secondGameObject = guanzis[middle];
                GameObject thirdGameObject = guanzis[right];

                firstGameObject.GetComponent<Animator>().enabled = true;
                secondGameObject.GetComponent<Animator>().enabled = true;
                thirdGameObject.GetComponent<Animator>().enabled = true;

                string ln1 = firstGameObject.name;
                string ln2 = secondGameObject.name;
                string ln3 = thirdGameObject.name;

                // Rotates the list entries: right receives the first object, left the second and
                // middle the third. guanzisFront is rotated the same way below.
                guanzis[left] = secondGameObject;
                guanzis[middle] = thirdGameObject;
                guanzis[right] = firstGameObject;

                // 计算中点的Abs取最大值

                var abs1 = Mathf.Abs(int.Parse(ln1) - int.Parse(ln2));
                var abs2 = Mathf.Abs(int.Parse(ln2) - int.Parse(ln3));
                var abs3 = Mathf.Abs(int.Parse(ln3) - int.Parse(ln1));

                // The largest slot distance among the three objects decides the wait; slots 1, 2
                // and 4 give distances 1, 2 and 3, so the 1.7 nominal time is used.
                var absEnd = abs1;
                if (absEnd < abs2)
                {
                    absEnd = abs2;
                }
                if (absEnd < abs3)
                {
                    absEnd = abs3;
                }

                GameObject firstGameObject2 = guanzisFront[left];
                GameObject secondGameObject2 = guanzisFront[middle];
                GameObject thirdGameObject2 = guanzisFront[right];

                guanzisFront[left] = secondGameObject2;
                guanzisFront[middle] = thirdGameObject2;
                guanzisFront[right] = firstGameObject2;


                firstGameObject.transform.SetSiblingIndex(frontsParent.transform.GetSiblingIndex() - 1);
                secondGameObject.transform.SetSiblingIndex(frontsParent.transform.GetSiblingIndex() - 1);
                thirdGameObject.transform.SetSiblingIndex(frontsParent.transform.GetSiblingIndex() - 1);


                int id = gameLayer == 1 ? 1 : 2;
                // Each object plays a clip toward the next slot in the cycle: ln1 to ln2, ln2 to
                // ln3, ln3 to ln1.
                firstGameObject.GetComponent<Animator>().Play("layer" + id + "_" + ln1 + "to" + ln2);
                Debug.Log("3:layer" + id + "_" + ln1 + "to" + ln2);


                secondGameObject.GetComponent<Animator>().Play("layer" + id + "_" + ln2 + "to" + ln3);
                Debug.Log("3:layer" + id + "_" + ln2 + "to" + ln3);

                thirdGameObject.GetComponent<Animator>().Play("layer" + id + "_" + ln3 + "to" + ln1);
                Debug.Log("3:layer" + id + "_" + ln3 + "to" + ln1);

                float time = 1.2f;
                if (absEnd > 1)
                {
                    time = 1.7f;
                }

                DelayDo(() =>
                {
                    r3action();
                }, time * randomSpeed);
            }
            
        }

        /// <summary>
        /// Continuation after a three-object pass, following the same rule as the two-object
        /// branch's inline callback.
        /// </summary>
        private void r3action()
        {
            if (currentRandomCount < this.randomCount)
            {
                currentRandomCount += 1;
                this.DoRandom();
            }
            else
            {
                randomPositionsCallBack();
            }
        }

        private void PlaySoundGuanziActive()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T15L4GuanziChuxian");
        }

        private void PlaySoundQiuFei()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T15L4QiuFei");
        }

        /// <summary>
        /// Round 1 with three objects. At 0 s they slide in over 1 s; at 1.2 s qiu appears and
        /// plays spear; at 2.2 s a random front becomes targetAnswer and its qiu3_N clip plays. At
        /// 4 s fronts ride on their backs for 8 passes at randomSpeed 0.5. Half a second after the
        /// last pass the fronts become the only navigation targets and AfterGameInit(1) enables
        /// choice.
        /// </summary>
        public void StartGame1()
        {
            maxGuanzi = 3;
            SetDeafultSpinePosui();
            // Clears any offset left on the fronts' container before the new positions are set.
            frontsParent.transform.localPosition = Vector3.zero;
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            // Three slots 420 units apart, centred on zero in local space.
            basePositions = new List<Vector3>() { new Vector3(-420, 0, 0), new Vector3(0, 0, 0), new Vector3(420, 0, 0) };
            guanzis = new List<GameObject>() { guanzi1, guanzi2, guanzi3 };
            guanzisFront = new List<GameObject>() { guanzi1_qian, guanzi2_qian, guanzi3_qian };
            frontAndBackMap = new Dictionary<GameObject, GameObject>();
            frontAndBackMap.Add(guanzi1_qian, guanzi1);
            frontAndBackMap.Add(guanzi2_qian, guanzi2);
            frontAndBackMap.Add(guanzi3_qian, guanzi3);
            backAndFrontMap = new Dictionary<GameObject, GameObject>();
            backAndFrontMap.Add(guanzi1, guanzi1_qian);
            backAndFrontMap.Add(guanzi2, guanzi2_qian);
            backAndFrontMap.Add(guanzi3, guanzi3_qian);
            PlaySoundGuanziActive();
            for (int i = 0; i < guanzis.Count; i++)
            {
                guanzis[i].GetComponent<Animator>().enabled = false;
                // Animators stay disabled during the slide-in so the DOTween moves aren't
                // overridden; the 4 s step re-enables them.
                guanzis[i].transform.localPosition = basePositions[i] + new UnityEngine.Vector3(startPositionX, 0, 0);
                guanzis[i].SetActive(true);
                // Restores parts a previous answer changed: posui off, hou on and both qiu spines
                // on.
                guanzis[i].transform.Find("posui_spine").gameObject.SetActive(false);
                guanzis[i].transform.Find("hou").gameObject.SetActive(true);

                guanzis[i].transform.Find("qiu/guang_spine").gameObject.SetActive(true);
                guanzis[i].transform.Find("qiu/qiu_spine").gameObject.SetActive(true);

                guanzis[i].transform.DOLocalMove(basePositions[i], 1).SetEase(Ease.OutBack);
                guanzisFront[i].transform.localPosition = basePositions[i] + new UnityEngine.Vector3(startPositionX, 0, 0);
                guanzisFront[i].SetActive(true);
                guanzisFront[i].transform.DOLocalMove(basePositions[i], 1).SetEase(Ease.OutBack);
            }
            DelayDo(() =>
            {
                // qiu ends at its previous local position; the far-away value only holds between
                // these statements.
                var pos = qiu.transform.localPosition;
                qiu.transform.localPosition = new UnityEngine.Vector3(float.MaxValue, 0, 0);
                qiu.SetActive(true);
                qiu.transform.localPosition = pos;
                qiuAnimator.Play("spear");
            }, 1.2f);
            DelayDo(() =>
            {
                PlaySoundQiuFei();

                // Random.Range(0, 3) gives 0, 1 or 2; answer 1, for example, marks the middle
                // front and plays qiu3_2.
                int answer = Random.Range(0, 3);
                targetAnswer = guanzisFront[answer];
                if (answer == 0)
                {
                    qiuAnimator.Play("qiu3_1");
                }
                else if (answer == 1)
                {
                    qiuAnimator.Play("qiu3_2");
                }
                else if (answer == 2)
                {
                    qiuAnimator.Play("qiu3_3");
                }

            }, 2.2f);
            DelayDo(() =>
            {
                qiu.SetActive(false);

                randomCount = 8;
                randomSpeed = 0.5f;
                // Remembers the fronts' shared parent before reparenting so they can be put back
                // after the shuffle.
                frontsParent = guanzisFront[0].transform.parent.gameObject;
                for (int i = 0; i < guanzisFront.Count; i++)
                {
                    // Parenting each front under its back at local zero makes it follow the back's
                    // Animator moves, so the target travels with its object.
                    guanzisFront[i].transform.parent = guanzis[i].transform;
                    guanzisFront[i].transform.localPosition = Vector3.zero;
                    var animator = guanzis[i].GetComponent<Animator>();
                    animator.enabled = true;
                }

                RandomPositions(() =>
                {

                    DelayDo(() =>
                    {
                        for (int i = 0; i < guanzisFront.Count; i++)
                        {
                            // Setting transform.parent keeps world position, so each front stays
                            // where the shuffle left it.
                            guanzisFront[i].transform.parent = frontsParent.transform;
                        }

                        InitLayerChecks();

                        toShowList = new List<GameObject> { };
                        toShowList.Add(guanzisFront[0]);
                        toShowList.Add(guanzisFront[1]);
                        toShowList.Add(guanzisFront[2]);
                        // All fronts go into layer 1, the only layer GetNearestInputObject reads.
                        AddCheckTargets(new List<GameObject> { guanzisFront[0], guanzisFront[1], guanzisFront[2] }, 1);
                        AfterGameInit(1);

                    }, 0.5f);

                });
            }, 4f);

        }




        /// <summary>
        /// Round 2 follows the round 1 sequence with four objects and qiu4_N clips. It runs 8
        /// passes at randomSpeed 0.45 (Animator about 2.22x) and ends in AfterGameInit(2).
        /// </summary>
        public void StartGame2()
        {
            maxGuanzi = 4;
            SetDeafultSpinePosui();
            frontsParent.transform.localPosition = Vector3.zero;
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            // Four slots 311.76 units apart, symmetric about zero.
            basePositions = new List<Vector3>() { new Vector3(-467.64f, 0, 0), new Vector3(-155.88f, 0, 0), new Vector3(155.88f, 0, 0), new Vector3(467.64f, 0, 0) };
            guanzis = new List<GameObject>() { guanzi1, guanzi2, guanzi3, guanzi4 };
            guanzisFront = new List<GameObject>() { guanzi1_qian, guanzi2_qian, guanzi3_qian, guanzi4_qian };
            frontAndBackMap = new Dictionary<GameObject, GameObject>();
            frontAndBackMap.Add(guanzi1_qian, guanzi1);
            frontAndBackMap.Add(guanzi2_qian, guanzi2);
            frontAndBackMap.Add(guanzi3_qian, guanzi3);
            frontAndBackMap.Add(guanzi4_qian, guanzi4);
            backAndFrontMap = new Dictionary<GameObject, GameObject>();
            backAndFrontMap.Add(guanzi1, guanzi1_qian);
            backAndFrontMap.Add(guanzi2, guanzi2_qian);
            backAndFrontMap.Add(guanzi3, guanzi3_qian);
            backAndFrontMap.Add(guanzi4, guanzi4_qian);
            PlaySoundGuanziActive();
            for (int i = 0; i < guanzis.Count; i++)
            {
                guanzis[i].GetComponent<Animator>().enabled = false;
                guanzis[i].transform.localPosition = basePositions[i] + new UnityEngine.Vector3(startPositionX, 0, 0);
                guanzis[i].SetActive(true);
                guanzis[i].transform.Find("posui_spine").gameObject.SetActive(false);
                guanzis[i].transform.Find("hou").gameObject.SetActive(true);

                guanzis[i].transform.Find("qiu/guang_spine").gameObject.SetActive(true);
                guanzis[i].transform.Find("qiu/qiu_spine").gameObject.SetActive(true);

                guanzis[i].transform.DOLocalMove(basePositions[i], 1).SetEase(Ease.OutBack);
                // Only this round renames the fronts, to 0..3 by list index; DoRandom renames the
                // backs, not the fronts.
                guanzisFront[i].name = i + "";
                guanzisFront[i].transform.localPosition = basePositions[i] + new UnityEngine.Vector3(startPositionX, 0, 0);
                guanzisFront[i].SetActive(true);
                guanzisFront[i].transform.DOLocalMove(basePositions[i], 1).SetEase(Ease.OutBack);

            }


            DelayDo(() =>
            {
                var pos = qiu.transform.localPosition;
                qiu.transform.localPosition = new UnityEngine.Vector3(float.MaxValue, 0, 0);
                qiu.SetActive(true);
                qiu.transform.localPosition = pos;
                qiuAnimator.Play("spear");
            }, 1.2f);
            DelayDo(() =>
            {
                PlaySoundQiuFei();
                // Random.Range(0, 4) picks one of the four fronts, each with its own qiu4_N clip.
                int answer = Random.Range(0, 4);
                targetAnswer = guanzisFront[answer];
                if (answer == 0)
                {
                    qiuAnimator.Play("qiu4_1");
                }
                else if (answer == 1)
                {
                    qiuAnimator.Play("qiu4_2");
                }
                else if (answer == 2)
                {
                    qiuAnimator.Play("qiu4_3");
                }
                else if (answer == 3)
                {
                    qiuAnimator.Play("qiu4_4");
                }

            }, 2.2f);
            DelayDo(() =>
            {
                qiu.SetActive(false);

                randomCount = 8;
                randomSpeed = 0.45f;
                frontsParent = guanzisFront[0].transform.parent.gameObject;
                for (int i = 0; i < guanzisFront.Count; i++)
                {
                    guanzisFront[i].transform.parent = guanzis[i].transform;
                    guanzisFront[i].transform.localPosition = Vector3.zero;
                    var animator = guanzis[i].GetComponent<Animator>();
                    animator.enabled = true;
                }

                RandomPositions(() =>
                {
                    DelayDo(() =>
                    {
                        for (int i = 0; i < guanzisFront.Count; i++)
                        {
                            guanzisFront[i].transform.parent = frontsParent.transform;
                        }

                        InitLayerChecks();

                        toShowList = new List<GameObject> { };
                        toShowList.Add(guanzisFront[0]);
                        toShowList.Add(guanzisFront[1]);
                        toShowList.Add(guanzisFront[2]);
                        toShowList.Add(guanzisFront[3]);
                        AddCheckTargets(new List<GameObject> { guanzisFront[0], guanzisFront[1], guanzisFront[2], guanzisFront[3] }, 1);
                        AfterGameInit(2);
                    }, 0.5f);

                });
            }, 4f);
        }


        /// <summary>
        /// Round 3 uses round 2's four-slot layout but 10 passes at randomSpeed 0.35. There the
        /// Animator runs at about 2.86x and an adjacent swap waits 0.42 s.
        /// </summary>
        public void StartGame3()
        {
            maxGuanzi = 4;

            SetDeafultSpinePosui();
            frontsParent.transform.localPosition = Vector3.zero;
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            basePositions = new List<Vector3>() { new Vector3(-467.64f, 0, 0), new Vector3(-155.88f, 0, 0), new Vector3(155.88f, 0, 0), new Vector3(467.64f, 0, 0) };
            guanzis = new List<GameObject>() { guanzi1, guanzi2, guanzi3, guanzi4 };
            guanzisFront = new List<GameObject>() { guanzi1_qian, guanzi2_qian, guanzi3_qian, guanzi4_qian };
            frontAndBackMap = new Dictionary<GameObject, GameObject>();
            frontAndBackMap.Add(guanzi1_qian, guanzi1);
            frontAndBackMap.Add(guanzi2_qian, guanzi2);
            frontAndBackMap.Add(guanzi3_qian, guanzi3);
            frontAndBackMap.Add(guanzi4_qian, guanzi4);
            backAndFrontMap = new Dictionary<GameObject, GameObject>();
            backAndFrontMap.Add(guanzi1, guanzi1_qian);
            backAndFrontMap.Add(guanzi2, guanzi2_qian);
            backAndFrontMap.Add(guanzi3, guanzi3_qian);
            backAndFrontMap.Add(guanzi4, guanzi4_qian);
            PlaySoundGuanziActive();
            for (int i = 0; i < guanzis.Count; i++)
            {
                guanzis[i].GetComponent<Animator>().enabled = false;
                guanzis[i].transform.localPosition = basePositions[i] + new UnityEngine.Vector3(startPositionX, 0, 0);
                guanzis[i].SetActive(true);
                guanzis[i].transform.Find("posui_spine").gameObject.SetActive(false);
                guanzis[i].transform.Find("hou").gameObject.SetActive(true);

                guanzis[i].transform.Find("qiu/guang_spine").gameObject.SetActive(true);
                guanzis[i].transform.Find("qiu/qiu_spine").gameObject.SetActive(true);

                guanzis[i].transform.DOLocalMove(basePositions[i], 1).SetEase(Ease.OutBack);
                guanzisFront[i].transform.localPosition = basePositions[i] + new UnityEngine.Vector3(startPositionX, 0, 0);
                guanzisFront[i].SetActive(true);
                guanzisFront[i].transform.DOLocalMove(basePositions[i], 1).SetEase(Ease.OutBack);

            }


            DelayDo(() =>
            {
                var pos = qiu.transform.localPosition;
                qiu.transform.localPosition = new UnityEngine.Vector3(float.MaxValue, 0, 0);
                qiu.SetActive(true);
                qiu.transform.localPosition = pos;
                qiuAnimator.Play("spear");
            }, 1.2f);
            DelayDo(() =>
            {
                PlaySoundQiuFei();
                int answer = Random.Range(0, 4);
                targetAnswer = guanzisFront[answer];
                if (answer == 0)
                {
                    qiuAnimator.Play("qiu4_1");
                }
                else if (answer == 1)
                {
                    qiuAnimator.Play("qiu4_2");
                }
                else if (answer == 2)
                {
                    qiuAnimator.Play("qiu4_3");
                }
                else if (answer == 3)
                {
                    qiuAnimator.Play("qiu4_4");
                }

            }, 2.2f);
            DelayDo(() =>
            {
                qiu.SetActive(false);

                randomCount = 10;
                randomSpeed = 0.35f;
                frontsParent = guanzisFront[0].transform.parent.gameObject;
                for (int i = 0; i < guanzisFront.Count; i++)
                {
                    guanzisFront[i].transform.parent = guanzis[i].transform;
                    guanzisFront[i].transform.localPosition = Vector3.zero;
                    var animator = guanzis[i].GetComponent<Animator>();
                    animator.enabled = true;
                }

                RandomPositions(() =>
                {
                    DelayDo(() =>
                    {
                        for (int i = 0; i < guanzisFront.Count; i++)
                        {
                            guanzisFront[i].transform.parent = frontsParent.transform;
                        }

                        InitLayerChecks();

                        toShowList = new List<GameObject> { };
                        toShowList.Add(guanzisFront[0]);
                        toShowList.Add(guanzisFront[1]);
                        toShowList.Add(guanzisFront[2]);
                        toShowList.Add(guanzisFront[3]);
                        AddCheckTargets(new List<GameObject> { guanzisFront[0], guanzisFront[1], guanzisFront[2], guanzisFront[3] }, 1);
                        AfterGameInit(3);
                    }, 0.5f);
                });
            }, 4f);
        }

        /// <summary>
        /// Set by NextGame; lets Update accumulate timerCount and the repeat-intro timer.
        /// </summary>
        private bool isGameStart = false;
        /// <summary>
        /// Per-frame driver that does nothing while paused or in the prologue. Otherwise it counts
        /// play time and the repeat-intro timer, and handles arrow navigation and Enter while
        /// canChoice is set. It also advances the tip timer.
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
                    // Subtracting 10 instead of zeroing keeps the overshoot, so the clip repeats
                    // every 10 s of play regardless of frame length.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }
            // 可选择性
            if (canChoice)
            {
                // Keys pressed in the same frame add up; Up and Right together give a diagonal
                // that GetNextInputObject normalizes.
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
                    // Gets lastCheck back unchanged when nothing lies in the pressed direction, so
                    // the same object is highlighted again and the select sound still plays.
                    GameObject nextInput = GetNextInputObject(inputDirection);
                    currentChoiceTarget = nextInput;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(nextInput);
                }


                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    // Choice closes before the answer is judged, so further keys are ignored until
                    // AfterGameInit or RestartGame calls SetCanChoice.
                    SetCannotChoice();
                    PauseTip();
                    // Every round evaluates through OnChoiceGame1.
                    if (gameLayer == 1)
                    {
                        this.OnChoiceGame1(currentChoiceTarget);
                    }
                    else if (gameLayer == 2)
                    {
                        this.OnChoiceGame1(currentChoiceTarget);
                    }
                    else if (gameLayer == 3)
                    {
                        this.OnChoiceGame1(currentChoiceTarget);
                    }
                }
            }

            // The tip timer advances only while a tip is armed, hasn't fired and isTips is set.
            // After tipMaxTime seconds DoTipContent runs once, until PauseTip or ReTip clears
            // doTip.
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
				if(isTips)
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
        /// Disarms and zeroes the tip timer and calls StopTipContent; ReTip arms it again from
        /// zero.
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
        /// Judges a chosen front. The cursor plays chuida once, then loops daiji again. Half a
        /// second later the back mapped to the front by frontAndBackMap (so the argument must be a
        /// registered front) plays its break animation. The result is decided by reference equality
        /// with targetAnswer.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            UnityEngine.Debug.Log(currentChoiceTarget.name);
            SetCannotChoice();

            Spine.AnimationState.TrackEntryDelegate trackEntryDelegate = null;

            // Attached to the chuida track entry's Complete event, it puts the looping daiji
            // animation back on track 0; the variable is declared null first so the lambda can
            // refer to it.
            trackEntryDelegate = v =>
            {
                cursor1.GetComponent<SkeletonGraphic>().AnimationState.Complete -= trackEntryDelegate;
                cursor1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            };
            cursor1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuida", false).Complete += trackEntryDelegate;

            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T15L4DasuiWuping");
                if (currentChoiceTarget == targetAnswer)
                {
                    // Correct branch: the chosen object's glow spins and its qiu idles, the front
                    // hides, and OnAnswerCorrect schedules what follows.
                    GameObject GarbageDisapear = frontAndBackMap[currentChoiceTarget];
                    GarbageDisapear.transform.SetSiblingIndex(frontsParent.transform.GetSiblingIndex() - 1);
                    GarbageDisapear.transform.Find("hou").gameObject.SetActive(false);

                    GameObject posui = GarbageDisapear.transform.Find("posui_spine").gameObject;
                    // Attaches a DelayPlayer that receives the posui object, its first recorded
                    // local position and the callback that starts the posui animation.
                    DoAndDelayShowGameObject(posui, () =>
                    {
                        posui.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "posui", false);
                    });

                    var guang = GarbageDisapear.transform.Find("qiu/guang_spine").gameObject;
                    guang.SetActive(true);
                    guang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xuanzhuan",true);

                    var qiu_spine_transform = GarbageDisapear.transform.Find("qiu/qiu_spine");
                    DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T15L4QiuFaguang");
                    }, 0.5f);

                    qiu_spine_transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    currentChoiceTarget.SetActive(false);
                    OnAnswerCorrect();
                }
                else
                {
                    // Wrong branch: the chosen object's qiu parts are hidden, then the real
                    // target's qiu_spine is revealed and bounced so the player sees where it was.
                    GameObject GarbageDisapear = frontAndBackMap[currentChoiceTarget];
                    GarbageDisapear.transform.SetSiblingIndex(frontsParent.transform.GetSiblingIndex() - 1);
                    GarbageDisapear.transform.Find("hou").gameObject.SetActive(false);

                    GameObject posui = GarbageDisapear.transform.Find("posui_spine").gameObject;
                    DoAndDelayShowGameObject(posui, () =>
                    {
                        posui.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "posui", false);
                    });

                    GarbageDisapear.transform.Find("qiu/guang_spine").gameObject.SetActive(false);
                    GarbageDisapear.transform.Find("qiu/qiu_spine").gameObject.SetActive(false);
                    currentChoiceTarget.SetActive(false);

                    GameObject g = frontAndBackMap[targetAnswer];
                    var targetJinqiu = g.transform.Find("qiu/qiu_spine").gameObject;
                    targetJinqiu.SetActive(true);

                    Vector3 basePos = targetJinqiu.transform.localPosition;
                    // Rises to local (0, 200) and back through 2 yoyo loops of 0.7 s each, 1.4 s
                    // in all, then the start position is set again exactly.
                    targetJinqiu.transform.DOLocalMove(new Vector3(0,200, 0), 0.7f).SetEase(Ease.InOutQuad).SetLoops(2,LoopType.Yoyo).OnComplete(()=> {
                        targetJinqiu.transform.localPosition = basePos;
                    });
                    OnAnswerError();
                }
            }, 0.5f);
           
        }

        /// <summary>
        /// Only closes choice; it doesn't judge an answer.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
        }
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
        }
        /// <summary>
        /// Hides the cursor and clears currentCursor; HightLightTarget assigns it again on the next
        /// highlight.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Timeline after a correct pick: at 1 s the correct sound and the dui clip on ox_spine, at
        /// 2.5 s a slide-out (outside PK mode, rounds 1 and 2 only), and at 4 s NextGame. Outside
        /// PK mode it also counts the answer and clears ReAnswer so NextGame advances.
        /// </summary>
        public void OnAnswerCorrect()
        {
            isReIntroduce = false;
            reIntroduceTime = 0;
            StopSoundDetal();
            HideAllCursor();
            if (isPKModel)
            {//pk模式
                PKResult = true;
            }
            else
            {//复习模式 和 天天训练模式
                currectCount += 1;
                ReAnswer = false;
            }
            float delaY = 1f;
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                ox_spine.GetComponent<Animator>().Play("dui");
            }, delaY);
            float delay = 1.5f;
            DelayDo(() =>
            {

                // gameLayer + 1 <= 3 holds only for rounds 1 and 2, so after round 3 the objects
                // stay while the score is sent.
                if (gameLayer + 1 <= 3)
                {
                    if (!isPKModel)
                    {
                        DoGameFadeOut();
                    }
                }
                float nextDelay = 1.5f;
                DelayDo(() =>
                {
                    this.NextGame();
                }, nextDelay);
            }, delaY + delay);
        }

        /// <summary>
        /// Slides every back and front 1350 units left over 1 s. Back Animators are disabled first
        /// so they don't override the tween. Fronts move separately because they now sit under
        /// frontsParent, not under their backs.
        /// </summary>
        public void DoGameFadeOut()
        {
            for (int i = 0; i < guanzis.Count; i++)
            {
                GameObject g = guanzis[i];
                var pos = g.transform.localPosition;
                g.GetComponent<Animator>().enabled = false;
                g.transform.DOLocalMove(pos + new Vector3(-1350, 0, 0), 1).SetEase(Ease.OutBack);
            }
            for (int i = 0; i < guanzisFront.Count; i++)
            {
                GameObject g = guanzisFront[i];
                var pos = g.transform.localPosition;
                g.transform.DOLocalMove(pos + new Vector3(-1350, 0, 0), 1).SetEase(Ease.OutBack);
            }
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
        /// <summary>
        /// Outside PK mode it counts the error and sets ReAnswer, and at 2 s hides the cursor and
        /// slides the objects away. NextGame follows at 3.5 s and replays the same round. In PK
        /// mode NextGame follows at 2 s and, with playedPK set, reports Lose.
        /// </summary>
        public void OnAnswerError()
        {
            StopSoundDetal();
            if (isPKModel)
            {//pk模式
                PKResult = false;
            }
            else
            {//复习模式 和 天天训练模式

                errorCount += 1;
                ReAnswer = true;
            }
            SingletonMono<SoundMgr>.Instance.PlayError();
            ox_spine.GetComponent<Animator>().Play("cuo");
            // PK mode has no slide-out and waits 2 s; normal mode waits 3.5 s so the 1 s slide
            // starting at 2 s finishes before the round restarts.
            float delay = 3.5f;
            if (isPKModel)
            {
                delay = 2f;
            }
            else
            {
                DelayDo(() =>
                {
                    HideAllCursor();

                    DoGameFadeOut();
                }, 2f);
            }

            DelayDo(() =>
            {
                NextGame();
            }, delay);
        }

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

        /// <summary>
        /// canChoice gates both keyboard input in Update and the click handlers wired in Start.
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
        /// Puts the skeleton back in setup pose and clears all animation tracks; skipped when the
        /// SkeletonGraphic has no skeleton yet.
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
        /// <summary>
        /// Maps DataMgr's play mode to PK or not; Review, DayTask, DayTaskRestart and any other
        /// mode return false. For Pk it also stores PkQuestionMgr's game index in pkRound, which
        /// NextGame maps to round 1, 2 or 3.
        /// </summary>
        private bool IsPKMode()
        {
			bool isDebug = false;
            if (!isDebug)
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
            else
            {
                pkRound = 3;
                return true;
            }
        }

        //初始位置
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Records each object's local position the first time it is passed, so later calls hand
        /// DelayPlayer that first position even if the object has moved since. Each call adds
        /// another DelayPlayer component to the object.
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
            var d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }
        /// <summary>
        /// Schedules action after v seconds by adding a fresh DelayPlayer to this panel's
        /// GameObject per call, so the rounds' overlapping timelines each get their own component.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            return gameObject.AddComponent<DelayPlayer>().DelayDo(action, v);
        }


        /// <summary>
        /// DOTween.KillAll stops every active tween in the application, not only this panel's.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DG.Tweening.DOTween.KillAll();
            OtherEx.Clear();
        }

        //  nearTarget
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// Currently selected navigation target; GetNextInputObject and GetNearestCheckTarget
        /// measure from it, so SetDefaultInputObject must set it before any arrow input.
        /// </summary>
        private GameObject lastCheck;
        private void InitLayerChecks()
        {
            // Drops all registered targets; each round calls it before registering its own fronts,
            // so earlier rounds' objects can't be selected.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var g in gameObjects)
            {
                AddCheckTarget(g, layer);
            };
        }
        /// <summary>
        /// Creates the layer's list on first use and ignores an object already in it.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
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
        /// Removes the object from the first layer list that contains it and stops there.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var key in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[key].Contains(gameObject))
                {
                    inputLayerChecks[key].Remove(gameObject);
                    break;
                }
            }
        }
        /// <summary>
        /// Finds the target in currentLayer nearest to lastCheck by squared distance, skipping
        /// lastCheck itself; returns null when the layer holds a single object.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var checkPoint = inputLayerChecks[currentLayer];
            float nearestDistance = float.MaxValue;
            GameObject nearestObject = null;
            if (checkPoint.Count == 1)
            {
                nearestObject = null;
            }
            else
            {
                foreach (var check in checkPoint)
                {
                    if (check != lastCheck)
                    {
                        var vector = check.transform.position - lastCheck.transform.position;
                        var distance = Vector3.SqrMagnitude(vector);
                        if (distance < nearestDistance)
                        {
                            nearestDistance = distance;
                            nearestObject = check;
                        }
                    }
                }
            }


            return nearestObject;
        }

        /// <summary>
        /// Makes g the current selection and, if any layer contains it, also lastCheck and
        /// currentLayer; if none does, those two keep their old values.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (var key in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[key].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = key;
                    break;
                }
            }
            currentChoiceTarget = g;
        }
        /// <summary>
        /// Moves the selection to the nearest other target, highlights it and removes the passed
        /// object from the lists. When none is found currentChoiceTarget becomes null and nothing
        /// is removed.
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
        /// Scans only layer 1 for the target nearest to center by squared distance; it throws if
        /// layer 1 was never registered and returns null if its list is empty.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            var position = center.transform.position;
            float nearestDistance = float.MaxValue;
            GameObject nearestObject = null;
            var checkPoint = inputLayerChecks[1];
            foreach (var check in checkPoint)
            {
                var distance = Vector3.SqrMagnitude(position - check.transform.position);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearestObject = check;
                }
            }
            return nearestObject;
        }
        /// <summary>
        /// Picks the closest target whose direction from lastCheck lies within angleOfCheck degrees
        /// of the input direction. With 60 degrees the dot-product threshold is cos 60 = 0.5. In a
        /// single row, pressing Up gives dot 0 for every candidate, so nothing qualifies and
        /// lastCheck is returned unchanged.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var checkPoint = inputLayerChecks[currentLayer];
            float dotMin = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float nearestDistance = float.MaxValue;
            GameObject nearestObject = null;
            foreach (var check in checkPoint)
            {
                if (check != lastCheck)
                {
                    var vector = check.transform.position - lastCheck.transform.position;
                    var vectorDirection = Vector3.Normalize(vector);
                    var dot = Vector3.Dot(vectorDirection, inputDirection);
                    // The comparison is strict, so a target exactly 60 degrees off the pressed
                    // direction is excluded.
                    if (dot > dotMin)
                    {
                        var distance = Vector3.SqrMagnitude(vector);
                        if (distance < nearestDistance)
                        {
                            nearestDistance = distance;
                            nearestObject = check;
                        }
                    }
                }
            }

            if (nearestObject != null)
            {
                lastCheck = nearestObject;
            }


            return lastCheck;
        }

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }
        }
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        /// <summary>
        /// Back objects of the current round in slot order; DoRandom re-sorts and swaps them, so
        /// indices change on every pass.
        /// </summary>
        List<GameObject> guanzis;
        /// <summary>
        /// Front objects of the current round, swapped alongside guanzis in each pass and parented
        /// under them during the shuffle.
        /// </summary>
        List<GameObject> guanzisFront;
        List<Vector3> basePositions;

        /// <summary>
        /// Front picked when the qiu clip plays; OnChoiceGame1 compares choices against it by
        /// reference.
        /// </summary>
        GameObject targetAnswer;
        /// <summary>
        /// Parent the fronts return to after the shuffle; its sibling index is the reference point
        /// when moving backs in draw order.
        /// </summary>
        GameObject frontsParent;

        /// <summary>
        /// Marker objects whose positions pick the default selection in AfterGameInit.
        /// </summary>
        public GameObject centerNearPos2_1;
        public GameObject centetNearPos2_2;

        private bool isPKModel;

        /// <summary>
        /// 背景与前景（会动的物体）的映射
        /// </summary>
        private Dictionary<GameObject, GameObject> frontAndBackMap;

        /// <summary>
        /// 前景物体对应的背景物体
        /// </summary>
        private Dictionary<GameObject, GameObject> backAndFrontMap;


        public void ClearEvents()
        {

        }

        /// <summary>
        /// When true, Update replays introduceString every 10 s of play; each StartGame and
        /// OnAnswerCorrect set it false.
        /// </summary>
        private bool isReIntroduce = false;
        private float reIntroduceTime = 0;
        private bool canChoice = false;
    }
}
