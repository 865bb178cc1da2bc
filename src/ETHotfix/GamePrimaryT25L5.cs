using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using Solraro;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Image = UnityEngine.UI.Image;
using UnityEngine.EventSystems;
using UnityEngine.Video;

namespace ETHotfix
{
    public class GamePrimaryT25L5:GameBasePanel
    {
        /// <summary>
        /// Shown alone for 4 s of tracker time by ShowTitle, then hidden when gameContent is shown.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;
        public GameObject particleArea;
        /// <summary>
        /// SkeletonGraphic of lumanjiqiren_spine, fetched in Start; its local x is the track
        /// coordinate used throughout: it starts at -488, is walked to -78 before each question and
        /// moved +330 on a correct pick.
        /// </summary>
        private SkeletonGraphic jiqirenSpine;
        /// <summary>
        /// Filled in Start in the order luzhang1 to luzhang6, so index 0 to 5 maps to those
        /// objects; ResetLuzhangPosition leaves exactly one of them active.
        /// </summary>
        private List<GameObject> luzhangs;
        public GameObject ti1_bg;
        public GameObject ti2_bg;
        public GameObject ti3_bg;
        public GameObject timu;
        public GameObject timu1;
        public GameObject timu2;
        public GameObject timu3;
        public GameObject timu4;
        public GameObject huidazhengque_texiao;
        /// <summary>
        /// Template that MoveLuzhang clones; the template itself is only repositioned, and the
        /// clones are what scroll.
        /// </summary>
        public GameObject luzhang;
        public GameObject luzhang1;
        public GameObject luzhang2;
        public GameObject luzhang3;
        public GameObject luzhang4;
        public GameObject luzhang5;
        public GameObject luzhang6;
        public GameObject lumanjiqiren_spine;
        public GameObject hongqi_spine;
        public GameObject caidai_texiao;
        /// <summary>
        /// Each texture list is paired index for index with the sound list of the same pattern
        /// (ti1Textures1 with ti1Sounds1 and so on); DoGameProgress swaps both with the same
        /// indices and OnChoiceGame1 removes the same index from both, so any change to one list
        /// has to be made to its partner.
        /// </summary>
        public List<Texture2D> ti1Textures1;
        public List<Texture2D> ti1Textures2;
        public List<Texture2D> ti2Textures1;
        public List<Texture2D> ti2Textures2;
        public List<Texture2D> ti3Textures1;
        public List<Texture2D> ti3Textures2;
        /// <summary>
        /// Filled in Start with six entries for layers 1 and 2 and seven for layer 3; each correct
        /// answer removes one, which leaves exactly four at the last question of each layer.
        /// </summary>
        private List<string> ti1Sounds1;
        private List<string> ti1Sounds2;
        private List<string> ti2Sounds1;
        private List<string> ti2Sounds2;
        private List<string> ti3Sounds1;
        private List<string> ti3Sounds2;
        /// <summary>
        /// Image components under each choice's zi_spine/Image; their sprite.texture is what
        /// OnChoiceGame1 and DoTipContent compare with the correct texture.
        /// </summary>
        private Image image1;
        private Image image2;
        private Image image3;
        private Image image4;
        /// <summary>
        /// Replaced by a new tracker in Start, so any value set from outside before then is
        /// discarded; every DelayDo in this class runs on it, and it advances only from Update
        /// while the game is not paused.
        /// </summary>
        public STimeStateTracker SDelayPlayer;
        List<string> currentSounds;
        Canvas canvas;
        Action<bool> onpauseEvent;
        /// <summary>
        /// Reset point of jiqirenSpine at the start of each layer, set in Start to (-488, -103).
        /// </summary>
        Vector3 startPosition;

        /// <summary>
        /// 0 until the first NextGame; 1 to 3 choose the background, texture and sound lists and
        /// the layer length, and outside PK mode a step past 3 ends the game.
        /// </summary>
        int gameLayer = 0;

        /// <summary>
        /// Recreated empty on every NextGame call.
        /// </summary>
        Dictionary<GameObject,GameObject> remapCursor;

        /// <summary>
        /// Read by NextGame after the PK round: set true only after the last correct answer of the
        /// layer and false after any error.
        /// </summary>
        bool PKResult;
        /// <summary>
        /// When true, the next NextGame call goes to RestartGame instead of advancing; it is set
        /// after every correct answer that is not the last of its layer and, outside PK mode, after
        /// every error.
        /// </summary>
        bool ReAnswer;

        /// <summary>
        /// tip enables the idle countdown in Update; doTip records that DoTipContent has already
        /// fired for the current countdown, so it runs once per countdown.
        /// </summary>
        bool tip;
        bool doTip;
        /// <summary>
        /// Seconds of idle countdown before DoTipContent runs.
        /// </summary>
        float tipMaxTime=10f;
        float tipCurrentTime;
        bool playedPK;
        List<GameObject> toShowList;
        GameObject currentChoiceTarget;
        GameObject currentCursor;
        /// <summary>
        /// Index of the prompted choice, 0 to 3; because the four images are filled from list
        /// indices 0 to 3, it is both the image slot and the index into the current texture and
        /// sound lists.
        /// </summary>
        int correctID;
        GameObject tempLuzhang;
        int moveLuzhangCount;
        /// <summary>
        /// Local units per second shared by the background loop, luzhang clones, the walks of
        /// jiqirenSpine and hongqi_spine; at 200 one background pass of 2560 units takes 12.8 s.
        /// </summary>
        float moveSpeed = 200f;
        GameObject lastLuzhang;
        bool isPrologue = false;
        float startTime;
        List<Tweener> backgroundTweeners;
        /// <summary>
        /// Zero-based count of correct answers in the current layer; the last question is the one
        /// answered at 2 for layers 1 and 2 and at 3 for layer 3, so those layers have three, three
        /// and four questions.
        /// </summary>
        int gamePorgress;
        /// <summary>
        /// 0 or 1, drawn at the start of each layer, selecting the first or second texture and
        /// sound list pair of that layer.
        /// </summary>
        int typeID;
        bool playPrologue = true;
        /// <summary>
        /// While true, Update replays introduceString every 10 s; set when a question is shown and
        /// cleared by a correct answer or a new layer.
        /// </summary>
        bool isReIntroduce = false;
        float reIntroduceTime;
        bool isGameStart = false;
        Vector3 lastTiaoPosition;
        string tipString = string.Empty;
        /// <summary>
        /// Set by OnAnswerError so RestartGame re-enables the same question instead of building a
        /// new one.
        /// </summary>
        bool isErrorAnswer;
        /// <summary>
        /// While a tip is showing, tipAction replays its animation on tipTarget; HightLightTarget
        /// calls it again when the cursor lands on that target.
        /// </summary>
        bool isTiping;
        Action tipAction;
        GameObject tipTarget;
        /// <summary>
        /// Gate for both keyboard and click input; cleared as soon as a choice is made and set
        /// again only when a question is shown or re-enabled.
        /// </summary>
        bool canChoice;
        /// <summary>
        /// Set only through IsPKMode from PkQuestionMgr; 1 and 2 start layers 1 and 2, any other
        /// value starts layer 3.
        /// </summary>
        int pkRound;
        bool isPKModel;
        Stopwatch stopwatch = new Stopwatch();
        string gamePrimaryNameString = "GamePrimaryNameT25L5";
        string gameIntroduceString = "PrimaryIntroduceT25L5";
        string choiceObjectString ="T7L4ChoiceItem";
        
        /// <summary>
        /// Plays the introduction clip once; StopSoundDetal stops the same clip by name when an
        /// answer is given.
        /// </summary>
        public void PlaySoundDetal () {
            SingletonMono<SoundMgr>.Instance.PlayClip (gameIntroduceString, false);
        }
        
        public void playSoundChoiceObjectEnter () {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip (choiceObjectString, false);
        }

