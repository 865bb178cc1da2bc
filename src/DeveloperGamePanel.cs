using ETHotfix;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;

public class DeveloperGamePanel : BasePanel
{
    Selectable currentSelectable;

    public Transform gameView;
    [HideInInspector]
    public Transform game;

    int gameUnit;   //单元
    int gameLevel;  //课
    public Transform bg;

    float loadingTimer = 0;

    bool isLoadingGame = true;
    protected override void Start()
    {
        base.Start();
    }
    public override void OnEnter(params object[] prams)
    {
        base.OnEnter(prams);
        
        canvasGroup.alpha = 1;
        bg.localScale = Vector3.one;
        isLoadingGame = true;
        loadingTimer = 0;
        SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.Review;

        gameUnit = SingletonMono<GlobalConfig>.Instance.developerGame.unit;
        gameLevel = SingletonMono<GlobalConfig>.Instance.developerGame.level;

        if (gameUnit <= 0)
        {
            gameUnit = 1;
        }

        if(gameLevel<=0)
        {
            gameLevel = 1;
        }

        int grade = GradeTool.ToGradeFromUnitAndLevel(gameUnit, gameLevel);

        string gameName = "GamePrimaryT" + gameUnit + "L" + gameLevel;
        

        string[] soundNames = new string[1] 
        {
            "GamePrimaryNameT" + gameUnit + "L" + gameLevel,
        };
        soundNames = ArrayTool.CombineArray(soundNames, BaseJson<GameSoundPreloadJsonMgr, GameSoundPreloadJson>.Instance.GetGameSoundPreloadNames(grade));
        //预加载
        SingletonMono<SoundComponent>.Instance.DownLoadSoundAssets(() =>
        {
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(gameName, LoadGame));
        },soundNames);
    }

    public void LoadGame(GameObject obj, string name)
    {
        game = ResourcesMgr.InstantiateInstance(obj.transform, gameView);

        SkeletonGraphic graphic = game.GetComponentInChildren<SkeletonGraphic>();

        if(graphic != null)
        {
            graphic.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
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
    }

    void Update()
    {
        if (!canvasGroup.interactable)
            return;

        if(isLoadingGame)
        {
            loadingTimer += Time.deltaTime;
            if(loadingTimer>60)
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet);
                Debuger.Log("网络超时！！！！");
            }
            return;
        }

        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
        {
            Debug.Log("esc!!");
#if UNITY_5_3_OR_NEWER

            GameObject currentSelected = EventSystem.current.currentSelectedGameObject;
            if (currentSelected != null)
            {
                currentSelectable = currentSelected.GetComponent<Selectable>();
            }
            else
            {
                currentSelectable = null;
            }
            Debug.Log("current selected obj:" + currentSelected);
#endif
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.QuitGame);
        }
        SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
    }
}
