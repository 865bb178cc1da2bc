/*
 * Keeps a stack of open UI panels and moves them between two scene layers: the visible one is
 * parented under PopLayer, and covered or closed ones under BaseLayer. Awake first fills a
 * type-to-path table from a JSON config. GetPanel and GetPanelAsync use that table to load and
 * instantiate panels, and cache them in panelDict. The push methods pause or exit the current top
 * panel, optionally destroy it, and then enter and push the new one a frame later. PopPanel
 * reverses this and resumes the panel below. Game transforms inside panels are paused or destroyed
 * according to the current play mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ETHotfix;
using System.Linq;
using Spine.Unity;
using System.Diagnostics;
using DG.Tweening;

/// <summary>
/// Instance returns null until an Awake has run. Each later Awake overwrites it, so it holds the
/// most recently awakened object; `this as T` gives null when the object is not a T.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{

    private static T instance;

    public static T Instance
    {
        get { return instance; }
    }

    protected virtual void Awake()
    {
        instance = this as T;
    }
}

public class UIManager : SingletonMono<UIManager>
{
    //首页-复习页-主页等切换有关
    public Transform homePage;
    public Transform mainUI;
    public Transform reviewUI;
    public float loadingProgress;

    /// <summary>
    /// Main and review UI take the given scale, but the home page stays at 1 for any positive
    /// scale. For example, 0.5 gives main/review 0.5 and home 1, while 0 sets all three to 0.
    /// </summary>
    public void SetMainReviewUIScale(float scale = 1)
    {
        if (mainUI)
        {
            mainUI.localScale = scale * Vector3.one;
        }
        if (reviewUI)
        {
            reviewUI.localScale = scale * Vector3.one;
        }
        if (homePage)
        {
            homePage.localScale = ((scale > 0 ? 1 : scale) * Vector3.one);
        }
    }

    /// <summary>
    /// base.Awake comes first so Instance is set. The path table has to be parsed before any
    /// GetPanel or GetPanelAsync call, because both read panelPathDict without checking it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        ParseUIPanelTypeJson();
    }

    private Transform baseLayer;
    /// <summary>
    /// Looked up by name on first access and then cached. GameObject.Find returns only active
    /// objects, so the layer must be active when first used, or `.transform` throws.
    /// </summary>
    private Transform BaseLayer
    {
        get
        {
            if (baseLayer == null)
            {
                baseLayer = GameObject.Find("BaseLayer").transform;
            }
            return baseLayer;
        }
    }
    private Transform popLayer;
    /// <summary>
    /// Visible panels are parented here; BaseLayer holds covered or closed ones.
    /// </summary>
    private Transform PopLayer
    {
        get
        {
            if (popLayer == null)
            {
                popLayer = GameObject.Find("PopLayer").transform;
            }
            return popLayer;
        }
    }

    //ui path容器
    private Dictionary<UIPanelType, UIInfoItem> panelPathDict;
    /// <summary>
    /// Cache of instantiated panels by type. It is created lazily in GetPanelFormDic and is also
    /// the only place DestroyPanel can find a panel's type.
    /// </summary>
    private Dictionary<UIPanelType, BasePanel> panelDict;
    /// <summary>
    /// Open panels with the active one on top; each push and pop method creates it lazily if
    /// needed.
    /// </summary>
    private Stack<BasePanel> panelStack;

    /// <summary>
    /// Runs as a coroutine, so the new panel's OnEnter happens at least one frame after this
    /// returns.
    /// </summary>
    public void PushPanel(UIPanelType panelType, bool isDestroyPrevious = false, params object[] prams)
    {
        StartCoroutine(PushPanelCoroutine(panelType, isDestroyPrevious, prams));
    }

    /// <summary>
    /// Unlike PushPanel, this hides the cached panel of type hidePnl rather than the stack top.
    /// </summary>
    public void PushPnl(UIPanelType panelType, UIPanelType hidePnl, bool isDestroyPrevious = false, object[] prams = null)
    {
        StartCoroutine(PushPanelCoroutine(panelType, hidePnl, isDestroyPrevious, prams));
    }

    /// <summary>
    /// 异步中间是否触发交互
    /// </summary>
    public void PushPanelAsyncInteratble(UIPanelType panelType, bool isInterable = true, bool isDestroyPrevious = false, params object[] prams)
    {
        // The loading indicator is shown only when isInterable is false; otherwise the old top
        // panel stays interactive until the new panel arrives.
        if (panelStack == null)
        {
            panelStack = new Stack<BasePanel>();
        }
        // The top is captured before loading starts, so the callback acts on this panel even if
        // the stack changes during the load.
        BasePanel topPanel = null;
        //最上层panel
        if (panelStack.Count > 0)
        {
            topPanel = panelStack.Peek();
            if (!isInterable)
            {
                topPanel.ShowLoading(true);
            }
        }
        // This runs only after the new panel exists. The old top is then moved to BaseLayer,
        // paused or exited, and destroyed only when isDestroyPrevious is true.
        StartCoroutine(GetPanelAsync(panelType, (pnl) => {
            if (panelStack.Count > 0 && null != topPanel)
            {
                topPanel.transform.SetParent(BaseLayer, false);
                if (!isDestroyPrevious)
                {
                    topPanel.OnPause();
                }
                else
                {
                    topPanel.OnExit();
                }
                DestroyPanel(topPanel, isDestroyPrevious);
            }
            StartCoroutine(PushPanelAsyncCrt(pnl, prams));
        }));
    }

    //异步加载panel
    public void PushPanelAsync(UIPanelType panelType, bool isDestroyPrevious = false, params object[] prams)
    {
        if (panelStack == null)
        {
            panelStack = new Stack<BasePanel>();
        }
        BasePanel topPanel = null;
        //最上层panel
        if (panelStack.Count > 0)
        {
            topPanel = panelStack.Peek();
            // Every asynchronous push shows the top panel's loading state here.
            topPanel.ShowLoading(true);
        }
        // Same completion steps as PushPanelAsyncInteratble.
        StartCoroutine(GetPanelAsync(panelType, (pnl) => {
            if (panelStack.Count > 0 && null != topPanel)
            {
                topPanel.transform.SetParent(BaseLayer, false);
                if (!isDestroyPrevious)
                {
                    topPanel.OnPause();
                }
                else
                {
                    topPanel.OnExit();
                }
                DestroyPanel(topPanel, isDestroyPrevious);
            }
            StartCoroutine(PushPanelAsyncCrt(pnl, prams));
        }));
    }

    /// <summary>
    /// The extra frame gives the freshly parented panel a frame before OnEnter, and the panel is
    /// pushed only after OnEnter has run.
    /// </summary>
    private IEnumerator PushPanelAsyncCrt(BasePanel pnl, object[] prams)
    {
        yield return null;
        pnl.OnEnter(prams);        
        panelStack.Push(pnl);
    }

    /// <summary>
    /// Synchronous-load push: move the old top to BaseLayer, wait a frame, pause or exit it, and
    /// optionally destroy it. Then get the new panel, wait another frame, enter it and push it.
    /// </summary>
    IEnumerator PushPanelCoroutine(UIPanelType panelType, bool isDestroyPrevious, object[] prams)
    {
        if (panelStack == null)
        {
            panelStack = new Stack<BasePanel>();
        }

        if (panelStack.Count > 0)
        {
            BasePanel topPanel = panelStack.Peek();
            // This uses Unity's null check, so a destroyed top panel is not reparented.
            if (topPanel)
            {
                topPanel.transform.SetParent(BaseLayer, false);
            }
            yield return null;

            if (!isDestroyPrevious)
            {
                topPanel.OnPause();
            }
            else
            {
                topPanel.OnExit();
            }
            DestroyPanel(topPanel, isDestroyPrevious);
        }
        BasePanel panel = GetPanel(panelType);
        yield return null;
        panel.OnEnter(prams);
        panelStack.Push(panel);
    }

    /// <summary>
    /// If hidePnl is not cached, the stack top is hidden instead, and isDestroyPrevious is forced
    /// to false so that fallback panel is never destroyed.
    /// </summary>
    IEnumerator PushPanelCoroutine(UIPanelType panelType, UIPanelType hidePnl, bool isDestroyPrevious, object[] prams)
    {
        if (panelStack == null)
        {
            panelStack = new Stack<BasePanel>();
        }
        if (panelStack.Count > 0)
        {
            // The panel comes from the cache, not the stack, so it can be any panel loaded
            // earlier.
            BasePanel removePanel = GetPnl(hidePnl);
            if (null == removePanel)
            {
                removePanel = panelStack.Peek();
                isDestroyPrevious = false;
            }

            removePanel.transform.SetParent(BaseLayer, false);
            yield return null;
            if (!isDestroyPrevious)
            {
                removePanel.OnPause();
            }
            else
            {
                removePanel.OnExit();
            }
            DestroyPanel(removePanel, isDestroyPrevious);
        }
        BasePanel panel = GetPanel(panelType);
        yield return null;
        panel.OnEnter(prams);
        panelStack.Push(panel);
    }

    /// <summary>
    /// Returns the cached panel of that type, or null if none is cached.
    /// </summary>
    private BasePanel GetPnl(UIPanelType pnl)
    {
        if (panelDict.ContainsKey(pnl))
            return panelDict[pnl];
        return null;
    }
    /// <summary>
    /// Does nothing unless isDestroy is true. It then finds the panel's type by searching the cache
    /// by value, destroys the GameObject, removes the entry and unloads unused assets.
    /// </summary>
    private void DestroyPanel(BasePanel panel, bool isDestroy)
    {
        if (!isDestroy)
        {
            return;
        }
        // Null marks "not found", so a panel missing from the cache is left alone.
        UIPanelType panelType = UIPanelType.Null;
        foreach (var item in panelDict)
        {
            if (item.Value.Equals(panel))
            {
                panelType = item.Key;
                break;
            }
        }

        if (UIPanelType.Null != panelType)
        {
            Destroy(panel.gameObject);
            panelDict.Remove(panelType);
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// 关闭panel
    /// </summary>
    public void PopPanel(bool isDestroy = false)
    {
        StartCoroutine(PopPanelCoroutine(isDestroy));
    }



    /// <summary>
    /// With an empty stack nothing happens. Otherwise the top is popped, moved to BaseLayer, exited
    /// and optionally destroyed. After one more frame the new top, if any, goes back to PopLayer
    /// and gets OnResume.
    /// </summary>
    IEnumerator PopPanelCoroutine(bool isDestroy = false)
    {
        yield return null;
        if (panelStack == null)
        {
            panelStack = new Stack<BasePanel>();
        }
        if (panelStack.Count <= 0)
            yield break;
        //关闭栈顶的panel
        BasePanel topPanel = panelStack.Pop();
        topPanel.transform.SetParent(BaseLayer, false);
        topPanel.OnExit();
        DestroyPanel(topPanel, isDestroy);
        yield return null;
        if (panelStack.Count <= 0)
            yield break;
        BasePanel topPanel2 = panelStack.Peek();
        if (null != topPanel2)
        {
            topPanel2.transform.SetParent(PopLayer, false);
            topPanel2.OnResume();
        }
    }

    /// <summary>
    /// 关闭游戏界面
    /// </summary>
    public void PopGame()
    {
        StartCoroutine(PopGameCoroutine());
    }

    /// <summary>
    /// Chooses which game transform to unload from the play mode. Review and day-task modes take it
    /// from the cached LoadingGame panel, Pk mode from PkQuestionMgr, and Null, Pkhome and unlisted
    /// modes leave none.
    /// </summary>
    IEnumerator PopGameCoroutine()
    {
        Transform game = null;
        //关闭游戏面板
        switch (DataMgr.Instance.GamePlayMode)
        {
            case GamePlayModeEnum.Null:
                break;
            case GamePlayModeEnum.Review:
            case GamePlayModeEnum.DayTask:
            case GamePlayModeEnum.DayTaskRestart:
            case GamePlayModeEnum.DayTaskClg:
                // Reads only the cache, so no panel is loaded just to find its game.
                BasePanel pnlGame = GetPanelFormDic(UIPanelType.LoadingGame);
                LoadingGamePanel loadingGamePanel = pnlGame as LoadingGamePanel;
                if (loadingGamePanel != null)
                {
                    game = loadingGamePanel.game;
                }
                break;
            case GamePlayModeEnum.Pk:
                game = PkQuestionMgr.Instance.game;
                break;
            case GamePlayModeEnum.Pkhome:
                break;
        }

        // PkQuestionMgr's Game is cleared whenever a game is destroyed here, whatever mode
        // supplied it.
        if (game != null)
        {
            Destroy(game.gameObject);
            PkQuestionMgr.Instance.Game = null;
            game = null;
            Resources.UnloadUnusedAssets();
        }
        Debuger.Log("完成卸载游戏！");
        yield return null;
    }

    /// <summary>
    /// 暂停/继续游戏
    /// </summary>
    public void PauseGame(bool isPause = true)
    {
        // Same mode switch as PopGameCoroutine, but Null and Home are also covered. There the
        // DeveloperGame panel is used when LoginModule's isGameMode is set or the access type is
        // DeveloperGame, and the LoadingGame panel otherwise.
        Transform game = null;
        switch (DataMgr.Instance.GamePlayMode)
        {
            case GamePlayModeEnum.Null:
            case GamePlayModeEnum.Home:
            case GamePlayModeEnum.Review:
            case GamePlayModeEnum.DayTask:
            case GamePlayModeEnum.DayTaskRestart:
            case GamePlayModeEnum.DayTaskClg:
                BasePanel pnlGame = null;
                if (LoginModule.Instance.isGameMode)
                {
                    pnlGame = GetPanelFormDic(UIPanelType.DeveloperGame);
                    DeveloperGamePanel developerGamePanel = pnlGame as DeveloperGamePanel;
                    if (developerGamePanel != null)
                    {
                        game = developerGamePanel.game;
                    }
                }
                else
                {
                    if (GameAccessTypeEnum.DeveloperGame.Equals(GlobalConfig.Instance.gameAccessEnum))
                    {
                        pnlGame = GetPanelFormDic(UIPanelType.DeveloperGame);
                        DeveloperGamePanel developerGamePanel = pnlGame as DeveloperGamePanel;
                        if (developerGamePanel != null)
                        {
                            game = developerGamePanel.game;
                        }
                    }
                    else
                    {
                        pnlGame = GetPanelFormDic(UIPanelType.LoadingGame);
                        LoadingGamePanel loadingGamePanel = pnlGame as LoadingGamePanel;
                        if (loadingGamePanel != null)
                        {
                            game = loadingGamePanel.game;
                        }
                    }
                }
                break;
            case GamePlayModeEnum.Pk:
                game = PkQuestionMgr.Instance.game;
                break;
            case GamePlayModeEnum.Pkhome:
                break;
        }

        if (game != null)
        {
            // Only the game's root object is searched for GameBasePanel; if it has none, nothing
            // is paused.
            GameBasePanel panel = game.GetComponent<GameBasePanel>();
            if (panel != null)
                panel.SetPause(isPause);
        }
    }

    /// <summary>
    /// 打开PK主页
    /// </summary>
    public void PushPkHome(bool isDestroy = false)
    {
        string pnlName = BaseJson<ChannelConfigJsonMgr, ChannelConfigJson>.Instance.GetPkHomePanel(GlobalConfig.Instance.channel);
        if (!ResMgr.Instance.LocalBundleExist(pnlName))
        {
            return;
        }

        if ("PKHomePanel".Equals(pnlName))
        { 
            PushPanelAsync(UIPanelType.PKHome, isDestroy);
        }
        else
        {
            PushPanelAsync(UIPanelType.PKHomeMonth, isDestroy);
        }
    }

    /// <summary>
    /// Creates the cache on first use. Callers treat a null result as "not yet instantiated".
    /// </summary>
    private BasePanel GetPanelFormDic(UIPanelType panelType)
    {
        if (panelDict == null)
        {
            panelDict = new Dictionary<UIPanelType, BasePanel>();
        }
        BasePanel panel = panelDict.TryGet(panelType);
        return panel;
    }

    /// <summary>
    /// Synchronous load. A cached panel is just moved back to PopLayer. Otherwise, under resHotfix
    /// with a non-local entry, the asset is loaded from ResMgr by the name type + "Panel" (e.g.
    /// PKHome → "PKHomePanel"). In every other case the configured path is loaded from Resources.
    /// </summary>
    private BasePanel GetPanel(UIPanelType panelType)
    {
        BasePanel panel = GetPanelFormDic(panelType);
        if (panel == null)
        {
            UIInfoItem panelInfo = panelPathDict.TryGet(panelType);
            string panelPath = panelInfo.path;
            bool panelLocal = panelInfo.local;
            GameObject panelGameObject = null;
            if (GlobalConfig.Instance.resHotfix)
            {
                if (!panelLocal)
                {
                    var obj = ResMgr.Instance.LoadAssetSync(panelType.ToString() + "Panel");
                    panelGameObject = Instantiate(obj) as GameObject;
                    //换肤
                    var skeletons = panelGameObject.GetComponentsInChildren<SkeletonGraphic>();
                    foreach (var item in skeletons)
                    {
                        // Each SkeletonGraphic in the new panel gets its material's shader set to
                        // the Spine premultiplied-alpha shader, found by name.
                        item.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
                    }
                }
                else
                {
                    panelGameObject = Instantiate(Resources.Load(panelPath)) as GameObject;
                }
            }
            else
            {
                panelGameObject = Instantiate(Resources.Load(panelPath)) as GameObject;
            }
            panelGameObject.transform.SetParent(PopLayer, false);
            // The panel is cached before it is returned, so a second request reuses this instance.
            panelDict.Add(panelType, panelGameObject.GetComponent<BasePanel>());
            return panelGameObject.GetComponent<BasePanel>();
        }
        else
        {
            panel.transform.SetParent(PopLayer, false);
            return panel;
        }
    }

    /// <summary>
    /// Like GetPanel but spread over frames. The stopwatch measures request-to-ready time, and one
    /// frame always passes before the cache is checked.
    /// </summary>
    private IEnumerator GetPanelAsync(UIPanelType panelType, System.Action<BasePanel> callBack)
    {
        Stopwatch sw = new Stopwatch();
        sw.Reset();
        sw.Start();
        BasePanel panel = GetPanelFormDic(panelType);
        yield return null;
        if (panel == null)
        {
            UIInfoItem pathInfo = panelPathDict.TryGet(panelType);
            string path = pathInfo.path;
            bool local = pathInfo.local;
            GameObject uiPanel = null;
            if (GlobalConfig.Instance.resHotfix)
            {
                if (!local)
                {
                    // ResMgr calls back with a finished flag. Only a finished load instantiates,
                    // caches and hands over the panel; otherwise no panel is created and callBack
                    // is not invoked.
                    ResMgr.Instance.LoadAssetAsync(panelType.ToString() + "Panel", (isFinsih, assetName, asset) => {
                        if (isFinsih)
                        {
                            uiPanel = Instantiate(asset as GameObject);
                            //换肤
                            var skeletons = uiPanel.GetComponentsInChildren<SkeletonGraphic>();
                            foreach (var item in skeletons)
                            {
                                item.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
                            }

                            uiPanel.transform.SetParent(PopLayer, false);
                            panelDict.Add(panelType, uiPanel.GetComponent<BasePanel>());
                            if (callBack != null)
                            {
                                callBack(uiPanel.GetComponent<BasePanel>());
                                //设置面板加载完时间
                                if (TimeCounter.Instance)
                                {
                                    TimeCounter.Instance.SetPnlTime(string.Format("open {0}Panel time：{1}ms", panelType.ToString(), sw.ElapsedMilliseconds.ToString()));
                                    UnityEngine.Debug.LogFormat("open {0}Panel time：{1}ms", panelType.ToString(), sw.ElapsedMilliseconds.ToString());
                                }
                                sw.Stop();
                            }
                        }
                    });
                    // Ends the coroutine here so the Resources fallback below does not also run
                    // for a ResMgr load.
                    yield break;
                }
            }
            // Used for local entries and whenever resHotfix is off; the coroutine waits until the
            // request completes.
            ResourceRequest rq = Resources.LoadAsync<GameObject>(path);
            yield return rq;
            uiPanel = Instantiate(rq.asset as GameObject);
            rq = null;
            uiPanel.transform.SetParent(PopLayer, false);
            panelDict.Add(panelType, uiPanel.GetComponent<BasePanel>());
            if (callBack != null)
            {
                callBack(uiPanel.GetComponent<BasePanel>());
            }
        }
        else
        {
            panel.transform.SetParent(PopLayer, false);
            if (callBack != null)
            {
                callBack(panel);
            }
        }
        
    }

    /// <summary>
    /// Loads Resources/Config/UIPanelType and maps each entry's panel type to its path and local
    /// flag. A type listed twice makes Dictionary.Add throw.
    /// </summary>
    private void ParseUIPanelTypeJson()
    {
        panelPathDict = new Dictionary<UIPanelType, UIInfoItem>();
        TextAsset ta = Resources.Load<TextAsset>("Config/UIPanelType");
        UIPanelTypeJson jsonObject = JsonUtility.FromJson<UIPanelTypeJson>(ta.text);
        foreach (UIPanelInfo info in jsonObject.infoList)
        {
            UIInfoItem infoItem = new UIInfoItem(info.path, info.local);
            panelPathDict.Add(info.panelType, infoItem);
        }
    }

    #region 数据字典及相关类定义
    /// <summary>
    /// path is the Resources path; local keeps a panel on Resources loading even when resHotfix is
    /// on.
    /// </summary>
    class UIInfoItem
    {
        public string path;
        public bool local;

        public UIInfoItem(string path, bool local)
        {
            this.path = path;
            this.local = local;
        }
    }

    /// <summary>
    /// Root object for JsonUtility; the field name infoList must match the JSON key.
    /// </summary>
    [System.Serializable]
    class UIPanelTypeJson
    {
        public List<UIPanelInfo> infoList;
    }
    #endregion

    // Update is called once per frame
    private void Update()
    {
        // Reset to 1 every frame, so any other value written to it lasts at most until the next
        // Update.
        loadingProgress = 1;
    }
}