        public void StopSoundDetal () {
            SingletonMono<SoundMgr>.Instance.StopClip (gameIntroduceString);
        }
         /// <summary>
         /// Finds and caches the nearest ancestor Canvas, starting from the parent; the panel must
         /// sit under a Canvas, because the loop keeps walking up until one is found.
         /// </summary>
         Canvas getCanvas()
        {
            if (canvas==null)
            {
                Transform temp = gameObject.transform.parent;
                while (temp.GetComponent<Canvas>()==null)
                {
                    temp = temp.transform.parent;
                }
                canvas = temp.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }
        }
        void FullScreenTarget(GameObject g)
        {
            var rectTransform=g.GetComponent<RectTransform>();
            // Converts screen pixels into canvas units, e.g. a 1920x1080 screen with scaleFactor
            // 1.5 gives a size of 1280x720.
            rectTransform.sizeDelta = new Vector2 (Screen.width, Screen.height)/getCanvas().scaleFactor;
        }
        string introduceString = string.Empty;

        /// <summary>
        /// Registers a click handler that mirrors the Enter path: it does nothing while paused,
        /// while canChoice is false or during the prologue, otherwise it highlights the clicked
        /// item, blocks input and judges it 0.2 s later.
        /// </summary>
        public void AddClickEvent (GameObject g) {
            OtherEx.AddClickEvent (g).OnClick (() => {
                bool flag = false;

                if (isPause)
                {
                    flag = true;
                }

                if (!canChoice)
                {
                    flag = true;
                }

                if (flag)
                {
                    return;
                }

                if (isPrologue)
                {
                    return;
                }

                SingletonMono<SoundMgr>.Instance.PlayEffectSelect ();
                // lastCheck follows the click so later arrow-key moves start from the clicked
                // item.
                lastCheck = g;
                currentChoiceTarget = g;
                HightLightTarget (g);
                // Input is blocked before the 0.2 s delay, so a second click or Enter cannot judge
                // the same question twice.
                SetCannotChoice ();
                SDelayPlayer.DelayDo(()=> { OnChoiceGame1 (g); },0.2f);
            });
        }
        
        protected override void Start () {
            AddClickEvent (timu1);
            AddClickEvent (timu2);
            AddClickEvent (timu3);
            AddClickEvent (timu4);
            // Index order matters: ResetLuzhangPosition activates luzhangs[index] for a random
            // index from 0 to 5, and each StartGame switches on luzhangs[0].
            luzhangs = new List<GameObject> { luzhang1, luzhang2, luzhang3, luzhang4, luzhang5, luzhang6 };
            isFirstGame = true;
            
            startPosition = new Vector3(-488, -103f, 0);
            // Each choice needs a zi_spine/Image child; these are the images whose sprites change
            // per question.
            image1 = timu1.transform.Find ("zi_spine/Image").GetComponent<Image> ();
            image2 = timu2.transform.Find ("zi_spine/Image").GetComponent<Image> ();
            image3 = timu3.transform.Find ("zi_spine/Image").GetComponent<Image> ();
            image4 = timu4.transform.Find ("zi_spine/Image").GetComponent<Image> ();
            // Sound lists are indexed with positions taken from the matching texture list, so each
            // must be in the same order as its texture list and at least as long.
            ti1Sounds1 = new List<string>{"T25L5Ri","T25L5Yue","T25L5Shui","T25L5Huo","T25L5Shan","T25L5Shi"};
            ti1Sounds2 = new List<string>{"T25L5Tian","T25L5Tu","T25L5Yun","T25L5Dian","T25L5Feng","T25L5Mu"};
            ti2Sounds1 = new List<string>{"T25L5Yang","T25L5Niu","T25L5Mi","T25L5Zao","T25L5Wan","T25L5Shu"};
            ti2Sounds2 = new List<string>{"T25L5Hua","T25L5Cao","T25L5Ye","T25L5Che","T25L5Chuang","T25L5Xue"};
            ti3Sounds1 = new List<string>{"T25L5L3Niao","T25L5L3Tu","T25L5L3Xiang","T25L5L3Ma","T25L5L3Zhu","T25L5L3Ji","T25L5Niu"};
            ti3Sounds2 = new List<string>{"T25L5L3L2Ba","T25L5L3L2Ma","T25L5L3L2Ye","T25L5L3L2Nai","T25L5L3L2Fang","T25L5L3L2Chuan","T25L5Che"};
            jiqirenSpine =lumanjiqiren_spine.GetComponent<SkeletonGraphic> ();
            // Created before ShowTitle and the delayed BoneFollowerGraphic step below, both of
            // which queue work on it.
            SDelayPlayer = new STimeStateTracker ();
            if (particleArea.GetComponent<MaskArea2> () == null) {
                Debug.LogError ("particleArea.GetComponent<MaskArea2> () == null");
            }
            // Switches the shaders on the dui and cuo images; ox_spine is later shown through
            // DoAndDelayShowGameObject and set to the dui or cuo animator state.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader=Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader=Shader.Find("UI/drawCuo");
            // Pausing sets Time.timeScale to 0, which freezes scaled-time tweens, while Update
            // separately stops advancing SDelayPlayer.
            onpauseEvent = (bool ispause) => {
                if (ispause) {
                    Time.timeScale = 0;
                } else {
                    Time.timeScale = 1;
                }
            };
            RegisterGetPauseEvent (onpauseEvent);
            base.Start ();
            isPrologue = false;
            // Starts with an empty input map; DoGameProgress rebuilds it for every question.
            InitLayerChecks();

            // Read once; NextGame uses the cached value for the rest of the session.
            isPKModel = IsPKMode();
            ShowTitle ();
            hongqi_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            // After 1 s of unpaused tracker time the BoneFollowerGraphic under jiqirenSpine is
            // enabled and its SkeletonGraphic gets the Spine/Skeleton shader.
            SDelayPlayer.DelayDo(()=>
            {
                var boneFollower=jiqirenSpine.GetComponentInChildren<BoneFollowerGraphic>();
                boneFollower.enabled = true;
                boneFollower.GetComponent<SkeletonGraphic>().material.shader=Shader.Find("Spine/Skeleton");
            },1);
        }

        /// <summary>
        /// Restores the premultiplied-alpha SkeletonGraphic shader on one object; SetDefaultShaders
        /// does the same for a list.
        /// </summary>
        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic> ().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Starts the BGM and name clip, then after 4 s shows gameContent and calls NextGame, which
        /// starts layer 1 because gameLayer is still 0, or the PK round in PK mode.
        /// </summary>
        public void ShowTitle () {
            title.SetActive (true);
            SingletonMono<SoundMgr>.Instance.PlayBGM ("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip (gamePrimaryNameString);
            SDelayPlayer.DelayDo (() => {
                title.SetActive (false);
                gameContent.SetActive (true);
                InitAllGameStates();
                NextGame();
            }, 4f);
        }

        public void InitAllGameStates () {
        }

        /// <summary>
        /// Starts the endless scroll of the current layer's BG1 and BG2 and returns both tweeners
        /// so callers can pause, speed up or kill them.
        /// </summary>
        public List<Tweener> backgroundMove(float moveSpeed)
        {
            var list=new List<Tweener>
            {
                
            };
            
            var moveTime=0f;
            GameObject bg = null;
            // Layers 1 and 2 use ti1_bg and ti2_bg; any other value, including 3, uses ti3_bg.
            if (gameLayer==1)
            {
                bg = ti1_bg;
            }else if (gameLayer==2)
            {
                bg = ti2_bg;
            }
            else
            {
                bg = ti3_bg;
            }
            Transform BG1 = bg.transform.Find ("BG1");
            Tweener t1=null;
            BG1.transform.localPosition = new Vector3 (1280 , 0, 0);
            // 2560 units over moveSpeed: at 200 units/s one pass from 1280 to -1280 takes 12.8 s,
            // repeated with LoopType.Restart.
            moveTime= 2560/moveSpeed;
            t1 = BG1.transform.DOLocalMove (new Vector3(-1280, 0, 0), moveTime).SetEase(Ease.Linear).SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart);
            
            // Jumping half the duration puts BG1 at 1280 - 2560 * 0.5 = 0 and starts it playing,
            // so it covers the middle while BG2 begins its own pass.
            t1.Goto (moveTime*0.5f,true);
            list.Add(t1);

            Transform BG2 = bg.transform.Find ("BG2");
            
            moveTime= 2560/moveSpeed;
            // BG2 is not placed first, so its tween starts from wherever BG2 currently sits.
            Tweener t2= BG2.transform.DOLocalMove (new Vector3 (-1280, 0, 0), moveTime).SetEase(Ease.Linear).SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart);
            list.Add(t2);

