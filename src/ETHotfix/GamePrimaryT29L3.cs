/*
 * Runs a three-level lane shooter panel. After a title screen, each level lets the player move a
 * ship between three horizontal lanes with the arrow keys while it fires on its own. Enemies spawn
 * in random lanes and shoot back, and the player must last through a timed wave. Control runs
 * Start → ShowTitle → (4 s later) NextGame → StartGame1/2/3. Each StartGame resets the per-level
 * lists, and its entry tween sets isGameStart, after which Update drives spawning, firing, time
 * speed-up and the end checks. Losing all health calls OnAnswerError; an empty field after the
 * timer calls OnAnswerCorrect; both queue the next NextGame on SDelayPlayer. The trailing
 * input-layer helpers hold per-layer lists of selectable objects for moving a cursor by direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Solraro;
using System;
using System.Linq;
using Spine;
using System.Diagnostics;
using Spine.Unity;

namespace ETHotfix
{
    /// <summary>
    /// Panel that owns the whole level loop. Much of its state is global: DOTween.timeScale and
    /// Time.timeScale are changed here and put back in OnDestroy.
    /// </summary>
    public class GamePrimaryT29L3 : GameBasePanel
    {
        public GameObject tiaozhanShibai;
        public GameObject gongxiGuoguan;
        public GameObject title;
        public GameObject gameContent;
        /// <summary>
        /// Instance IDs of live enemies, kept index-aligned with tempEnemies, maxSpwanBulletTimes
        /// and currentSpwanBulletTimes. NewDiji appends to all four and DestroyTempDiji removes the
        /// same index from each, so a change to one must be made to all.
        /// </summary>
        [HideInInspector]
        public List<int> tempEnemiesID;
        public GameObject cursor1;
        public GameObject ox_spine;
        public GameObject particleArea;
        List<GameObject> tempEnemies;
        /// <summary>
        /// Per-lane enemy lists in spawn order; index 0 of each is the oldest enemy in that lane
        /// and the only one NewEnemyBullet lets fire.
        /// </summary>
        List<GameObject> tempLine1Enemies, tempLine2Enemies,tempLine3Enemies;

        private Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Delay queue advanced only from Update, after the pause check, so callbacks queued on it
        /// freeze while the game is paused.
        /// </summary>
        public STimeStateTracker SDelayPlayer = null;
        private Canvas canvas = null;


        // -------------------------------- 用来解决时间暂停的egg -----------------------
        Action<bool> onpauseEvent = null;

        /// <summary>
        /// Clip names passed to SoundMgr: the level title, the spoken intro, and the entry sound
        /// for choice objects.
        /// </summary>
        string gamePrimaryNameString = "GamePrimaryNameT29L3";
        string gameIntroduceString = "PrimaryIntroduceT29L3";
        string choiceObjectString = "T7L4ChoiceItem";

        // -------------------缩袖获取组件区域-----------
        public GameObject bg;

        // ------------------------- enemy
        List<Vector3> enemySpwanPositions;
        

        // ----------------
        int gameLayer;// 记录layer
        /// <summary>
        /// Reset to a new empty dictionary on every NextGame call.
        /// </summary>
        Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Written by OnAnswerCorrect (true) and OnAnswerError (false) in PK mode, and read by the
        /// second NextGame call to report win or lose.
        /// </summary>
        bool PKResult = false;
        /// <summary>
        /// When true, NextGame replays the current layer through RestartGame instead of advancing;
        /// both answer handlers clear it outside PK mode.
        /// </summary>
        bool ReAnswer = false;
        bool tip = false;
        bool doTip = false;
        /// <summary>
        /// Tip timing: while tip is on and no tip has shown, Update adds frame time to
        /// tipCurrentTime and calls DoTipContent once it reaches tipMaxTime (10 s); PauseTip and
        /// ReTip reset it.
        /// </summary>
        float tipMaxTime = 10f;
        float tipCurrentTime = 0f;
        bool playPrologue = true;
        /// <summary>
        /// Marks that the single PK level was already started, so the next NextGame reports the
        /// result instead of starting another.
        /// </summary>
        bool playedPK = false;
        List<GameObject> toShowList;
        GameObject currentChoiceTarget;
        GameObject currentCursor;
        public GameObject enemyBulletEffect;
        // sphere
        Vector3 lastDir = Vector3.zero;
        // 自机的Y方向上的位置，-1、0、1
        int posID = 0;
        // 自机Y方向上的移动tweener
        DG.Tweening.Tweener feichuanMoveYTween = null;

        /// <summary>
        /// Prefab for the ship's own shots, cloned under bulletRoot at fireHole's position.
        /// </summary>
        public GameObject jiguangPreset;

        // 敌机子弹
        public GameObject enemybulletPreset;

        // 固定参数
        // jiguang 子弹 与 地机 生成的最大时间间隔 。
        float maxJiguangSpwanTime = 0.3f;
        /// <summary>
        /// Seconds between enemy spawns; each StartGame overwrites it (1, 1 and 0.6).
        /// </summary>
        float maxDijiSpwanTime = 0.5f;
        // 移动速度
        float enemyMoveSpeed = 300f;
        /// <summary>
        /// Remaining hits, reset to 3 at level start; ReduceHealth also uses the new value as an
        /// index into aixings.
        /// </summary>
        int health = 3;
        /// <summary>
        /// Enemies spawn only while currentGameTime is below this; the level is won once 2 more
        /// seconds pass and no enemies remain.
        /// </summary>
        float maxGameTime = 30f;
        string introduceString = string.Empty;

        

        /// <summary>
        /// enemyRoot parents enemies, enemy bullets and explosion effects, while bulletRoot parents
        /// the ship's shots.
        /// </summary>
        public GameObject enemyRoot;
        public GameObject bulletRoot;
        public GameObject fireHole;
        /// <summary>
        /// Enemy prefabs; NewDiji picks one at random per spawn.
        /// </summary>
        public List<GameObject> enemies;
        /// <summary>
        /// Explosion particle prefab shown when an enemy is destroyed with boom set.
        /// </summary>
        public GameObject dijiBaozhaTexiao;

        // 计时变量
        float currentJiguangSpwanTime;
        float currentDijiSpwanTime;
        float currentGameTime;
        // 控制每一个敌机的生成子弹的计时器
        List<float> maxSpwanBulletTimes;
        /// <summary>
        /// Starts at a random value in [0, maxSpwanBulletTime) per enemy, so enemies spawned close
        /// together do not fire in step.
        /// </summary>
        List<float> currentSpwanBulletTimes;
        /// <summary>
        /// Fire interval given to each newly spawned enemy: 3 s in levels 1 and 2, 5 s in level 3.
        /// </summary>
        float maxSpwanBulletTime;

        /// <summary>
        /// Prefab cloned for each enemy shot.
        /// </summary>
        public GameObject enemyBullet;

        // 临时的敌机子弹
        List<GameObject> tempBullets;

        /// <summary>
        /// When true, Update returns right after ticking SDelayPlayer and skips all gameplay.
        /// </summary>
        bool isPrologue = false;
        /// <summary>
        /// While set during play, Update replays introduceString every 10 s of play time.
        /// </summary>
        bool isReIntroduce = false;
        float reIntroduceTime = 0f;
        bool isGameStart = false;

        public GameObject feichuan;
        public GameObject aixingRoot;
        /// <summary>
        /// Health icons; ReduceHealth hides aixings[health] after each decrement, so at least three
        /// entries are needed.
        /// </summary>
        public List<GameObject> aixings;

        /// <summary>
        /// The two looping background tweens from backgroundMove, killed and dropped by PlayEffect.
        /// </summary>
        List<Tweener> backgroundTweens;

        // 面板变量
        public GameObject front;
        /// <summary>
        /// Callback held for the capture coroutine; a second capture started before the first
        /// finishes replaces it.
        /// </summary>
        Action<Texture2D> onComplete;
        bool isPKModel;
        int pkRound;
        bool canChoice = false;
        /// <summary>
        /// First-seen local position of each object passed to DoAndDelayShowGameObject.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary = null;

        // -------------------------------------缩袖文件 -------------------------------------
        bool IsPKMode()
        {
            // Hard-coded local switch; when set, PK mode is forced with round 3.
            bool isTestPK = false;
            if (isTestPK)
            {
                pkRound = 3;
                return true;
            }

            // With no DataMgr instance the panel falls back to normal, non-PK play.
            if (SingletonMono<DataMgr>.Instance == null)
                return false;

            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Review:
                case GamePlayModeEnum.DayTask:
                case GamePlayModeEnum.DayTaskRestart:
                    return false;

                case GamePlayModeEnum.Pk:
                    // The round picks the single level NextGame starts: 1 → level 1, 2 → level 2,
                    // any other value → level 3.
                    pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Stores g's local position only the first time g is seen, so later calls pass that
        /// original position even if g has moved since. Each call adds a new DelayPlayer component
        /// to g.
        /// </summary>
        void DoAndDelayShowGameObject(GameObject g, System.Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObject(g,doAndDelayShowGameObjectDictionary[g], action);
        }

        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {
            // Same as above, but without a stored position; each call adds another DelayPlayer to
            // g.
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        // 延迟 v 秒执行 action。
        DelayPlayer DelayDo(System.Action action, float v)
        {
            // Each call adds a new DelayPlayer component to the panel's GameObject and returns it,
            // unlike SDelayPlayer, which is ticked by Update.
            DelayPlayer delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        public void PlaySoundDetal()
        {
            // Every sound helper here checks the SoundMgr instance first, so missing audio only
            // skips the clip.
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString);
            }
        }
        public void playSoundChoiceObjectEnter()
        {
            UnityEngine.Debug.Log("播放可选物体入场的声音");
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString);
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
        /// Walks up from the parent until a transform with a Canvas is found, then caches it. The
        /// panel must sit under a Canvas, or the walk reaches a null parent.
        /// </summary>
        Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform parentT = gameObject.transform.parent;

                while (true)
                {
                    if(parentT.GetComponent<Canvas>() != null)
                    {
                        break;
                    }

                    parentT = parentT.transform.parent;
                }

                canvas = parentT.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }
        }

        void FullScreenTarget(GameObject g)
        {
            RectTransform rt = g.GetComponent<RectTransform>();
            // Converts screen pixels into canvas units; e.g. a 1920×1080 screen at scale factor
            // 1.5 gives a 1280×720 size.
            rt.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        /// <summary>
        /// Scrolls the two background pieces "1" and "2" leftward. Each moves from x 1280 to -1280
        /// and restarts, over 2560/moveSpeed seconds. Returns both tweens so the caller can kill
        /// them later.
        /// </summary>
        public List<Tweener> backgroundMove(float moveSpeed)
        {
            List<Tweener> returnDotweens = new List<Tweener>();
            // -------------------------背景移动
            float singlebgLength = -3840;

            // --------------------- tween 地板
            float tweenTime = 0f;

            GameObject bg = this.bg;

            Transform bg1 = bg.transform.Find("1");
            Tweener tweener1 = null;
            bg1.transform.localPosition = new Vector3(1280, 0, 0);

            // Loop time from travel distance; e.g. moveSpeed 50 gives 2560/50 = 51.2 s per pass.
            tweenTime = 2560f / moveSpeed;
            tweener1 = bg1.DOLocalMove(new Vector3(-1280, 0, 0), tweenTime).SetEase(Ease.Linear).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            // Jumps piece 1 to half its loop (x = 0) while piece 2 starts at 1280, so the two stay
            // 1280 apart and tile the strip without a gap.
            tweener1.Goto(tweenTime * 0.5f, true);

            returnDotweens.Add(tweener1);

            Transform bg2 = bg.transform.Find("2");
            bg2.transform.localPosition = new Vector3(1280, 0, 0);

            tweenTime = 2560f / moveSpeed;
            Tweener tweener2 = null;
            tweener2 = bg2.DOLocalMove(new Vector3(-1280, 0, 0), tweenTime).SetEase(Ease.Linear).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            returnDotweens.Add(tweener2);

            // Both tweens are started here explicitly.
            for (int i = 0; i < returnDotweens.Count; i++)
            {
                returnDotweens[i].Play();
            }

            return returnDotweens;
        }

        protected override void Start()
        {
            // Lane spawn points at x 803; index 0 (top, y 246) feeds tempLine1Enemies, 1 the
            // middle, 2 the bottom.
            enemySpwanPositions = new List<Vector3>
            {
                new Vector3(803,246,0),
                new Vector3(803,0,0),
                new Vector3(803,-246,0)
            };

            SDelayPlayer = new STimeStateTracker();
            // Only logs when the MaskArea2 component is missing; setup continues.
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                UnityEngine.Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }

            // 手动 设置 贴图
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            // Pause handler: a pause freezes Unity time entirely, and resuming sets it back to
            // normal speed.
            onpauseEvent = delegate (bool ispause)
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

            // The handler is registered before base.Start runs.
            RegisterGetPauseEvent(onpauseEvent);
            base.Start();
            isPrologue = false;
            InitLayerChecks();
            // isPKModel is fixed once here, before the title delay hands off to NextGame.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Plays the BGM and the title clip, then after 4 s of unpaused time on SDelayPlayer swaps
        /// the title for the game content and starts the first level.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2",true,0.48f);
            }
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString);
            }
            SDelayPlayer.DelayDo(() => {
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
        /// Central router, called after the title and after each result. A fresh cursor map is made
        /// and a running tip timer is reset; then ReAnswer, PK mode, or the next layer decides what
        /// runs.
        /// </summary>
        public void NextGame()
        {
            remapCursor = new Dictionary<GameObject, GameObject>();

            if (tip)
            {
                tipCurrentTime = 0f;
                doTip = false;
            }

            if (ReAnswer)
            {
                RestartGame();
                return;
            }


            // PK mode plays exactly one level, chosen by pkRound. The following call, made after
            // OnAnswerCorrect or OnAnswerError, sends Win or Lose to PkQuestionMgr instead of
            // starting anything.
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
                // Normal mode advances one layer per call and sends the score after layer 3.
                // OnAnswerError decrements gameLayer before calling here, so a failed level
                // replays: failing layer 2 gives 1, then 2 again.
                gameLayer = gameLayer + 1;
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
        /// Replays the intro, re-enables arrow input and restarts the tip timer on the current
        /// layer; it does not rebuild the level the way StartGame does.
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
        /// Always uses cursor1. It is placed on the target's world position and then shifted by
        /// (100, -80) in local space. The target is moved to last sibling so it draws above its
        /// siblings. The confirm sound plays only when playEffectChoice is true.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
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
        /// Restarts the tip timer and enables arrow input. The StartGame methods call it from their
        /// entry tween, so steering begins only after the ship has flown in.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            ReTip();
            SetCanChoice();
        }

        /// <summary>
        /// Shuffles the objects into toShowList by repeatedly taking a random remaining index, then
        /// gives each shuffled object the original position of that slot. E.g. [A,B,C] at pA,pB,pC
        /// drawn as B,C,A puts B at pA, C at pB and A at pC. The passed list is emptied in the
        /// process.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> originPos = new List<Vector3>();
            foreach (var g in gameObjects)
            {
                originPos.Add(g.transform.position);
            }

            toShowList = new List<GameObject>();

            for (int i = gameObjects.Count; i > 0; i--)
            {
                int index = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }

            for (int i = 0; i < originPos.Count; i++)
            {
                toShowList[i].transform.position = originPos[i];
            }
        }



        void prologue()
        {

        }

        /// <summary>
        /// Plays the hit sound, spawns a hit effect at pos under the ship that is destroyed after 2
        /// s, and costs one health.
        /// </summary>
        public void TryHitPlayer(Vector3 pos)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T29L3FeichuanBaozha");
            GameObject hitTexiao = UnityEngine.Object.Instantiate(enemyBulletEffect, feichuan.transform);
            hitTexiao.transform.position = pos;
            hitTexiao.SetActive(true);
            hitTexiao.GetComponent<ParticleSystem>().Play();
            UnityEngine.Object.Destroy(hitTexiao, 2f);
            ReduceHealth();
        }




        /// <summary>
        /// Moves the ship one lane per key press: 0 goes to -1 or +1, and ±1 can only return to 0,
        /// so pressing further toward an edge does nothing. Speed stays 600 units/s because the
        /// time is measured from the current Y: from y 0 to -246 takes 246/600 ≈ 0.41 s.
        /// </summary>
        public void FuchuanMove(Vector3 dir)
        {
            float moveVelocity = 600f;
            if (posID == 0)
            {
                if (dir == Vector3.down)
                {
                    posID = -1;
                    // 这里是移动到低位置的
                    float jiangeFloat = Mathf.Abs(feichuan.transform.localPosition.y - -246) / moveVelocity;
                    // The previous tween is killed without completing, so a press during a move
                    // starts from wherever the ship is and two tweens never pull on Y together.
                    if (feichuanMoveYTween != null)
                        feichuanMoveYTween.Kill(false);

                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L3FeichuanZuoyouYidong");
                    feichuanMoveYTween = feichuan.transform.DOLocalMoveY(-246, jiangeFloat).SetEase(Ease.Linear);
                }
                else if (dir == Vector3.up)
                {
                    posID = +1;
                    float jiangeFloat = Mathf.Abs(feichuan.transform.localPosition.y - 246) / moveVelocity;
                    if (feichuanMoveYTween != null)
                        feichuanMoveYTween.Kill(false);

                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L3FeichuanZuoyouYidong");
                    feichuanMoveYTween = feichuan.transform.DOLocalMoveY(246, jiangeFloat).SetEase(Ease.Linear);
                }
            }
            else if (posID == 1)
            {
                if (dir == Vector3.down)
                {
                    posID = 0;
                    float jiangeFloat = Mathf.Abs(feichuan.transform.localPosition.y - 0) / moveVelocity;
                    if (feichuanMoveYTween != null)
                        feichuanMoveYTween.Kill(false);

                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L3FeichuanZuoyouYidong");
                    feichuanMoveYTween = feichuan.transform.DOLocalMoveY(0, jiangeFloat).SetEase(Ease.Linear);
                }
            }
            else
            {
                if (dir == Vector3.up)
                {
                    posID = 0;
                    float jiangeFloat = Mathf.Abs(feichuan.transform.localPosition.y - 0) / moveVelocity;
                    if (feichuanMoveYTween != null)
                        feichuanMoveYTween.Kill(false);

                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L3FeichuanZuoyouYidong");
                    feichuanMoveYTween = feichuan.transform.DOLocalMoveY(0, jiangeFloat).SetEase(Ease.Linear);
                }
            }
        }


        /// <summary>
        /// Fires one ship shot at fireHole that flies to local x 512 in 1.3 s and is destroyed on
        /// arrival. It fades to 30% alpha after 1 s.
        /// </summary>
        public void NewJiguang()
        {
            GameObject newJiguang = GameObject.Instantiate(jiguangPreset, bulletRoot.transform);
            newJiguang.transform.position = fireHole.transform.position;
            float moveTime = 1.3f;
            newJiguang.transform.DOLocalMoveX(512, moveTime).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (newJiguang != null)
                    GameObject.Destroy(newJiguang);
            }).timeScale = 1f / DOTween.timeScale;
            newJiguang.GetComponent<Image>().DOFade(0.3f, 0.3f).SetEase(Ease.Linear).SetDelay(1).timeScale = 1f / DOTween.timeScale;
        }



        public void ReduceHealth()
        {
            // Animation per remaining health: 2 → daiji2, 1 → daiji3, both looping; 0 → daiji4
            // played once.
            health--;

            if (health == 0)
            {
                // 血没了
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji4", false);
            }

            if (health == 2)
            {
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji2", true);
            }

            if (health == 1)
            {
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji3", true);
            }

            // Hides the icon at the new health index, e.g. going 3→2 hides aixings[2]; below zero
            // the step is skipped.
            if (health >= 0)
            {
                aixings[health].SetActive(false);
            }

            if (health <= 0)
            {
                // 游戏失败
                if (isGameStart)
                {
                    isGameStart = false;
                    SingletonMono<SoundMgr>.Instance.StopClip("T29L3Jiguang");
                    OnAnswerError();
                }
            }
        }

        /// <summary>
        /// Removes an enemy from all tracking lists. With boom set it plays the explosion and waits
        /// before destroying; otherwise it destroys at once.
        /// </summary>
        public void DestroyTempDiji(GameObject g, bool boom = false)
        {
            // The index must be read before Remove, because the three parallel lists below are cut
            // at that same position.
            int index = tempEnemies.IndexOf(g);
            tempEnemies.Remove(g);

            tempEnemiesID.RemoveAt(index);

            maxSpwanBulletTimes.RemoveAt(index);
            currentSpwanBulletTimes.RemoveAt(index);

            if (tempLine1Enemies.Contains(g))
            {
                tempLine1Enemies.Remove(g);
            }
            if (tempLine2Enemies.Contains(g))
            {
                tempLine2Enemies.Remove(g);
            }
            if (tempLine3Enemies.Contains(g))
            {
                tempLine3Enemies.Remove(g);
            }

            // Colliders are disabled first so an enemy still playing its 0.7 s explosion cannot be
            // hit again.
            var colliders = g.GetComponents<Collider>();

            foreach (var collider in colliders)
            {
                collider.enabled = false;
            }

            if (boom)
            {
                // 出现爆炸效果
                GameObject tempTexiao = GameObject.Instantiate<GameObject>(dijiBaozhaTexiao, enemyRoot.transform);
                tempTexiao.transform.position = g.transform.position;
                tempTexiao.SetActive(true);
                tempTexiao.GetComponent<ParticleSystem>().Play();
                // The explosion effect lives 2 s and the enemy object 0.7 s, enough for its
                // "baozha" animation.
                g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baozha", false);

                UnityEngine.Object.Destroy(tempTexiao, 2f);
                UnityEngine.Object.Destroy(g, 0.7f);
            }
            else
            {
                UnityEngine.Object.Destroy(g);
            }
        }

        // 新的敌机子弹
        public void NewEnemyBullet(GameObject enemy)
        {
            // Only the front enemy of a lane (index 0, the oldest) may shoot; the others' timers
            // still reset in Update but no bullet is made.
            if ((tempLine1Enemies.Count > 0 && tempLine1Enemies[0] == enemy)
                || (tempLine2Enemies.Count > 0 && tempLine2Enemies[0] == enemy)
                || (tempLine3Enemies.Count > 0 && tempLine3Enemies[0] == enemy))
            {

                GameObject tempBullet = GameObject.Instantiate(enemyBullet, enemyRoot.transform);
                // Bullet starts 80 units ahead (left) of the enemy.
                tempBullet.transform.localPosition = enemy.transform.localPosition + new Vector3(-80, 0, 0);

                float moveTimeBullet = 500f;
                // Duration from distance at 500 units/s; e.g. an enemy at x 300 gives a start of
                // 220 and (220+800)/500 = 2.04 s to x -800.
                float moveDuration = (tempBullet.transform.localPosition.x - -800f) / moveTimeBullet;
                tempBullets.Add(tempBullet);

                tempBullet.transform.DOLocalMoveX(-800, moveDuration).SetEase(Ease.Linear).OnComplete(() =>
                {
                    if (tempBullet != null)
                        DestroyEnemyBullet(tempBullet);
                }).timeScale = 1f / DOTween.timeScale;
            }
        }

        /// <summary>
        /// Drops the bullet from tracking if present and destroys it; also used as the bullet
        /// tween's arrival callback.
        /// </summary>
        public void DestroyEnemyBullet(GameObject g)
        {
            if (tempBullets.Contains(g))
            {
                tempBullets.Remove(g);
            }

            UnityEngine.Object.Destroy(g);
        }

        /// <summary>
        /// Spawns a random enemy prefab in a random lane at x 803 and sends it left to x -900. It
        /// also adds matching entries to every parallel list. The movement tween has no timeScale
        /// override, so the level speed-up makes enemies faster over time.
        /// </summary>
        public void NewDiji()
        {
            int dijiIndex = UnityEngine.Random.Range(0, enemies.Count);
            GameObject temp = enemies[dijiIndex];
            GameObject newDiji = GameObject.Instantiate<GameObject>(temp, enemyRoot.transform);
            int spwanIndex = UnityEngine.Random.Range(0, enemySpwanPositions.Count);
            if (spwanIndex == 0)
            {
                tempLine1Enemies.Add(newDiji);
            }
            else if (spwanIndex == 1)
            {
                tempLine2Enemies.Add(newDiji);
            }
            else
            {
                tempLine3Enemies.Add(newDiji);
            }

            Vector3 newPos = enemySpwanPositions[spwanIndex];

            newDiji.transform.localPosition = newPos;
            tempEnemies.Add(newDiji);
            tempEnemiesID.Add(newDiji.GetInstanceID());

            currentSpwanBulletTimes.Add(UnityEngine.Random.Range(0f, maxSpwanBulletTime));
            maxSpwanBulletTimes.Add(maxSpwanBulletTime);
            // Travel time from distance and speed; e.g. 1703/100 = 17.03 s in level 1.
            float xv = Mathf.Abs(-900f - newPos.x) / enemyMoveSpeed;
            newDiji.transform.DOLocalMoveX(-900, xv).SetEase(Ease.Linear).OnComplete(() =>
            {
                // An enemy that reaches the left edge while still tracked costs one health and is
                // removed without an explosion.
                if (newDiji != null && tempEnemies.Contains(newDiji))
                {
                    ReduceHealth();
                    DestroyTempDiji(newDiji, false);
                }
            });
        }


        /// <summary>
        /// Level 1 setup. It resets the global tween speed, rebuilds all per-level lists, scrolls
        /// the background at 50 and replays the intro. The ship then flies in from x -750 to -509
        /// over 1 s. Gameplay values and isGameStart are set only when that entry finishes, so
        /// Update spawns nothing before then.
        /// </summary>
        public void StartGame1()
        {
            DOTween.timeScale = 1f;
            tempBullets = new List<GameObject>();
            currentSpwanBulletTimes = new List<float>();
            maxSpwanBulletTimes = new List<float>();
            tempEnemies = new List<GameObject>();
            tempEnemiesID = new List<int>();

            tempLine1Enemies = new List<GameObject>();
            tempLine2Enemies = new List<GameObject>();
            tempLine3Enemies = new List<GameObject>();

            backgroundTweens = backgroundMove(50f);

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            float startTime = 0f;
           
            lastDir = Vector3.zero;
            feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            feichuan.transform.localPosition = new Vector3(-750, 0, 0);

            SingletonMono<SoundMgr>.Instance.PlayClip("T29L3FeichuanChuxian");
            feichuan.transform.DOLocalMove(new Vector3(-509, 0, 0), 1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                aixingRoot.SetActive(true);

                foreach (var g in aixings)
                {
                    g.SetActive(true);
                }

                lastDir = Vector3.zero;
                // Matches the ship's entry Y of 0, the middle lane.
                posID = 0;

                // 敌机
                maxSpwanBulletTime = 3f;

                isGameStart = true;

                SingletonMono<SoundMgr>.Instance.PlayClip("T29L3Jiguang", true);
                // 子弹发射器 初始化参数
                currentJiguangSpwanTime = 0f;
                maxJiguangSpwanTime = 0.3f;
                //------ 敌机生成器
                currentDijiSpwanTime = 0f;
                maxDijiSpwanTime = 1f;


                
                // Level 1 enemy speed; levels 2 and 3 use 150 and 200.
                enemyMoveSpeed = 100f;


                health = 3;
                maxGameTime = 30f;
                currentGameTime = 0;
                // -----
                AfterGameInit(1);
            });
        }


        /// <summary>
        /// Same flow as StartGame1, with the background at 100 and enemy speed 150.
        /// </summary>
        public void StartGame2()
        {
            DOTween.timeScale = 1f;
            tempBullets = new List<GameObject>();
            currentSpwanBulletTimes = new List<float>();
            maxSpwanBulletTimes = new List<float>();
            tempEnemies = new List<GameObject>();
            tempEnemiesID = new List<int>();

            tempLine1Enemies = new List<GameObject>();
            tempLine2Enemies = new List<GameObject>();
            tempLine3Enemies = new List<GameObject>();

            backgroundTweens =  backgroundMove(100f);

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            float startTime = 0f;
           
            lastDir = Vector3.zero;
            feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            feichuan.transform.localPosition = new Vector3(-750, 0, 0);

            SingletonMono<SoundMgr>.Instance.PlayClip("T29L3FeichuanChuxian");
            feichuan.transform.DOLocalMove(new Vector3(-509, 0, 0), 1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                aixingRoot.SetActive(true);
                foreach (var g in aixings)
                {
                    g.SetActive(true);
                }

                lastDir = Vector3.zero;
                posID = 0;

                // 敌机
                maxSpwanBulletTime = 3f;

                isGameStart = true;
                SingletonMono<SoundMgr>.Instance.PlayClip("T29L3Jiguang", true);
                // 子弹发射器 初始化参数
                currentJiguangSpwanTime = 0f;
                maxJiguangSpwanTime = 0.3f;
                //------ 敌机生成器
                currentDijiSpwanTime = 0f;
                maxDijiSpwanTime = 1f;


                enemyMoveSpeed = 150f;
                

                health = 3;
                maxGameTime = 30f;
                currentGameTime = 0;
                // -----

                AfterGameInit(1);
            });
        }
   


        /// <summary>
        /// Same flow as StartGame1, with the background at 150, enemy speed 200, a spawn every 0.6
        /// s and enemies firing every 5 s.
        /// </summary>
        public void StartGame3()
        {
            DOTween.timeScale = 1f;
            tempBullets = new List<GameObject>();
            currentSpwanBulletTimes = new List<float>();
            maxSpwanBulletTimes = new List<float>();
            tempEnemies = new List<GameObject>();
            tempEnemiesID = new List<int>();

            tempLine1Enemies = new List<GameObject>();
            tempLine2Enemies = new List<GameObject>();
            tempLine3Enemies = new List<GameObject>();

            backgroundTweens = backgroundMove(150f);

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            float startTime = 0f;
            
            lastDir = Vector3.zero;
            feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            feichuan.transform.localPosition = new Vector3(-750, 0, 0);

            SingletonMono<SoundMgr>.Instance.PlayClip("T29L3FeichuanChuxian");
            feichuan.transform.DOLocalMove(new Vector3(-509, 0, 0), 1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                aixingRoot.SetActive(true);
                foreach (var g in aixings)
                {
                    g.SetActive(true);
                }

                lastDir = Vector3.zero;
                posID = 0;

                // 敌机
                maxSpwanBulletTime = 5f;

                isGameStart = true;
                SingletonMono<SoundMgr>.Instance.PlayClip("T29L3Jiguang", true);
                // 子弹发射器 初始化参数
                currentJiguangSpwanTime = 0f;
                maxJiguangSpwanTime = 0.3f;
                //------ 敌机生成器
                currentDijiSpwanTime = 0f;
                maxDijiSpwanTime = 0.6f;


                enemyMoveSpeed = 200f;
             

                health = 3;
                maxGameTime = 30f;
                currentGameTime = 0;
                // -----
                AfterGameInit(1);
            });
        }

        // 游戏逻辑都是 层为 1 层为 2 层为  3 。
        void Update()
        {
            if (GetPause()) // 直接进度0.。 这样 计时器也会停止。
            {
                // The cursor is hidden during pause and shown again with its animation restarted
                // on resume.
                if (currentCursor != null && currentCursor.activeSelf)
                    currentCursor.SetActive(false);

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

            // Ticked after the pause return, so title, result and level-switch delays all stop
            // while paused.
            SDelayPlayer.Update(Time.deltaTime);
            if (isPrologue) return;

            if (isGameStart)
            {
                timerCount += Time.deltaTime;

                if (isReIntroduce)
                {
                    // Keeps the overflow, e.g. 10.3 s plays the clip and carries 0.3 s into the
                    // next cycle.
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }

            // ---- 飞船
            if (canChoice)
            {
                Vector3 inputDirection = Vector3.zero;

                // GetKeyDown with else-if allows one lane step per frame; if both keys go down in
                // the same frame, up wins.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    inputDirection += Vector3.up;
                }
                else if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    inputDirection += Vector3.down;
                }

                if (inputDirection != Vector3.zero)
                {
                    FuchuanMove(inputDirection);
                }
            }


            //------------------ tip
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    doTip = true;
                    DoTipContent();
                }
            }

            // -----------生成敌机和游戏结束逻辑
            if (isGameStart)
            {
                currentGameTime += Time.deltaTime;
                // ------ 游戏结束？
                if (currentGameTime > maxGameTime + 2f && tempEnemies.Count == 0)
                {
                    if (isGameStart)
                    {
                        isGameStart = false;
                        SingletonMono<SoundMgr>.Instance.StopClip("T29L3Jiguang");
                        OnAnswerCorrect();
                    }

                    return;
                }

                //-------------- 时间加速
                float baly = DOTween.timeScale;
                baly += 0.1f * Time.deltaTime;
                
                if (gameLayer == 1)
                {
                    if (baly > 3)
                        baly = 3;
                }else if(gameLayer == 2)
                {
                    if(baly > 2.33f)
                    {
                        baly = 2.33f;
                    }
                }
                else
                {
                    if(baly> 2)
                        baly = 2;
                }
                DOTween.timeScale = baly;
                // ----------------------------------------- 子弹生成
                currentJiguangSpwanTime += Time.deltaTime;

                if (currentJiguangSpwanTime > maxJiguangSpwanTime)
                {
                    // Subtracting keeps the overflow so the average rate stays exact; e.g. 0.32
                    // with a 0.3 interval fires and leaves 0.02.
                    currentJiguangSpwanTime -= maxJiguangSpwanTime;
                    NewJiguang();
                }

                // -------  敌机的生成逻辑
                if (currentGameTime < maxGameTime)
                {
                    // Same carry-over timer for enemy spawns, active only before maxGameTime.
                    currentDijiSpwanTime += Time.deltaTime;
                    if (currentDijiSpwanTime > maxDijiSpwanTime)
                    {
                        currentDijiSpwanTime -= maxDijiSpwanTime;
                        NewDiji();
                    }
                }


                // ----------- 敌机开火
                for (int i = 0; i < currentSpwanBulletTimes.Count; i++)
                {
                    currentSpwanBulletTimes[i] += Time.deltaTime;

                    if (currentSpwanBulletTimes[i] > maxSpwanBulletTimes[i])
                    {
                        currentSpwanBulletTimes[i] = 0f;
                        NewEnemyBullet(this.tempEnemies[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Stops tips completely; ReTip below turns them back on with a fresh 10 s countdown.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0f;

            StopTipContent();
        }

        public void ReTip()
        {
            tipCurrentTime = 0f;
            doTip = false;
            tip = true;
        }

        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            // Clearing currentCursor keeps Update from showing the cursor again after a pause.
            currentCursor = null;
        }

        /// <summary>
        /// Win handling. It shows the pass banner for 2 s and then, on SDelayPlayer, plays the
        /// screen transition at 2.5 s unless this is PK or the last layer. NextGame follows 1 s
        /// later, at 3.5 s. Outside PK the correct count goes up.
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
                currectCount++;
                ReAnswer = false;
            }

            float textAppearDuration = 1f;

            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T20L5PassLevel");
            }

            gongxiGuoguan.SetActive(true);
            gongxiGuoguan.GetComponent<DOTweenAnimation>().DORestart();
            DelayDo(() =>
            {
                gongxiGuoguan.SetActive(false);
            }, 2f);

            float textHideDuration = 1.5f;

            SDelayPlayer.DelayDo(() =>
            {
                if (gameLayer + 1 <= 3 && !isPKModel)
                {
                    DoGameFadeOut();
                }

                float lastDelay = 1f;
                SDelayPlayer.DelayDo(() =>
                {
                    NextGame();
                }, lastDelay);
            }, textAppearDuration + textHideDuration);
        }

        public void DoGameFadeOut()
        {
            PlayEffect();
        }

        /// <summary>
        /// Screen transition. The front image gets the transition shader and its start time, then a
        /// frame is captured. Once captured, all bullets and enemies are destroyed, the hearts and
        /// background tweens are removed and the ship is parked far off to the right. The captured
        /// frame covers the reset at full alpha, turns transparent after 1.2 s, and is released
        /// after 3 s.
        /// </summary>
        public void PlayEffect()
        {
            front.SetActive(true);
            Material m = front.GetComponent<Image>().material;
            m.shader = Shader.Find("UI/Byc3");
            m.SetFloat("startTime", Time.time);

            CaputureScreen(tex =>
            {
                List<GameObject> temp1 = tempBullets;
                List<GameObject> temp2 = tempEnemies;

                for (int i = 0; i < temp1.Count; i++)
                {
                    UnityEngine.Object.Destroy(temp1[i]);
                }

                for (int i = 0; i < temp2.Count; i++)
                {
                    UnityEngine.Object.Destroy(temp2[i]);
                }

                aixingRoot.SetActive(false);

                foreach (var v in backgroundTweens)
                    v.Kill(false);

                backgroundTweens = null;

                // Far off to the right at x 9999; the next StartGame puts the ship back at -750.
                feichuan.transform.localPosition = new Vector3(9999f, 0, 0);

                tempLine1Enemies = new List<GameObject>();
                tempLine2Enemies = new List<GameObject>();
                tempLine3Enemies = new List<GameObject>();

                Image image = front.GetComponent<Image>();
                image.color = new Color(image.color.r,image.color.g,image.color.b, 1f);
                image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(tex.width / 2, tex.height / 2));

                DelayDo(() =>
                {
                    image.color = new Color(image.color.r,image.color.g,image.color.b,0f);
                }, 1.2f);

                DelayDo(() =>
                {
                    image.sprite = null;
                    front.SetActive(false);
                    tex = null;
                    Resources.UnloadUnusedAssets();
                    GC.Collect();
                }, 3f);
            });
        }

        /// <summary>
        /// Stores the callback and starts the capture coroutine; the texture arrives no earlier
        /// than the end of the current frame.
        /// </summary>
        public void CaputureScreen(Action<Texture2D> onComplete)
        {
            this.onComplete = onComplete;
            StartCoroutine(caputureScreen());
        }


        IEnumerator caputureScreen()
        {
            // Waiting for end of frame lets rendering finish before ReadPixels copies the full
            // screen.
            yield return new WaitForEndOfFrame();
            Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);

            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();

            onComplete(texture);
        }

        /// <summary>
        /// Loss handling. Input is turned off and the fail banner shows for 2 s. Outside PK the
        /// screen transition plays at 2 s. At 3 s (2 s in PK) gameLayer is decremented and NextGame
        /// runs, so the same layer is replayed.
        /// </summary>
        public void OnAnswerError()
        {
            // 游戏逻辑
            SetCannotChoice();
            // 执行
            StopSoundDetal();

            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                errorCount++;
                ReAnswer = false;
            }

            //答错了
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T20L5FailLevel");
            }

            tiaozhanShibai.SetActive(true);
            tiaozhanShibai.GetComponent<DOTweenAnimation>().DORestart();
            DelayDo(() =>
            {
                tiaozhanShibai.SetActive(false);
            }, 2f);

            float lastTime = 3f;

            if (isPKModel)
            {
                lastTime = 2f;
            }

            if(!isPKModel)
            SDelayPlayer.DelayDo(() =>
            {
                DoGameFadeOut();
            }, 2f);

            SDelayPlayer.DelayDo(() =>
            {
                gameLayer--;
                NextGame();
            }, lastTime);
        }

        /// <summary>
        /// Logs only; every layer branch is empty.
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

            UnityEngine.Debug.Log("do tip content");
        }

        void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");
        }

        /// <summary>
        /// canChoice gates the arrow-key handling in Update.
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
        /// Resets the skeleton to its setup pose and clears its tracks, only if the skeleton is
        /// loaded.
        /// </summary>
        void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic gt = g.GetComponent<SkeletonGraphic>();
            if (gt.Skeleton != null)
            {
                gt.Skeleton.SetToSetupPose();
                gt.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Time.timeScale and DOTween.timeScale are global, so they are set back to 1 before the
        /// panel goes. All tweens are killed, the pause handler is unregistered and pending
        /// SDelayPlayer work is stopped.
        /// </summary>
        protected override void OnDestroy()
        {
            Time.timeScale = 1f;
            DOTween.timeScale = 1f;
            base.OnDestroy();
            DOTween.KillAll(false);
            OtherEx.Clear();
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }

        /// <summary>
        /// Per-layer lists of selectable objects for cursor navigation; lastCheck is the object the
        /// cursor is on and currentLayer the layer searched.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;
        GameObject lastCheck;
        int currentLayer = -1;
        /// <summary>
        /// Half-width in degrees of the cone GetNextInputObject searches along the input direction.
        /// </summary>
        float angleOfCheck = 60f;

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
        /// Creates the layer list on first use; an object already in that layer is not added twice.
        /// </summary>
        void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            var g = inputLayerChecks[layer];
            if (!g.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object only from the first layer that holds it, then stops.
        /// </summary>
        void RemoveCheckTarget(GameObject gameObject)
        {
            // 从字典的第一个值开始消除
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
        /// E.g. (3, -4, 0) gives 7 here and 4 from ChebyshevDistance.
        /// </summary>
        float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Picks an extreme object in a layer list that must be non-empty: right gives the largest
        /// x, left the smallest x, up the smallest y, down the largest y. Any other direction
        /// returns null.
        /// </summary>
        GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            List<GameObject> delegtaGameObjects = inputLayerChecks[layerID];
            if (dir == Vector3.right)
            {
                float longest = delegtaGameObjects[0].transform.position.x;
                GameObject longestObject = delegtaGameObjects[0];

                for (int i = 0; i < delegtaGameObjects.Count; i++)
                {
                    float v = delegtaGameObjects[i].transform.position.x;
                    if (v > longest)
                    {
                        longest = v;
                        longestObject = delegtaGameObjects[i];
                    }
                }

                return longestObject;
            }

            if (dir == Vector3.left)
            {
                float longest = delegtaGameObjects[0].transform.position.x;
                GameObject longestObject = delegtaGameObjects[0];

                for (int i = 0; i < delegtaGameObjects.Count; i++)
                {
                    float v = delegtaGameObjects[i].transform.position.x;
                    if (v < longest)
                    {
                        longest = v;
                        longestObject = delegtaGameObjects[i];
                    }
                }

                return longestObject;
            }

            if (dir == Vector3.up)
            {
                float longest = delegtaGameObjects[0].transform.position.y;
                GameObject longestObject = delegtaGameObjects[0];

                for (int i = 0; i < delegtaGameObjects.Count; i++)
                {
                    float v = delegtaGameObjects[i].transform.position.y;
                    if (v < longest)
                    {
                        longest = v;
                        longestObject = delegtaGameObjects[i];
                    }
                }

                return longestObject;
            }

            if (dir == Vector3.down)
            {
                float longest = delegtaGameObjects[0].transform.position.y;
                GameObject longestObject = delegtaGameObjects[0];

                for (int i = 0; i < delegtaGameObjects.Count; i++)
                {
                    float v = delegtaGameObjects[i].transform.position.y;
                    if (v > longest)
                    {
                        longest = v;
                        longestObject = delegtaGameObjects[i];
                    }
                }

                return longestObject;
            }

            return null;
        }

        /// <summary>
        /// Measures from lastCheck rather than the argument, using Chebyshev distance, and skips
        /// lastCheck itself. A layer holding only one object gives null. lastCheck must be set
        /// first, e.g. by SetDefaultInputObject.
        /// </summary>
        GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> delegtaGameObjects = inputLayerChecks[currentLayer];
            float dFFloat = float.MaxValue;

            GameObject nearGameObject = null;

            if (delegtaGameObjects.Count == 1)
            {
                // 无法前进 
                nearGameObject = null;
            }
            else
            {
                foreach (var g in delegtaGameObjects)
                {
                    if (g == lastCheck)
                    {
                        continue;
                    }
                    // 这里计算距离了
                    Vector3 dirNormal = g.transform.position - lastCheck.transform.position;
                    float dFloat = ChebyshevDistance(dirNormal);
                    if (dFloat < dFFloat)
                    {
                        dFFloat = dFloat;
                        nearGameObject = g;
                    }
                }
            }

            return nearGameObject;
        }

        /// <summary>
        /// Sets lastCheck and currentLayer from the first layer containing g. currentChoiceTarget
        /// is set to g even when no layer holds it.
        /// </summary>
        void SetDefaultInputObject(GameObject g)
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

        // 获取距离最近的
        GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // 获取一层中距离最近的物体
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            // On success the cursor moves to the new target, and the object passed in is removed
            // from its layer so it cannot be picked again.
            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                HightLightTarget(lastCheck);
                RemoveCheckTarget(gameObject);
            }

            return currentChoiceTarget;
        }


        // 这个的检测算法 就是比较 欧几里得距离
        GameObject GetNearestInputObject(GameObject center)
        {
            // Compares squared distances, which keeps the same order as real distances without a
            // square root. Only layer 1 is searched, and an empty layer returns null.
            Vector3 delegateCenterPosition = center.transform.position;
            // 获得最近的物品的 距离的平方
            float distanceFloat = float.MaxValue;
            GameObject nearestObject = null;

            // 只需要检测 layer(1) 的物品即可。
            List<GameObject> delegtaGameObjects = inputLayerChecks[1];
            foreach (var g in delegtaGameObjects)
            {
                // 检测 距离
                float distance_N_Float = Vector3.SqrMagnitude(delegateCenterPosition - g.transform.position);
                if (distance_N_Float < distanceFloat)
                {
                    distanceFloat = distance_N_Float;
                    nearestObject = g;
                }
            }
            return nearestObject;
        }

        /// <summary>
        /// Looks for the nearest object whose direction from lastCheck lies within angleOfCheck of
        /// the input. A 60° cone means a dot product above cos 60° = 0.5: a neighbour at (100,100)
        /// for input right gives 0.707 and counts, one at (0,100) gives 0 and does not. With no
        /// match the current lastCheck is returned unchanged.
        /// </summary>
        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);

            List<GameObject> delegtaGameObjects = inputLayerChecks[currentLayer];
            // 先获取输入位置向量的单位化向量(会太短会好点)
            // 设定检测 theta 角度为旋转方向 。

            // 公式1 计算 角度（介于 0 ~ π）
            float dotOrder0 = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);

            float dFFloat = float.MaxValue;

            GameObject nearGameObject = null;

            foreach (var g in delegtaGameObjects)
            {
                if (g == lastCheck)
                {
                    continue;
                }
                Vector3 dir = g.transform.position - lastCheck.transform.position;
                Vector3 dirNormal = Vector3.Normalize(dir);

                float dotValue = Vector3.Dot(dirNormal, inputDirection);
                if (dotValue > dotOrder0)
                {
                    // 这里计算距离了
                    float dFloat = Vector3.SqrMagnitude(dir);
                    if (dFloat < dFFloat)
                    {
                        dFFloat = dFloat;
                        nearGameObject = g;
                    }
                }
            }

            if (nearGameObject != null)
            {
                lastCheck = nearGameObject;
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
        /// Gives every object's SkeletonGraphic material the premultiplied-alpha Spine shader, as
        /// SetDefaultShader does for one object.
        /// </summary>
        void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
        public void ClearEvents()
        {

        }
    }
}
