/*
 * Runs a three-level grid path puzzle on a UI canvas. Each level lays out a width×height board of
 * stars and carves a path from cell (0,0) to the opposite corner with Maze. The path cells get a
 * repeating texture sequence and the other cells get random textures. The player then hops the
 * character from star to star by click, or by arrow keys plus Enter. NextGame sets the level order
 * (or a single PK round), and each StartGame method prepares its board before a timed intro hands
 * control to AfterGameInit. OnChoiceGame1 judges every hop, backtracks on visited stars and calls
 * OnAnswerCorrect on the last star, with all timing running through SDelayPlayer, which Update
 * ticks only while unpaused.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using Solraro;
using System.Diagnostics;

namespace ETHotfix
{
    /// <summary>
    /// GameBasePanel supplies the pause state, the error and correct counters, the tip flag and
    /// GameOverSendScore used below.
    /// </summary>
    public class GamePrimaryT29L1 : GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;

        public GameObject particleArea;
        /// <summary>
        /// Scheduler for every delayed step here. Start replaces any assigned instance with a new
        /// one, and Update advances it with Time.deltaTime only while unpaused, so pausing also
        /// freezes pending delays.
        /// </summary>
        public STimeStateTracker SDelayPlayer;

        /// <summary>
        /// Cached by getCanvas on first use.
        /// </summary>
        private Canvas canvas;
        private Action<bool> onpauseEvent;

        /// <summary>
        /// Current level 1–3. NextGame increments it outside PK mode and sets it from pkRound in PK
        /// mode; most per-level branches read it.
        /// </summary>
        private int gameLayer;
        private Dictionary<GameObject, GameObject> remapCursor;

        //用于pk
        private bool PKResult;

        /// <summary>
        /// Set by OnAnswerError outside PK mode so the next NextGame call restarts the current
        /// level through RestartGame instead of advancing; cleared by RestartGame and
        /// OnAnswerCorrect.
        /// </summary>
        private bool ReAnswer;
        /// <summary>
        /// Idle-tip timer: while tip is true and doTip false, Update adds frame time to
        /// tipCurrentTime. Once it reaches tipMaxTime (10 s) with the base isTips flag on, it runs
        /// DoTipContent once and sets doTip so it does not repeat until ReTip or PauseTip resets
        /// it.
        /// </summary>
        private bool tip = false;
        private bool doTip;
        private float tipCurrentTime = 0f;
        private float tipMaxTime = 10f;
        private Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// In PK mode the first NextGame call plays one level and sets this; the next call reports
        /// PKResult to PkQuestionMgr instead of playing again.
        /// </summary>
        private bool playedPK;
        /// <summary>
        /// Stars of the active board in themeStars order, rebuilt when a level becomes playable;
        /// element 0 is the start star the character lands on.
        /// </summary>
        private List<GameObject> toShowList;
        private bool playPrologue = true;
        private string gamePrimaryNameString = "GamePrimaryNameT29L1";
        private string gameIntroduceString = "PrimaryIntroduceT29L1";
        private string choiceObjectString = "T7L4ChoiceItem";
        /// <summary>
        /// Star under the cursor, set by arrow keys, clicks and SetDefaultInputObject, and reused
        /// as the focus when RestartGame continues a level.
        /// </summary>
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;
        private bool isPrologue;
        public GameObject ti1;
        public GameObject ti2;
        public GameObject ti3;
        public GameObject tiban1;
        public GameObject tiban2;
        public GameObject tiban3;
        public GameObject tiban;

        /// <summary>
        /// Highest texture index in the path sequence: 2 for levels 1 and 2 (three textures), 3 for
        /// level 3 (four textures). NextChoiceID wraps past it to 0.
        /// </summary>
        private int maxChoiceID = 2;
        /// <summary>
        /// Texture index of the star the character stands on. The start star counts as 0, and each
        /// correct hop advances it by NextChoiceID.
        /// </summary>
        private int currentChoiceID;
        private Vector3 lastDir;
        public List<GameObject> theme1Stars;
        public List<GameObject> theme2Stars;
        public List<GameObject> theme3Stars;
        public List<Image> game1SortImages;
        public List<Image> game2SortImages;
        public List<Image> game3SortImages;
        /// <summary>
        /// Board of the active level, aliased to theme1Stars, theme2Stars or theme3Stars; list
        /// index i maps to column i % width and row i / width.
        /// </summary>
        List<GameObject> themeStars;
        /// <summary>
        /// Board size of the active level (5×4, 6×4 or 7×5), used both for the maze and to turn
        /// list indices into grid coordinates.
        /// </summary>
        int width;
        int height;
        /// <summary>
        /// Textures picked for the current level in sequence order. The n-th path cell shows entry
        /// n modulo the count, and the sort images show them in this order.
        /// </summary>
        public List<Texture2D> byTexturesSortFront;
        /// <summary>
        /// Cells filled by Maze.NextSearch for the current level; their list order decides which
        /// texture each path cell receives.
        /// </summary>
        List<Cell> stacks = new List<Cell>();
        public Texture2D ti1LightOnTexture;
        public Texture2D ti1LightOffTexture;
        public Texture2D ti1TipTexture;
        public Texture2D ti2LightOnTexture;
        public Texture2D ti2LightOffTexture;
        public Texture2D ti2TipTexture;
        public Texture2D ti3LightOnTexture;
        public Texture2D ti3LightOffTexture;
        public Texture2D ti3TipTexture;

        /// <summary>
        /// Index into byTexturesSortFront shown on each star; a hop is valid only when the target's
        /// index equals NextChoiceID().
        /// </summary>
        Dictionary<GameObject, int> starIDMap;

        public List<Texture2D> theme1Unchoices;
        public List<Texture2D> theme2Unchoices;
        public List<Texture2D> theme3Unchoices;
        public GameObject feichuan_spine;
        public GameObject xiongguo_spine;

        /// <summary>
        /// Duration in seconds of every hop, forward or back.
        /// </summary>
        float moveTime = 0.5f;
        /// <summary>
        /// Whether each star is on the character's current route; choosing a visited star means
        /// backtracking rather than a new hop.
        /// </summary>
        Dictionary<GameObject, bool> starVisitStates;
        /// <summary>
        /// Route walked so far, start star first and current star last; backtracking trims it after
        /// the chosen star.
        /// </summary>
        List<GameObject> moveRotes;
        Texture2D lightOnTexture;
        Texture2D tipTexture;
        Texture2D lightOffTexture;
        /// <summary>
        /// Neighbours tinted with the tip texture by the last HightLightRound, switched back off at
        /// the start of each choice.
        /// </summary>
        List<GameObject> lastLightingStars;
        private string introduceString = string.Empty;
        /// <summary>
        /// When true, Update replays introduceString every 10 s of unpaused game time. Each
        /// StartGame and OnAnswerCorrect turn it off.
        /// </summary>
        bool isReIntroduce = false;
        float reIntroduceTime = 0f;
        bool isGameStart = false;
        /// <summary>
        /// Ship fly-away tween started after a level is cleared. StartGame2 and StartGame3 kill it
        /// first so it stops moving the ship they reposition.
        /// </summary>
        Tweener boardFlyTween;

        /// <summary>
        /// Backtrack state shared between MoveBack and the recursive MoveBoard: the stars to hop
        /// through in order, the callback to run after the last hop, and the start index of the
        /// last hop (Count - 2).
        /// </summary>
        List<GameObject> movebackRotes;
        Action moveBackCallback;
        int maxMoveBackIndex;

        /// <summary>
        /// Gates both keyboard input in Update and click handlers; cleared as soon as a choice is
        /// made and set again when the resulting animation ends.
        /// </summary>
        bool canChoice;

        /// <summary>
        /// Level to play in PK mode, read from PkQuestionMgr by IsPKMode; 1 and 2 pick those levels
        /// and any other value plays level 3.
        /// </summary>
        int pkRound;
        bool isPKModel = false;

        /// <summary>
        /// Original local position of each object passed to DoAndDelayShowGameObject, recorded on
        /// first use so later calls reuse that position.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        //输入检测对象
        Dictionary<int, List<GameObject>> inputLayerChecks;
        //输入当前位置
        GameObject lastCheck;
        /// <summary>
        /// Key of inputLayerChecks holding lastCheck; -1 until SetDefaultInputObject finds an
        /// object in some layer.
        /// </summary>
        int currentLayer = -1;
        /// <summary>
        /// Overlay image animated by PlayEffect during the level transition.
        /// </summary>
        public GameObject front;

        /// <summary>
        /// 若向量夹角大于这个值则认为二者方向不同
        /// </summary>
        private float angleOfCheck = 60f;

        /// <summary>
        /// Plays the level introduction clip once; skipped when no SoundMgr instance exists.
        /// </summary>
        public void PlaySoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString, false);
            }
        }
        public void playSoundChoiceObjectEnter()
        {
            UnityEngine.Debug.Log("播放可选物体入场的声音");
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString, false);
            }
        }
        /// <summary>
        /// Stops the introduction clip started by PlaySoundDetal, used when a level's answer is
        /// decided.
        /// </summary>
        public void StopSoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
            }
        }
        /// <summary>
        /// 获取StartPanel所在的Canvas
        /// </summary>
        /// <returns></returns>
        private Canvas getCanvas()
        {
            // Walks up from the parent until a transform with a Canvas is found, then caches it.
            // Some ancestor is expected to carry a Canvas, since the loop has no other stop.
            if (canvas == null)
            {
                var transform = gameObject.transform.parent;
                while (transform.GetComponent<Canvas>() == null)
                {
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

        /// <summary>
        /// 满屏幕显示目标对象
        /// </summary>
        /// <param name="g"></param>
        private void FullScreenTarget(GameObject g)
        {
            //物体尺寸=屏幕尺寸/缩放比
            RectTransform rect = g.GetComponent<RectTransform>();
            // Example: a 1920×1080 screen on a canvas with scaleFactor 1.5 gives a 1280×720
            // sizeDelta, which fills the screen once the canvas scales it back up.
            rect.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }
        protected override void Start()
        {
            // Order matters here: the scheduler must exist before ShowTitle schedules on it, and
            // isPKModel and pkRound must be set before the title delay ends and NextGame reads
            // them.
            SDelayPlayer = new STimeStateTracker();
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                UnityEngine.Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }
            // Gives the right and wrong mark images on ox_spine the custom shaders used when
            // OnAnswerCorrect and OnAnswerError play them.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            // Pause handler. A timeScale of 0 also halts DOTween tweens running on scaled time,
            // matching Update, which stops ticking SDelayPlayer while paused.
            onpauseEvent = (System.Boolean ispause) =>
            {
                if (ispause)
                {
                    Time.timeScale = 0f;
                }
                else
                {
                    Time.timeScale = 1f;
                }
            };
            RegisterGetPauseEvent(onpauseEvent);
            base.Start();

            isPrologue = false;
            InitLayerChecks();
            isPKModel = IsPKMode();
            ShowTitle();
        }
        /// <summary>
        /// Restores the standard premultiplied-alpha shader on a Spine graphic.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title with background music and the game name clip. After 4 s it swaps to the
        /// game content and starts the first level through NextGame.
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
                SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString, false);
            }
            SDelayPlayer.DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();

            }, 4f);
        }
        public void InitAllGameStates()
        {
        }

        /// <summary>
        /// Central step between rounds. A pending retry (ReAnswer) restarts the current level. In
        /// PK mode the first call plays the single level chosen by pkRound, and the second reports
        /// PKResult as a win or loss to PkQuestionMgr. Otherwise gameLayer advances, so successive
        /// calls play levels 1, 2 and 3, and the fourth call sends the score.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // The idle-tip timer is reset only if it was running, so the new round does not
            // inherit elapsed tip time.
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
                else
                {
                    // Example: after level 3 is cleared gameLayer becomes 4, no level matches, and
                    // GameOverSendScore ends the run.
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
        /// Re-runs the current level without rebuilding the board. It replays the introduction,
        /// reopens input, restarts the tip timer and refocuses the cursor on currentChoiceTarget
        /// through AfterGameInit with continueGame true.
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
        /// Moves the shared cursor onto the target and records the target as the current choice.
        /// The world position is copied first and a local offset of (100, -80) added after, so the
        /// pointer sits beside the star whatever the star's parent. The star then moves to the end
        /// of its sibling list so it draws above its neighbours.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice == true)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }
            //第一个游戏
            if (gameLayer == 1)
            {

            }

            //第二个游戏
            if (gameLayer == 2)
            {

            }

            //第三个游戏
            if (gameLayer == 3)
            {

            }
            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(100, -80, 0);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;
            defaultTarget.transform.SetAsLastSibling();
        }
        public void DoGameProgress()
        {
        }

        /// <summary>
        /// Finishes level setup once the board is playable. It restarts the tip timer and points
        /// keyboard focus and the cursor at the start star for a new level, or at
        /// currentChoiceTarget when continuing, then opens input. The parameter shadows the
        /// gameLayer field, and all three levels take the same steps here.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {

            DoGameProgress();
            ReTip();

            //第一个游戏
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
            //第二个游戏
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
            //第三个游戏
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
        /// Shuffles the given objects into toShowList, then moves them onto the original positions
        /// in list order, so the same slots are filled but by random objects. Example: A, B, C at
        /// P0, P1, P2 drawn as C, A, B end with C at P0, A at P1, B at P2. The input list is
        /// emptied. In the loop j is both decremented and incremented each step and stays 0, so the
        /// loop runs once per element while i counts down the remaining size.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> positionList = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                positionList.Add(item.transform.position);
            }

            toShowList = new List<GameObject>();
            for (int i = gameObjects.Count, j = 0; j < i; i--, j--, j++)
            {
                int gIndex = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[gIndex]);
                gameObjects.RemoveAt(gIndex);
            }

            for (int i = 0; i < positionList.Count; i++)
            {
                toShowList[i].transform.position = positionList[i];
            }
        }

        private void prologue()
        {

        }

        /// <summary>
        /// Sets up level 1 on a 5×4 board. It picks the level's star textures, resets ship,
        /// character and question board, and carves a path with Maze. Path cells get a repeating
        /// sequence of three textures and all others a random one. After 2 s the character jumps
        /// onto the first star, and at 2.7 s the stars are registered for input and AfterGameInit
        /// takes over. StartGame2 and StartGame3 follow the same steps with other sizes and
        /// textures.
        /// </summary>
        public void StartGame1()
        {
            ti1.transform.localPosition = new Vector3(0, -64, 0);
            lightOnTexture = ti1LightOnTexture;
            tipTexture = ti1TipTexture;
            lightOffTexture = ti1LightOffTexture;
            feichuan_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            feichuan_spine.transform.localPosition = new Vector3(470, -262, 0);
            xiongguo_spine.transform.localPosition = new Vector3(-398, 112, 0);
            xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
            xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shanshuo", false);

            ti1.SetActive(true);
            ti2.SetActive(false);
            ti3.SetActive(false);

            tiban1.SetActive(true);
            tiban2.SetActive(false);
            tiban3.SetActive(false);

            tiban.transform.localPosition = new Vector3(0, 445, 0);
            SingletonMono<SoundMgr>.Instance.PlayClip("T29L1TimukuangRuchang", false);
            // Question board starts above at y 445 and slides down to y 308 over one second.
            tiban.transform.DOLocalMove(new Vector3(0, 308, 0), 1);
            isReIntroduce = false;

            PauseTip();
            PlaySoundDetal();

            // The start star counts as texture index 0, so the first valid hop must land on index
            // 1.
            currentChoiceID = 0;

            maxChoiceID = 2;
            lastDir = Vector3.one;

            themeStars = theme1Stars;
            foreach (var item in themeStars)
            {
                SetStarLightOff(item);
            }

            List<Image> sortShows = game1SortImages;

            width = 5;
            height = 4;
            // Maze is asked to search from cell (0,0) to the opposite corner (width-1, height-1).
            Maze maze = new Maze(width, height);
            maze.BeginSearchMaze(0, 0, width - 1, height - 1);

            stacks = new List<Cell>();
            for (int i = 0; i < themeStars.Count; i++)
            {
                int num = i;
                // Names each star by its list index, which is also y * width + x in the grid.
                themeStars[i].name = i.ToString();
            }
            // NextSearch is called until it reports finish, filling stacks with the cells the loop
            // below treats as the path.
            while (true)
            {
                bool finish = false;
                Cell curCell = null;
                maze.NextSearch(ref finish, out curCell, ref stacks);
                if (finish)
                {
                    break;
                }

            }
            byTexturesSortFront = new List<Texture2D>();
            // Shuffles theme1Unchoices in place by swapping each slot with a random one, then
            // keeps the first three as this level's sequence; the list needs at least three
            // textures.
            List<Texture2D> shuffles = theme1Unchoices;
            for (int i = 0; i < shuffles.Count; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, shuffles.Count);
                Texture2D shuffle = shuffles[randomIndex];
                shuffles[randomIndex] = shuffles[i];
                shuffles[i] = shuffle;
            }
            byTexturesSortFront.Add(shuffles[0]);
            byTexturesSortFront.Add(shuffles[1]);
            byTexturesSortFront.Add(shuffles[2]);

            starIDMap = new Dictionary<GameObject, int>();
            // Every star first gets a random texture from the chosen ones, so off-path stars act
            // as distractors; the path cells are overwritten next.
            foreach (var item in themeStars)
            {
                int selectIndex = UnityEngine.Random.Range(0, byTexturesSortFront.Count);
                Texture2D ShowTexture = byTexturesSortFront[selectIndex];
                Image image = item.transform.Find("tu").GetComponent<Image>();
                image.sprite = Sprite.Create(ShowTexture, new Rect(0, 0, ShowTexture.width, ShowTexture.height), new Vector2(0.5f, 0.5f));
                image.SetNativeSize();
                starIDMap.Add(item, selectIndex);
            }

            // Path cells get textures 0, 1, 2, 0, 1, 2 … in stacks order, and starIDMap records
            // the same index. Example: the fifth path cell (i = 4) shows texture 1, because
            // showIndex wrapped from 3 back to 0 after the fourth.
            int showIndex = 0;
            for (int i = 0; i < stacks.Count; i++)
            {
                Cell pos = stacks[i];
                // Grid cell (x, y) maps to list index y * width + x; on the 5-wide board, cell (3,
                // 2) is star 13.
                GameObject target = themeStars[pos.y * width + pos.x];
                Texture2D showTexture = byTexturesSortFront[showIndex];
                Image image = target.transform.Find("tu").GetComponent<Image>();
                image.sprite = Sprite.Create(showTexture, new Rect(0, 0, showTexture.width, showTexture.height), new Vector2(0.5f, 0.5f));
                image.SetNativeSize();
                starIDMap[target] = showIndex;
                showIndex++;
                if (showIndex == byTexturesSortFront.Count)
                {
                    showIndex = 0;
                }
            }

            // Sort images show the chosen textures in sequence order as the key the player
            // follows; sortShows must not be longer than byTexturesSortFront.
            for (int i = 0; i < sortShows.Count; i++)
            {
                Texture2D showTexture = byTexturesSortFront[i];
                sortShows[i].sprite = Sprite.Create(showTexture, new Rect(0, 0, showTexture.width, showTexture.height), new Vector2(0.5f, 0.5f));
                sortShows[i].SetNativeSize();
            }
            // T1 is when the character jumps to the first star; jumpTime later, at 2.7 s, the
            // board becomes playable.
            float T1 = 2f;
            float jumpTime = 0.7f;

            //方块行动路线示范
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T29L1XiongguoTiaojiao", false);
                xiongguo_spine.transform.DOMove(themeStars[0].transform.position + new Vector3(0, -0f, 0), jumpTime).SetEase(Ease.Linear);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao", false);
            }, T1);

            // Input is registered only after the jump lands. The layer checks are rebuilt with
            // every star in layer 1 and each star gets a click handler. The start star is marked
            // visited, lit and made the first route entry, and its neighbours are tinted before
            // AfterGameInit focuses it.
            SDelayPlayer.DelayDo(() =>
            {
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                InitLayerChecks();
                toShowList = new List<GameObject>();
                toShowList.AddRange(themeStars.ToArray());
                List<GameObject> toInitList = new List<GameObject>();
                toInitList.AddRange(themeStars.ToArray());
                AddCheckTargets(toInitList, 1);

                starVisitStates = new Dictionary<GameObject, bool>();
                foreach (var item in toShowList)
                {
                    starVisitStates.Add(item, false);
                    AddClickEvent(item);
                }
                starVisitStates[toShowList[0]] = true;

                moveRotes = new List<GameObject>();
                moveRotes.Add(toShowList[0]);

                SetStarLightOn(toShowList[0]);
                HightLightRound(toShowList[0]);
                AfterGameInit(1, false);
            }, T1 + jumpTime);
        }

        /// <summary>
        /// Replaces the star's "liang" overlay with a new sprite built from the current level's lit
        /// texture; lightOnTexture must already be set by a StartGame method.
        /// </summary>
        public void SetStarLightOn(GameObject star)
        {
            Image liang_1 = star.transform.Find("liang").GetComponent<Image>();
            liang_1.sprite = Sprite.Create(lightOnTexture, new Rect(0, 0, lightOnTexture.width, lightOnTexture.height), new Vector2(0.5f, 0.5f));
            liang_1.SetNativeSize();
        }

        /// <summary>
        /// Tints a neighbour with the tip texture and returns true. A star already on the route is
        /// left untouched and returns false, so HightLightRound does not record it for clearing.
        /// </summary>
        public bool SetStarTip(GameObject star)
        {
            if (moveRotes.Contains(star))
            {
                return false;
            }
            else{
                Image liang_2 = star.transform.Find("liang").GetComponent<Image>();
                liang_2.sprite = Sprite.Create(tipTexture, new Rect(0, 0, tipTexture.width, tipTexture.height), new Vector2(0.5f, 0.5f));
                liang_2.SetNativeSize();
            }
            return true;
        }

        /// <summary>
        /// Restores the unlit texture. Used on every star when a level starts, on tinted neighbours
        /// before each choice, and on each star left while backtracking.
        /// </summary>
        public void SetStarLightOff(GameObject star)
        {
            Image liang_3 = star.transform.Find("liang").GetComponent<Image>();
            liang_3.sprite = Sprite.Create(lightOffTexture, new Rect(0, 0, lightOffTexture.width, lightOffTexture.height), new Vector2(0.5f, 0.5f));
            liang_3.SetNativeSize();
        }
        /// <summary>
        /// Tints the up-to-four grid neighbours of the star that are not on the route and records
        /// them in lastLightingStars. The star's list index gives column p = index % width and row
        /// q = index / width, and each neighbour is bounds-checked before it is read. Example on
        /// the 5-wide board: star 7 is at p 2, q 1, so stars 12 (q + 1), 2 (q - 1), 8 (p + 1) and 6
        /// (p - 1) are checked.
        /// </summary>
        public void HightLightRound(GameObject star)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T29L1GeziLiang", false);
            lastLightingStars = new List<GameObject>();
            int startIndex = themeStars.IndexOf(star);
            int p = startIndex % width;
            int q = startIndex / width;

            //UP
            int i = p;
            int j = q + 1;
            int starIndex = j * width + i;
            if (j < height)
            {
                GameObject toLight = themeStars[starIndex];
                bool noBack = SetStarTip(toLight);
                if (noBack)
                {
                    lastLightingStars.Add(toLight);
                }
            }
            //DOWN
            i = p;
            j = q - 1;
            starIndex = j * width + i;
            if (j >= 0)
            {
                GameObject toLight = themeStars[starIndex];
                bool noBack = SetStarTip(toLight);
                if (noBack)
                {
                    lastLightingStars.Add(toLight);
                }
            }

            //RIGHT
            i = p + 1;
            j = q;
            starIndex = i + j * width;
            if (i < width)
            {
                GameObject toLight = themeStars[starIndex];
                bool noBack = SetStarTip(toLight);
                if (noBack)
                {
                    lastLightingStars.Add(toLight);
                }
            }

            //LEFT
            i = p - 1;
            j = q;
            starIndex = i + j * width;
            if (i >= 0)
            {
                GameObject toLight = themeStars[starIndex];
                bool noBack = SetStarTip(toLight);
                if (noBack)
                {
                    lastLightingStars.Add(toLight);
                }
            }

        }
        /// <summary>
        /// Level 2 on a 6×4 board with three sequence textures. Apart from positions, textures and
        /// size it repeats StartGame1's steps, and it first stops any ship fly-away tween left from
        /// level 1.
        /// </summary>
        public void StartGame2()
        {
            if (boardFlyTween != null)
            {
                boardFlyTween.Kill();
                boardFlyTween = null;
            }

            ti2.transform.localPosition = new Vector3(-91, -63, 0);
            lightOnTexture = ti2LightOnTexture;
            tipTexture = ti2TipTexture;
            lightOffTexture = ti2LightOffTexture;

            feichuan_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            feichuan_spine.transform.localPosition = new Vector3(509, -247, 0);
            xiongguo_spine.transform.localPosition = new Vector3(-492, 135, 0);
            xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
            xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shanshuo", false);

            ti1.SetActive(false);
            ti2.SetActive(true);
            ti3.SetActive(false);

            tiban1.SetActive(false);
            tiban2.SetActive(true);
            tiban3.SetActive(false);

            tiban.transform.localPosition = new Vector3(0, 445, 0);
            SingletonMono<SoundMgr>.Instance.PlayClip("T29L1TimukuangRuchang", false);
            tiban.transform.DOLocalMove(new Vector3(0, 308, 0), 1);
            isReIntroduce = false;

            PauseTip();
            PlaySoundDetal();

            currentChoiceID = 0;

            maxChoiceID = 2;
            lastDir = Vector3.one;

            themeStars = theme2Stars;
            foreach (var item in themeStars)
            {
                SetStarLightOff(item);
            }

            List<Image> sortShows = game2SortImages;

            width = 6;
            height = 4;
            Maze maze = new Maze(width, height);
            maze.BeginSearchMaze(0, 0, width - 1, height - 1);

            stacks = new List<Cell>();
            for (int i = 0; i < themeStars.Count; i++)
            {
                int num = i;
                themeStars[i].name = i.ToString();
            }
            while (true)
            {
                bool finish = false;
                Cell curCell = null;
                maze.NextSearch(ref finish, out curCell, ref stacks);
                if (finish)
                {
                    break;
                }

            }
            byTexturesSortFront = new List<Texture2D>();
            List<Texture2D> shuffles = theme2Unchoices;
            for (int i = 0; i < shuffles.Count; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, shuffles.Count);
                Texture2D shuffle = shuffles[randomIndex];
                shuffles[randomIndex] = shuffles[i];
                shuffles[i] = shuffle;
            }
            byTexturesSortFront.Add(shuffles[0]);
            byTexturesSortFront.Add(shuffles[1]);
            byTexturesSortFront.Add(shuffles[2]);

            starIDMap = new Dictionary<GameObject, int>();
            foreach (var item in themeStars)
            {
                int selectIndex = UnityEngine.Random.Range(0, byTexturesSortFront.Count);
                Texture2D ShowTexture = byTexturesSortFront[selectIndex];
                Image image = item.transform.Find("tu").GetComponent<Image>();
                image.sprite = Sprite.Create(ShowTexture, new Rect(0, 0, ShowTexture.width, ShowTexture.height), new Vector2(0.5f, 0.5f));
                image.SetNativeSize();
                starIDMap.Add(item, selectIndex);
            }

            int showIndex = 0;
            for (int i = 0; i < stacks.Count; i++)
            {
                Cell pos = stacks[i];
                GameObject target = themeStars[pos.y * width + pos.x];
                Texture2D showTexture = byTexturesSortFront[showIndex];
                Image image = target.transform.Find("tu").GetComponent<Image>();
                image.sprite = Sprite.Create(showTexture, new Rect(0, 0, showTexture.width, showTexture.height), new Vector2(0.5f, 0.5f));
                image.SetNativeSize();
                starIDMap[target] = showIndex;
                showIndex++;
                if (showIndex == byTexturesSortFront.Count)
                {
                    showIndex = 0;
                }
            }

            for (int i = 0; i < sortShows.Count; i++)
            {
                Texture2D showTexture = byTexturesSortFront[i];
                sortShows[i].sprite = Sprite.Create(showTexture, new Rect(0, 0, showTexture.width, showTexture.height), new Vector2(0.5f, 0.5f));
                sortShows[i].SetNativeSize();
            }

            float T1 = 2f;
            float jumpTime = 0.7f;

            //方块行动路线示范
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T29L1XiongguoTiaojiao", false);
                xiongguo_spine.transform.DOMove(themeStars[0].transform.position + new Vector3(0, -0f, 0), jumpTime).SetEase(Ease.Linear);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao", false);
            }, T1);
            SDelayPlayer.DelayDo(() =>
            {
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                InitLayerChecks();
                toShowList = new List<GameObject>();
                toShowList.AddRange(themeStars.ToArray());
                List<GameObject> toInitList = new List<GameObject>();
                toInitList.AddRange(themeStars.ToArray());
                AddCheckTargets(toInitList, 1);

                starVisitStates = new Dictionary<GameObject, bool>();
                foreach (var item in toShowList)
                {
                    starVisitStates.Add(item, false);
                    AddClickEvent(item);
                }
                starVisitStates[toShowList[0]] = true;

                moveRotes = new List<GameObject>();
                moveRotes.Add(toShowList[0]);

                SetStarLightOn(toShowList[0]);
                HightLightRound(toShowList[0]);
                AfterGameInit(2, false);
            }, T1 + jumpTime);
        }

        /// <summary>
        /// Level 3 on a 7×5 board. It follows StartGame1's steps with four sequence textures taken
        /// from theme3Unchoices, which therefore needs at least four entries.
        /// </summary>
        public void StartGame3()
        {
            if (boardFlyTween != null)
            {
                boardFlyTween.Kill();
                boardFlyTween = null;
            }

            ti3.transform.localPosition = new Vector3(0, -66, 0);
            lightOnTexture = ti3LightOnTexture;
            tipTexture = ti3TipTexture;
            lightOffTexture = ti3LightOffTexture;

            feichuan_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            feichuan_spine.transform.localPosition = new Vector3(518, -275, 0);
            xiongguo_spine.transform.localPosition = new Vector3(-458, 148, 0);
            xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
            xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shanshuo", false);

            ti1.SetActive(false);
            ti2.SetActive(false);
            ti3.SetActive(true);

            tiban1.SetActive(false);
            tiban2.SetActive(false);
            tiban3.SetActive(true);

            tiban.transform.localPosition = new Vector3(0, 445, 0);
            SingletonMono<SoundMgr>.Instance.PlayClip("T29L1TimukuangRuchang", false);
            tiban.transform.DOLocalMove(new Vector3(0, 308, 0), 1);
            isReIntroduce = false;

            PauseTip();
            PlaySoundDetal();

            currentChoiceID = 0;

            // Four sequence textures, so the index cycles 0 to 3.
            maxChoiceID = 3;
            lastDir = Vector3.one;

            themeStars = theme3Stars;
            foreach (var item in themeStars)
            {
                SetStarLightOff(item);
            }

            List<Image> sortShows = game3SortImages;

            width = 7;
            height = 5;
            Maze maze = new Maze(width, height);
            maze.BeginSearchMaze(0, 0, width - 1, height - 1);

            stacks = new List<Cell>();
            for (int i = 0; i < themeStars.Count; i++)
            {
                int num = i;
                themeStars[i].name = i.ToString();
            }
            while (true)
            {
                bool finish = false;
                Cell curCell = null;
                maze.NextSearch(ref finish, out curCell, ref stacks);
                if (finish)
                {
                    break;
                }

            }
            byTexturesSortFront = new List<Texture2D>();
            List<Texture2D> shuffles = theme3Unchoices;
            for (int i = 0; i < shuffles.Count; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, shuffles.Count);
                Texture2D shuffle = shuffles[randomIndex];
                shuffles[randomIndex] = shuffles[i];
                shuffles[i] = shuffle;
            }
            byTexturesSortFront.Add(shuffles[0]);
            byTexturesSortFront.Add(shuffles[1]);
            byTexturesSortFront.Add(shuffles[2]);
            byTexturesSortFront.Add(shuffles[3]);

            starIDMap = new Dictionary<GameObject, int>();
            foreach (var item in themeStars)
            {
                int selectIndex = UnityEngine.Random.Range(0, byTexturesSortFront.Count);
                Texture2D ShowTexture = byTexturesSortFront[selectIndex];
                Image image = item.transform.Find("tu").GetComponent<Image>();
                image.sprite = Sprite.Create(ShowTexture, new Rect(0, 0, ShowTexture.width, ShowTexture.height), new Vector2(0.5f, 0.5f));
                image.SetNativeSize();
                starIDMap.Add(item, selectIndex);
            }

            int showIndex = 0;
            for (int i = 0; i < stacks.Count; i++)
            {
                Cell pos = stacks[i];
                GameObject target = themeStars[pos.y * width + pos.x];
                Texture2D showTexture = byTexturesSortFront[showIndex];
                Image image = target.transform.Find("tu").GetComponent<Image>();
                image.sprite = Sprite.Create(showTexture, new Rect(0, 0, showTexture.width, showTexture.height), new Vector2(0.5f, 0.5f));
                image.SetNativeSize();
                starIDMap[target] = showIndex;
                showIndex++;
                if (showIndex == byTexturesSortFront.Count)
                {
                    showIndex = 0;
                }
            }

            for (int i = 0; i < sortShows.Count; i++)
            {
                Texture2D showTexture = byTexturesSortFront[i];
                sortShows[i].sprite = Sprite.Create(showTexture, new Rect(0, 0, showTexture.width, showTexture.height), new Vector2(0.5f, 0.5f));
                sortShows[i].SetNativeSize();
            }
            float T1 = 2f;
            float jumpTime = 0.7f;
            //方块行动路线示范
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T29L1XiongguoTiaojiao", false);
                xiongguo_spine.transform.DOMove(themeStars[0].transform.position + new Vector3(0, -0f, 0), jumpTime).SetEase(Ease.Linear);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao", false);
            }, T1);
            SDelayPlayer.DelayDo(() =>
            {
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                InitLayerChecks();
                toShowList = new List<GameObject>();
                toShowList.AddRange(themeStars.ToArray());
                List<GameObject> toInitList = new List<GameObject>();
                toInitList.AddRange(themeStars.ToArray());
                AddCheckTargets(toInitList, 1);

                starVisitStates = new Dictionary<GameObject, bool>();
                foreach (var item in toShowList)
                {
                    starVisitStates.Add(item, false);
                    AddClickEvent(item);
                }
                starVisitStates[toShowList[0]] = true;

                moveRotes = new List<GameObject>();
                moveRotes.Add(toShowList[0]);

                SetStarLightOn(toShowList[0]);
                HightLightRound(toShowList[0]);
                AfterGameInit(3, false);
            }, T1 + jumpTime);

        }

        /// <summary>
        /// Per-frame driver. While paused it hides the cursor and returns early, so delays, timers
        /// and input all freeze; on resume the cursor is shown again and its animation restarted.
        /// When unpaused it ticks SDelayPlayer, then the replay timer, then keyboard navigation and
        /// Enter while input is open, then the idle-tip timer.
        /// </summary>
        void Update()
        {
            if (GetPause() == true)
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }
            else
            {
                if (currentCursor != null && !currentCursor.activeSelf)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }

            SDelayPlayer.Update(Time.deltaTime);
            // isPrologue is cleared in Start; while it is set, only the scheduled delays keep
            // running.
            if (isPrologue)
            {
                return;
            }
            if (isGameStart)
            {
                // Play time accumulates only once a level has started and only while unpaused.
                timerCount += Time.deltaTime;
                // Example: with reIntroduceTime at 9.98 and a 0.04 s frame the total is 10.02,
                // over 10, so the clip replays and 0.02 carries into the next interval.
                if (isReIntroduce == true)
                {
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false);
                    }
                }
            }
            if (canChoice)
            {
                // Arrow keys pressed in the same frame add up, so Up plus Right asks
                // GetNextInputObject for a diagonal neighbour; opposite keys cancel to zero and do
                // nothing.
                Vector3 vec = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    vec += Vector3.up;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    vec += Vector3.down;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    vec += Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    vec += Vector3.left;
                }

                if (vec != Vector3.zero)
                {
                    // If no star lies in that direction, GetNextInputObject returns the current
                    // one, so the cursor stays put while the select sound still plays.
                    GameObject target = GetNextInputObject(vec);
                    currentChoiceTarget = target;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(target);
                }

                // Enter submits the focused star at once, closing input first so the hop cannot be
                // submitted twice.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    OnChoiceGame1(currentChoiceTarget);
                }
            }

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
        /// Stops the idle-tip timer and clears any shown tip; ReTip must be called to start
        /// counting again.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0f;

            StopTipContent();
        }
        /// <summary>
        /// Restarts the idle-tip count from zero.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0f;
            doTip = false;
            tip = true;

        }

        /// <summary>
        /// Returns the texture index that the next correct hop must show, wrapping after
        /// maxChoiceID, without changing currentChoiceID. Example with maxChoiceID 2: from 0 it
        /// returns 1, and from 2 it computes 3, which exceeds the maximum and becomes 0.
        /// </summary>
        public int NextChoiceID()
        {
            int id = currentChoiceID + 1;
            if (id > maxChoiceID)
            {
                id = 0;
            }
            return id;
        }

        /// <summary>
        /// Judges a choice on the active board; all three levels route here. Tip tints are cleared
        /// first. An unvisited star is a valid hop only if it is one grid step from the route's end
        /// and shows the next texture in the sequence; the character then jumps there, and landing
        /// on the last star finishes the level. An unvisited star failing either test counts an
        /// error and reopens input after 1 s. A visited star starts backtracking to it.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
            foreach (var item in lastLightingStars)
            {
                SetStarLightOff(item);
            }

            if (starVisitStates[currentChoiceTarget] == false)
            {

                // Grid coordinates of the route end and the chosen star. Example on the 5-wide
                // board: from star 6 (1, 1) to star 11 (1, 2) the distance is 1, a valid step;
                // star 12 (2, 2) is diagonal with distance 2 and is rejected.
                int lastIndex = themeStars.IndexOf(moveRotes[moveRotes.Count - 1]); ;
                int lp = lastIndex % width;
                int lq = lastIndex / width;
                int currentChoiceIndex = themeStars.IndexOf(currentChoiceTarget);
                int cp = currentChoiceIndex % width;
                int cq = currentChoiceIndex / width;
                int dirChangeX = cp - lp;
                int dirChangeY = cq - lq;
                int abs = Mathf.Abs(cp - lp) + Mathf.Abs(cq - lq);
                if (abs == 1 && starIDMap[currentChoiceTarget] == NextChoiceID())
                {
                    //#region 正确

                    SetCannotChoice();
                    // Route and index are updated before the jump animation starts, so they
                    // already reflect the new end while input stays closed until landing.
                    starVisitStates[currentChoiceTarget] = true;
                    moveRotes.Add(currentChoiceTarget);
                    currentChoiceID = NextChoiceID();

                    // Horizontal hops turn the character by mirroring its x scale; vertical hops
                    // keep the current facing.
                    if (dirChangeX == 1)
                    {
                        xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
                    }
                    else if (dirChangeX == -1)
                    {
                        xiongguo_spine.transform.localScale = new Vector3(-1, 1, 1);
                    }

                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L1XiongguoTiaojiao", false);
                    // Lands 0.5 world units below the star's centre; only the start star is stood
                    // on without that offset.
                    xiongguo_spine.transform.DOMove(currentChoiceTarget.transform.position + new Vector3(0, -0.5f, 0), moveTime).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        SetStarLightOn(currentChoiceTarget);
                        // Reaching the last star in themeStars order ends the level. The character
                        // hops 150 units right, laughs after moveTime and plays its leaving
                        // animation 1.5 s later. At 2.5 s the ship starts a 3 s climb of 1200
                        // units after a further 1 s delay. OnAnswerCorrect runs immediately,
                        // alongside these animations.
                        if (themeStars.IndexOf(currentChoiceTarget) == themeStars.Count - 1)
                        {
                            xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao", false);

                            xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
                            xiongguo_spine.transform.DOLocalMoveX(xiongguo_spine.transform.localPosition.x + 150f, moveTime).SetEase(Ease.Linear);
                            SDelayPlayer.DelayDo(() =>
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T29L1XiongguoXiao", false);
                                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                SDelayPlayer.DelayDo(() =>
                                {
                                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                                }, 1.5f);
                                SDelayPlayer.DelayDo(() =>
                                {
                                    feichuan_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", true);
                                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L1FeichuanFeizou", false);
                                    boardFlyTween = feichuan_spine.transform.DOLocalMoveY(feichuan_spine.transform.localPosition.y + 1200f, 3).SetDelay(1f);
                                }, 2.5f);
                            }, moveTime);

                            //游戏通过
                            OnAnswerCorrect();
                        }
                        else
                        {
                            // Otherwise the new neighbours are tinted and input reopens.
                            HightLightRound(currentChoiceTarget);
                            SetCanChoice();
                        }
                    });

                    //#endregion
                }
                else
                {
                    //#region 错误
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L1XiongguoShuaidao", false);
                    // A wrong hop only counts an error. The route is kept and the same neighbours
                    // are tinted again after 1 s, so the level continues.
                    errorCount++;
                    SDelayPlayer.DelayDo(() =>
                    {
                        xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        HightLightRound(moveRotes[moveRotes.Count - 1]);
                        SetCanChoice();
                    }, 1f);
                    //#endregion
                }

            }
            else
            {
                //#region 错误回退
                int backIndex = moveRotes.IndexOf(currentChoiceTarget);
                // backRote lists the route from its end back to the chosen star. Example: route A,
                // B, C, D and a click on B give backIndex 1 and backRote D, C, B; the character
                // hops D→C→B, then C and D are marked unvisited and removed, leaving A, B.
                // Clicking the current end gives a one-star backRote and no hop.
                List<GameObject> backRote = new List<GameObject>();
                for (int i = moveRotes.Count - 1; i >= backIndex; i--)
                {
                    backRote.Add(moveRotes[i]);
                }
                MoveBack(backRote, () =>
                {
                    // Every star from backIndex on is marked unvisited, then the chosen star is
                    // marked visited again because it stays on the route.
                    for (int i = backIndex; i < moveRotes.Count - 1; i++)
                    {
                        starVisitStates[moveRotes[i]] = false;
                        starVisitStates[moveRotes[i + 1]] = false;
                    }
                    starVisitStates[moveRotes[backIndex]] = true;
                    // Removing at i and stepping i back deletes every entry after backIndex.
                    for (int i = backIndex + 1; i < moveRotes.Count; i++)
                    {
                        moveRotes.RemoveAt(i);
                        i--;
                    }

                    // Snaps the character to the usual landing offset; for the start star
                    // MoveBoard already landed without one.
                    if (currentChoiceTarget != toShowList[0])
                    {
                        xiongguo_spine.transform.position = currentChoiceTarget.transform.position + new Vector3(0, -0.5f, 0);
                    }
                    // currentChoiceID is rebuilt by stepping NextChoiceID once per hop left in the
                    // route. Example with maxChoiceID 2 and a four-star route: three steps give 1,
                    // 2, 0.
                    currentChoiceID = 0;
                    for (int i = 0; i < moveRotes.Count - 1; i++)
                    {
                        currentChoiceID = NextChoiceID();
                    }
                    HightLightRound(moveRotes[moveRotes.Count - 1]);
                    SetCanChoice();
                });

                //#endregion
            }
        }

        /// <summary>
        /// Click handler for a star, ignored while paused, while input is closed or during the
        /// prologue. Otherwise it moves keyboard focus and the cursor to the star and closes input
        /// at once so further clicks are dropped. The choice is judged 0.2 s later, leaving the
        /// cursor visible on the star before the hop.
        /// </summary>
        public void AddClickEvent(GameObject g)
        {
            OtherEx.AddClickEvent(g).OnClick(() =>
            {
                bool doNoting = false;
                if (isPause)
                {
                    doNoting = true;
                }
                if (!canChoice)
                {
                    doNoting = true;
                }
                if (doNoting)
                {
                    return;
                }
                if (isPrologue)
                {
                    return;
                }
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                lastCheck = g;
                currentChoiceTarget = g;
                HightLightTarget(g);
                SetCannotChoice();
                SDelayPlayer.DelayDo(() =>
                {
                    OnChoiceGame1(g);
                }, 0.2f);
            });
        }
        /// <summary>
        /// Starts the hop-by-hop return along rotes and stores the callback for MoveBoard to run
        /// after the last hop; with a single star there is nothing to hop and the callback runs at
        /// once. maxMoveBackIndex is the start index of the last hop: three stars give hops 0→1 and
        /// 1→2, so it is 1.
        /// </summary>
        public void MoveBack(List<GameObject> rotes, Action callBack)
        {
            movebackRotes = rotes;
            moveBackCallback = callBack;
            maxMoveBackIndex = movebackRotes.Count - 2;
            if (movebackRotes.Count > 1)
            {
                MoveBoard(0);
            }
            else
            {
                moveBackCallback();
            }
        }
        /// <summary>
        /// Performs hop number index, from movebackRotes[index] to movebackRotes[index + 1], and
        /// recurses from the tween's completion until maxMoveBackIndex, so hops never overlap. The
        /// first hop starts at once and later ones wait 0.3 s. The star being left is switched off,
        /// and the character faces the hop's horizontal direction as in forward moves.
        /// </summary>
        public void MoveBoard(int index)
        {
            GameObject fromStar = movebackRotes[index];
            GameObject toStar = movebackRotes[index + 1];

            int lastIndex = themeStars.IndexOf(fromStar);
            int lp = lastIndex % width;
            int lq = lastIndex / width;
            int currentChoiceIndex = themeStars.IndexOf(toStar);
            int cp = currentChoiceIndex % width;
            int cq = currentChoiceIndex / width;
            int dirChangeX = cp - lp;
            int dirChangeY = cq - lq;
            int abs = Mathf.Abs(cp - lp) + Mathf.Abs(cq - lq);
            Vector3 dir = Vector3.zero;
            if (dirChangeX == 1)
            {
                xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
            }
            else if (dirChangeX == -1)
            {
                xiongguo_spine.transform.localScale = new Vector3(-1, 1, 1);
            }
            SDelayPlayer.DelayDo(() =>
            {
                SetStarLightOff(fromStar);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T29L1XiongguoTiaojiao", false);
                Vector3 offset = new Vector3(0, -0.5f, 0);
                // The start star is landed on without the downward offset, matching where the
                // character first stood.
                if (toShowList.IndexOf(toStar) == 0)
                {
                    offset = Vector3.zero;
                }
                xiongguo_spine.transform.DOMove(toStar.transform.position + offset, moveTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    // index is the lambda's captured parameter, so incrementing it passes the next
                    // hop number to the recursive call.
                    index++;
                    if (index <= maxMoveBackIndex)
                    {
                        MoveBoard(index);
                    }
                    else
                    {
                        moveBackCallback();
                    }
                });
            }, index == 0 ? 0f : 0.3f);
        }
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
        }

        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            SetCannotChoice();

        }

        /// <summary>
        /// Hides the cursor and clears currentCursor, so Update no longer re-shows it after a
        /// pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Level-clear sequence. The question board slides up to y 449, replay and intro sound
        /// stop, the cursor is hidden, and the result is recorded: PKResult in PK mode, otherwise a
        /// correct count. After 1 s the right mark plays. At 5.5 s the transition effect runs when
        /// another level follows outside PK mode, and 0.7 s later NextGame moves on.
        /// </summary>
        public void OnAnswerCorrect()
        {
            tiban.transform.DOLocalMove(new Vector3(0, 449, 0), 1);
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
                currectCount += 1;
                ReAnswer = false;
            }
            float T1 = 1f;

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
            }, T1);

            float T2 = 4.5f;
            SDelayPlayer.DelayDo(() =>
            {
                // Example: clearing level 2 gives 3 ≤ 3 and plays the transition; clearing level 3
                // skips it because the next call ends the game.
                if (gameLayer + 1 <= 3 && !isPKModel)
                {
                    DoGameFadeOut();
                }

                float T3 = 0.7f;
                SDelayPlayer.DelayDo(() =>
                {
                    NextGame();
                }, T3);
            }, T1 + T2);
        }
        /// <summary>
        /// Plays the transition sound and effect, then moves the finished level's picture far off
        /// to the right rather than disabling it; each StartGame method sets its own picture's
        /// position again.
        /// </summary>
        public void DoGameFadeOut()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T29L1Zhuanchang", false);
            this.PlayEffect();
            if (gameLayer == 1)
            {
                ti1.transform.localPosition = new Vector3(9999, 0, 0);
            }
            else if (gameLayer == 2)
            {
                ti2.transform.localPosition = new Vector3(9999, 0, 0);
            }
        }

        /// <summary>
        /// Failure path. It stops the introduction and records the loss: PKResult in PK mode,
        /// otherwise an error plus ReAnswer so NextGame restarts this level. It plays the wrong
        /// mark and calls NextGame after 1 s, or 2 s in PK mode.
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
            float T1 = 1;
            if (isPKModel)
            {
                T1 = 2f;
            }
            SDelayPlayer.DelayDo(() =>
            {
                NextGame();
            }, T1);
        }


        /// <summary>
        /// Runs once per idle period from Update; apart from a log line it does nothing for any
        /// level.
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
            UnityEngine.Debug.Log("do tip content");
        }

        private void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");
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
        /// 设置默认的spine动画
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            // Resets the skeleton to its setup pose and clears every animation track; skipped when
            // the graphic has no skeleton yet.
            SkeletonGraphic graphic = g.GetComponent<SkeletonGraphic>();
            if (graphic.Skeleton != null)
            {
                graphic.Skeleton.SetToSetupPose();
                graphic.AnimationState.ClearTracks();
            }
        }
        /// <summary>
        /// Returns true only in PK play mode, and then stores the round index from PkQuestionMgr in
        /// pkRound. Review and daily-task modes, every other mode and a missing DataMgr all give
        /// false.
        /// </summary>
        bool IsPKMode()
        {
            bool value = false;
            if (value == false)
            {
                if (SingletonMono<DataMgr>.Instance == null)
                {
                    return false;
                }
                var player = SingletonMono<DataMgr>.Instance.GamePlayMode;
                if (player == GamePlayModeEnum.Review
                    || player == GamePlayModeEnum.DayTask
                    || player == GamePlayModeEnum.DayTaskRestart
                    )
                {
                    return false;

                }
                else if (player == GamePlayModeEnum.Pk)
                {
                    pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;
                }
                else
                {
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
        /// Hands the object to a newly added DelayPlayer component together with its first recorded
        /// local position. Because that position is captured only once, later calls keep using it
        /// even if the object has moved since. Each call adds another component to the object.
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
        /// Same hand-off without the stored position; each call also adds a component.
        /// </summary>
        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var player = g.AddComponent<DelayPlayer>();
            player.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Adds a DelayPlayer to this panel per call, so the action runs on its own component
        /// rather than through SDelayPlayer.
        /// </summary>
        DelayPlayer DelayDo(Action action, float v)
        {
            var delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }
        /// <summary>
        /// Kills every active DOTween tween (not only this panel's), the click registrations held
        /// by OtherEx, the pause callback, and all pending SDelayPlayer steps.
        /// </summary>
        override protected void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll();
            OtherEx.Clear();
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }


        //新的移动方式
        private void InitLayerChecks()
        {
            // Discards all input layers. Each level calls it before registering its stars, so the
            // previous board's stars drop out of navigation.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// 将一些输入检测用的物体添加到指定的层级中
        /// </summary>
        /// <param name="gameObjects">要添加的物体</param>
        /// <param name="layer">要添加的层级</param>
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var gameObject in gameObjects)
            {
                AddCheckTarget(gameObject, layer);
            }
        }

        /// <summary>
        /// 将一个输入检测用的物体添加层级中
        /// </summary>
        /// <param name="gameObject">要添加的物体</param>
        /// <param name="layer">要添加的层级</param>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // Creates the layer on first use and ignores an object already in it, so repeated
            // registration never duplicates an entry.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var checks = inputLayerChecks[layer];

            if (!checks.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// 将检测用对象删除
        /// </summary>
        /// <param name="gameObject">要删除的对象</param>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object from the first layer that holds it and stops there.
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
        /// 计算曼哈顿距离
        /// </summary>
        /// <param name="dir">两个点的差向量</param>
        /// <returns>一范数距离</returns>
        private float ManhatunDistance(Vector3 dir)
        {
            // Example: (3, -4, 0) gives 7.
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// 计算切比雪夫距离
        /// </summary>
        /// <param name="dir">两个点的差向量</param>
        /// <returns>无穷范数距离</returns>
        private float ChebyshevDistance(Vector3 dir)
        {
            // Example: (3, -4, 0) gives 4.
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// For Right or Left, returns the object in the layer with the largest or smallest x. Any
        /// direction other than the four unit axes returns null. The layer must exist and be
        /// non-empty, since targets[0] seeds every search.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            List<GameObject> targets = inputLayerChecks[layerID];

            if (dir == Vector3.right)
            {
                float farest = targets[0].transform.position.x;
                GameObject result = targets[0];
                for (int i = 0; i < targets.Count; i++)
                {
                    float x = targets[i].transform.position.x;
                    if (x > farest)
                    {
                        farest = x;
                        result = targets[i];
                    }
                }
                return result;
            }
            else if (dir == Vector3.left)
            {
                float farest = targets[0].transform.position.x;
                GameObject result = targets[0];
                for (int i = 0; i < targets.Count; i++)
                {
                    float x = targets[i].transform.position.x;
                    if (x < farest)
                    {
                        farest = x;
                        result = targets[i];
                    }
                }
                return result;
            }
            else if (dir == Vector3.up)
            {
                float farest = targets[0].transform.position.y;
                GameObject result = targets[0];
                for (int i = 0; i < targets.Count; i++)
                {
                    float y = targets[i].transform.position.y;
                    if (y < farest)
                    {
                        farest = y;
                        result = targets[i];
                    }
                }
                return result;
            }
            else if (dir == Vector3.down)
            {
                float farest = targets[0].transform.position.y;
                GameObject result = targets[0];
                for (int i = 0; i < targets.Count; i++)
                {
                    float y = targets[i].transform.position.y;
                    if (y > farest)
                    {
                        farest = y;
                        result = targets[i];
                    }
                }
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the object in currentLayer closest to lastCheck by Chebyshev distance, skipping
        /// lastCheck itself, and returns null when the layer holds only one object. Example:
        /// offsets (30, 100) and (80, 80) score 100 and 80, so the second wins even though it is
        /// farther in straight-line distance.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> objects = inputLayerChecks[currentLayer];
            float distance = float.MaxValue;
            GameObject nearestCheckTarget = null;
            if (objects.Count == 1)
            {
                nearestCheckTarget = null;
            }
            else
            {
                foreach (var item in objects)
                {
                    if (item != lastCheck)
                    {
                        Vector3 dir = item.transform.position - lastCheck.transform.position;
                        float dist = ChebyshevDistance(dir);
                        if (dist < distance)
                        {
                            distance = dist;
                            nearestCheckTarget = item;
                        }
                    }
                }
            }
            return nearestCheckTarget;
        }

        /// <summary>
        /// Makes g the keyboard anchor: lastCheck and currentLayer come from the first layer
        /// containing g. If no layer holds it they keep their old values, while currentChoiceTarget
        /// is set either way.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            //寻找它的位置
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
        /// 获取与记录的离当前对象最近的物体,且同时设置为正确的物品便于进入下一次选择判断
        /// </summary>
        /// <param name="gameObject">记录的当前选中对象</param>
        /// <returns>最近的物体</returns>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // When a nearest object exists it becomes the new anchor and cursor target, and the
            // previous object is dropped from its layer so it cannot be chosen again. With none,
            // currentChoiceTarget becomes null and nothing else changes.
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
        /// 获取中心物体的最近物体
        /// </summary>
        /// <param name="center">中心物体</param>
        /// <returns>最近物体</returns>
        private GameObject GetNearestInputObject(GameObject center)
        {
            // Searches layer 1 only, by squared Euclidean distance, which ranks the same as true
            // distance without a square root; an object that is itself in layer 1 finds itself at
            // distance 0.
            Vector3 pos = center.transform.position;
            float distance = float.MaxValue;
            GameObject g = null;
            var objects = inputLayerChecks[1];
            foreach (var item in objects)
            {
                //平方欧几里得距离
                float value = Vector3.SqrMagnitude(pos - item.transform.position);
                if (value < distance)
                {
                    distance = value;
                    g = item;
                }
            }

            return g;
        }

        /// <summary>
        /// 获取同一层级中离lastCheck最近的朝某方向前进的对象
        /// </summary>
        /// <param name="inputDirection">输入方向</param>
        /// <returns></returns>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Keyboard step. Among objects in currentLayer other than lastCheck, it keeps those
            // whose direction from lastCheck lies within angleOfCheck (60°) of the input, meaning
            // a normalised dot product above cos 60° = 0.5, and picks the closest by squared
            // distance. Example: pressing Right, an offset of (100, 50) has cosine about 0.89 and
            // qualifies, while (30, 100) has about 0.29 and is skipped. The winner becomes
            // lastCheck; with no candidate, lastCheck is returned unchanged.
            inputDirection = Vector3.Normalize(inputDirection);
            //查找离自己的上一个点最近的目标
            var objects = inputLayerChecks[currentLayer];
            float cos = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minValue = float.MaxValue;
            GameObject value = null;
            foreach (var item in objects)
            {
                if (item != lastCheck)
                {
                    Vector3 checkerVec = item.transform.position - lastCheck.transform.position;
                    Vector3 vec = Vector3.Normalize(checkerVec);
                    //使用点乘计算余弦值

                    float dotValue = Vector3.Dot(vec, inputDirection);
                    if (dotValue > cos)
                    {
                        float manh = Vector3.SqrMagnitude(checkerVec);
                        if (manh < minValue)
                        {
                            minValue = manh;
                            value = item;
                        }
                    }
                }
            }
            if (value != null)
            {
                lastCheck = value;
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

        /// <summary>
        /// Gives each Spine graphic the premultiplied-alpha SkeletonGraphic shader; every object in
        /// the list must carry a SkeletonGraphic.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        /// <summary>
        /// Transition overlay: shows front, switches its material to the UI/qipan shader with a
        /// fixed _offset and plays its "play" animation. After 1.2 s the image is made fully
        /// transparent and after 3 s it is hidden again, both timed with DelayDo components rather
        /// than SDelayPlayer.
        /// </summary>
        public void PlayEffect()
        {
            front.SetActive(true);
            Material material = front.GetComponent<Image>().material;
            material.shader = Shader.Find("UI/qipan");
            material.SetVector("_offset", new Vector4(-1090, -10000, 0, 0));

            var image = front.GetComponent<Image>();
            front.GetComponent<Animator>().Play("play");
            DelayDo(() =>
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
            }, 1.2f);
            DelayDo(() =>
            {
                front.SetActive(false);
            }, 3f);
        }

        public void ClearEvents()
        {

        }
    }
}