            for (int i = 0; i < list.Count; i++) {
                list [i].Play ();
            }

            return list;
        }

        private bool isFirstGame=true;

        /// <summary>
        /// Single hand-off point after the title, every answer and every layer; it retries or
        /// continues the current layer through RestartGame, starts the next layer, reports a PK
        /// result, or ends the game.
        /// </summary>
        public void NextGame () {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject> ();
            // Resets the idle countdown only while it is running; the StartGame methods and
            // RestartGame stop it anyway through PauseTip.
            if (tip) {
                tipCurrentTime = 0;
                doTip = false;
            }
            // ReAnswer is checked before PK handling, so a non-final correct answer in PK mode
            // still continues the layer instead of reporting.
            if (ReAnswer) {
                RestartGame ();
                return;
            }
            
            if (isPKModel) {
                // In PK mode one layer is played: the first call starts it, and the next call that
                // gets past ReAnswer reports Win or Lose.
                if (!playedPK) {
                    playedPK=true;
                    if (pkRound==1)
                    {
                        PauseTip();
                        gameLayer=1;
                        StartGame1();
                    }else if (pkRound==2)
                    {
                        PauseTip();
                        gameLayer=2;
                        StartGame2();
                    }
                    else
                    {
                        PauseTip();
                        gameLayer=3;
                        StartGame3();
                    }
                }
                else if (PKResult) {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame (PkResultTypeEnum.Win);
                }
                else {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame (PkResultTypeEnum.Lose);
                }
            }
            else {
                // Outside PK mode the first call moves 0 to 1 and each finished layer adds one;
                // the step to 4 calls GameOverSendScore.
                gameLayer += 1;
                if (gameLayer == 1) {
                    PauseTip();
                    StartGame1();
                } else if (gameLayer == 2) {
                    PauseTip();
                    StartGame2();
                }            
                else if (gameLayer == 3) {
                    PauseTip();
                    StartGame3();
                }else {
                    GameOverSendScore ();
                }
            }
        }

        /// <summary>
        /// After an error the shown choices are re-enabled with the same correctID and a fresh tip
        /// countdown; after a non-final correct answer a new question is built in place with
        /// continueGame true, which skips spawning a luzhang clone and the 3 s wait.
        /// </summary>
        public void RestartGame () {
            ReAnswer = false;
            PauseTip();
            if (isErrorAnswer) {
                isErrorAnswer = false;
                ReTip ();
                
                SetCanChoice ();
            }
            else {
                AfterGameInit (gameLayer, true);
            }
        }

        /// <summary>
        /// Moves cursor1 onto a choice, offset (100, -70) in local units, draws the choice above
        /// its siblings and plays its caozuo animation once; with playEffectChoice true it also
        /// plays the confirm effect.
        /// </summary>
        public void HightLightTarget (GameObject defaultTarget,bool playEffectChoice=false)
        {
            if (!playEffectChoice)
            {
                
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }
            
            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(100,-70,0);
            currentChoiceTarget = defaultTarget;
            defaultTarget.transform.SetAsLastSibling();
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            
            defaultTarget.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0,"caozuo",false);

