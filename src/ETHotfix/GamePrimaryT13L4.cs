/*
 * Runs a fast-food serving game on a UI panel: a customer walks in, a dialog bubble asks for three
 * randomly chosen foods, and the player fills three plate slots by clicking food buttons or moving
 * a keyboard cursor, then submits by selecting the customer button or dragging the plate onto it.
 * StartGame1 builds each round and wires the handlers. OnChoiceGame1 places, removes and grades
 * items through the shared gameProgress and choice1..choice3 state. OnAnswerCorrect or
 * OnAnswerError then schedule NextGame, which moves through three layers with shrinking time
 * values or reports a PK result. A 30-second bar filling up counts as an error, and sequencing
 * runs through DelayDo delays and DOTween or Spine completion callbacks, so the order of those
 * delays matters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Solraro;


namespace ETHotfix
{
    /// <summary>
    /// Panel for the serving game. The public GameObject fields are not assigned in this class, so
    /// they must be wired on the component. The private fields hold round state that delayed
    /// lambdas read when they fire, so a lambda sees a field's value at that later moment, not at
    /// the moment it was created.
    /// </summary>
    public class GamePrimaryT13L4 : GameBasePanel
    {
        #region MyRegion

        /// <summary>
        /// Cursor object that Update shows and hides around pauses. HightLightTarget sets it to
        /// cursor1; HideAllCursor clears it, which stops Update from re-showing it until the next
        /// highlight.
        /// </summary>
        GameObject currentCursor;
        /// <summary>
        /// Gate for keyboard input in Update and for the button and drag handlers. OnChoiceGame1
        /// clears it on entry and RestartGame or AfterGameInit set it again, so a second choice is
        /// ignored while the first one's animation plays.
        /// </summary>
        bool canChoice;
        /// <summary>
        /// Raised in OnAnswerCorrect; NextGame only logs it.
        /// </summary>
        int correctCountInCurrentGame = 0;
        /// <summary>
        /// PK question index stored by IsPKMode. NextGame maps 1 to layer 1, 2 to layer 2 and any
        /// other value to layer 3.
        /// </summary>
        int pkRound;
        bool isPKModel;
        /// <summary>
        /// Difficulty layer 1..3. In normal mode NextGame raises it, and its value selects the time
        /// passed to StartGame1 (10, 8 or 6); a value above 3 ends the game.
        /// </summary>
        int gameLayer;
        /// <summary>
        /// PK outcome written by OnAnswerCorrect or OnAnswerError and read by NextGame once
        /// playedPK is true.
        /// </summary>
        bool PKResult;
        /// <summary>
        /// Set by OnAnswerError outside PK so the next NextGame replays the same layer instead of
        /// advancing. OnAnswerCorrect and RestartGame clear it.
        /// </summary>
        bool ReAnswer;
        /// <summary>
        /// Limits PK mode to one round: the first NextGame starts the round, and the next one
        /// reports Win or Lose.
        /// </summary>
        bool playedPK;
        List<GameObject> toShowList;
        /// <summary>
        /// Object under the cursor; Enter in Update hands it to OnChoiceGame1.
        /// </summary>
        GameObject currentChoiceTarget;
        /// <summary>
        /// Wait timer for dialog 1, a linear 0 to 1 over 30 s. Its completion sends the customer
        /// away as an error. waitTimeProgressTweener2 plays the same role for dialog 2 in
        /// EnterNextKerenInGame2.
        /// </summary>
        Tweener waitTimeProgressTweener;
        Tweener waitTimeProgressTweener2;
        /// <summary>
        /// Fade tweens for the six requested-food icons: 1–3 belong to dialog 1 and 4–6 to dialog
        /// 2. The submit path kills 1–3 before restoring full opacity.
        /// </summary>
        Tweener alphaTweener1;
        Tweener alphaTweener2;
        Tweener alphaTweener3;
        Tweener alphaTweener4;
        Tweener alphaTweener5;
        Tweener alphaTweener6;
        /// <summary>
        /// Paused when an answer is graded, resumed in EnterNextKerenInGame2 and forced to its end
        /// in RestartGame2.
        /// </summary>
        Tweener nextPersontweener;
        /// <summary>
        /// While true, Update replays introduceString every 10 s of unpaused game time. StartGame1
        /// and OnAnswerCorrect set it to false.
        /// </summary>
        bool isReIntroduce;
        /// <summary>
        /// Accumulates game time for the replay; it keeps the remainder after each replay so the 10
        /// s period doesn't drift.
        /// </summary>
        float reIntroduceTime;
        /// <summary>
        /// Keyboard-navigable objects grouped by layer number. GetNextInputObject and
        /// GetNearestCheckTarget search only the list of currentLayer. InitLayerChecks replaces it
        /// with an empty dictionary.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// Origin of every keyboard search: directions and distances are measured from its world
        /// position, so it must be set before arrows or nearest-target lookups run.
        /// </summary>
        GameObject lastCheck;
        /// <summary>
        /// Local position the plate slides to after a customer is served.
        /// </summary>
        Vector3 panziOutPosition = new Vector3(-847f, 26f, 0f);
        string introduceString = string.Empty;
       
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch(); // 用来测量程序运行的时间
        /// <summary>
        /// tip arms the idle-hint countdown, and doTip records that the hint already fired. Update
        /// adds deltaTime to tipCurrentTime only while tip is true and doTip is false.
        /// </summary>
        bool tip;
        bool doTip;
        float tipCurrentTime;
        float tipMaxTime = 10f; // tip持续时间
        /// <summary>
        /// Requested-food icons picked by RandomAnswer: 1–3 come from dialog 1 and 4–6 from dialog
        /// 2. Grading compares answer1–3 with choice1–3 by GameObject name.
        /// </summary>
        GameObject answer1;
        GameObject answer2;
        GameObject answer3;
        GameObject answer4;
        GameObject answer5;
        GameObject answer6;
        /// <summary>
        /// Customers standing at the left (x = 0) and right (x = 500) spots in
        /// EnterNextKerenInGame2; null means the spot is free.
        /// </summary>
        GameObject keren1;
        GameObject keren2;
        /// <summary>
        /// Materials that Start switches to the Spine premultiplied-alpha shader.
        /// </summary>
        public List<Material> materials;


        #endregion
        /// <summary>
        /// ShowTitle shows this for 4 s before swapping it for gameContent.
        /// </summary>
        public GameObject title;              // title game object
        public GameObject gameContent;
        public GameObject cursor1;
        /// <summary>
        /// Its Animator plays the "dui" or "cuo" state after each verdict. Start assigns drawing
        /// shaders to the materials of its dui and cuo child Images.
        /// </summary>
        public GameObject ox_spine;           // 判断对错结构
        public GameObject bg;               // 背景
        public GameObject renwu;            // 人物
        /// <summary>
        /// Start puts the four customers into kerens in the order xiongmao, lu, kaola, houzi. Only
        /// lu_spine gets the female voice lines.
        /// </summary>
        public GameObject houzi_spine;      // 四个可能出现的人物
        public GameObject kaola_spine;
        public GameObject lu_spine;
        public GameObject xiongmao_spine;
        public GameObject zhuozi;           // 桌子
        /// <summary>
        /// Drink and fries machines. OnChoiceGame1 waits for their "kele" or "shutiao" animation to
        /// finish before the item lands on the plate. Start raises their animation time scale to
        /// 1.7 after 1 s.
        /// </summary>
        public GameObject keleji_spine;     // 可乐机
        public GameObject shutiaoji_spine;  // 薯条机
        public GameObject duihuakuang1;     // 对话框1的父节点（判断该不该显示对话框，不管他）
        public GameObject duihuakuang1Kuang;    // 对话框1
        /// <summary>
        /// The wait timer drives the fillAmount of shijiantiao2's Image from 0 to 1; shijiantiao1
        /// is only switched on alongside it.
        /// </summary>
        public GameObject duihuakuang1shijiantiao1; // 定时条（条件显示） 1
        public GameObject duihuakuang1shijiantiao2; // 定时条（条件显示） 2
        /// <summary>
        /// Each request slot holds one child spine per food. RandomAnswer keeps one of them and
        /// hides the rest.
        /// </summary>
        public GameObject duihuakuang1shiwu1;               // 食谱1
        public GameObject duihuakuang1shiwu1bingqilin_spine; // 食谱1 材料1-8
        public GameObject duihuakuang1shiwu1danta_spine;
        public GameObject duihuakuang1shiwu1hanbao_spine;
        public GameObject duihuakuang1shiwu1jiroujuan_spine;
        public GameObject duihuakuang1shiwu1kele_spine;
        public GameObject duihuakuang1shiwu1pisha_spine;
        public GameObject duihuakuang1shiwu1regou_spine;
        public GameObject duihuakuang1shiwu1shutiao_spine;
        public GameObject duihuakuang1shiwu1cuo;            // 食谱1 的 错 x
        public GameObject duihuakuang1shiwu1dui;            // 食谱1 的 对 √

        public GameObject duihuakuang1shiwu2;                // 食谱2
        public GameObject duihuakuang1shiwu2bingqilin_spine; // 食谱2 材料1-8
        public GameObject duihuakuang1shiwu2danta_spine;
        public GameObject duihuakuang1shiwu2hanbao_spine;
        public GameObject duihuakuang1shiwu2jiroujuan_spine;
        public GameObject duihuakuang1shiwu2kele_spine;
        public GameObject duihuakuang1shiwu2pisha_spine;
        public GameObject duihuakuang1shiwu2regou_spine;
        public GameObject duihuakuang1shiwu2shutiao_spine;
        public GameObject duihuakuang1shiwu2cuo;            // 食谱2 的 错 x
        public GameObject duihuakuang1shiwu2dui;            // 食谱2 的 对 √

        public GameObject duihuakuang1shiwu3;                // 食谱3
        public GameObject duihuakuang1shiwu3bingqilin_spine; // 食谱3 材料1-8
        public GameObject duihuakuang1shiwu3danta_spine;
        public GameObject duihuakuang1shiwu3hanbao_spine;
        public GameObject duihuakuang1shiwu3jiroujuan_spine;
        public GameObject duihuakuang1shiwu3kele_spine;
        public GameObject duihuakuang1shiwu3pisha_spine;
        public GameObject duihuakuang1shiwu3regou_spine;
        public GameObject duihuakuang1shiwu3shutiao_spine;
        public GameObject duihuakuang1shiwu3cuo;            // 食谱3 的 错 x
        public GameObject duihuakuang1shiwu3dui;            // 食谱3 的 对 √
        public GameObject duihuakuang2;                     // 对话框2的父节点
        public GameObject duihuakuang2kuang;            // 对话框2
        public GameObject duihuakuang2shijiantiao1;     // 定时条（条件显示） 1
        public GameObject duihuakuang2shijiantiao2;     // 定时条（条件显示） 2
        public GameObject duihuakuang2shiwu1;           // 食谱4
        public GameObject duihuakuang2shiwu1bingqilin_spine;
        public GameObject duihuakuang2shiwu1danta_spine;
        public GameObject duihuakuang2shiwu1hanbao_spine;
        public GameObject duihuakuang2shiwu1jiroujuan_spine;
        public GameObject duihuakuang2shiwu1kele_spine;
        public GameObject duihuakuang2shiwu1pisha_spine;
        public GameObject duihuakuang2shiwu1regou_spine;
        public GameObject duihuakuang2shiwu1shutiao_spine;
        public GameObject duihuakuang2shiwu1cuo;            // 食谱4 的 错 x
        public GameObject duihuakuang2shiwu1dui;            // 食谱4 的 对 √

        public GameObject duihuakuang2shiwu2;               // 食谱5
        public GameObject duihuakuang2shiwu2bingqilin_spine;
        public GameObject duihuakuang2shiwu2danta_spine;
        public GameObject duihuakuang2shiwu2hanbao_spine;
        public GameObject duihuakuang2shiwu2jiroujuan_spine;
        public GameObject duihuakuang2shiwu2kele_spine;
        public GameObject duihuakuang2pisha_spine;
        public GameObject duihuakuang2shiwu2regou_spine;
        public GameObject duihuakuang2shiwu2shutiao_spine;
        public GameObject duihuakuang2shiwu2cuo;            // 食谱5 的 错 x
        public GameObject duihuakuang2shiwu2dui;            // 食谱5 的 对 √

        public GameObject duihuakuang2shiwu3;               // 食谱6
        public GameObject duihuakuang2shiwu3bingqilin_spine;
        public GameObject duihuakuang2shiwu3danta_spine;
        public GameObject duihuakuang2shiwu3hanbao_spine;
        public GameObject duihuakuang2shiwu3jiroujuan_spine;
        public GameObject duihuakuang2shiwu3kele_spine;
        public GameObject duihuakuang2shiwu3pisha_spine;
        public GameObject duihuakuang2shiwu3regou_spine;
        public GameObject duihuakuang2shiwu3shutiao_spine;
        public GameObject duihuakuang2shiwu3cuo;            // 食谱6 的 错 x
        public GameObject duihuakuang2shiwu3dui;            // 食谱6 的 对 √
        /// <summary>
        /// Draggable plate. StartGame1 puts it at local (-188.5, -138.4), and submitting flies it
        /// to (-182, 37).
        /// </summary>
        public GameObject panzi;                            // 盘子
        /// <summary>
        /// Three plate slots, each with one child spine per food. OnChoiceGame1 reveals the child
        /// for the chosen food in the slot that gameProgress names.
        /// </summary>
        public GameObject panzishiwu1;  // 盘子里的食物
        public GameObject panzishiwu1bingqilin_spine;
        public GameObject panzishiwu1danta_spine;
        public GameObject panzishiwu1hanbao_spine;
        public GameObject panzishiwu1jiroujuan_spine;
        public GameObject panzishiwu1kele_spine;
        public GameObject panzishiwu1pisha_spine;
        public GameObject panzishiwu1regou_spine;
        public GameObject panzishiwu1shutiao_spine;
        public GameObject panzishiwu2;
        public GameObject panzishiwu2bingqilin_spine;
        public GameObject panzishiwu2danta_spine;
        public GameObject panzishiwu2hanbao_spine;
        public GameObject panzishiwu2jiroujuan_spine;
        public GameObject panzishiwu2kele_spine;
        public GameObject panzishiwu2pisha_spine;
        public GameObject panzishiwu2regou_spine;
        public GameObject panzishiwu2shutiao_spine;
        public GameObject panzishiwu3;
        public GameObject panzishiwu3bingqilin_spine;
        public GameObject panzishiwu3danta_spine;
        public GameObject panzishiwu3hanbao_spine;
        public GameObject panzishiwu3jiroujuan_spine;
        public GameObject panzishiwu3kele_spine;
        public GameObject panzishiwu3pisha_spine;
        public GameObject panzishiwu3regou_spine;
        public GameObject panzishiwu3shutiao_spine;
        public GameObject shiwuban;
        /// <summary>
        /// The prologue slides this character in from x = 1200 and back out.
        /// </summary>
        public GameObject yali_spine;   // 教程人物
        /// <summary>
        /// Eight food buttons. A click or Enter on one routes to OnChoiceGame1, and
        /// HightLightTarget places the cursor 40 units higher on these than on other targets.
        /// </summary>
        public GameObject hanbaoButton;
        public GameObject regouButton;
        public GameObject bingqilinButton;
        public GameObject jiroujuanButton;
        public GameObject pisaButton;
        public GameObject dantaButton;
        public GameObject keleButton;
        public GameObject shutiaoButton;
        /// <summary>
        /// gukeButton also catches the plate: a drag that ends within 3 world units of it submits.
        /// </summary>
        public GameObject gukeButton;    // 对话框1的结束按钮
        public GameObject gukeButton2;   // 对话框2的结束按钮

        /// <summary>
        /// Hand pointer used only by the prologue demonstration.
        /// </summary>
        public GameObject totualFinger;
        Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// One-shot clip helpers: each call plays its named clip through SoundMgr once, without
        /// looping.
        /// </summary>
        public void PlaySoundDui()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L4Dui", false);
        }

        public void PlaySoundCuo()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L4Cuo", false);
        }
        public void PlaySoundKeleji()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L4Keleji", false);
        }
        public void PlaySoundGukeNanNu()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L4NanNu", false);
        }
        public void PlaySoundGukeNanXiao()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L4NanXiao", false);
        }
        public void PlaySoundGukeNvNu()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L4NvNu", false);
        }
        public void PlaySoundGukeNvXiao()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L4NvXiao", false);
        }
        public void PlaySoundPanziFei()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L4PanziFei", false);
        }
        public void PlaySoundRenwuJinchang()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L4RenwuJinchang", false);
        }
        public void PlaySoundShiwuChuxian()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L4ShiwuChuxian", false);
        }
        public void PlaySoundYouzhaShutiao()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L4YouzhaShutiao", false);
        }

       

        /// <summary>
        /// Round introduction clip. StartGame1 starts it, and OnAnswerCorrect and OnAnswerError
        /// stop it through StopSoundDetal.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L4", false);
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem",false);
        }



        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT13L4");
        }


        /// <summary>
        /// Cached by getCanvas on first use.
        /// </summary>
        Canvas canvas;
        private Canvas getCanvas()
        {
            // On the first call it walks up from the parent until it finds an object with a
            // Canvas. The loop has no other exit, so the panel must sit under a Canvas. Later
            // calls return the cached value.
            if (canvas == null)
            {
                Transform trans = gameObject.transform.parent;

                while (true)
                {
                    if (trans.GetComponent<Canvas>() != null)
                        break;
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
            RectTransform rectTransform = g.GetComponent<RectTransform>();
            // Divides by scaleFactor because sizeDelta is in canvas units. Example: a 1920x1080
            // screen with scaleFactor 1.5 gives a sizeDelta of 1280x720.
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }


        /// <summary>
        /// Order matters here. Objects are hidden and the customer list is built before base.Start,
        /// and InitLayerChecks creates the target dictionary before anything registers targets.
        /// ShowTitle then runs the 4 s title before the first round.
        /// </summary>
        protected override void Start()
        {
            // 初始化 文字下的红绿对钩
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            // Waits 1 s, then speeds the machine animations to 1.7x.
            DelayDo(() =>
            {
                keleji_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1.7f;
                shutiaoji_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1.7f;
            }, 1f);

            kerens = new List<GameObject> { xiongmao_spine, lu_spine, kaola_spine, houzi_spine };
            // Random starting index. StartGame1 and EnterNextKerenInGame2 advance kerenID before
            // using it, so the first customer shown is the one after this index. The integer form
            // of Random.Range excludes the upper bound, which gives 0..3.
            kerenID = Random.Range(0, kerens.Count);
            // Every material in the inspector list gets the Spine premultiplied-alpha shader.
            SetMaterialDefaultShaders(materials);
            // Hides the tutor, every customer, dialog 1's request icons and marks, both dialogs,
            // the timer bars and the finger, so nothing shows before ShowTitle's delay ends.
            HideGameObjects(new List<GameObject> { yali_spine, houzi_spine, kaola_spine, lu_spine, xiongmao_spine, duihuakuang1shiwu1bingqilin_spine, duihuakuang1shiwu1danta_spine, duihuakuang1shiwu1hanbao_spine, duihuakuang1shiwu1jiroujuan_spine, duihuakuang1shiwu1kele_spine, duihuakuang1shiwu1pisha_spine, duihuakuang1shiwu1regou_spine, duihuakuang1shiwu1shutiao_spine, duihuakuang1shiwu1cuo, duihuakuang1shiwu1dui, duihuakuang1, duihuakuang2, duihuakuang1shiwu2bingqilin_spine, duihuakuang1shiwu2danta_spine, duihuakuang1shiwu2hanbao_spine, duihuakuang1shiwu2jiroujuan_spine, duihuakuang1shiwu2kele_spine, duihuakuang1shiwu2pisha_spine, duihuakuang1shiwu2regou_spine, duihuakuang1shiwu2shutiao_spine, duihuakuang1shiwu2dui, duihuakuang1shiwu2cuo, duihuakuang1shiwu3bingqilin_spine, duihuakuang1shiwu3danta_spine, duihuakuang1shiwu3hanbao_spine, duihuakuang1shiwu3jiroujuan_spine, duihuakuang1shiwu3kele_spine, duihuakuang1shiwu3pisha_spine, duihuakuang1shiwu3regou_spine, duihuakuang1shiwu3shutiao_spine, duihuakuang1shiwu3cuo, duihuakuang1shiwu3dui, duihuakuang1shijiantiao1, duihuakuang1shijiantiao2, totualFinger }); // 隐藏
            base.Start();
            InitLayerChecks();
            // Evaluated once. As a side effect it stores pkRound.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        void SetMaterialDefaultShaders(List<Material> ms)
        {
            // Looks the shader up once and reuses it for the whole list.
            Shader shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            foreach (var m in ms)
            {
                m.shader = shader;
            }
        }

        void SetDefaultShader(GameObject g)
        {
            // The same shader swap for a single SkeletonGraphic; g must carry that component.
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        // 显示title
        public void ShowTitle()
        {
            // The BGM loops at volume 0.48. After 4 s the title is swapped for the game content
            // and NextGame starts the first round.
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT13L4", false);
            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);   // 显示第一个游戏的内容
                InitAllGameStates();
                NextGame();

            }, 4f);
        }


        public void InitAllGameStates()
        {
        }


        /// <summary>
        /// 显示下一个游戏
        /// </summary>
        public void NextGame()
        {
            // Decides what follows a round. ReAnswer replays the current layer. PK mode plays one
            // round and then reports to PkQuestionMgr. Otherwise gameLayer rises and a value above
            // 3 ends the game with GameOverSendScore. The time values per layer are 10, 8 and 6,
            // and StartGame1 uses them to size the icon fade.
            Debug.Log(correctCountInCurrentGame + " correctCountInCurrentGame");
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // The idle-hint countdown restarts only if hints are armed.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            // Replays without changing gameLayer, so a wrong answer repeats the same difficulty.
            if (ReAnswer)
            {
                if (gameLayer == 1)
                {
                    StartGame1(10f);
                }
                else if (gameLayer == 2)
                {
                    StartGame1(8f);
                }
                else if (gameLayer == 3)
                {
                    StartGame1(6f);
                }
                return;
            }
            if (isPKModel)
            {
                if (!playedPK)
                {
                    // Set before the round starts, so the NextGame call that follows grading
                    // reports the result instead of starting another round.
                    playedPK = true;
                    PauseTip();
                    ReTip();
                    // Example: pkRound 2 gives layer 2 with time 8; pkRound 5 or 0 falls to layer
                    // 3 with time 6.
                    if (pkRound == 1)
                    {
                        gameLayer = 1;
                        StartGame1(10f);
                    }
                    else if (pkRound == 2)
                    {
                        gameLayer = 2;
                        StartGame1(8f);
                    }
                    else
                    {
                        gameLayer = 3;
                        StartGame1(6f);
                    }
                }
                else
                {
                    // PKResult holds the value written by the last OnAnswerCorrect or
                    // OnAnswerError.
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
                // Example: the first call raises gameLayer from 0 to 1 and runs StartGame1(10).
                // After three successful rounds it reaches 4 and the score is sent.
                gameLayer++;
                if (gameLayer == 1)
                {
                    PauseTip();
                    StartGame1(10f);
                }
                else if (gameLayer == 2)
                {
                    PauseTip();
                    StartGame1(8f);
                }
                else if (gameLayer == 3)
                {
                    PauseTip();
                    StartGame1(6f);
                }
                else
                {
                    GameOverSendScore();// 然后发送分数，退出游戏
                }
            }
        }

        /// <summary>
        /// Resumes input after a plate change. It clears ReAnswer, enables choice, restarts the
        /// idle hint and re-highlights the current target through AfterGameInit with continueGame
        /// true, so the cursor stays where it was.
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
            SetCanChoice();
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        private bool playPrologue = true;
        int gameProgress = 1;
        /// <summary>
        /// Same as RestartGame, but it first completes nextPersontweener so that tween's end state
        /// applies before input resumes.
        /// </summary>
        public void RestartGame2()
        {
            Debug.Log("...");
            if (nextPersontweener != null)
            {
                Debug.Log("1");
                nextPersontweener.Complete();  // 如果在顾客移动出去调用方法，强行完成取消任务。
                nextPersontweener = null;
            }

            ReAnswer = false;
            SetCanChoice();
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }
        /// <summary>
        /// 亮亮选中物体
        /// </summary>
        /// <param name="defaultTarget"></param>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            // Plays the select sound for cursor moves and the confirm sound for clicks. The cursor
            // goes to the target's world position and is then nudged in local space: (50, -60) for
            // food buttons, (50, -100) for the customer button, plate items and anything else.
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

            if (defaultTarget == keleButton
                || defaultTarget == shutiaoButton
                || defaultTarget == dantaButton
                || defaultTarget == pisaButton
                || defaultTarget == jiroujuanButton
                || defaultTarget == bingqilinButton
                || defaultTarget == regouButton
                || defaultTarget == hanbaoButton)
            {
                currentCursor.transform.localPosition += new Vector3(50, -60, 0f);
            }
            else
            {
                currentCursor.transform.localPosition += new Vector3(50, -100, 0f);
            }
            // Keeps the highlighted object as the target that Enter will submit.
            currentChoiceTarget = defaultTarget;
        }

        /// <summary>
        /// 每一个游戏开始前的初始化
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            // The three layer branches are identical. A fresh round starts on hanbaoButton, and a
            // continued one keeps currentChoiceTarget. The gameLayer parameter hides the field:
            // StartGame1 always passes 1 and RestartGame passes the field. Any other value goes
            // straight to SetCanChoice without setting a target.
            ReTip();
            if (gameLayer == 1)
            {
                // 所有输入目标为有效
                if (!continueGame)
                {

                    SetDefaultInputObject(hanbaoButton);
                    HightLightTarget(hanbaoButton);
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
                    SetDefaultInputObject(hanbaoButton);
                    HightLightTarget(hanbaoButton);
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
                    SetDefaultInputObject(hanbaoButton);
                    HightLightTarget(hanbaoButton);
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
        /// Shuffles positions among the given objects. It records their positions, draws the
        /// objects in random order into toShowList, then gives the k-th drawn object the k-th
        /// recorded position. Example: A, B, C at p1, p2, p3 drawn as C, A, B end with C at p1, A
        /// at p2 and B at p3. The drawing empties the caller's list.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> list = new List<Vector3>();
            foreach (GameObject g in gameObjects)
            {
                list.Add(g.transform.position);
            }
            toShowList = new List<GameObject>();
            for (int i = gameObjects.Count; i > 0; i--)
            {
                // The integer form of Random.Range excludes i, so index always fits the shrinking
                // list.
                int index = Random.Range(0, i);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }
            for (int i = 0; i < list.Count; i++)
            {
                toShowList[i].transform.position = list[i];
            }

        }

        
        // 教程
        void prologue()
        {
            // Tutorial played once, before the first normal-mode round; StartGame1 waits 22 s for
            // it. The tutor slides in and talks. 4 s after arriving, the tutor leaves while a
            // customer walks in and asks for ice cream, egg tart and burger. A finger then taps
            // three times, filling the plate with those items and marking each one correct, and
            // the plate flies off. The chained delays add up to about 16 s, plus the waits inside
            // DoAndDelayShowGameObject and the answer animation.
            yali_spine.transform.localPosition = new Vector3(1200, -423f, 0f);   // 入场
            yali_spine.SetActive(true);
            yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            PlaySoundRenwuJinchang();
            // Everything else is chained to the arrival. The talk animation and voice at the end
            // of this callback start at once, while the DelayDo body runs 4 s later.
            yali_spine.transform.DOLocalMove(new Vector3(335f, -423f, 0f), 1f).SetEase(Ease.OutQuad).OnComplete(()=>
            {
                DelayDo(() =>
                {
                    yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    yali_spine.transform.DOLocalMove(new Vector3(1200, -423f, 0f), 1f).SetEase(Ease.InQuad);  // 看完教程人物换下场，然后游戏开始入场
                    // Uses the customer StartGame1 chose just before calling prologue. kerenID is
                    // advanced again before the first real round, so a different customer serves
                    // next.
                    GameObject keren = kerens[kerenID];
                    keren.SetActive(false);
                    keren.transform.localPosition = new Vector3(1000f, 0, 0);
                    keren.SetActive(true);
                    keren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    PlaySoundRenwuJinchang();
                    keren.transform.DOLocalMove(new Vector3(0, 0f, 0f), 1f).SetEase(Ease.OutQuad).OnComplete(() =>
                        {
                            duihuakuang1shijiantiao1.SetActive(true);
                            duihuakuang1shijiantiao2.SetActive(true);
                            duihuakuang1.SetActive(true);
                            // The demo requests are fixed and appear 0.3 s apart.
                            DoAndDelayShowGameObject(duihuakuang1shiwu1bingqilin_spine, () =>
                            {
                                PlaySoundShiwuChuxian();
                                duihuakuang1shiwu1bingqilin_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                            });
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(duihuakuang1shiwu2danta_spine, () =>
                                {
                                    PlaySoundShiwuChuxian();
                                    duihuakuang1shiwu2danta_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                                });
                            }, .3f);
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(duihuakuang1shiwu3hanbao_spine, () =>
                                {
                                    PlaySoundShiwuChuxian();
                                    duihuakuang1shiwu3hanbao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                                });
                                // The demo's timer bar has no completion handler. It is killed
                                // when StartGame1's delayed round setup kills
                                // waitTimeProgressTweener.
                                float waitTime = 0f;
                                Image timeBar = duihuakuang1shijiantiao2.GetComponent<Image>();
                                waitTimeProgressTweener = DOTween.To(() =>
                                {
                                    return waitTime;
                                }, waittime =>
                                {
                                    waitTime = waittime;
                                }, 1, 30f).OnUpdate(() =>
                                {
                                    timeBar.fillAmount = waitTime;
                                }).SetEase(Ease.Linear);
                            }, .6f);
                            DelayDo(() =>
                            {
                                //播放教程语音
                                Debug.Log("播放教程语音，首先按照顾客要求....");
                                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L4Prologue", false);
                                totualFinger.transform.localPosition = new Vector3(-283f, -337, 0f);
                                totualFinger.SetActive(true);

                                // Each stop plays FingerAnim, returns to Idle after 1 s and
                                // reveals the matching plate item with a correct mark.
                                totualFinger.transform.DOLocalMove(new Vector3(12.51f, -337, 0f), 1f).SetEase(Ease.OutQuad).OnComplete(()=>
                                    {
                                        totualFinger.GetComponentInChildren<Animator>().Play("FingerAnim");
                                        DelayDo(() =>
                                        {
                                            totualFinger.GetComponentInChildren<Animator>().Play("Idle");

                                            DoAndDelayShowGameObject(panzishiwu1bingqilin_spine, () =>
                                            {
                                                panzishiwu1bingqilin_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                                                PlaySoundDui();
                                                duihuakuang1shiwu1dui.SetActive(true);
                                            });
                                            totualFinger.transform.DOLocalMove(new Vector3(445f, -337, 0f), 1f).SetEase(Ease.OutQuad).OnComplete(()=>
                                                {
                                                    totualFinger.GetComponentInChildren<Animator>().Play("FingerAnim");
                                                    DelayDo(() =>
                                                    {
                                                        totualFinger.GetComponentInChildren<Animator>().Play("Idle");

                                                        DoAndDelayShowGameObject(panzishiwu2danta_spine, () =>
                                                        {
                                                            panzishiwu2danta_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                                                            PlaySoundDui();
                                                            duihuakuang1shiwu2dui.SetActive(true);
                                                        });
                                                        DelayDo(() =>
                                                        {
                                                        totualFinger.transform.DOLocalMove(new Vector3(-295f, -337, 0f), 1f).SetEase(Ease.OutQuad).OnComplete(()=>
                                                            {
                                                                totualFinger.GetComponentInChildren<Animator>().Play("FingerAnim");
                                                                DelayDo(() =>
                                                                {
                                                                    totualFinger.GetComponentInChildren<Animator>().Play("Idle");

                                                                    DoAndDelayShowGameObject(panzishiwu3hanbao_spine, () =>
                                                                    {
                                                                        panzishiwu3hanbao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                                                                        PlaySoundDui();
                                                                        duihuakuang1shiwu3dui.SetActive(true);
                                                                        // After the third item the finger moves once more
                                                                        // and taps, then hides while the plate flies to the
                                                                        // serving spot.
                                                                        totualFinger.transform.DOLocalMove(new Vector3(-138f, 92f, 0f), 1f).SetEase(Ease.OutQuad).OnComplete(()=>
                                                                            {
                                                                                totualFinger.GetComponentInChildren<Animator>().Play("FingerAnim");
                                                                                DelayDo(() =>
                                                                                {
                                                                                    totualFinger.SetActive(false);
                                                                                    PlaySoundPanziFei();
                                                                                    panzi.transform.DOLocalMove(new Vector3(-182, 37, 0f), .7f).SetEase(Ease.OutQuad).OnComplete(()=>
                                                                                        {
                                                                                            // The handler unsubscribes itself so the customer's
                                                                                            // later animation completions don't rerun this exit.
                                                                                            Spine.AnimationState.TrackEntryDelegate onComplete = null;

                                                                                            onComplete = v1 =>
                                                                                            {
                                                                                                panzi.transform.DOLocalMove(panziOutPosition, 1f);
                                                                                                keren.GetComponent<SkeletonGraphic>().AnimationState.Complete -=
                                                                                                    onComplete;
                                                                                                keren.transform.DOLocalMove(new Vector3(-700, 0f, 0f), 1f).SetEase(Ease.OutQuad);
                                                                                                DelayDo(() =>
                                                                                                {
                                                                                                    keren.SetActive(false);
                                                                                                    stopwatch.Stop(); // 程序运行结束，停止计时
                                                                                                    Debug.Log(stopwatch.ElapsedMilliseconds);
                                                                                                }, 1f);
                                                                                            };
                                                                                            duihuakuang1.SetActive(false);
                                                                                            // lu_spine gets the female laugh; the other three
                                                                                            // customers get the male one.
                                                                                            if (keren == lu_spine)
                                                                                            {
                                                                                                PlaySoundGukeNvXiao();
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                PlaySoundGukeNanXiao();
                                                                                            }
                                                                                            keren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += onComplete;
                                                                                        });
                                                                                }, 0.5f);
                                                                            });
                                                                    });
                                                                }, 1f);
                                                            });
                                                        }, .5f);
                                                    }, 1f);
                                                });
                                        }, 1f);
                                    });
                            }, 1.1f);
                        });
                }, 4f);
                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shuohua01", false);
                Debug.Log("播放鸭梨对游戏规则的语音介绍");
                SingletonMono<SoundMgr>.Instance.PlayClip("T13L4Yali", false);
            });
        }

        /// <summary>
        /// 除了self物体外，其余物体均隐藏
        /// </summary>
        /// <param name="g"></param>
        public void HideAllGameObjectExceptSelf(GameObject g)
        {
            // GetComponentsInChildren without includeInactive returns only active objects,
            // gathered before the loop. Each active descendant at any depth is therefore switched
            // off on its own, and re-enabling a direct child afterwards still leaves that child's
            // own children hidden. Descendants that were already inactive stay as they are.
            Transform[] transforms = g.GetComponentsInChildren<Transform>();
            foreach (Transform t in transforms)
            {
                if (t != g.transform)
                {
                    t.gameObject.SetActive(false);
                }
            }
        }

        public void RandomAnswer(List<GameObject> canbe, out GameObject answer)
        {
            // Keeps one random entry and deactivates the others; it does not activate the chosen
            // one, because the caller's DoAndDelayShowGameObject shows it. An empty list makes
            // canbe[0] throw.
            int index = Random.Range(0, canbe.Count);
            for (int i = 0; i < canbe.Count; i++)
            {
                if (i != index)
                {
                    canbe[i].SetActive(false);
                }
            }
            answer = canbe[index];
        }

        /// <summary>
        /// 游戏1，默认进入第一种游戏
        /// </summary>
        public void StartGame1(float time)
        {
            // Starts a round. The immediate part clears the plate slots, both dialogs and earlier
            // choices and resets gameProgress to 1. After delayTime (22 s with the prologue, else
            // 0) the customer walks in. 1 s later the timer, input handlers, navigation targets
            // and three random requests are set up, ending with AfterGameInit(1). The time
            // argument only sets how long the request icons take to fade.
            gameProgress = 1;
            HideAllGameObjectExceptSelf(panzishiwu1);
            HideAllGameObjectExceptSelf(panzishiwu2);
            HideAllGameObjectExceptSelf(panzishiwu3);
            HideAllGameObjectExceptSelf(duihuakuang1);
            HideAllGameObjectExceptSelf(duihuakuang2);
            duihuakuang1shiwu1.SetActive(true);
            duihuakuang1shiwu2.SetActive(true);
            duihuakuang1shiwu3.SetActive(true);
            duihuakuang2shiwu1.SetActive(true);  // 默认食物框都是显示的，他们可能会有选项而已
            duihuakuang2shiwu2.SetActive(true);
            duihuakuang2shiwu3.SetActive(true);
            duihuakuang1Kuang.SetActive(true);
            duihuakuang2kuang.SetActive(true);
            panzishiwu1.SetActive(true);
            panzishiwu2.SetActive(true);
            panzishiwu3.SetActive(true);
            // Unregisters the previous round's plate items from navigation and drops their click
            // handlers. answer1–3 are cleared alongside them.
            if (choice1 != null)
            {
                RemoveCheckTarget(choice1);
                choice1.RemoveClickEvent();
                choice1 = null;
            }
            answer1 = null;
            if (choice2 != null)
            {
                RemoveCheckTarget(choice2);
                choice2.RemoveClickEvent();
                choice2 = null;
            }
            answer2 = null;
            if (choice3 != null)
            {
                RemoveCheckTarget(choice3);
                choice3.RemoveClickEvent();
                choice3 = null;
            }
            answer3 = null;
            isReIntroduce = false;
            PauseTip();

            float delayTime = 0f;  // 第一次才会播放教程，后续不播放教程
            if (!isPKModel)  // 如果是 PK 模式，就不需要教程了，也不需要重复自己的语音
            {
                if (playPrologue)
                {
                    // Advanced here so the tutorial customer differs from the first real one.
                    // Example with kerenID 3: the prologue uses index 0 and the round uses index
                    // 1.
                    kerenID++;
                    if (kerenID >= kerens.Count)
                    {
                        kerenID = 0;
                    }
                    playPrologue = false;
                    delayTime = 22f;
                    prologue();
                }
            }

            // Everything below waits for the prologue. With delayTime 0 it is still deferred
            // through a DelayPlayer.
            DelayDo(() =>
            {
                PlaySoundDetal();  // 游戏介绍语音

                kerenID++;
                if (kerenID >= kerens.Count)
                {
                    kerenID = 0;
                }

                // Kills the previous round's timer and fades, including the prologue's 30 s bar,
                // so none of them completes or recolours icons during this round.
                if (waitTimeProgressTweener != null)
                {
                    waitTimeProgressTweener.Kill();
                    waitTimeProgressTweener = null;
                }
                if (alphaTweener1 != null)
                {
                    alphaTweener1.Kill();
                    alphaTweener1 = null;
                }
                if (alphaTweener2 != null)
                {
                    alphaTweener2.Kill();
                    alphaTweener2 = null;
                }
                if (alphaTweener3 != null)
                {
                    alphaTweener3.Kill();
                    alphaTweener3 = null;
                }

                // Resets the plate: it hides every active item, re-enables the three slot parents
                // and hides dialog 1's marks.
                HideAllGameObjectExceptSelf(panzi);
                panzishiwu1.SetActive(true);
                panzishiwu2.SetActive(true);
                panzishiwu3.SetActive(true);
                duihuakuang1shiwu1dui.SetActive(false);
                duihuakuang1shiwu1cuo.SetActive(false);  // 隐藏对错结果
                duihuakuang1shiwu2dui.SetActive(false);
                duihuakuang1shiwu2cuo.SetActive(false);
                duihuakuang1shiwu3dui.SetActive(false);
                duihuakuang1shiwu3cuo.SetActive(false);

                // The same home position that EnterNextKerenInGame2 checks the plate against.
                panzi.transform.localPosition = new Vector3(-188.5f, -138.4f, 0f);
                panzi.SetActive(true);

                // Customers start at local x = 1000 and walk to x = 0 in 1 s.
                GameObject keren = kerens[kerenID];
                keren.SetActive(false);
                keren.transform.localPosition = new Vector3(1000f, 0, 0);  // 顾客先右侧准备

                keren.SetActive(true);
                keren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                PlaySoundRenwuJinchang();
                keren.transform.DOLocalMove(new Vector3(0, 0f, 0f), 1f).SetEase(Ease.OutQuad); // 走到指定位置
                // Waits 1 s, the length of the walk, before the order and timer appear.
                DelayDo(() =>
                {
                    float waitTime = 0f;
                    Image timeBar = duihuakuang1shijiantiao2.GetComponent<Image>();
                    // A linear 0 to 1 over 30 s drives the bar. Reaching 1 blocks input, hides the
                    // plate, plays "shengqi", sends the customer to x = -700 when that animation
                    // ends, and counts the round as an error.
                    waitTimeProgressTweener = DOTween.To(() =>
                    {
                        return waitTime;
                    }, (waittime) =>
                    {
                        waitTime = waittime;
                    }, 1, 30f).OnUpdate(() =>
                    {
                        timeBar.fillAmount = waitTime;
                    }).SetEase(Ease.Linear).OnComplete(()=>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L4ShijianDao", false);
                        SetCannotChoice();
                        panzi.SetActive(false);
                        Spine.AnimationState.TrackEntryDelegate onComplete = null;
                        onComplete = v1 =>
                        {
                            keren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            keren.transform.DOLocalMove(new Vector3(-700, 0f, 0f), 1f).SetEase(Ease.OutQuad);
                        };
                        keren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shengqi", false).Complete += onComplete;
                        OnAnswerError();   // 这里实际上时间到了，让玩家走掉了，也算是服务错误一次
                    });

                    // Recreates the navigation sets, dropping targets left from earlier rounds
                    // before the nine below are registered.
                    InitLayerChecks();

                    // The eight handlers share one shape. A click is ignored while the game is
                    // paused or input is blocked; otherwise the button becomes both the cursor
                    // position and the keyboard origin, and the food is placed. They are added
                    // again each round.
                    hanbaoButton.AddClickEvent().OnClick(() =>
                    {
                        bool judge = false;
                        if (isPause)
                        {
                            judge = true;
                        }
                        if (!canChoice)
                        {
                            judge = true;
                        }
                        if (judge)
                        {
                            return;
                        }

                        // lastCheck follows clicks so the arrow keys continue from the clicked
                        // button.
                        lastCheck = hanbaoButton;

                        currentChoiceTarget = hanbaoButton;
                        HightLightTarget(hanbaoButton, true);
                        OnChoiceGame1(hanbaoButton);   // 汉堡包物体被选中

                    });
                    regouButton.AddClickEvent().OnClick(() =>
                    {
                        bool judge = false;
                        if (isPause)
                        {
                            judge = true;
                        }
                        if (!canChoice)
                        {
                            judge = true;
                        }
                        if (judge)
                        {
                            return;
                        }

                        lastCheck = regouButton;

                        currentChoiceTarget = regouButton;
                        HightLightTarget(regouButton, true);
                        OnChoiceGame1(regouButton);
                    });
                    bingqilinButton.AddClickEvent().OnClick(() =>
                    {
                        bool judge = false;
                        if (isPause)
                        {
                            judge = true;
                        }
                        if (!canChoice)
                        {
                            judge = true;
                        }
                        if (judge)
                        {
                            return;
                        }

                        lastCheck = bingqilinButton;

                        currentChoiceTarget = bingqilinButton;
                        HightLightTarget(bingqilinButton, true);
                        OnChoiceGame1(bingqilinButton);
                    });
                    jiroujuanButton.AddClickEvent().OnClick(() =>
                    {
                        bool judge = false;
                        if (isPause)
                        {
                            judge = true;
                        }
                        if (!canChoice)
                        {
                            judge = true;
                        }
                        if (judge)
                        {
                            return;
                        }

                        lastCheck = jiroujuanButton;

                        currentChoiceTarget = jiroujuanButton;
                        HightLightTarget(jiroujuanButton, true);
                        OnChoiceGame1(jiroujuanButton);

                    });
                    pisaButton.AddClickEvent().OnClick(() =>
                    {
                        bool judge = false;
                        if (isPause)
                        {
                            judge = true;
                        }
                        if (!canChoice)
                        {
                            judge = true;
                        }
                        if (judge)
                        {
                            return;
                        }

                        lastCheck = pisaButton;

                        currentChoiceTarget = pisaButton;
                        HightLightTarget(pisaButton, true);
                        OnChoiceGame1(pisaButton);
                    });
                    dantaButton.AddClickEvent().OnClick(() =>
                    {
                        bool judge = false;
                        if (isPause)
                        {
                            judge = true;
                        }
                        if (!canChoice)
                        {
                            judge = true;
                        }
                        if (judge)
                        {
                            return;
                        }

                        lastCheck = dantaButton;

                        currentChoiceTarget = dantaButton;
                        HightLightTarget(dantaButton, true);
                        OnChoiceGame1(dantaButton);
                    });
                    keleButton.AddClickEvent().OnClick(() =>
                    {
                        bool judge = false;
                        if (isPause)
                        {
                            judge = true;
                        }
                        if (!canChoice)
                        {
                            judge = true;
                        }
                        if (judge)
                        {
                            return;
                        }

                        lastCheck = keleButton;

                        currentChoiceTarget = keleButton;
                        HightLightTarget(keleButton, true);
                        OnChoiceGame1(keleButton);
                    });
                    shutiaoButton.AddClickEvent().OnClick(() =>
                    {
                        bool judge = false;
                        if (isPause)
                        {
                            judge = true;
                        }
                        if (!canChoice)
                        {
                            judge = true;
                        }
                        if (judge)
                        {
                            return;
                        }

                        lastCheck = shutiaoButton;

                        currentChoiceTarget = shutiaoButton;
                        HightLightTarget(shutiaoButton, true);
                        OnChoiceGame1(shutiaoButton);
                    });

                    // panziDrag is declared first so the EndDrag lambda can refer to the handle it
                    // is being assigned to.
                    DragContent panziDrag = null;
                    panziDrag = panzi.AddDragEvent().EndDrag(() =>
                    {
                        bool judge = false;
                        if (isPause)
                        {
                            judge = true;
                        }
                        if (!canChoice)
                        {
                            judge = true;
                        }
                        if (judge)
                        {
                            return;
                        }

                        // Compares world positions squared: under 9 means within 3 world units of
                        // the customer button. Otherwise the drag returns the plate on its own in
                        // 0.2 s.
                        if (Vector3.SqrMagnitude(gukeButton.transform.position - panzi.transform.position) < 9f)
                        {
                            // Only a full plate (gameProgress 4) turns off the return and the
                            // drag, since that submit flies the plate away. A short plate still
                            // reaches OnChoiceGame1, which reports missing food.
                            if (gameProgress == 4)
                            {
                                panziDrag.SetAutoBack(false, 0.5f);
                                panzi.RemoveDragEvent();
                            }  
                            OnChoiceGame1(gukeButton);
                        }
                    }).SetAutoBack(true, 0.2f).SetCanDrag(true);

                    // All nine go in layer 1, which SetDefaultInputObject picks up when it looks
                    // for hanbaoButton.
                    AddCheckTargets(new List<GameObject> { hanbaoButton, regouButton, bingqilinButton, jiroujuanButton, pisaButton, dantaButton, keleButton, shutiaoButton, gukeButton }, 1);

                    toShowList = new List<GameObject> { hanbaoButton, regouButton, bingqilinButton, jiroujuanButton, pisaButton, dantaButton, keleButton, shutiaoButton, gukeButton };

                    RandomAnswer(new List<GameObject> { duihuakuang1shiwu1bingqilin_spine, duihuakuang1shiwu1danta_spine, duihuakuang1shiwu1hanbao_spine, duihuakuang1shiwu1jiroujuan_spine, duihuakuang1shiwu1kele_spine, duihuakuang1shiwu1pisha_spine, duihuakuang1shiwu1regou_spine, duihuakuang1shiwu1shutiao_spine }, out answer1);  // 随机选出答案，隐藏其余物体
                    RandomAnswer(new List<GameObject> { duihuakuang1shiwu2bingqilin_spine, duihuakuang1shiwu2danta_spine, duihuakuang1shiwu2hanbao_spine, duihuakuang1shiwu2jiroujuan_spine, duihuakuang1shiwu2kele_spine, duihuakuang1shiwu2pisha_spine, duihuakuang1shiwu2regou_spine, duihuakuang1shiwu2shutiao_spine }, out answer2);
                    RandomAnswer(new List<GameObject> { duihuakuang1shiwu3bingqilin_spine, duihuakuang1shiwu3danta_spine, duihuakuang1shiwu3hanbao_spine, duihuakuang1shiwu3jiroujuan_spine, duihuakuang1shiwu3kele_spine, duihuakuang1shiwu3pisha_spine, duihuakuang1shiwu3regou_spine, duihuakuang1shiwu3shutiao_spine }, out answer3);  // 随机选出答案，隐藏其余物体

                    duihuakuang1.SetActive(true);  // 打开整个对话框
                    duihuakuang1Kuang.SetActive(true);   // 打开小对话气泡框
                    duihuakuang1shijiantiao1.SetActive(true); // 打开定时条
                    duihuakuang1shijiantiao2.GetComponent<Image>().fillAmount = 0;
                    duihuakuang1shijiantiao2.SetActive(true);
                    DoAndDelayShowGameObject(answer1, () =>
                    {
                        Material tempMaterial = answer1.GetComponent<SkeletonGraphic>().material;
                        tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, 1f);
                        // temp runs from 2 to 0 over time*2 seconds. Alpha changes only once temp
                        // drops below 1 and is stepped by floor(temp*5)/5. Example: temp 0.93
                        // gives floor(4.65) = 4, so alpha 0.8; temp 0.19 gives 0. With time 10 the
                        // tween lasts 20 s. No SetEase is given, so it follows DOTween's default
                        // ease, not linear time.
                        float temp = 2f;
                        alphaTweener1 = DOTween.To(() =>
                        {
                            return temp;
                        }, (waittime) =>
                        {
                            temp = waittime;
                        }, 0, time * 2).OnUpdate(() =>
                        {
                            if (temp < 1)
                            {
                                float newValue = Mathf.Floor(temp * 5f) / 5f;
                                tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, newValue);
                            }
                        });
                        PlaySoundShiwuChuxian();
                        answer1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                    DoAndDelayShowGameObject(answer2, () =>
                    {
                        Material tempMaterial = answer2.GetComponent<SkeletonGraphic>().material;
                        tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, 1f);
                        float temp = 2f;
                        alphaTweener2 = DOTween.To(() =>
                        {
                            return temp;
                        }, (waittime) =>
                        {
                            temp = waittime;
                        }, 0, time * 2).OnUpdate(() =>
                        {
                            if (temp < 1)
                            {
                                float newValue = Mathf.Floor(temp * 5f) / 5f;
                                tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, newValue);
                            }
                        });
                        PlaySoundShiwuChuxian();
                        answer2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                    DoAndDelayShowGameObject(answer3, () =>
                    {
                        Material tempMaterial = answer3.GetComponent<SkeletonGraphic>().material;
                        tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, 1f);
                        float temp = 2f;
                        alphaTweener3 = DOTween.To(() =>
                        {
                            return temp;
                        }, (waittime) =>
                        {
                            temp = waittime;
                        }, 0, time * 2).OnUpdate(() =>
                        {
                            if (temp < 1)
                            {
                                float newValue = Mathf.Floor(temp * 5f) / 5f;
                                tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, newValue);
                            }
                        });
                        PlaySoundShiwuChuxian();
                        answer3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                    // Always layer 1, matching the layer the targets were registered in; it also
                    // enables input.
                    AfterGameInit(1);
                }, 1f);
            }, delayTime);
        }

        /// <summary>
        /// 进入下一个顾客
        /// </summary>
        /// <param name="pos2">顾客出现的位置</param>
        public void EnterNextKerenInGame2(bool pos2 = false)
        {
            // Brings a customer into one of two standing spots. Paused tweens resume first. The
            // plate goes back home if it is more than 50 local units away. Spot 1 (x = 0) is used
            // when pos2 is false and keren1 is free, otherwise spot 2 (x = 500). Input returns on
            // arrival, and 1 s later that spot's dialog, timer and requests are set up.
            if (waitTimeProgressTweener != null)
            {
                waitTimeProgressTweener.Play();
            }
            if (waitTimeProgressTweener2 != null)
            {
                waitTimeProgressTweener2.Play();
            }
            if (nextPersontweener != null)
            {
                nextPersontweener.Play();
            }

            // 检查人物框出现地点是不是服务框，如果 距离服务框太远那么就直接 重置为服务框的位置
            Vector3 defaultPos = new Vector3(-188.5f, -138.4f, 0f);
            // Example: a plate at (-150, -100) is 38.5 and 38.4 units off on each axis, a squared
            // distance of about 2957, so it is reset.
            if (Vector3.SqrMagnitude(panzi.transform.localPosition - defaultPos) > 2500f)
            {
                panzi.transform.localPosition = defaultPos;
                panzi.SetActive(true);

                // 初始化所有食物
                HideAllGameObjectExceptSelf(panzi);
                panzishiwu1.SetActive(true);
                panzishiwu2.SetActive(true);
                panzishiwu3.SetActive(true);
            }
            Vector3 showPos = new Vector3(0f, 0, 0);
            GameObject nextKeren = null;
            // Advances kerenID past both occupants and the last customer to leave. Four customers
            // with at most three excluded means the loop ends.
            while (true)
            {
                kerenID++;
                if (kerenID >= kerens.Count)
                {
                    kerenID = 0;
                }
                nextKeren = kerens[kerenID];
                if (nextKeren != keren1 && nextKeren != keren2 && nextKeren != lastOutKeren)
                    break;
            }

            bool iskeren1 = false;
            if (pos2)
            {
                iskeren1 = false;
                showPos = new Vector3(500, 0, 0);
                keren2 = nextKeren;
            }
            else
            {
                if (keren1 == null)
                {
                    showPos = new Vector3(0f, 0, 0);
                    iskeren1 = true;
                    keren1 = nextKeren;
                }
                else
                {
                    iskeren1 = false;
                    showPos = new Vector3(500, 0, 0);
                    keren2 = nextKeren;
                }
            }

            nextKeren.SetActive(false);
            nextKeren.transform.localPosition = new Vector3(1000f, 0, 0);
            nextKeren.SetActive(true);
            nextKeren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            // SetCanChoice runs when the walk ends, 1 s after entry.
            nextKeren.transform.DOLocalMove(showPos, 1f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                SetCanChoice();
            });


            DelayDo(() =>
            {
                // Spot 1 uses dialog 1 and waitTimeProgressTweener; spot 2 uses dialog 2 and
                // waitTimeProgressTweener2. Each spot registers its own customer button as a
                // navigation target.
                if (iskeren1)
                {
                    AddCheckTarget(gukeButton);
                    toShowList.Add(gukeButton);
                    float waitTime = 0f;
                    Image timeBar = duihuakuang1shijiantiao2.GetComponent<Image>();
                    waitTimeProgressTweener = DOTween.To(() =>
                    {
                        return waitTime;
                    }, (waittime) =>
                    {
                        waitTime = waittime;
                    }, 1, 30f).OnUpdate(() =>
                    {
                        timeBar.fillAmount = waitTime;
                    }).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        SetCannotChoice();
                        // Captured before keren1 is cleared, so the exit animation still has the
                        // leaving customer.
                        GameObject comeOutKeren = keren1;
                        lastOutKeren = comeOutKeren;
                        Spine.AnimationState.TrackEntryDelegate onComplete = null;
                        onComplete = v1 =>
                        {
                            comeOutKeren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            comeOutKeren.transform.DOLocalMove(new Vector3(-700, 0f, 0f), 1f).SetEase(Ease.OutQuad);
                        };
                        comeOutKeren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shengqi", false).Complete += onComplete;
                        keren1 = null;
                        OnAnswerError();   // 这里实际上时间到了，让玩家走掉了，也算是服务错误一次
                        duihuakuang1.SetActive(false);
                        answer1 = null;
                        answer2 = null;
                        answer3 = null;
                        // If the cursor was on this spot's button, it jumps to the nearest other
                        // target before the button is unregistered, so it isn't left on a removed
                        // target.
                        if (lastCheck == gukeButton)
                        {
                            currentChoiceTarget = GetNearestCheckTarget(lastCheck);
                            lastCheck = currentChoiceTarget;
                            HightLightTarget(lastCheck);
                        }
                        RemoveCheckTarget(gukeButton);
                    });
                    RandomAnswer(new List<GameObject> { duihuakuang1shiwu1bingqilin_spine, duihuakuang1shiwu1danta_spine, duihuakuang1shiwu1hanbao_spine, duihuakuang1shiwu1jiroujuan_spine, duihuakuang1shiwu1kele_spine, duihuakuang1shiwu1pisha_spine, duihuakuang1shiwu1regou_spine, duihuakuang1shiwu1shutiao_spine }, out answer1);  // 随机选出答案，隐藏其余物体
                    RandomAnswer(new List<GameObject> { duihuakuang1shiwu2bingqilin_spine, duihuakuang1shiwu2danta_spine, duihuakuang1shiwu2hanbao_spine, duihuakuang1shiwu2jiroujuan_spine, duihuakuang1shiwu2kele_spine, duihuakuang1shiwu2pisha_spine, duihuakuang1shiwu2regou_spine, duihuakuang1shiwu2shutiao_spine }, out answer2);
                    RandomAnswer(new List<GameObject> { duihuakuang1shiwu3bingqilin_spine, duihuakuang1shiwu3danta_spine, duihuakuang1shiwu3hanbao_spine, duihuakuang1shiwu3jiroujuan_spine, duihuakuang1shiwu3kele_spine, duihuakuang1shiwu3pisha_spine, duihuakuang1shiwu3regou_spine, duihuakuang1shiwu3shutiao_spine }, out answer3);  // 随机选出答案，隐藏其余物体

                    duihuakuang1.SetActive(true);  // 打开整个对话框
                    duihuakuang1Kuang.SetActive(true);   // 打开小对话气泡框
                    duihuakuang1shijiantiao1.SetActive(true); // 打开定时条
                    duihuakuang1shijiantiao2.GetComponent<Image>().fillAmount = 0;
                    duihuakuang1shijiantiao2.SetActive(true);
                    DoAndDelayShowGameObject(answer1, () =>
                    {
                        Material tempMaterial = answer1.GetComponent<SkeletonGraphic>().material;
                        tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, 1f);
                        // Unlike StartGame1, these fades start at 1 and last a fixed 10 s, so
                        // alpha starts dropping in 0.2 steps right away.
                        float temp = 1f;
                        alphaTweener1 = DOTween.To(() =>
                        {
                            return temp;
                        }, (waittime) =>
                        {
                            temp = waittime;
                        }, 0, 10f).OnUpdate(() =>
                        {
                            float newValue = Mathf.Floor(temp * 5f) / 5f;
                            tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, newValue);
                        });
                        answer1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                    DoAndDelayShowGameObject(answer2, () =>
                    {
                        Material tempMaterial = answer2.GetComponent<SkeletonGraphic>().material;
                        tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, 1f);
                        float temp = 1f;
                        alphaTweener2 = DOTween.To(() =>
                        {
                            return temp;
                        }, (waittime) =>
                        {
                            temp = waittime;
                        }, 0, 10f).OnUpdate(() =>
                        {
                            float newValue = Mathf.Floor(temp * 5f) / 5f;
                            tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, newValue);
                        });
                        answer2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                    DoAndDelayShowGameObject(answer3, () =>
                    {
                        Material tempMaterial = answer3.GetComponent<SkeletonGraphic>().material;
                        tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, 1f);
                        float temp = 1f;
                        alphaTweener3 = DOTween.To(() =>
                        {
                            return temp;
                        }, (waittime) =>
                        {
                            temp = waittime;
                        }, 0, 10f).OnUpdate(() =>
                        {
                            float newValue = Mathf.Floor(temp * 5f) / 5f;
                            tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, newValue);
                        });
                        answer3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });

                }
                else
                {
                    AddCheckTarget(gukeButton2);
                    toShowList.Add(gukeButton2);
                    float waitTime = 0f;
                    Image timeBar = duihuakuang2shijiantiao2.GetComponent<Image>();
                    waitTimeProgressTweener2 = DOTween.To(() =>
                    {
                        return waitTime;
                    }, (waittime) =>
                    {
                        waitTime = waittime;
                    }, 1, 30f).OnUpdate(() =>
                    {
                        timeBar.fillAmount = waitTime;
                    }).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        SetCannotChoice();
                        GameObject comeOutKeren = keren2;
                        lastOutKeren = comeOutKeren;

                        keren2 = null;
                        Spine.AnimationState.TrackEntryDelegate onComplete = null;
                        Debug.Log(comeOutKeren.name + "  keren2  start");
                        onComplete = v2 =>
                        {
                            Debug.Log(comeOutKeren.name + "  keren2  end");
                            comeOutKeren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            comeOutKeren.transform.DOLocalMove(new Vector3(-700, 0f, 0f), 1f).SetEase(Ease.OutQuad);
                        };
                        comeOutKeren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shengqi", false).Complete += onComplete;
                        OnAnswerError();   // 这里实际上时间到了，让玩家走掉了，也算是服务错误一次
                        duihuakuang2.SetActive(false);
                        answer4 = null;
                        answer5 = null;
                        answer6 = null;
                        if (lastCheck == gukeButton2)
                        {
                            currentChoiceTarget = GetNearestCheckTarget(lastCheck);
                            lastCheck = currentChoiceTarget;
                            HightLightTarget(lastCheck);
                        }
                        RemoveCheckTarget(gukeButton2);
                    });
                    RandomAnswer(new List<GameObject> { duihuakuang2shiwu1bingqilin_spine, duihuakuang2shiwu1danta_spine, duihuakuang2shiwu1hanbao_spine, duihuakuang2shiwu1jiroujuan_spine, duihuakuang2shiwu1kele_spine, duihuakuang2shiwu1pisha_spine, duihuakuang2shiwu1regou_spine, duihuakuang2shiwu1shutiao_spine }, out answer4);
                    RandomAnswer(new List<GameObject> { duihuakuang2shiwu2bingqilin_spine, duihuakuang2shiwu2danta_spine, duihuakuang2shiwu2hanbao_spine, duihuakuang2shiwu2jiroujuan_spine, duihuakuang2shiwu2kele_spine, duihuakuang2pisha_spine, duihuakuang2shiwu2regou_spine, duihuakuang2shiwu2shutiao_spine }, out answer5);
                    RandomAnswer(new List<GameObject> { duihuakuang2shiwu3bingqilin_spine, duihuakuang2shiwu3danta_spine, duihuakuang2shiwu3hanbao_spine, duihuakuang2shiwu3jiroujuan_spine, duihuakuang2shiwu3kele_spine, duihuakuang2shiwu3pisha_spine, duihuakuang2shiwu3regou_spine, duihuakuang2shiwu3shutiao_spine }, out answer6);  // 随机选出答案，隐藏其余物体

                    duihuakuang2.SetActive(true);  // 打 开整个对话框
                    duihuakuang2kuang.SetActive(true);   // 打开小对话气泡框
                    duihuakuang2shijiantiao1.SetActive(true); // 打开定时条
                    duihuakuang2shijiantiao2.GetComponent<Image>().fillAmount = 0;
                    duihuakuang2shijiantiao2.SetActive(true);
                    DoAndDelayShowGameObject(answer4, () =>
                    {
                        Material tempMaterial = answer4.GetComponent<SkeletonGraphic>().material;
                        tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, 1f);
                        float temp = 1f;
                        alphaTweener4 = DOTween.To(() =>
                        {
                            return temp;
                        }, (waittime) =>
                        {
                            temp = waittime;
                        }, 0, 10f).OnUpdate(() =>
                        {
                            float newValue = Mathf.Floor(temp * 5f) / 5f;
                            tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, newValue);
                        });
                        answer4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                    DoAndDelayShowGameObject(answer5, () =>
                    {
                        Material tempMaterial = answer5.GetComponent<SkeletonGraphic>().material;
                        tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, 1f);
                        float temp = 1f;
                        alphaTweener5 = DOTween.To(() =>
                        {
                            return temp;
                        }, (waittime) =>
                        {
                            temp = waittime;
                        }, 0, 10f).OnUpdate(() =>
                        {
                            float newValue = Mathf.Floor(temp * 5f) / 5f;
                            tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, newValue);
                        });
                        answer5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                    DoAndDelayShowGameObject(answer6, () =>
                    {
                        Material tempMaterial = answer6.GetComponent<SkeletonGraphic>().material;
                        tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, 1f);
                        float temp = 1f;
                        alphaTweener6 = DOTween.To(() =>
                        {
                            return temp;
                        }, (waittime) =>
                        {
                            temp = waittime;
                        }, 0, 10f).OnUpdate(() =>
                        {
                            float newValue = Mathf.Floor(temp * 5f) / 5f;
                            tempMaterial.color = new Color(tempMaterial.color.r, tempMaterial.color.g, tempMaterial.color.b, newValue);
                        });
                        answer6.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });

                }
            }, 1f);

        }

        /// <summary>
        /// 进入下一个顾客
        /// </summary>
        public void EnterNextKerenInGame3()
        {


        }

        /// <summary>
        /// Set by NextGame. It enables timerCount and the replay clock in Update.
        /// </summary>
        bool isGameStart;
        /// <summary>
        /// Index into kerens of the customer last brought in; it wraps from Count-1 to 0.
        /// </summary>
        int kerenID;
        /// <summary>
        /// Customer pool built in Start.
        /// </summary>
        List<GameObject> kerens;


        /// <summary>
        /// Per-frame work covers pause handling, cursor re-show, timers, arrow-key moves, Enter and
        /// the idle hint. While paused only the cursor is hidden and the rest is skipped, so
        /// timerCount, the replay clock and the hint countdown all stop.
        /// </summary>
        private void Update()
        {
            if (GetPause())
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    // 如果鼠标点击了暂停
                    currentCursor.SetActive(false);
                }
                return;
            }

            // Shows a cursor that a pause had hidden and sets its Animator flag again.
            if (currentCursor != null && currentCursor.activeSelf == false)
            {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            }

            if (isGameStart)
            {
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    // Example: reIntroduceTime 10.02 triggers a replay and keeps 0.02, so replays
                    // stay 10 s apart.
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false);
                    }
                }
            }

            if (canChoice)
            {
                // Keys pressed in the same frame add up. Up plus right gives a diagonal that
                // GetNextInputObject normalises; up plus down cancels out and nothing moves.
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
                    GameObject target = GetNextInputObject(inputDirection);
                    currentChoiceTarget = target;
                    HightLightTarget(target);
                }

                // Enter blocks input before handing over. OnChoiceGame1 and its follow-ups
                // (RestartGame, next, or the grading delays) decide when input returns. The three
                // layer branches are identical.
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

            // The hint fires once after tipMaxTime seconds of unpaused time, and only when the
            // base panel allows tips through isTips.
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
                if (isTips)   // 首先判断允不允许按照计时tip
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
        /// Disarms the hint and stops its content. Callers pair it with ReTip to restart the
        /// countdown from zero.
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
        /// Plate items in slots 1–3, null when empty. They are navigation and click targets, so
        /// clicking a placed item takes it off again.
        /// </summary>
        GameObject choice1;
        GameObject choice2;
        GameObject choice3;

        /// <summary>
        /// Last customer who left by timeout in EnterNextKerenInGame2. It is skipped in the next
        /// pick so it doesn't walk straight back in.
        /// </summary>
        GameObject lastOutKeren;
        /// <summary>
        /// Handles every selection. Six plain foods fill the slot named by gameProgress at once and
        /// advance it 0.5 s later; fries and cola first wait for their machine animation and
        /// advance through next(). The customer button grades a full plate. Picking a placed item
        /// removes it and rewinds gameProgress to the lowest empty slot. gameProgress 4 means the
        /// plate is full.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {


            // Input stays blocked until RestartGame runs at the end of whichever path is taken.
            SetCannotChoice();
            GameObject choiceTarget = null;
            // Marks the immediate-placement foods, whose slot advance is scheduled at the end of
            // the method.
            bool chuTemp = false;
            if (currentChoiceTarget == bingqilinButton)
            {
                chuTemp = true;
                if (gameProgress == 1)
                {
                    choice1 = panzishiwu1bingqilin_spine;
                    choiceTarget = choice1;
                    // Registered in layer 1 so the arrow keys can reach the placed item.
                    AddCheckTarget(choice1);
                    DoAndDelayShowGameObject(choice1, () =>
                    {
                        choice1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else if (gameProgress == 2)
                {
                    choice2 = panzishiwu2bingqilin_spine;
                    choiceTarget = choice2;
                    AddCheckTarget(choice2);
                    DoAndDelayShowGameObject(choice2, () =>
                    {
                        choice2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else if (gameProgress == 3)
                {
                    choice3 = panzishiwu3bingqilin_spine;
                    choiceTarget = choice3;
                    AddCheckTarget(choice3);
                    DoAndDelayShowGameObject(choice3, () =>
                    {
                        choice3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else
                {
                    // A fourth item is refused, because a gameProgress beyond 3 means every slot
                    // is filled.
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L4Zhuangman", false);
                    Debug.Log("啊哦，盘子已经装满了");
                    RestartGame();
                    return;
                }
            }
            else if (currentChoiceTarget == hanbaoButton)
            {
                chuTemp = true;
                if (gameProgress == 1)
                {
                    choice1 = panzishiwu1hanbao_spine;
                    choiceTarget = choice1;
                    AddCheckTarget(choice1);
                    DoAndDelayShowGameObject(choice1, () =>
                    {
                        choice1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else if (gameProgress == 2)
                {
                    choice2 = panzishiwu2hanbao_spine;
                    choiceTarget = choice2;
                    AddCheckTarget(choice2);
                    DoAndDelayShowGameObject(choice2, () =>
                    {
                        choice2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else if (gameProgress == 3)
                {
                    choice3 = panzishiwu3hanbao_spine;
                    choiceTarget = choice3;
                    AddCheckTarget(choice3);
                    DoAndDelayShowGameObject(choice3, () =>
                    {
                        choice3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L4Zhuangman", false);
                    Debug.Log("啊哦，盘子已经装满了");
                    RestartGame();
                    return;
                }
            }
            else if (currentChoiceTarget == regouButton)
            {
                chuTemp = true;
                if (gameProgress == 1)
                {
                    choice1 = panzishiwu1regou_spine;
                    choiceTarget = choice1;
                    AddCheckTarget(choice1);
                    DoAndDelayShowGameObject(choice1, () =>
                    {
                        choice1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else if (gameProgress == 2)
                {
                    choice2 = panzishiwu2regou_spine;
                    choiceTarget = choice2;
                    AddCheckTarget(choice2);
                    DoAndDelayShowGameObject(choice2, () =>
                    {
                        choice2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else if (gameProgress == 3)
                {
                    choice3 = panzishiwu3regou_spine;
                    choiceTarget = choice3;
                    AddCheckTarget(choice3);
                    DoAndDelayShowGameObject(choice3, () =>
                    {
                        choice3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L4Zhuangman", false);
                    Debug.Log("啊哦，盘子已经装满了");
                    RestartGame();
                    return;
                }
            }
            else if (currentChoiceTarget == jiroujuanButton)
            {
                chuTemp = true;
                if (gameProgress == 1)
                {
                    choice1 = panzishiwu1jiroujuan_spine;
                    choiceTarget = choice1;
                    AddCheckTarget(choice1);
                    DoAndDelayShowGameObject(choice1, () =>
                    {
                        choice1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else if (gameProgress == 2)
                {
                    choice2 = panzishiwu2jiroujuan_spine;
                    choiceTarget = choice2;
                    AddCheckTarget(choice2);
                    DoAndDelayShowGameObject(choice2, () =>
                    {
                        choice2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else if (gameProgress == 3)
                {
                    choice3 = panzishiwu3jiroujuan_spine;
                    choiceTarget = choice3;
                    AddCheckTarget(choice3);
                    DoAndDelayShowGameObject(choice3, () =>
                    {
                        choice3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L4Zhuangman", false);
                    Debug.Log("啊哦，盘子已经装满了");
                    RestartGame();
                    return;
                }

            }
            else if (currentChoiceTarget == pisaButton)
            {
                chuTemp = true;
                if (gameProgress == 1)
                {
                    choice1 = panzishiwu1pisha_spine;
                    choiceTarget = choice1;
                    AddCheckTarget(choice1);
                    DoAndDelayShowGameObject(choice1, () =>
                    {
                        choice1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else if (gameProgress == 2)
                {
                    choice2 = panzishiwu2pisha_spine;
                    choiceTarget = choice2;
                    AddCheckTarget(choice2);
                    DoAndDelayShowGameObject(choice2, () =>
                    {
                        choice2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else if (gameProgress == 3)
                {
                    choice3 = panzishiwu3pisha_spine;
                    choiceTarget = choice3;
                    AddCheckTarget(choice3);
                    DoAndDelayShowGameObject(choice3, () =>
                    {
                        choice3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L4Zhuangman", false);
                    Debug.Log("啊哦，盘子已经装满了");
                    RestartGame();
                    return;
                }

            }
            else if (currentChoiceTarget == dantaButton)
            {
                chuTemp = true;
                if (gameProgress == 1)
                {
                    choice1 = panzishiwu1danta_spine;
                    choiceTarget = choice1;
                    AddCheckTarget(choice1);
                    DoAndDelayShowGameObject(choice1, () =>
                    {
                        choice1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else if (gameProgress == 2)
                {
                    choice2 = panzishiwu2danta_spine;
                    choiceTarget = choice2;
                    AddCheckTarget(choice2);
                    DoAndDelayShowGameObject(choice2, () =>
                    {
                        choice2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else if (gameProgress == 3)
                {
                    choice3 = panzishiwu3danta_spine;
                    choiceTarget = choice3;
                    AddCheckTarget(choice3);
                    DoAndDelayShowGameObject(choice3, () =>
                    {
                        choice3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L4Zhuangman", false);
                    Debug.Log("啊哦，盘子已经装满了");
                    RestartGame();
                    return;
                }

            }
            else if (currentChoiceTarget == shutiaoButton)
            {
                // No chuTemp here. The item appears only when the fryer's "shutiao" animation
                // completes, and next() advances the slot from the show callback. choiceTarget is
                // still null when the method reaches its end, so the click handler is attached
                // inside this callback.
                if (gameProgress == 1)
                {
                    // 需要播放的地方用委托
                    Spine.AnimationState.TrackEntryDelegate onComplete = null;
                    onComplete = v =>
                      {
                          // Unsubscribes first so later fryer animations don't place another item.
                          shutiaoji_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= onComplete;

                          choice1 = panzishiwu1shutiao_spine;
                          choiceTarget = choice1;
                          choiceTarget.AddClickEvent().OnClick(() =>
                          {
                              currentChoiceTarget = choiceTarget;
                              lastCheck = choiceTarget;
                              HightLightTarget(currentChoiceTarget);
                              OnChoiceGame1(choiceTarget);
                          });
                          AddCheckTarget(choice1);
                          DoAndDelayShowGameObject(choice1, () =>
                          {
                              choice1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                              next();
                          });
                      };
                    shutiaoji_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shutiao", false).Complete += onComplete;
                    PlaySoundYouzhaShutiao();
                }
                else if (gameProgress == 2)
                {
                    Spine.AnimationState.TrackEntryDelegate onComplete = null;
                    onComplete = v =>
                    {
                        shutiaoji_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= onComplete;
                        choice2 = panzishiwu2shutiao_spine;
                        choiceTarget = choice2;
                        choiceTarget.AddClickEvent().OnClick(() =>
                        {
                            currentChoiceTarget = choiceTarget;
                            lastCheck = choiceTarget;
                            HightLightTarget(currentChoiceTarget);
                            OnChoiceGame1(choiceTarget);
                        });
                        AddCheckTarget(choice2);
                        DoAndDelayShowGameObject(choice2, () =>
                        {
                            choice2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                            next();
                        });
                    };
                    shutiaoji_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shutiao", false).Complete += onComplete;
                    PlaySoundYouzhaShutiao();
                }
                else if (gameProgress == 3)
                {
                    Spine.AnimationState.TrackEntryDelegate onComplete = null;
                    onComplete = v =>
                    {
                        shutiaoji_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= onComplete;
                        choice3 = panzishiwu3shutiao_spine;
                        choiceTarget = choice3;
                        choiceTarget.AddClickEvent().OnClick(() =>
                        {
                            currentChoiceTarget = choiceTarget;
                            lastCheck = choiceTarget;
                            HightLightTarget(currentChoiceTarget);
                            OnChoiceGame1(choiceTarget);
                        });
                        AddCheckTarget(choice3);
                        DoAndDelayShowGameObject(choice3, () =>
                        {
                            choice3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                            next();
                        });
                    };
                    shutiaoji_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shutiao", false).Complete += onComplete;
                    PlaySoundYouzhaShutiao();
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L4Zhuangman", false);
                    Debug.Log("啊哦，盘子已经装满了");
                    RestartGame();
                    return;
                }
            }
            else if (currentChoiceTarget == keleButton)
            {
                if (gameProgress == 1)
                {
                    // Works like the fries, but the machine is reset to its setup pose, and next()
                    // runs right after the show is scheduled rather than from its callback.
                    Spine.AnimationState.TrackEntryDelegate onComplete = null;
                    onComplete = v =>
                    {
                        keleji_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= onComplete;
                        SetDefaultSpineAnimation(keleji_spine);
                        choice1 = panzishiwu1kele_spine;
                        choiceTarget = choice1;
                        choiceTarget.AddClickEvent().OnClick(() =>
                        {
                            currentChoiceTarget = choiceTarget;
                            lastCheck = choiceTarget;
                            HightLightTarget(currentChoiceTarget);
                            OnChoiceGame1(choiceTarget);
                        });
                        AddCheckTarget(choice1);
                        DoAndDelayShowGameObject(choice1, () =>
                        {
                            choice1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                        });
                        next();
                    };
                    keleji_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kele", false).Complete += onComplete;
                    PlaySoundKeleji();
                }
                else if (gameProgress == 2)
                {
                    Spine.AnimationState.TrackEntryDelegate onComplete = null;
                    onComplete = v =>
                    {
                        keleji_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= onComplete;
                        SetDefaultSpineAnimation(keleji_spine);
                        choice2 = panzishiwu2kele_spine;
                        choiceTarget = choice2;
                        choiceTarget.AddClickEvent().OnClick(() =>
                        {
                            currentChoiceTarget = choiceTarget;
                            lastCheck = choiceTarget;
                            HightLightTarget(currentChoiceTarget);
                            OnChoiceGame1(choiceTarget);
                        });
                        AddCheckTarget(choice2);
                        DoAndDelayShowGameObject(choice2, () =>
                        {
                            choice2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                        });
                        next();
                    };
                    keleji_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kele", false).Complete += onComplete;
                    PlaySoundKeleji();
                }
                else if (gameProgress == 3)
                {
                    Spine.AnimationState.TrackEntryDelegate onComplete = null;
                    onComplete = v =>
                    {
                        keleji_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= onComplete;
                        SetDefaultSpineAnimation(keleji_spine);
                        choice3 = panzishiwu3kele_spine;
                        choiceTarget = choice3;
                        choiceTarget.AddClickEvent().OnClick(() =>
                        {
                            currentChoiceTarget = choiceTarget;
                            lastCheck = choiceTarget;
                            HightLightTarget(currentChoiceTarget);
                            OnChoiceGame1(choiceTarget);
                        });
                        AddCheckTarget(choice3);
                        DoAndDelayShowGameObject(choice3, () =>
                        {
                            choice3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                        });
                        next();
                    };
                    keleji_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kele", false).Complete += onComplete;
                    PlaySoundKeleji();
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L4Zhuangman", false);
                    Debug.Log("啊哦，盘子已经装满了");
                    RestartGame();
                    return;
                }
            }
            else if (currentChoiceTarget == gukeButton)
            {
                // Submitting with an empty slot plays the not-enough-food clip and returns control
                // without grading.
                if (gameProgress == 1 || gameProgress == 2 || gameProgress == 3)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L4ShiwuBugou", false);
                    Debug.Log("播放语音：食物不够，无法提交答案!");
                    RestartGame();
                    return;
                }


                // Stops the fades and restores full opacity, so every requested item is visible
                // while the marks appear.
                alphaTweener1.Kill();
                alphaTweener2.Kill();
                alphaTweener3.Kill();

                answer1.GetComponent<SkeletonGraphic>().material.color = Color.white;
                answer2.GetComponent<SkeletonGraphic>().material.color = Color.white;
                answer3.GetComponent<SkeletonGraphic>().material.color = Color.white;
                RemoveCheckTarget(choice1);
                RemoveCheckTarget(choice2);
                RemoveCheckTarget(choice3);
                HideAllCursor();

                // Pausing the timers keeps a timeout from calling OnAnswerError while the result
                // plays out.
                if (waitTimeProgressTweener != null)
                {
                    waitTimeProgressTweener.Pause();
                }
                if (waitTimeProgressTweener2 != null)
                {
                    waitTimeProgressTweener2.Pause();
                }

                // Counts matches by name and removes each matched pair, so one plate item can't
                // satisfy two requests. Example: requests A, B, A and plate A, A, C. The first A
                // pairs with the first plate A, B finds nothing, and the last A pairs with the
                // second plate A. The count is 2 and answer2Correct stays false. Null entries
                // never match.
                List<GameObject> answers = new List<GameObject> { answer1, answer2, answer3 };
                List<GameObject> selects = new List<GameObject> { choice1, choice2, choice3 };
                int correctCountTemp = 0;
                bool answer1Correct = false;
                bool answer2Correct = false;
                bool answer3Correct = false;
                for (int i = 0; i < answers.Count; i++)
                {
                    bool isFind = false;
                    for (int j = 0; j < selects.Count; j++)
                    {
                        if (answers[i] != null && selects[j] != null)
                        {
                            if (answers[i].name == selects[j].name)  // 存在物体相同即为相同
                            {
                                Debug.Log(answers[i].name + "  " + selects[j].name);
                                if (answers[i] == answer1)
                                {
                                    answer1Correct = true;
                                }
                                else if (answers[i] == answer2)
                                {
                                    answer2Correct = true;
                                }
                                else if (answers[i] == answer3)
                                {
                                    answer3Correct = true;
                                }
                                correctCountTemp++;
                                // i-- with break makes the outer loop read the same index again,
                                // which now holds the next request.
                                answers.RemoveAt(i);
                                selects.RemoveAt(j);
                                i--;
                                j--;
                                isFind = true;
                                break;
                            }
                        }
                    }
                    if (isFind)
                        continue;
                }

                // The plate flies up, the three marks follow at 0.5, 1 and 1.5 s, and the verdict
                // comes at 2 s.
                PlaySoundPanziFei();
                panzi.transform.DOLocalMove(new Vector3(-182, 37, 0f), .7f).SetEase(Ease.OutQuad);
                DelayDo(() =>
                {
                    if (answer1Correct)
                    {
                        PlaySoundDui();
                        duihuakuang1shiwu1dui.SetActive(true);
                    }
                    else
                    {
                        PlaySoundCuo();
                        duihuakuang1shiwu1cuo.SetActive(true);
                    }
                }, 0.5f);
                DelayDo(() =>
                {
                    if (answer2Correct)
                    {
                        PlaySoundDui();
                        duihuakuang1shiwu2dui.SetActive(true);
                    }
                    else
                    {
                        PlaySoundCuo();
                        duihuakuang1shiwu2cuo.SetActive(true);
                    }
                }, 1f);
                DelayDo(() =>
                {
                    if (answer3Correct)
                    {
                        PlaySoundDui();
                        duihuakuang1shiwu3dui.SetActive(true);
                    }
                    else
                    {
                        PlaySoundCuo();
                        duihuakuang1shiwu3cuo.SetActive(true);
                    }
                }, 1.5f);
                DelayDo(() =>
                    {
                        choice1 = null;
                        choice2 = null;
                        choice3 = null;
                        // Reads kerens[kerenID] when the delay fires, which is the customer
                        // StartGame1 brought in.
                        GameObject keren = kerens[kerenID];
                        Debug.Log("正确次数:" + correctCountTemp);
                        // All three requests must match; any miss is an error.
                        if (correctCountTemp == 3)
                        {
                            Debug.Log("答对了");
                            // The customer plays "huidazhengque" at once, then walks off with the
                            // plate after 1.5 s.
                            DelayDo(() =>
                            {
                                keren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                                keren.transform.DOLocalMove(new Vector3(-700, 0f, 0f), 1f).SetEase(Ease.OutQuad);
                                panzi.transform.DOLocalMove(panziOutPosition, 1f);
                            }, 1.5f);
                            if (keren == lu_spine)
                            {
                                PlaySoundGukeNvXiao();
                            }
                            else
                            {
                                PlaySoundGukeNanXiao();
                            }
                            keren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);

                            duihuakuang1.SetActive(false);
                            OnAnswerCorrect();// 调用答对了接口
                        }
                        else
                        {
                            Debug.Log("答错了");
                            Spine.AnimationState.TrackEntryDelegate onComplete = null;
                            onComplete = v1 =>
                              {
                                  keren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                                  keren.transform.DOLocalMove(new Vector3(-700, 0f, 0f), 1f).SetEase(Ease.OutQuad);
                            };
                            if (keren == lu_spine)
                            {
                                PlaySoundGukeNvNu();
                            }
                            else
                            {
                                PlaySoundGukeNanNu();
                            }
                            keren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shengqi", false).Complete += onComplete;
                            duihuakuang1.SetActive(false);
                            // The plate hides after 3 s instead of leaving; StartGame1 re-enables
                            // it in the next round.
                            DelayDo(() =>
                                {
                                    panzi.SetActive(false);
                                }, 3f);
                            OnAnswerError(); // 调用答错了接口
                        }

                    }, 2f);
            }
            else if (currentChoiceTarget == choice1)
            {
                // Removing slot 1's item makes the next placement fill slot 1 again.
                gameProgress = 1; // 重新开始初始化
                choice1.RemoveClickEvent();
                // Moves the cursor to the nearest other target before this item leaves navigation.
                // lastCheck is the clicked item, so the search skips it.
                GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(currentChoiceTarget);
                RemoveCheckTarget(choice1);
                choice1.SetActive(false);
                choice1 = null;
                RestartGame();
            }
            else if (currentChoiceTarget == choice2)
            {
                // Rewinds to the lowest empty slot: slot 2, or slot 1 if that is empty too.
                gameProgress = 2; // 重新开始初始化
                if (choice1 == null)
                {
                    gameProgress = 1;
                }
                choice2.RemoveClickEvent();
                GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(currentChoiceTarget);
                RemoveCheckTarget(choice2);
                choice2.SetActive(false);
                choice2 = null;
                RestartGame();
            }
            else if (currentChoiceTarget == choice3)
            {
                // Example: slots 1 and 3 are full, slot 2 is empty, and item 3 is clicked, which
                // gives gameProgress 2. Placing a food fills slot 2, advances to 3, finds slot 3
                // empty and stops there.
                gameProgress = 3; // 重新开始初始化
                if (choice2 == null)
                {
                    gameProgress = 2;
                }
                if (choice1 == null)
                {
                    gameProgress = 1;
                }
                choice3.RemoveClickEvent();
                GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(currentChoiceTarget);
                RemoveCheckTarget(choice3);
                choice3.SetActive(false);
                choice3 = null;
                RestartGame();
            }

            // Plain foods get their plate click handler here. Clicking a placed item calls back
            // into OnChoiceGame1 and reaches one of the removal branches.
            if (choiceTarget != null)
            {
                choiceTarget.AddClickEvent().OnClick(() =>
                {
                    currentChoiceTarget = choiceTarget;
                    lastCheck = choiceTarget;
                    HightLightTarget(currentChoiceTarget);
                    OnChoiceGame1(choiceTarget);
                });
            }
            if (chuTemp)
            {
                // The advance waits 0.5 s while input is still blocked, so the slot's entry
                // animation starts first. It skips filled slots: from 1 it moves to 2, to 3 if
                // slot 2 is full, and to 4 (full) if slot 3 is also full.
                DelayDo(() =>
                {
                    gameProgress++;
                    if (gameProgress == 2 && choice2 != null)
                    {
                        gameProgress = 3;
                    }
                    if (gameProgress == 3 && choice3 != null)
                    {
                        gameProgress = 4;
                    }
                    RestartGame();
                }, 0.5f);
            }
        }

        /// <summary>
        /// The same slot advance as the delayed block in OnChoiceGame1, called from the fries and
        /// cola callbacks; it then resumes input through RestartGame.
        /// </summary>
        public void next()
        {
            gameProgress++;
            if (gameProgress == 2 && choice2 != null)
            {
                gameProgress = 3;
            }
            if (gameProgress == 3 && choice3 != null)
            {
                gameProgress = 4;
            }
            RestartGame();
        }
        /// <summary>
        /// 隐藏所有光标
        /// </summary>
        public void HideAllCursor()
        {
            // Hides cursor1 and forgets it so Update stops re-showing it; the next
            // HightLightTarget brings it back.
            cursor1.SetActive(false);
            currentCursor = null;

        }
        /// <summary>
        /// 答对了接口
        /// </summary>
        public void OnAnswerCorrect()
        {
            // 对话框消失
            duihuakuang1.SetActive(false);

            // Pauses every timer, resets the plate to slot 1 and stops the intro clip. In PK it
            // records a win; otherwise it counts the success and clears ReAnswer so NextGame
            // advances. The "dui" mark plays after 1 s, and NextGame runs 3.5 s after the call (1
            // + 1.5 + 1).
            if (waitTimeProgressTweener != null) { waitTimeProgressTweener.Pause(); }
            if (waitTimeProgressTweener2 != null) { waitTimeProgressTweener2.Pause(); }
            if (nextPersontweener != null) { nextPersontweener.Pause(); }
            correctCountInCurrentGame++;
            gameProgress = 1;
            isReIntroduce = false;
            reIntroduceTime = 0f;
            StopSoundDetal();
            HideAllCursor();// 隐藏光标
            if (isPKModel)
            {

                PKResult = true;
                ReAnswer = false;
            }
            else
            {
                currectCount++;
                ReAnswer = false;
            }

            float temp = 1f;
            // 准备下一个游戏
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                ox_spine.GetComponent<Animator>().Play("dui"); // 播放对钩动画

            }, temp);

            float temp2 = 1.5f;


            DelayDo(() =>
            {
                float temp3 = 1f;
                DelayDo(() =>
                {
                    NextGame();
                }, temp3);

            }, temp + temp2);
        }
        /// <summary>
        /// 答错了接口
        /// </summary>
        public void OnAnswerError()
        {
            // 对话框消失
            duihuakuang2.SetActive(false);

            // Also used for timeouts. It hides dialog 2, pauses the timers and resets the plate
            // slot. Outside PK it counts the error and sets ReAnswer so the same layer replays; in
            // PK the following NextGame reports a loss. NextGame runs after 4 s, or 2 s in PK.
            if (waitTimeProgressTweener != null) { waitTimeProgressTweener.Pause(); }
            if (waitTimeProgressTweener2 != null) { waitTimeProgressTweener2.Pause(); }
            if (nextPersontweener != null) { nextPersontweener.Pause(); }
            gameProgress = 1;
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
            ox_spine.GetComponent<Animator>().Play("cuo");  // 播放错误动画
            float delayTime = 4f;
            if (isPKModel)
            {
                delayTime = 2f;
            }
            DelayDo(() =>
            {
                NextGame();

            }, delayTime);
        }


        private void DoTipContent()
        {
            // Hint hooks called by Update and PauseTip; here they only log.
            Debug.Log("do tip content");
        }

        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }


        /// <summary>
        /// Layer searched by keyboard navigation. It stays -1 until SetDefaultInputObject finds its
        /// object in a layer, and a search with -1 throws KeyNotFoundException.
        /// </summary>
        int currentLayer = -1;
        /// <summary>
        /// Half-width of the search cone in degrees; GetNextInputObject compares dot products
        /// against cos 60° = 0.5.
        /// </summary>
        private float angleOfCheck = 60f;


        #region MyRegion



        public void SetCanChoice()
        {
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            canChoice = false;
        }
        #endregion


        void SetDefaultSpineAnimation(GameObject g)
        {
            // Returns a Spine object to its setup pose and clears every track; nothing happens if
            // the skeleton isn't built yet.
            SkeletonGraphic graphic = g.GetComponent<SkeletonGraphic>();
            if (graphic.Skeleton != null)
            {
                graphic.Skeleton.SetToSetupPose();
                graphic.AnimationState.ClearTracks();
            }
        }

        bool IsPKMode()
        {
            // Only Pk counts as PK mode, and only then is pkRound read from PkQuestionMgr; every
            // other mode returns false.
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



        /// <summary>
        /// First-seen local position per object, so a later show uses that position even if the
        /// object moved in between.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// 当在写在第一次得到物体坐标的时候还需要保存，让其他地方不能改变坐标
        /// </summary>
        /// <param name="g"></param>
        /// <param name="action"></param>
        private void DoAndDelayShowGameObject(GameObject g, System.Action action)
        {
            // Creates the cache on first use and records g's position only the first time g is
            // seen. It then hands g, that stored position and the callback to a new DelayPlayer
            // added to g on every call.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            var dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }
        /// <summary>
        /// 当在写在第一次得到物体坐标的时候还需要保存，让其他地方不能改变坐标
        /// </summary>
        /// <param name="g"></param>
        /// <param name="action"></param>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {
            // Hands g and the callback to a new DelayPlayer without any stored position.
            var dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        private DelayPlayer DelayDo(System.Action action, float v)
        {
            // Each call adds another DelayPlayer to this panel's GameObject and returns it; the
            // callers here ignore the return value.
            var dp = gameObject.AddComponent<DelayPlayer>();
            return dp.DelayDo(action, v);
        }

        protected override void OnDestroy()
        {
            // DOTween.KillAll stops every running tween, not only this panel's.
            base.OnDestroy();

            // 清楚Dotween动画
            DOTween.KillAll();
            // 清除ClickEvent
            OtherEx.Clear();
        }
        /// <summary>
        /// 初始化输入物体集合
        /// </summary>
        private void InitLayerChecks()
        {
            // Replaces the whole set. It runs at Start and in each round, before that round's
            // targets are registered.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }
        /// <summary>
        /// 为可用输入物体集合添加多个物体
        /// </summary>
        /// <param name="gameObjects"></param>
        /// <param name="layer"></param>
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            // Registers each object through AddCheckTarget, which ignores duplicates.
            foreach (GameObject g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }
        /// <summary>
        /// 为可用输入物体集合添加物体
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="layer"></param>
        private void AddCheckTarget(GameObject gameObject, int layer = 1)
        {
            // Creates the layer's list on first use and adds an object only once. inputLayerChecks
            // must exist, so InitLayerChecks has to run first.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> checkList = inputLayerChecks[layer];
            if (!checkList.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }
        /// <summary>
        /// 移除可用输入集合中的物体
        /// </summary>
        /// <param name="gameObject"></param>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object from the first layer that holds it. Changing a list stored in the
            // dictionary does not modify the key collection being enumerated.
            foreach (int layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(gameObject))
                {
                    inputLayerChecks[layer].Remove(gameObject);
                    break;
                }
            }
        }
        /// <summary>
        /// 获得离输入物体最近的可输入物体
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Picks the object in currentLayer's list with the smallest squared world distance to
            // lastCheck, skipping lastCheck itself, and returns null when there is no other
            // target. Example: targets 2 and 5 units away give squared distances 4 and 25, so the
            // first one wins.
            var list = inputLayerChecks[currentLayer];
            float minDistance = float.MaxValue;
            GameObject thatObject = null;
            foreach (GameObject g in list)
            {
                if (g != lastCheck)
                {
                    Vector3 dis = g.transform.position - lastCheck.transform.position;
                    float d = Vector3.SqrMagnitude(dis);
                    if (d < minDistance)
                    {
                        minDistance = d;
                        thatObject = g;
                    }
                }
            }
            return thatObject;
        }
        /// <summary>
        /// 设置输入对象和层
        /// </summary>
        /// <param name="g"></param>
        private void SetDefaultInputObject(GameObject g)
        {
            // Sets lastCheck and currentLayer only when g is registered in some layer;
            // currentChoiceTarget is set either way.
            foreach (int layer in inputLayerChecks.Keys)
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

        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // The nearest target is found while lastCheck is still the old item; only then is the
            // old item unregistered.
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            lastCheck = currentChoiceTarget;
            HightLightTarget(lastCheck);
            RemoveCheckTarget(gameObject);
            return currentChoiceTarget;
        }

        /// <summary>
        /// 通过输入的方向寻找下个输入的对象
        /// </summary>
        /// <param name="inputDirection"></param>
        /// <returns></returns>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Cone search. Candidates count when their direction from lastCheck has a dot product
            // above cos 60° = 0.5 with the input, and the nearest by squared distance wins.
            // Example with the right arrow: an offset of (3, 1) normalises to (0.95, 0.32), giving
            // dot 0.95, so it is accepted; (1, 3) gives 0.32 and is rejected.
            inputDirection = Vector3.Normalize(inputDirection);// 格式化归一化
            var list = inputLayerChecks[currentLayer];
            // 某个向量V1转换为它自身方向上的单位向量Ｖ２的函数：Vector3.Normalize
            // 向量Ｖ１和向量Ｖ２可以进行乘运算:Vector3.Dot
            //  这里判断输入方向和目标方向之间的距离
            float maxAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minSqrtMagnitude = float.MaxValue;
            GameObject thatObject = null;
            foreach (GameObject g in list)
            {
                if (g != lastCheck)
                {
                    Vector3 dis = g.transform.position - lastCheck.transform.position;
                    Vector3 disNormalize = Vector3.Normalize(dis);// 格式化归一化
                    float angle = Vector3.Dot(disNormalize, inputDirection);
                    if (angle > maxAngle)
                    {
                        float d = Vector3.SqrMagnitude(dis);
                        if (d < minSqrtMagnitude)
                        {
                            minSqrtMagnitude = d;
                            thatObject = g;
                        }
                    }
                }
            }
            // On success the origin moves to the found object. If nothing qualifies, Up jumps to
            // gukeButton, and any other direction leaves lastCheck unchanged, so the cursor stays.
            if (thatObject != null)
            {
                lastCheck = thatObject;
            }
            else // 特色功能，如果没找到，并且当前是输入键盘朝上的情况下，默认跳转到指定物体中
            {
                // Only a plain Up press matches; a diagonal that includes Up normalises to a
                // different vector.
                if (inputDirection == Vector3.up)
                {
                    thatObject = gukeButton;
                    lastCheck = thatObject;
                }
            }
            return lastCheck;
        }

        /// <summary>
        /// 隐藏物体集合
        /// </summary>
        /// <param name="gameObjects"></param>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (GameObject g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            // The same shader swap as SetDefaultShader, applied to each object in the list.
            foreach (GameObject g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
    }
}
