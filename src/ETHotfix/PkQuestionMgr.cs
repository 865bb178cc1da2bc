/*
 * Runs a six-win quiz match. RandomQuestion builds a list of encoded questions, and each round's
 * game prefab is downloaded and placed under gameView. A round result reaches NextGame, either
 * directly or through PkDelayGameOver. A win advances both counters and climbs a level; a loss
 * appends the failed question for a later retry. currentIndex walks the question list, while
 * currectCount counts wins plus one, so the match ends once currectCount passes 6. Between rounds,
 * PlayNextPKGame unloads the old game and arms a one-second wait that PlayIntervalWaiting turns
 * into the next LoadGame, so that method has to be called every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.Networking;

namespace ETHotfix 
{
    public class PkQuestionMgr : SingletonMono<PkQuestionMgr>
    {
        /// <summary>
        /// 必然引用
        /// </summary>
        [HideInInspector]
        public Transform gameView;
        [HideInInspector]
        public Transform game;
        [HideInInspector]
        public bool isStartPk = false;
        /// <summary>
        /// Starts as Null after Init; in this class it is only set to Win, when the sixth win ends
        /// the match.
        /// </summary>
        PkResultTypeEnum pkResult;
        bool isPKOver = false;
        /// <summary>
        /// Starts at 1 and grows only on a win, so it equals won rounds plus one; a value above 6
        /// ends the match.
        /// </summary>
        int currectCount;
        /// <summary>
        /// 1-based position in the questions list of the round being played; it advances after
        /// every result, win or lose.
        /// </summary>
        int currentIndex;
      
        /// <summary>
        /// Set only through Register, which replaces any earlier handler.
        /// </summary>
        System.Action restartGameEvent;
        System.Action<int> climbEvent;
        public System.Action propTipsEvent;
        public bool isNeedTips;

        PKScenePanel pnl;
        public void SetGameView(Transform gameView)
        {
            this.gameView = gameView;
        }

        /// <summary>
        /// Returned by GetPkGameIndex only while the active scene is named "gameTest".
        /// </summary>
        public int pkGameIndex = 1;

        /// <summary>
        /// 最终结果
        /// </summary>
        public PkResultTypeEnum PkResult
        {
            get
            {
                return pkResult;
            }

            set
            {
                pkResult = value;
            }
        }

        public bool IsPkOver
        {
            get
            {
                return isPKOver;
            }

            set
            {
                isPKOver = value;
            }
        }

        /// <summary>
        /// 累计当前轮数
        /// </summary>
        public int CurrectCount
        {
            get
            {
                return currectCount;
            }
        }

        public void AddCurrectCount()
        {
            currectCount ++;
        }

        /// <summary>
        /// 取得当前轮数
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                return currentIndex;
            }
            
        }

        /// <summary>
        /// Overwrites both handlers at once; passing null turns that event off.
        /// </summary>
        public void Register(System.Action action1,System.Action<int> action2)
        {
            restartGameEvent = action1;
            climbEvent = action2;
        }

        
        public Transform Game
        {
             set
            {
                game = value;
            }
        }

        public void RestartGame()
        {
            if (restartGameEvent != null)
            {
                restartGameEvent();
            }
        }

        public void RegisterPropEvent(System.Action action)
        {
            propTipsEvent = action;
        }
        /// <summary>
        /// 监听使用道具触发事件
        /// </summary>
        public void PtopTipsAction()
        {
            if (propTipsEvent != null)
            {
                propTipsEvent();
            }
        }

        /// <summary>
        /// True from the start of LoadGame until LoadGameObj has instantiated the downloaded
        /// prefab.
        /// </summary>
        [HideInInspector]
        public bool isLoadingGame = true;
        public void Climb(int lv)
        {
            // Any level outside 1 to 6 falls back to 1; WinTallaLor passes currectCount, which is
            // 2 to 6 on this path.
            if (lv < 1 || lv > 6)
            {
                lv = 1;
            }
            if (climbEvent != null)
            {
                // WinTallaLor has already advanced currentIndex, so this names the next round's
                // question.
                Debuger.Log(GetUnit(currentIndex) + "-" + GetLevel(currentIndex) + ":爬升一级！！！");
                climbEvent(lv);
            }
        }


        protected void Start()
        {
            Init();
        }
       
        /// <summary>
        /// Resets both counters to 1 and rebuilds the question list, so any retry entries appended
        /// by losses are discarded.
        /// </summary>
        public void Init()
        {
            currectCount = 1;
            currentIndex = 1;
            IsPkOver = false;
            isStartPk = false;
            PkResult = PkResultTypeEnum.Null;

            // Clearing the interval wait stops a pending PlayIntervalWaiting from loading a game
            // after the reset.
            isPlayIntervalWaiting = false;
            playIntervalWaitingTimer = 0f;
            RandomQuestion();
        }

        /// <summary>
        /// 设置Pk界面
        /// </summary>
        /// <param name="pnl"></param>
        public void SetScenePnl(PKScenePanel pnl)
        {
            this.pnl = pnl;
        }

        public void DebugTxt(string str)
        {
            if (null != pnl)
            {
                pnl.DebugTxt(str);
            }
        }

        public void OnDestroy()
        {
            // Init also rebuilds the question list from GlobalConfig before the references and
            // handlers are dropped.
            Init();
            gameView = null;
            game = null;
           
            restartGameEvent = null;
            climbEvent = null;
            propTipsEvent = null;
        }
        
        /// <summary>
        /// 设置竞赛是否进行结束
        /// </summary>
        public void SetPkOver()
        {
            IsPkOver = true;
        }
        /// <summary>
        /// 一轮加一
        /// </summary>
        public void AddIndex()
        {
            currentIndex++;
        }

        List<int> questions;
        [HideInInspector]
        public float loadingTimer;

        public List<int> Questions
        {
            get
            {
                // Builds the list lazily, so the first read creates a question set if none exists
                // yet.
                if (questions == null)
                {
                    RandomQuestion();
                }
                return questions;
            }

            set
            {
                questions = value;
            }
        }

        /// <summary>
        /// 添加当前题目
        /// </summary>
        void AddQuestions()
        {
            // Re-queues the question just played at the end of the list. For example, losing round
            // 2 of [a,b,c,d,e,f] gives [a,b,c,d,e,f,b], so b comes back after the others.
            Questions.Add(Questions[CurrentIndex-1]);
        }

        /// <summary>
        /// 获取第几期
        /// </summary>
        /// <returns></returns>
        public int GetUnit(int index)
        {
            // Any index outside 1 to Questions.Count is read as 1, so a bad index yields the first
            // question's unit rather than an exception.
            if (index<1 || index> Questions.Count)
            {//当索引不在索引范围中：设置将起始索引值
                index = 1;
            }
            return PkQuestionTool.ToUnitFromQuestions(Questions[index-1]);
        }

        /// <summary>
        /// 获取第几级
        /// </summary>
        /// <returns></returns>
        public int GetLevel(int index)
        {
            if (index < 1 || index > Questions.Count)
            {//当索引不在索引范围中：设置将起始索引值
                index = 1;
            }
            return PkQuestionTool.ToLevelFromQuestions(Questions[index - 1]);
        }

        /// <summary>
        /// Decodes the third component of the encoded question, alongside the unit and level read
        /// by GetUnit and GetLevel.
        /// </summary>
        int GetIndex(int index)
        {
            if (index < 1 || index > Questions.Count)
            {//当索引不在索引范围中：设置将起始索引值
                index = 1;
            }
            int tempIndex = PkQuestionTool.ToIndexFromQuestions(Questions[index - 1]);
            Debuger.Log(tempIndex);
            return tempIndex;
        }

        public int GetPkGameIndex()
        {
            if ("gameTest".Equals(SceneManager.GetActiveScene().name))
            {
                return pkGameIndex;
            }

            #region 无测试模块
            // In Pk mode the game index comes from the current round's question; other modes
            // always get 1.
            if (GamePlayModeEnum.Pk.Equals(DataMgr.Instance.GamePlayMode))
            {
                return GetIndex(CurrentIndex);
            }
            
            return 1;
            #endregion
        }

        /// <summary>
        /// 延时记录竞赛游戏结果
        /// </summary>
        /// <param name="resultType"></param>
        public void PkDelayGameOver(PkResultTypeEnum result, float waitTime = 1.5f)
        {
            // Outside Pk mode the result is dropped without starting the delay.
            if (!GamePlayModeEnum.Pk.Equals(DataMgr.Instance.GamePlayMode))
            {//非竞赛模式，直接返回
                return;
            }
            // NextGame runs only after waitTime seconds, 1.5 by default, so the player sees the
            // outcome before the game changes.
            GameTool.Instance.DelaySeconds(waitTime, () =>
            {
                NextGame(result);
            });
        }

        public void NextGame (PkResultTypeEnum resultType)
        {
            if (GamePlayModeEnum.Pk.Equals(DataMgr.Instance.GamePlayMode))
            {
                // Stops every playing clip before the next round starts.
                SoundMgr.Instance.StopAllClip();

                switch (resultType)
                {
                    case PkResultTypeEnum.Win:
                        WinTallaLor();
                        break;
                    case PkResultTypeEnum.Lose:
                        LoseTallaLor();
                        break;
                    // Other results, such as Null, change nothing.
                    default:
                        break;
                }
            }
        }

        private void WinTallaLor()
        {
            // Logged before AddIndex so it names the round that was just won.
            Debuger.Log(GetUnit(currentIndex) + "-" + GetLevel(currentIndex) + ":PK  胜利！");
            AddIndex();
            AddCurrectCount();

            // Tracing from 1: each win adds one, and the sixth win raises the count to 7 and ends
            // the match. Earlier wins climb to a level equal to the new count, from 2 to 6.
            if (currectCount > 6)
            {
                PkResult = PkResultTypeEnum.Win;
                // Pops the finished game before the result panel is pushed.
                UnloadGame(CurrentIndex - 1);
                ShowPKResultUI();
            }
            else
            {
                Climb(currectCount);
                PlayNextPKGame();
            }
        }

        
        
        private void LoseTallaLor()
        {
            Debuger.Log(GetUnit(currentIndex) + "-" + GetLevel(currentIndex) + ":PK  失败！");
            // AddQuestions must run before AddIndex because it reads Questions[CurrentIndex-1],
            // the question just lost. currectCount is unchanged, so a loss never moves toward the
            // end of the match.
            AddQuestions();
            AddIndex();
            PlayNextPKGame();
        }

        public void PlayNextPKGame()
        {
            Debuger.Log("当前游戏索引 CurrentIndex:"+ CurrentIndex);
            // Round 1 has no previous game, so it loads at once. Later rounds pop the old game and
            // defer the load by playIntervalWaitingTime.
            if (CurrentIndex > 1)
            {
                UnloadGame(CurrentIndex-1);
                isPlayIntervalWaiting = true;
                playIntervalWaitingTimer = 0;
            }
            else
            {
                LoadGame(CurrentIndex);
            }
        }
        /// <summary>
        /// Gap in seconds between unloading one game and loading the next.
        /// </summary>
        float playIntervalWaitingTime = 1;
        bool isPlayIntervalWaiting = false;
        float playIntervalWaitingTimer;
        public void ShowLoding(bool isShow)
        {
            // Requires SetScenePnl to have been called first.
            pnl.ShowLoding(isShow);
        }

        public void UnloadGame(int gameIndex)
        {
            // Does nothing outside Pk mode; in Pk mode it pops the current game and shows the
            // loading view until LoadGameObj hides it.
            if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                UIManager.Instance.PopGame();

                pnl.ShowLoding(true);
            }
        }
        
        /// <summary>
        /// 下载游戏
        /// </summary>
        /// <param name="gameIndex"></param>
        public void LoadGame(int gameIndex)
        {
            isLoadingGame = true;
            loadingTimer = 0;
            Debuger.Log("正在下载游戏..." + "isLoadingGame:" + isLoadingGame);
            // Unit and level are decoded from the question at gameIndex; an out-of-range index
            // falls back to the first question.
            int unit = GetUnit(gameIndex);
            int level = GetLevel(gameIndex);

            int grade = GradeTool.ToGradeFromUnitAndLevel(unit, level);
            WebMgr.AddAccessLog("20180920_" + unit + "_" + level + "_game", LogPnlName.targetTypeGame);

            // For unit 3 and level 2, this loads bundle "GamePrimaryT3L2" and preloads
            // "GamePrimaryNameT3L2".
            string gameName = "GamePrimaryT" + unit + "L" + level;
            string gameNameText = "GamePrimaryNameT" + unit + "L" + level;
            string disKey = "加载新的游戏" + unit + "_" + level;

            Debuger.Log(disKey);
            DebugTxt(disKey);
            
            // The name-text asset comes first, followed by the sound preload names for the grade
            // derived from unit and level.
            string[] preloadNames = ArrayTool.CombineArray(new string[] { gameNameText}, BaseJson<GameSoundPreloadJsonMgr, GameSoundPreloadJson>.Instance.GetGameSoundPreloadNames(grade));

            // The asset bundle is requested only in the completion callback of the sound download,
            // so the two steps never overlap.
            StartCoroutine(SoundComponent.Instance.DownLoadSoundAssetsCrt(() =>
            {//下载完成
                StartCoroutine(ResourcesMgr.Instance.LoadAssetbundleServerCrt<GameObject>(gameName, LoadGameObj));
            }, preloadNames));
        }

        void LoadGameObj(GameObject obj, string name)
        {
            // Placed under gameView at the origin with unit scale, so SetGameView must have been
            // called first.
            game = ResourcesMgr.InstantiateInstance(obj.transform, gameView, Vector3.zero, Vector3.one);
            var skeletonGraphics = game.GetComponentInChildren<Spine.Unity.SkeletonGraphic>();
            if (skeletonGraphics != null) {
                // Replaces the shader of the first Spine SkeletonGraphic found with the
                // premultiplied-alpha variant, looked up by name.
                skeletonGraphics.material.shader =Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
            isLoadingGame = false;
            Debuger.Log("完成下载游戏..." + "isLoadingGame:" + isLoadingGame);

            pnl.ShowLoding(false);
        }

        /// <summary>
        /// Cancels coroutines here, in ResourcesMgr and in SoundComponent, which stops any
        /// in-flight sound or bundle download.
        /// </summary>
        public void ResStopAllCoroutine() {
            StopAllCoroutines();
            ResourcesMgr.Instance.StopAllCoroutines();
            SoundComponent.Instance.ResStopAllCoroutine();
        }

        /// <summary>
        /// Advances only when called, adding Time.deltaTime each time. At 60 frames per second,
        /// about 61 calls pass the one-second limit and trigger LoadGame for the current round.
        /// </summary>
        public void PlayIntervalWaiting()
        {
            if (isPlayIntervalWaiting)
            {
                playIntervalWaitingTimer += Time.deltaTime;
                if (playIntervalWaitingTimer > playIntervalWaitingTime)
                {
                    LoadGame(CurrentIndex);
                    playIntervalWaitingTimer = 0;
                    isPlayIntervalWaiting = false;
                }
            }
        }
        /// <summary>
        /// 显示最终结算面板
        /// </summary>
        public  void ShowPKResultUI()
        {
            // Coroutines stop first so a pending download cannot add a game over the result panel.
            ResStopAllCoroutine();
            SetPkOver();
            UIManager.Instance.PushPnl(UIPanelType.PKOver, UIPanelType.QuitPKGame);
        }

        /// <summary>
        /// 随机6题
        /// </summary>
        public void RandomQuestion()
        {
            // unit max val = 37

            questions = new List<int>();
            int[] pkIndex = new int[6];

            // The configured open unit is clamped: values below 1 become 7, and values above 37
            // become 37.
            int maxUnit = SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit;
            if (maxUnit < 1) {
                maxUnit = 7;
            }
            if (maxUnit > 37) {
                maxUnit = 37;
            }

            switch (SingletonMono<GlobalConfig>.Instance.gameAccessEnum)
            {
                case GameAccessTypeEnum.Normal:
                    List<int> contains = new List<int>();

                    if (PayTypeEnum.OTT_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
                    {
                        if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer()) {
                            // The pool holds question ids 1 to (maxUnit-1)*15; for example,
                            // maxUnit 7 gives 1 to 90.
                            for (int i = 1; i <= (maxUnit - 1) * 15; i++) {
                                contains.Add(i);
                            }
                        } else {
                            {//判断分包随机条件
                                // Ordering players get only the id ranges of purchased stages. The
                                // third range, from 361 to (maxUnit-1)*15, stays empty unless
                                // maxUnit is at least 26.
                                if (Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Primary))
                                {//购买小学
                                    for (int i = 1; i <= 180; i++)
                                    {
                                        contains.Add(i);
                                    }
                                }
                                if (Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Medium))
                                {//购买初中
                                    for (int i = 181; i <= 360; i++)
                                    {
                                        contains.Add(i);
                                    }
                                }
                                if (Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Advance))
                                {//购买高中
                                    for (int i = 361; i <= (maxUnit - 1) * 15; i++)
                                    {
                                        contains.Add(i);
                                    }
                                }
                            }
                        }
                    }
                    else {
                        for (int i = 1; i <= (maxUnit - 1) * 15; i++) {
                            contains.Add(i);
                        }
                    }

                    List<int> contain2 = new List<int>();
                    // Each removal entry's first three values are encoded into a question id, and
                    // that id is taken out of the pool.
                    if (BaseJsonRemote<PKGameRemveJsonMgr, PKGameRemveJson>.Instance)
                    {
                        for (int i = 0; i < BaseJsonRemote<PKGameRemveJsonMgr, PKGameRemveJson>.Instance.GetCount(); i++)
                        {
                            List<int> unlockIndex = BaseJsonRemote<PKGameRemveJsonMgr, PKGameRemveJson>.Instance.GetList(i);

                            int unlockCount = PkQuestionTool.ToPkQuestionIndex(unlockIndex[0], unlockIndex[1], unlockIndex[2]);
                            contain2.Add(unlockCount);
                        }

                        for (int k = 0; k < contain2.Count; k++)
                        {
                            if (contains.Contains(contain2[k]))
                            {
                                contains.Remove(contain2[k]);
                            }
                        }
                    }
                    

                    // RandomTool draws from the remaining pool with a count of contains.Count - 1,
                    // and its result replaces the question list.
                    int[] indexs = RandomTool.GetRandomRange(contains.ToArray(), contains.Count - 1);
                    List<int> l = new List<int>(indexs);
                    questions = l;
                    break;
                // Leaves questions as the empty list created above.
                case GameAccessTypeEnum.DeveloperGame:
                    break;
                case GameAccessTypeEnum.DeveloperPk:

                    // Reads six configured unit, level and index triples and raises any value
                    // below 1 to 1. An exception while reading, such as from fewer than six
                    // entries, still propagates after the locals are reset.
                    if (SingletonMono<GlobalConfig>.Instance.developerPk.pkIndexArray != null)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            int unit = 1;
                            int level = 1;
                            int pkIndesVal = 1;
                            try
                            {
                                unit = SingletonMono<GlobalConfig>.Instance.developerPk.pkIndexArray[i].unit;
                                level = SingletonMono<GlobalConfig>.Instance.developerPk.pkIndexArray[i].level;
                                pkIndesVal = SingletonMono<GlobalConfig>.Instance.developerPk.pkIndexArray[i].index;

                                if (unit < 1) {
                                    unit = 1;
                                }
                                if (level < 1) {
                                    level = 1;
                                }
                                if (pkIndesVal < 1) {
                                    pkIndesVal = 1;
                                }
                            }
                            catch (Exception)
                            {
                                unit = 1;
                                level = 1;
                                pkIndesVal = 1;

                                throw;
                            }

                            pkIndex[i] = PkQuestionTool.ToPkQuestionIndex(unit, level, pkIndesVal);
                        }
                    }
                    else
                    {
                        // Without a configured array, the questions are simply ids 1 to 6.
                        for (int i = 0; i < pkIndex.Length; i++)
                        {
                            pkIndex[i] = i+1;
                        }
                    }
                    questions = new List<int>
                    {
                        pkIndex[0],
                        pkIndex[1],
                        pkIndex[2],
                        pkIndex[3],
                        pkIndex[4],
                        pkIndex[5]
                    };
                    break;
                default:
                    break;
            }
        }
    }
}
