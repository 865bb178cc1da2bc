/*
 * Loads and hosts one game level: OnEnter picks the unit and level from the current play mode,
 * preloads its sounds, then streams the level's asset bundle, and LoadGame instantiates it under
 * gameView. Until LoadGame runs, Update counts seconds and, past 120, tears everything down and
 * reruns OnEnter, switching to the no-network panel on the third timeout. Once loaded, Update
 * routes Esc to the quit dialog and remembers the focused control so OnResume can restore it.
 * OnPause and OnResume pause and resume the game through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;

namespace ETHotfix
{
    public class LoadingGamePanel : BasePanel
    {
        /// <summary>
        /// Counts consecutive load timeouts; it is reset to 0 only after the no-network panel is
        /// shown.
        /// </summary>
        private int loadingTime = 0;
        /// <summary>
        /// Control that had focus when Esc was pressed, reselected by OnResume.
        /// </summary>
        private Selectable currentSelectable;

        //实例化游戏的transform
        public Transform gameView;
        //游戏的名字(加载资源使用)
        [HideInInspector]
        public Transform game;
        //游戏逻辑脚本
        private GameBasePanel gameBase;
        //游戏路径(加载的bundle)
        private int gameUnit=1;
        /// <summary>
        /// Together with gameUnit, starts at 1 and keeps its previous value when the play mode
        /// matches none of the OnEnter cases.
        /// </summary>
        private int gameLevel=1;

        public Transform bg;

        /// <summary>
        /// True from OnEnter until LoadGame finishes; while true, Update only runs the timeout
        /// check.
        /// </summary>
        private bool isLoadingGame = true;

        private float loadingTimer = 0f;

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            bg.localScale = Vector3.one;
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMNull", false);

            //开始加载中
            isLoadingGame = true;
            // Resetting the timer here gives each retry started from Update a fresh 120 seconds.
            loadingTimer = 0f;

            switch (DataMgr.Instance.GamePlayMode)
            {

                // Home is set by HomePagePnlBtnItem, which stores reviewUnit and reviewLevel
                // before pushing this panel.
                case GamePlayModeEnum.Home:
                case GamePlayModeEnum.Review:
                    gameUnit = DataMgr.Instance.reviewUnit;
                    gameLevel = DataMgr.Instance.reviewLevel;
                    break;

                case GamePlayModeEnum.DayTask:
                    //必须要根据学习计划来判断接下来学习的单元和关卡
                    gameUnit = GradeDataMgr.Instance.UnitChallenge;
                    gameLevel = GradeDataMgr.Instance.LevelChallenge;
                    break;
                case GamePlayModeEnum.DayTaskRestart:
                    gameUnit = GradeDataMgr.Instance.ChallengeReviewUnit;
                    gameLevel = GradeDataMgr.Instance.ChallengeReviewLevel;
                    break;
                case GamePlayModeEnum.DayTaskClg:
                    gameUnit = GradeDataMgr.Instance.ChallengeClgUnit;
                    gameLevel = GradeDataMgr.Instance.ChallengeClgLevel;
                    break;
            }
            WebMgr.AddAccessLog("20180920_"+ gameUnit+"_"+ gameLevel+"_game", LogPnlName.targetTypeGame);
            int grade = GradeTool.ToGradeFromUnitAndLevel(gameUnit, gameLevel);

            // Bundle and sound names embed unit and level, so unit 5, level 2 gives
            // "GamePrimaryT5L2" and "GamePrimaryNameT5L2".
            string gameName = "GamePrimaryT"+gameUnit+"L"+gameLevel;


            string gameSoundStageName= "GamePrimaryNameT" + gameUnit+"L"+gameLevel;
            string[] soundNames = new string[1]
            {
                gameSoundStageName
            };

            // The grade derived from unit and level selects the shared sound list that is
            // preloaded alongside the level's own name sound.
            string[] noetSoundNames = BaseJson<GameSoundPreloadJsonMgr, GameSoundPreloadJson>.Instance.GetGameSoundPreloadNames(grade);

            string[] preloadSoundNames = ArrayTool.CombineArray(soundNames, noetSoundNames);

            // The bundle download starts only inside the callback, so sounds are fetched before
            // the game asset is requested.
            SingletonMono<SoundComponent>.Instance.DownLoadSoundAssets(() => 
            {
                Debug.Log("正在下载游戏" + gameName);
                StartCoroutine(ResourcesMgr.Instance.LoadAssetbundleServerCrt<GameObject>(gameName, LoadGame));
            }, preloadSoundNames);
        }
     
        public void LoadGame(GameObject obj,string name)
        {

            
            Debug.Log("正在实例化游戏:"+obj+"_"+name);
            game = ResourcesMgr.InstantiateInstance(obj.transform, gameView, Vector3.zero, Vector3.one);
            Debug.LogFormat("实例化游戏{0}成功, GAME_obj:{1}:", name,game);
            // Update needs gameBase for its pause, quit and game-over checks; until it is set,
            // input handling after loading is skipped.
            gameBase = game.GetComponent<GameBasePanel>();
              
            SkeletonGraphic skeletonGraphic = game.GetComponentInChildren<SkeletonGraphic>();
            if (null != skeletonGraphic)
            {
                skeletonGraphic.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
     
            // Marks loading as done so Update stops the timeout countdown, and hides the
            // background.
            isLoadingGame = false;
            bg.localScale = Vector3.zero;
        }

        public override void OnPause()
        {
            base.OnPause();
            SingletonMono<UIManager>.Instance.PauseGame(true);
        }

        public override void OnResume()
        {
            base.OnResume();
            SingletonMono<UIManager>.Instance.PauseGame(false);
           
            if (currentSelectable != null)
            {
                currentSelectable.Select();
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }

        void Update()
        {
            if (!canvasGroup.interactable) return;

            if (isLoadingGame)
            {
                loadingTimer += Time.deltaTime;

                // On timeout, stops resource and sound coroutines, unloads sounds, destroys any
                // half-built game and frees unused assets before retrying or giving up.
                if(loadingTimer > 120)
                {
                    loadingTime++;
                    Debug.Log("LoadingGamePanel:第" + loadingTime + "次下载！");
                    ResourcesMgr.Instance.ResStopAllCoroutine();
                    SingletonMono<SoundComponent>.Instance.ResStopAllCoroutine();
                    SingletonMono<SoundComponent>.Instance.UnloadSoundAsset();

                    if (null != game)
                    {
                        Destroy(game);
                    }
                    game = null;
                    Resources.UnloadUnusedAssets();

                    // Timeouts 1 and 2 rerun OnEnter; the third shows the no-network panel and
                    // resets the count.
                    if (loadingTime > 2)
                    {
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet);
                        Debug.Log("网络超时！！！！");
                        loadingTime = 0;
                    }
                    else
                    {
                        Debug.Log("LoadingGamePanel - OnEnter，第" + loadingTime + "次下载！");
                        OnEnter();
                    }
                }

                return;
            }

            // Input is ignored while the game is missing or reports itself paused.
            if (null == gameBase || gameBase.GetPause())
                return;
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                Debug.Log("esc!!");
               

               
                if (null != gameBase)
                {
                    Debug.Log(gameBase);
                    // Returning here also skips the Enter handling at the bottom for this frame.
                    if (!gameBase.EnableQuitGame)
                    {
                        Debug.Log(gameBase.EnableQuitGame);
                        return;
                    }
                }
                
                // Saved so focus can return to the same control after the quit dialog closes and
                // OnResume runs.
                GameObject obj = EventSystem.current.currentSelectedGameObject;

                if (obj != null)
                {
                    currentSelectable = obj.GetComponent<Selectable>();
                }
                else
                {
                    currentSelectable = null;
                }
                

                Debug.Log("current selected obj:" + obj);


                //如果当前场景是游戏场景并且游戏未结束
                if (null!= gameBase && !gameBase.isOverGame)
                {
                    
                    //退出场景
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.QuitGame);
                }
            }
            // Runs every frame after loading, except when the game is missing or paused, or Esc
            // was refused.
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
        }
    }

}

public class Loading : MonoBehaviour {
}