            // caozuo replaces track 0, which would cancel a looping daantixing tip on the same
            // item, so the tip is restarted when the highlighted item is the tipped one.
            if (isTiping && tipAction!=null && tipTarget==currentChoiceTarget)
            {
                tipAction?.Invoke();
            }
        }

        /// <summary>
        /// Builds and shows one question. With continueGame false it also resets and spawns a
        /// luzhang clone and waits 3 s; with true it starts at once. It then stops the scroll,
        /// walks jiqirenSpine to x = -78, and once that walk time has passed raises timu, shuffles,
        /// fills the images, picks correctID, plays the prompt and enables input 1 s later.
        /// </summary>
        public void DoGameProgress(bool continueGame=false)
        {
            if (!continueGame)
            {
                ResetLuzhangPosition();
                MoveLuzhang(moveSpeed);
            }
            
            SDelayPlayer.DelayDo(() =>
            {
                StopBackGround ();
                // Walk time from the current x to -78 at moveSpeed: from the layer start of -488
                // it is 410 / 200 = 2.05 s, and 0 when jiqirenSpine already stands at -78.
                var time = Mathf.Abs(jiqirenSpine.transform.localPosition.x - -78) / moveSpeed;
                jiqirenSpine.transform.DOLocalMoveX(-78, time).SetEase(Ease.Linear).OnComplete(() =>
                {
                    SingletonMono<SoundMgr>.Instance.StopClip("T25L5Pao");
                    jiqirenSpine.AnimationState.SetAnimation(0,"daiji",true);
                    
                });

                // Delayed by the same walk time so timu rises as jiqirenSpine arrives.
                SDelayPlayer.DelayDo(() =>
                {
                    // timu starts at y = -455 and slides to -252 over 1 s; OnChoiceGame1 returns
                    // it to -455.
                    timu.transform.localPosition = new Vector3(0, -455, 0);
                    timu.transform.DOLocalMoveY(-252, 1).SetEase(Ease.OutQuad);
                    List<Texture2D> currentTextures;
                    List<string> currentSounds;
                    // Only the first three slots are shuffled in every layer; slot 3 keeps
                    // whatever entry ends up there after those swaps.
                    int max = 3;
                    if (gameLayer == 1)
                    {
                        max = 3;
                        if (typeID == 0)
                        {
                            currentTextures = ti1Textures1;
                            currentSounds = ti1Sounds1;
                        }
                        else
                        {
                            currentTextures = ti1Textures2;
                            currentSounds = ti1Sounds2;
                        }
                    }
                    else if (gameLayer == 2)
                    {
                        max = 3;
                        if (typeID == 0)
                        {
                            currentTextures = ti2Textures1;
                            currentSounds = ti2Sounds1;
                        }
                        else
                        {
                            currentTextures = ti2Textures2;
                            currentSounds = ti2Sounds2;
                        }
                    }
                    else 
                    {
                        max = 3;
                        if (typeID == 0)
                        {
                            currentTextures = ti3Textures1;
                            currentSounds = ti3Sounds1;
                        }
                        else
                        {
                            currentTextures = ti3Textures2;
                            currentSounds = ti3Sounds2;
                        }
                    }


                    // Each of the first three slots swaps with a random index anywhere in the
                    // list, and the same index is used on textures and sounds so entry i of both
                    // still match; e.g. with five entries, i = 0 drawing 3 exchanges entries 0 and
                    // 3 in both lists.
                    for (int i = 0; i < max; i++)
                    {
                        int index = Random.Range(0, currentTextures.Count);
                        var tempTexture = currentTextures[index];
                        currentTextures[index] = currentTextures[i];
                        currentTextures[i] = tempTexture;

                        string tempString = currentSounds[index];
                        currentSounds[index] = currentSounds[i];
                        currentSounds[i] = tempString;
                    }

                    // Slots 0 to 3 are read directly, so the current texture list must still hold
                    // at least four entries at this point.
                    image1.sprite = Sprite.Create(currentTextures[0],
                        new Rect(0, 0, currentTextures[0].width, currentTextures[0].height), new Vector2(0.5f, 0.5f));
                    image1.gameObject.SetActive(true);
                    image1.GetComponent<BoneFollowerGraphic>().enabled = true;
                    image2.sprite = Sprite.Create(currentTextures[1],
                        new Rect(0, 0, currentTextures[1].width, currentTextures[1].height), new Vector2(0.5f, 0.5f));
                    image2.gameObject.SetActive(true);
                    image2.GetComponent<BoneFollowerGraphic>().enabled = true;
                    image3.sprite = Sprite.Create(currentTextures[2],
                        new Rect(0, 0, currentTextures[2].width, currentTextures[2].height), new Vector2(0.5f, 0.5f));
                    image3.gameObject.SetActive(true);
                    image3.GetComponent<BoneFollowerGraphic>().enabled = true;
                    image4.sprite = Sprite.Create(currentTextures[3],
                        new Rect(0, 0, currentTextures[3].width, currentTextures[3].height), new Vector2(0.5f, 0.5f));
                    image4.gameObject.SetActive(true);
                    image4.GetComponent<BoneFollowerGraphic>().enabled = true;

                    toShowList = new List<GameObject> {timu1, timu2, timu3, timu4};

                    // The input map is rebuilt so only the four choices are navigable, all
                    // registered under layer 1.
                    InitLayerChecks();
                    List<GameObject> layer1 = new List<GameObject> {timu1, timu2, timu3, timu4};
                    AddCheckTargets(layer1, 1);
                    // Sets currentLayer and lastCheck so arrow keys work from the first choice
                    // before the delayed highlight.
                    SetDefaultInputObject(toShowList[0]);

                    // Random.Range with ints excludes the upper bound, so correctID is 0 to 3,
                    // matching the four filled slots.
                    correctID = Random.Range(0, 4);
                    tipString = currentSounds[correctID];
                    introduceString = tipString;
                    isReIntroduce = true;
                    reIntroduceTime = 0;
                    // The prompt plays now and, with isReIntroduce set, again every 10 s from
                    // Update until answered.
                    SingletonMono<SoundMgr>.Instance.PlayClip(tipString);
                    ReTip ();
                    
                    // All three layer branches do the same: a new question highlights the first
                    // choice, a continued one keeps the previously chosen item highlighted.
                    SDelayPlayer.DelayDo(() =>
                    {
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
                        // Input opens last, 1 s after the prompt starts.
                        SetCanChoice();
                    }, 1f);
                    
                },time);
            }, continueGame?0f:3f);
        }
        /// <summary>
        /// Forwards to DoGameProgress; the layer argument is not read, so the gameLayer field
        /// decides which lists are used.
        /// </summary>
        public void AfterGameInit (int gameLayer, bool continueGame = false) {
            DoGameProgress(continueGame);
        }

        //生成随机顺序的列表
        public void InitRandomList (List<GameObject> gameObjects) {
            // Keeps the set of positions but shuffles which object sits where: positions are
            // captured first, objects are drawn in random order (emptying the caller's list), and
            // the i-th drawn object takes the i-th captured position; for A, B, C drawn as C, A,
            // B, C moves to A's old spot, A to B's and B to C's.
            List<Vector3> positionList = new List<Vector3> ();
            foreach (var item in gameObjects) {
                positionList.Add (item.transform.position);
            }
            toShowList = new List<GameObject>();
            // Runs once per input object, each time drawing from the shrinking remainder.
            for (int max = gameObjects.Count, min = 0; max > 0; max--, min--, min++) {
                int index = UnityEngine.Random.Range (0, max);
                toShowList.Add (gameObjects[index]);
                gameObjects.RemoveAt (index);
            }
            for (int i = 0; i < positionList.Count; i++) {
                toShowList[i].transform.position = positionList[i];
            }
        }
        void prologue()
        {
            
        }

        /// <summary>
        /// Puts the luzhang template back at x = 708 and leaves exactly one of the six luzhangs
        /// active, chosen by Random.Range(0, 6), which yields 0 to 5.
        /// </summary>
        public void ResetLuzhangPosition()
        {
            luzhang.transform.localPosition = new Vector3(708,-37.2f,0);
            int index = Random.Range(0, 6);
            for (int i = 0; i < luzhangs.Count; i++) {
                if (i == index) {
                    luzhangs[i].SetActive(true);
                }
                else
                {
                    luzhangs[i].SetActive(false);
                }
            }
        }
        public void HideAllLuzhangs()
        {
            foreach (var lz in luzhangs)
            {
                lz.SetActive(false);
            }
        }
        /// <summary>
        /// Clones the luzhang template under the same parent and scrolls the clone left to x = -705
        /// at moveSpeed; the tween goes into backgroundTweeners, so StopBackGround pauses it and
        /// the 2x speed-up after a correct answer applies to it, which means that list must already
        /// exist here.
        /// </summary>
        public void MoveLuzhang(float moveSpeed,float offset=0)
        {
            lastLuzhang = Instantiate(luzhang, luzhang.transform.parent);
            lastLuzhang.transform.localScale = luzhang.transform.localScale;
            lastLuzhang.transform.localPosition += new Vector3(offset,0);
            // Taking the template's sibling index keeps the clone at the template's draw order
            // instead of on top.
            lastLuzhang.transform.SetSiblingIndex(luzhang.transform.GetSiblingIndex());
            // Duration is distance over speed: from 708 it is (708 + 705) / 200 = 7.065 s, and
            // with the 132.61253 offset used after a correct answer about 7.73 s.
            var moveTime = (lastLuzhang.transform.localPosition.x - -705) / moveSpeed;
            var tweener = lastLuzhang.transform.DOLocalMoveX(-705, moveTime).SetEase(Ease.Linear);
            backgroundTweeners.Add(tweener);
            moveLuzhangCount++;
        }

        /// <summary>
        /// Pauses every tween in backgroundTweeners, both background pieces and luzhang clones,
        /// then places the current layer's pieces exactly 1280 units apart; e.g. BG1 at -300 and
        /// BG2 at 985 puts BG2 at 980.
        /// </summary>
        public void StopBackGround()
        {
            foreach (var back in backgroundTweeners)
            {
                back.Pause();
            }

            if (gameLayer == 1)
            {
                var left = ti1_bg.transform.Find("BG1");
                var right = ti1_bg.transform.Find("BG2");
                // The piece with the smaller x stays put and the other is moved to its right;
                // layers 2 and 3 below repeat the same rule on their own pieces.
                if (left.localPosition.x < right.localPosition.x)
                {
                    right.localPosition = new Vector3(left.localPosition.x+1280, right.localPosition.y,
                        right.localPosition.z);
                }
                else
                {
                    left.localPosition = new Vector3(right.localPosition.x+1280, left.localPosition.y,
                        left.localPosition.z);
                }
            }
            else if (gameLayer == 2)
            {
                var left = ti2_bg.transform.Find("BG1");
                var right = ti2_bg.transform.Find("BG2");
                if (left.localPosition.x < right.localPosition.x)
                {
                    right.localPosition = new Vector3(left.localPosition.x+1280, right.localPosition.y,
                        right.localPosition.z);
                }
                else
                {
                    left.localPosition = new Vector3(right.localPosition.x+1280, left.localPosition.y,
                        left.localPosition.z);
                }
            }
            else
            {
                var left = ti3_bg.transform.Find("BG1");
                var right = ti3_bg.transform.Find("BG2");
                if (left.localPosition.x < right.localPosition.x)
                {
                    right.localPosition = new Vector3(left.localPosition.x + 1280, right.localPosition.y,
                        right.localPosition.z);
                }
                else
                {
                    left.localPosition = new Vector3(right.localPosition.x + 1280, left.localPosition.y,
                        left.localPosition.z);
                }
            }
        }

        /// <summary>
        /// Starts layer 1: resets state and places jiqirenSpine at startPosition; at the 2 s mark
        /// it starts the scroll, the looping T25L5Pao clip and the pao animation, and also calls
        /// AfterGameInit, whose own 3 s wait lets everything scroll before the first question.
        /// </summary>
        public void StartGame1()
        {
            caidai_texiao.SetActive(false);
            isTiping = false;
            typeID=Random.Range(0,2);
            moveLuzhangCount = 0;
            hongqi_spine.transform.localPosition = new Vector3(1800, -100, 0);
            // Null until the 2 s delay assigns the new scroll tweeners; MoveLuzhang, reached
            // through AfterGameInit at the same 2 s mark, adds to this list.
            backgroundTweeners = null;
            ti1_bg.SetActive(true);
            jiqirenSpine.transform.localPosition = startPosition;
            // Three yoyo loops of a 0.5 s fade end on the target alpha of 1; here alpha is not
            // zeroed first, unlike StartGame2 and StartGame3.
            jiqirenSpine.DOFade(1, 0.5f).SetLoops(3, LoopType.Yoyo);
            jiqirenSpine.AnimationState.SetAnimation(0,"daiji",true);
            moveSpeed = 200;
            // luzhangs[0] is switched on without turning the others off; ResetLuzhangPosition
            // later decides which one shows.
            luzhangs[0].SetActive(true);
            SDelayPlayer.DelayDo(() =>
            {
                startTime = Time.time;
                backgroundTweeners = backgroundMove(moveSpeed);
                SingletonMono<SoundMgr>.Instance.PlayClip("T25L5Pao",true);
                jiqirenSpine.AnimationState.SetAnimation(0,"pao",true);
            },2f);


            // time - 1f is 2 s, the same moment the scroll starts.
            var time=3;
            SDelayPlayer.DelayDo(()=>{
                gamePorgress = 0;
                AfterGameInit(1);
            },time-1f);
            isReIntroduce = false;
            // Clears any tip left over before the introduction clip plays.
            PauseTip();
            PlaySoundDetal();
        }

        /// <summary>
        /// Same sequence for layer 2, but first kills the previous layer's tweeners and hides
        /// ti1_bg; alpha 0 before the fade makes jiqirenSpine blink in from invisible.
        /// </summary>
        public void StartGame2()
        {
            caidai_texiao.SetActive(false);
            isTiping = false;
            typeID=Random.Range(0,2);
            moveLuzhangCount = 0;
            hongqi_spine.transform.localPosition = new Vector3(1800, -100, 0);
            if (backgroundTweeners!=null)
            {
                foreach (var back in backgroundTweeners)
                {
                    if (back != null)
                    {
                        back.Kill();
                    }
                }
            }

            backgroundTweeners = null;
            ti1_bg.SetActive(false);
            ti2_bg.SetActive(true);
            jiqirenSpine.transform.localPosition = startPosition;
            jiqirenSpine.color= new Color(1,1,1,0);
            jiqirenSpine.DOFade(1, 0.5f).SetLoops(3, LoopType.Yoyo);
            jiqirenSpine.AnimationState.SetAnimation(0,"daiji",true);
            moveSpeed = 200;
            luzhangs[0].SetActive(true);
            SDelayPlayer.DelayDo(() =>
            {
                startTime = Time.time;
                backgroundTweeners = backgroundMove(moveSpeed);
                SingletonMono<SoundMgr>.Instance.PlayClip("T25L5Pao",true);
                jiqirenSpine.AnimationState.SetAnimation(0,"pao",true);
            },2f);
            
            var time=3;
            SDelayPlayer.DelayDo(()=>{
                gamePorgress = 0;
                // Passes 1 as the layer; AfterGameInit does not read it, so the layer 2 lists are
                // still used.
                AfterGameInit(1);
            },time-1f);
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
        }

        /// <summary>
        /// Same sequence for layer 3 on ti3_bg; this layer runs to gamePorgress 3, one question
        /// longer than the others.
        /// </summary>
        public void StartGame3()
        {
            caidai_texiao.SetActive(false);
            isTiping = false;
            typeID=Random.Range(0,2);
            moveLuzhangCount = 0;
            hongqi_spine.transform.localPosition = new Vector3(1800, -100, 0);
            if (backgroundTweeners!=null)
            {
                foreach (var back in backgroundTweeners)
                {
                    if (back != null)
                    {
                        back.Kill();
                    }
                }
            }

            backgroundTweeners = null;
            ti1_bg.SetActive(false);
            ti2_bg.SetActive(false);
            ti3_bg.SetActive(true);
            jiqirenSpine.transform.localPosition = startPosition;
            jiqirenSpine.color= new Color(1,1,1,0);
            jiqirenSpine.DOFade(1, 0.5f).SetLoops(3, LoopType.Yoyo);
            jiqirenSpine.AnimationState.SetAnimation(0,"daiji",true);
            moveSpeed = 200;
            luzhangs[0].SetActive(true);
            SDelayPlayer.DelayDo(() =>
            {
                startTime = Time.time;
                backgroundTweeners = backgroundMove(moveSpeed);
                SingletonMono<SoundMgr>.Instance.PlayClip("T25L5Pao",true);
                jiqirenSpine.AnimationState.SetAnimation(0,"pao",true);
            },2f);

            var time = 3;
            SDelayPlayer.DelayDo(() =>
            {
                gamePorgress = 0;
                AfterGameInit(3);
            }, time-1f);
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
        }

        /// <summary>
        /// Each frame: while paused it hides the cursor and returns, so SDelayPlayer and every
        /// queued delay freeze; otherwise it advances the tracker, replays the prompt every 10 s,
        /// reads arrow keys and Enter while canChoice is set, and runs the idle tip countdown.
        /// </summary>
        void Update()
        {
            if (GetPause()) {
                if (currentCursor != null && currentCursor.activeSelf) {
                    currentCursor.SetActive (false);
                }
                return;
            } else {
               
                // After a pause the cursor is shown again and its isPlay flag set once more.
                if (currentCursor != null && !currentCursor.activeSelf) {
                    currentCursor.SetActive (true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }
            SDelayPlayer.Update (Time.deltaTime);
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
                    // Subtracting 10 instead of zeroing keeps the leftover, so the replay stays on
                    // a 10 s period; 10.03 s leaves 0.03 s toward the next one.
                    if (reIntroduceTime>10)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }

            // Keys pressed on the same frame add up, so Up plus Right asks for the nearest choice
            // within 60 degrees of the diagonal (0.71, 0.71).
            if (canChoice)
            {
                Vector3 keyInput=Vector3.zero;
                //输入时方位改变
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    keyInput += Vector3.up;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    keyInput += Vector3.down;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    keyInput += Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    keyInput += Vector3.left;
                }

                // The select sound and highlight run even when GetNextInputObject finds nothing in
                // that direction and returns the current item.
                if (keyInput!=Vector3.zero)
                {
                    var target= GetNextInputObject(keyInput);
                            currentChoiceTarget = target;
                            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                            
                            HightLightTarget(target);
                }
                // Enter comes through InputMgr while arrows are read from Input directly; input is
                // blocked and the tip cleared before judging.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown (KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();


                    SetCannotChoice ();
                    PauseTip();
                    OnChoiceGame1(currentChoiceTarget);
                }
            }

            // The countdown runs only while tip is set and the tip has not fired; isTips must also
            // be true for DoTipContent to run, and after it fires the countdown stays idle until
            // doTip is cleared again.
            if (tip && !doTip) {
                tipCurrentTime += Time.deltaTime;

                if (isTips && tipCurrentTime>=tipMaxTime) {
                    doTip = true;
                    DoTipContent ();
                }
            }
        }

        /// <summary>
        /// Stops the countdown and clears any tip animation on the four choices.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            
            StopTipContent ();
        }

        /// <summary>
        /// Restarts the countdown from zero without clearing a tip already on screen.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Judges a choice for every layer: the chosen item's sprite texture must be the same
        /// object as currentTextures[correctID]. A correct answer removes that pair from both
        /// lists, moves jiqirenSpine 330 units and either finishes the layer or spawns the next
        /// luzhang clone; a wrong one plays tiaodao and the baozha boom and calls OnAnswerError
        /// after 1 s.
        /// </summary>
        public void OnChoiceGame1 (GameObject currentChoiceTarget) {
            SetCannotChoice();
            List<Texture2D> currentTextures;
            if (gameLayer == 1)
            {
                if (typeID == 0)
                {
                    currentTextures = ti1Textures1;
                }
                else
                {
                    currentTextures = ti1Textures2;
                }
            }
            else if (gameLayer == 2)
            {
                if (typeID == 0)
                {
                    currentTextures = ti2Textures1;
                }
                else
                {
                    currentTextures = ti2Textures2;
                }
            }
            else
            {
                if (typeID == 0)
                {
                    currentTextures = ti3Textures1;
                }
                else
                {
                    currentTextures = ti3Textures2;
                }
            }
            bool flag = false;
            // The reference comparison works because each slot's sprite was built from an entry of
            // this same list in DoGameProgress, and the list is not changed between showing and
            // judging.
            if (currentChoiceTarget.transform.Find("zi_spine/Image").GetComponent<Image>().sprite.texture == currentTextures[correctID])
            {
                flag = true;
            }
            else
            {
                flag = false;
            }
            jiqirenSpine.timeScale = 1f;
            //正确
            if (flag) {
                // The effect is moved to the chosen item, played, and hidden after 2 s.
                huidazhengque_texiao.transform.position = currentChoiceTarget.transform.position;
                huidazhengque_texiao.SetActive(true);
                huidazhengque_texiao.GetComponentInChildren<ParticleSystem>().Play(true);
                SDelayPlayer.DelayDo(()=>
                {
                    huidazhengque_texiao.SetActive(false);
                },2f);
                huidazhengque_texiao.SetActive(true);
                
                // Removing the answered pair keeps it from being drawn again in this layer and
                // leaves one fewer entry for the next shuffle.
                currentTextures.RemoveAt(correctID);
                if (gameLayer == 1)
                {
                    if (typeID == 0)
                    {
                        ti1Sounds1.RemoveAt(correctID);
                    }
                    else
                    {
                        ti1Sounds2.RemoveAt(correctID);
                    }
                }                
                else if (gameLayer == 2)
                {
                    if (typeID == 0)
                    {
                        ti2Sounds1.RemoveAt(correctID);
                    }
                    else
                    {
                        ti2Sounds2.RemoveAt(correctID);
                    }
                }else
                {
                    if (typeID == 0)
                    {
                        ti3Sounds1.RemoveAt(correctID);
                    }
                    else
                    {
                        ti3Sounds2.RemoveAt(correctID);
                    }
                }
                
                //正确，延迟调下一个游戏
                jiqirenSpine.transform.DOLocalMoveX(jiqirenSpine.transform.localPosition.x + 330, 1f).OnComplete(() =>
                {
                    // Runs when the 1 s move of +330 ends, normally going from x = -78 to 252.
                    SingletonMono<SoundMgr>.Instance.PlayClip("T25L5Pao",true);
                    jiqirenSpine.AnimationState.SetAnimation(0,"pao",true);
                    // Last question of the layer: progress 2 for layers 1 and 2 and 3 for layer 3;
                    // OnAnswerCorrect uses the same test.
                    if (gameLayer==1&&gamePorgress==2 || gameLayer==2 &&gamePorgress==2 ||gameLayer==3 &&gamePorgress==3)
                    {
                        jiqirenSpine.AnimationState.SetAnimation(0,"pao",true);
                        // hongqi_spine enters from x = 900 and reaches 0 in 900 / 200 = 4.5 s; on
                        // arrival the scroll stops, caidai_texiao plays, T25L5Shengli replaces the
                        // looping run clip, jiqirenSpine switches to Z_huanhu and ox_spine shows
                        // dui.
                        hongqi_spine.transform.localPosition = new Vector3(900,-100,0);
                        var hongqiTime = 900 / moveSpeed;
                        hongqi_spine.transform.DOLocalMoveX(0, hongqiTime).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            foreach (var back in backgroundTweeners)
                            {
                                if (back != null)
                                {
                                    back.timeScale = 1f;
                                    back.Pause();
                                }
                            }
    
                                                            caidai_texiao.SetActive(true);
                                                            caidai_texiao.GetComponent<ParticleSystem>().Play();
                                                            // caidai_texiao stops emitting after 2 s and is
                                                            // hidden after 4 s.
                                                            SDelayPlayer.DelayDo(()=>
                                                            {
                                                                caidai_texiao.GetComponent<ParticleSystem>().Stop();
                                                            },2f);
                                                            SDelayPlayer.DelayDo(()=>
                                                            {
                                                                caidai_texiao.SetActive(false);
                                                            },4f);
                            SingletonMono<SoundMgr>.Instance.PlayClip("T25L5Shengli");
                            SingletonMono<SoundMgr>.Instance.StopClip("T25L5Pao");
                            jiqirenSpine.AnimationState.SetAnimation(0,"Z_huanhu",true);
                            SingletonMono<SoundMgr>.Instance.PlayCorrect();
                            DoAndDelayShowGameObject(ox_spine,()=>
                                {
                                    ox_spine.GetComponent<Animator>().Play("dui");
                                });
                        });
                        // Meanwhile the background runs at 2x and jiqirenSpine walks to x = 0 in x
                        // / moveSpeed, e.g. 252 / 200 = 1.26 s, after which the scroll returns to
                        // normal speed.
                        foreach (var back in backgroundTweeners)
                        {
                            if (back != null)
                            {
                                back.timeScale = 2;
                                back.Play();
                            }
                        }

                        float jiqirenTime = jiqirenSpine.transform.localPosition.x / moveSpeed;
                        jiqirenSpine.transform.DOLocalMoveX(0, jiqirenTime).SetEase(Ease.Linear).OnComplete(()=>
                        {
                            foreach (var back in backgroundTweeners)
                            {
                                if (back != null)
                                {
                                    back.timeScale = 1f;
                                }
                            }
                        });
                        foreach (var back in backgroundTweeners)
                        {
                            if (back != null)
                            {
                                back.timeScale = 2;
                                back.Play();
                            }
                        }
                        
                    }
                    else
                    {
                        // Not the last question: jiqirenSpine walks back from 252 to -78 in 330 /
                        // 200 = 1.65 s while everything scrolls at 2x, then normal speed resumes;
                        // a new luzhang clone starts 132.61253 units right of the template.
                        var time = (jiqirenSpine.transform.localPosition.x - -78) / moveSpeed;
                        jiqirenSpine.transform.DOLocalMoveX(-78, time).SetEase(Ease.Linear).OnComplete(() =>
                         {
                            foreach (var back in backgroundTweeners)
                            {
                                if (back != null)
                                {
                                    back.timeScale = 1f;
                                }
                            }
                         });
                        MoveLuzhang(moveSpeed,132.61253f);
                        foreach (var back in backgroundTweeners)
                        {
                            if (back != null)
                            {
                                back.timeScale = 2;
                                back.Play();
                            }
                        }

                    }
                });
                // The tiao clip and animation start at once and timu slides back down after 1 s;
                // OnAnswerCorrect is called immediately, not when the move ends.
                SingletonMono<SoundMgr>.Instance.PlayClip("T25L5JiqirenTiao");
                jiqirenSpine.AnimationState.SetAnimation(0,"tiao",false);
                SDelayPlayer.DelayDo(() =>
                {
                    timu.transform.DOLocalMove(new Vector3(0, -455, 0), 1);
                },1);
                OnAnswerCorrect ();

              
            } else {
                jiqirenSpine.timeScale = 1;
                // The position is saved so jiqirenSpine can be snapped back after its 165-unit
                // forward move, wherever that move ends.
                lastTiaoPosition = jiqirenSpine.transform.localPosition;
                jiqirenSpine.transform.DOLocalMoveX(jiqirenSpine.transform.localPosition.x+165, 1f).OnComplete(() =>
            {
                jiqirenSpine.transform.localPosition = lastTiaoPosition;
                jiqirenSpine.AnimationState.SetAnimation(0,"shanshuo",false);
               
                SDelayPlayer.DelayDo(()=>
                {
                    jiqirenSpine.AnimationState.SetAnimation(0,"daiji",true);
                },0.5f);
                //错误,延迟重复本次游戏
            });
                // The boom on the baozha child starts 0.7 s in, while the 1 s move is still
                // running.
                SDelayPlayer.DelayDo(()=>
                {
                    jiqirenSpine.transform.Find("baozha").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"boom",false);
                },0.7f);
                SingletonMono<SoundMgr>.Instance.PlayClip("T25L5JiqirenShuaidao");
                jiqirenSpine.AnimationState.SetAnimation(0,"tiaodao",false);
               
                SDelayPlayer.DelayDo(() =>
                {
                   
                    OnAnswerError ();
                    
                },1f);
            }
        }

        /// <summary>
        /// Only blocks input; click and Enter both call OnChoiceGame1 for every layer.
        /// </summary>
        public void OnChoiceGame2 (GameObject currentChoiceTarget) {
            SetCannotChoice ();
        }
        
        public void OnChoiceGame3 (GameObject currentChoiceTarget) {
            SetCannotChoice ();
        }

        /// <summary>
        /// Clearing currentCursor also stops Update from re-showing the cursor after a pause until
        /// HightLightTarget sets it again.
        /// </summary>
        public void HideAllCursor () {
            cursor1.SetActive (false);
            currentCursor = null;
        }
        
        /// <summary>
        /// Decides whether the layer continues and when NextGame runs. A non-final answer sets
        /// ReAnswer, so after 0 + 3 s gamePorgress grows and the next question is built in place;
        /// the last answer of a layer waits 1 + 1.5 + 5 = 7.5 s, then NextGame starts the next
        /// layer or, in PK mode, reports a win.
        /// </summary>
        public void OnAnswerCorrect () {
            isReIntroduce = false;
            reIntroduceTime = 0;
            
            StopSoundDetal();
            HideAllCursor ();
            
            if (isPKModel) {
                if (gameLayer==1&&gamePorgress==2 || gameLayer==2 &&gamePorgress==2 ||gameLayer==3 &&gamePorgress==3)
                {
                    PKResult = true;
                    ReAnswer = false;
                }
                else
                {
                    ReAnswer = true;
                }

            } else {
                if (gameLayer==1&&gamePorgress==2 || gameLayer==2 &&gamePorgress==2 ||gameLayer==3 &&gamePorgress==3)
                {
                    // Outside PK mode every correct answer is counted, final or not.
                    currectCount++;
                    ReAnswer = false;
                }
                else
                {
                    currectCount++;
                    ReAnswer = true;
                }

            }

            var delay1 = 1f;
            //答对响的声音
            if (ReAnswer)
            {
                delay1 = 0f;
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect ();
            }

            var delay2 = 1.5f;
            if (ReAnswer)
            {
                delay2 = 0f;
            }
            //结束游戏
            SDelayPlayer.DelayDo(()=>{
                if (gameLayer +1<=3 && !isPKModel) {
                    DoGameFadeOut();
                } 
                var toNextGameDelay = 5f;
                if (ReAnswer)
                {
                    toNextGameDelay = 3f;
                }
                SDelayPlayer.DelayDo(()=>{
                        // gamePorgress grows before NextGame, so a continued question sees the new
                        // count, and a fresh layer resets it to 0 in its StartGame delay.
                        gamePorgress++;
                        NextGame ();
                    
                },toNextGameDelay);

            },delay1+delay2);
        }

        public void DoGameFadeOut()
        {
        }

        /// <summary>
        /// Marks the error so RestartGame reuses the current question, plays the error sound, shows
        /// ox_spine with cuo, and calls NextGame after 1 s, or 2 s in PK mode. Outside PK mode
        /// ReAnswer leads to a retry of the same choices; in PK mode ReAnswer is not set here, so
        /// NextGame reports a loss.
        /// </summary>
        public void OnAnswerError () {
            isErrorAnswer = true;
            StopSoundDetal();
            if (isPKModel) {
                PKResult = false;
            }
            else {
                errorCount++;
                ReAnswer = true;
            }
            
            SingletonMono<SoundMgr>.Instance.PlayError ();
            DoAndDelayShowGameObject(ox_spine,()=>
                {
                    ox_spine.GetComponent<Animator>().Play("cuo");
                });
            var delay = 1f;
            if (isPKModel)
            {
                delay = 2f;
            }

            SDelayPlayer.DelayDo (() => {
                NextGame ();
                      
            },delay);
            
        }

        //提示内容的处理方案
        private void DoTipContent () {
            // Finds which of the four choices shows currentTextures[correctID] and loops
            // daantixing on it, keeping tipAction and tipTarget so HightLightTarget can restart
            // it; when none of the first three match, timu4 gets the tip without being compared.
            isTiping=true;
            
            List<Texture2D> currentTextures;
            if (gameLayer == 1)
            {
                if (typeID == 0)
                {
                    currentTextures = ti1Textures1;
                }
                else
                {
                    currentTextures = ti1Textures2;
                }
            }
            else if (gameLayer == 2)
            {
                if (typeID == 0)
                {
                    currentTextures = ti2Textures1;
                }
                else
                {
                    currentTextures = ti2Textures2;
                }
            }
            else
            {
                if (typeID == 0)
                {
                    currentTextures = ti3Textures1;
                }
                else
                {
                    currentTextures = ti3Textures2;
                }
            
            }

            if (timu1.transform.Find("zi_spine/Image").GetComponent<Image>().sprite.texture==currentTextures[correctID])
            {
                tipAction = () =>
                {
                    timu1.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0,"daantixing",true);
                };
                tipTarget = timu1;
                tipAction?.Invoke();
            }
            else if (timu2.transform.Find("zi_spine/Image").GetComponent<Image>().sprite.texture==currentTextures[correctID])
            {
                tipAction = () =>
                {
                    timu2.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0,"daantixing",true);
                };
                tipTarget = timu2;
                tipAction?.Invoke();
            }
            else if (timu3.transform.Find("zi_spine/Image").GetComponent<Image>().sprite.texture==currentTextures[correctID])
            {
                tipAction = () =>
                {
                    timu3.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0,"daantixing",true);
                };
                tipTarget = timu3;
                tipAction?.Invoke();
            }
            else
            {
                tipAction = () =>
                {
                    timu4.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0,"daantixing",true);
                };
                tipTarget = timu4;
                tipAction?.Invoke();
            }
        }

        /// <summary>
        /// Resets the zi_spine skeleton of each choice to its setup pose with no tracks, which
        /// removes both the daantixing loop and any caozuo animation.
        /// </summary>
        private void StopTipContent () {
            isTiping=false;
            SetDefaultSpineAnimation(timu1.transform.Find("zi_spine").gameObject);
            SetDefaultSpineAnimation(timu2.transform.Find("zi_spine").gameObject);
            SetDefaultSpineAnimation(timu3.transform.Find("zi_spine").gameObject);
            SetDefaultSpineAnimation(timu4.transform.Find("zi_spine").gameObject);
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
        /// Objects whose skeleton is not built yet are skipped.
        /// </summary>
        void SetDefaultSpineAnimation(GameObject g)
        {
            var skeletonGraphic = g.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }
        }
        
        /// <summary>
        /// With _bIsTest false, only GamePlayModeEnum.Pk returns true and sets pkRound from
        /// PkQuestionMgr; every other mode, listed or not, returns false.
        /// </summary>
        bool IsPKMode()
        {
            var _bIsTest = false;
            if (!_bIsTest) {
                switch (SingletonMono<DataMgr>.Instance.GamePlayMode) {
                    case GamePlayModeEnum.Review:
                        return false;
                    case GamePlayModeEnum.Pk:
                        pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                        return true;
                    case GamePlayModeEnum.DayTask:
                        return false;
                    case GamePlayModeEnum.DayTaskRestart:
                        return false;
                }
            } else {
                pkRound=3;
                return true;
            }

            return false;
        }

        /// <summary>
        /// First-seen local position of each object passed to DoAndDelayShowGameObject.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Records g's local position the first time g is passed and hands that stored position to
        /// DelayPlayer on every later call, so later calls use the first position even if g has
        /// moved; each call adds another DelayPlayer component to g.
        /// </summary>
        void DoAndDelayShowGameObject(GameObject g,Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            
            DelayPlayer player = g.AddComponent<DelayPlayer>();
            player.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Same hand-off without a recorded position; it also adds a new DelayPlayer on every call.
        /// </summary>
        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g,Action action)
        {
            DelayPlayer player = g.AddComponent<DelayPlayer>();
            player.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// base.OnDestroy runs first, then every DOTween tween is killed without completing (the
        /// false argument), OtherEx is cleared, the pause handler is unregistered and
        /// SDelayPlayer's queued states are stopped.
        /// </summary>
        protected override void OnDestroy () {

            base.OnDestroy ();
            DOTween.KillAll (false);
            OtherEx.Clear ();
            UnRegisterGetPauseEvent ();
            SDelayPlayer.StopAllState ();
        }

        /// <summary>
        /// -1 until SetDefaultInputObject finds its target in a layer; GetNextInputObject and
        /// GetNearestCheckTarget index the map with it, so it has to be set first.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// Navigable objects grouped by layer number; DoGameProgress puts all four choices in layer
        /// 1.
        /// </summary>
        Dictionary<int,List<GameObject>> inputLayerChecks;

        void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Half-angle of the cone searched by GetNextInputObject; 60 degrees gives a cosine limit
        /// of 0.5.
        /// </summary>
        private float angleOfCheck = 60f;
        
        void AddCheckTargets(List<GameObject> gameObjects,int layer)
        {
            foreach (var target in gameObjects)
            {
                AddCheckTarget(target,layer);
            }
        }
        /// <summary>
        /// The item keyboard navigation measures from; set by clicks, SetDefaultInputObject and
        /// successful arrow moves.
        /// </summary>
        private GameObject lastCheck;

        /// <summary>
        /// Creates the layer's list on first use and ignores an object already in it, so repeated
        /// registration causes no duplicates.
        /// </summary>
        void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer,new List<GameObject>());
            }

            var temp = inputLayerChecks[layer];
            if (!temp.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer that holds it and stops there; an object in no
        /// layer changes nothing.
        /// </summary>
        void RemoveCheckTarget(GameObject gameObject)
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
        /// Sum of absolute components: (3, -4, 0) gives 7.
        /// </summary>
        float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// Largest absolute component: (3, -4, 0) gives 4.
        /// </summary>
        float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x),Mathf.Abs(dir.y)),Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Returns the extreme entry of a layer in one axis direction, starting from the first
        /// entry: right keeps the largest world x, left the smallest x, up the smallest y and down
        /// the largest y, and ties keep the earlier entry. Any other direction returns null, and
        /// the layer must exist and be non-empty because entry 0 is read first.
        /// </summary>
        GameObject GetFarestObject(Vector3 dir,int layerID=1)
        {
            var defaultTarget = inputLayerChecks[layerID][0];
            var defaultRecLocalPos = inputLayerChecks[layerID][0].transform.position;
            foreach (var target in inputLayerChecks[layerID])
            {
                
                {
                   
                    if (dir == Vector3.right)
                    {
                        if (target.transform.position.x > defaultRecLocalPos.x)
                        {
                            defaultTarget = target;
                           
                            defaultRecLocalPos = target.transform.position;
                        }
                    }
                    else if (dir == Vector3.left)
                    {
                        if (target.transform.position.x < defaultRecLocalPos.x)
                        {
                            defaultTarget = target;
                          
                            defaultRecLocalPos = target.transform.position;
                        }
                    }
                    else if (dir == Vector3.up)
                    {
                        if (target.transform.position.y < defaultRecLocalPos.y)
                        {
                            defaultTarget = target;
                           
                            defaultRecLocalPos = target.transform.position;
                        }
                    }
                    else if (dir == Vector3.down)
                    {
                        if (target.transform.position.y > defaultRecLocalPos.y)
                        {
                            defaultTarget = target;
                           
                            defaultRecLocalPos = target.transform.position;
                        }
                    }
                    else
                    {
                        return null;
                    }

                }
               
            }

            return defaultTarget;
        }

        /// <summary>
        /// Picks the entry of currentLayer nearest to lastCheck by Chebyshev distance, excluding
        /// lastCheck itself; the argument is not read, and a layer with one entry gives null.
        /// Example: offsets (300, 50) and (200, 200) score 300 and 200, so the second wins.
        /// </summary>
        GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            
            
            var currentLayers=inputLayerChecks[currentLayer];
            float minDistance = float.MaxValue;
            GameObject target = null;
            if (currentLayers.Count==1)
            {
                target = null;
            }
            else
            {
                foreach (var check in currentLayers)
                {
                    if (check!=lastCheck)
                    {
                        var tempDir = (check.transform.position - lastCheck.transform.position);

                        float distance=ChebyshevDistance(tempDir);
                        if (distance<minDistance)
                        {
                            minDistance = distance;
                            target = check;
                        }
                    }
                }
            }

            return target;

        }
       /// <summary>
       /// Points navigation at g: if g is in some layer, lastCheck and currentLayer follow it,
       /// otherwise they keep their old values; currentChoiceTarget becomes g either way.
       /// </summary>
       void  SetDefaultInputObject(GameObject g)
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
        /// Moves the selection to the nearest other entry, highlights it and drops the passed
        /// object from navigation; when nothing is found currentChoiceTarget becomes null and
        /// nothing is removed.
        /// </summary>
        GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget!=null)
            {
                lastCheck = currentChoiceTarget;
                HightLightTarget(lastCheck);

                RemoveCheckTarget(gameObject);
            }

            return currentChoiceTarget;
        }

        /// <summary>
        /// Nearest entry of layer 1 to center by squared distance; center itself is returned if it
        /// is in layer 1, at distance 0, and an empty layer gives null.
        /// </summary>
        GameObject GetNearestInputObject(GameObject center)
        {
            var pos = center.transform.position;
            float minDistance = float.MaxValue;
            GameObject go = null;
            List<GameObject> temp = inputLayerChecks[1];
            foreach (var gameObject in temp)
            {
                var disTemp= Vector3.SqrMagnitude(pos - gameObject.transform.position);
                if (disTemp < minDistance)
                {
                    minDistance = disTemp;
                    go = gameObject;
                }
            }
            
            return go;
        }
        /// <summary>
        /// Moves lastCheck to the nearest entry lying within 60 degrees of the pressed direction
        /// and returns it; when none qualifies lastCheck is returned unchanged.
        /// </summary>
        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
  
            var currentLayers=inputLayerChecks[currentLayer];
            float cos=Mathf.Cos(angleOfCheck*Mathf.Deg2Rad);
            float minDistance = float.MaxValue;
            GameObject target = null;
            foreach (var check in currentLayers)
            {
                if (check!=lastCheck)
                {
                    var tempDir = (check.transform.position - lastCheck.transform.position);

                    var tempDirNormalize = Vector3.Normalize(tempDir);
                    // Example for Right: an entry at offset (200, 100) has dot 0.89 and qualifies,
                    // one at (100, 200) has dot 0.45 and is skipped; the test is strict, so an
                    // entry exactly 60 degrees off is skipped too.
                    var dotResult=Vector3.Dot(tempDirNormalize, inputDirection);
                    
                    if (dotResult>cos)
                    {
                        // Squared length keeps the same order as length, which is all the minimum
                        // search needs.
                        float distance=Vector3.SqrMagnitude(tempDir);
                        if (distance<minDistance)
                        {
                            minDistance = distance;
                            target = check;
                        }
                    }
    
                }
            }
            
            if (target!=null)
            {
                lastCheck = target;
            }

            return lastCheck;
        }

        void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var go in gameObjects)
            {
                go.SetActive(false);
            }
        }

        void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var go in gameObjects)
            {
                go.GetComponent<SkeletonGraphic>().material.shader=Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        public void ClearEvents()
        {
        }
    }
}
