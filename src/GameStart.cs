/*
 * Bootstraps the game from a single scene object. Awake builds every manager as a child of this
 * object, plus the Canvas with its BaseLayer and PopLayer and a SoundPool. Start then creates the
 * channel's payment SDK. Only when that SDK calls back through Init does OpenFirstPanel ask
 * UIManager for the first panel, picked by GlobalConfig's access mode. Because the managers are
 * built in Awake, they exist before any Start runs, including this one.
 */
using UnityEngine;
using ETHotfix;

/// <summary>
/// 启动脚本：场景里唯一预先存在的物体。创建全局配置、各管理器和界面层，
/// 初始化渠道配置与支付SDK，然后按 GlobalConfig.gameAccessEnum 打开第一个界面
/// </summary>
public class GameStart : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("GameStart-Awake()");
        //全局配置，渠道配置必须在第一次读取全局配置前初始化
        CreateManager<GlobalConfig>();
        CreateManager<BuildChannelConfigComponent>().InitConfig();

        //界面层，UIManager 按名字查找
        Transform canvas = new GameObject("Canvas").transform;
        // The layers are made before UIManager is created below, so they already exist when it is.
        // Passing false to SetParent keeps the local values instead of converting world ones.
        canvas.SetParent(transform, false);
        new GameObject("BaseLayer").transform.SetParent(canvas, false);
        new GameObject("PopLayer").transform.SetParent(canvas, false);
        //声音池，SoundComponent 按名字查找
        new GameObject("SoundPool").transform.SetParent(transform, false);

        //管理器
        CreateManager<DoCoroutine>();
        CreateManager<DebugConfigMgr>();
        CreateManager<AndroidCallBack>();
        CreateManager<PlatformCallBack>();
        CreateManager<NetCheck>();
        CreateManager<WebConnector>();
        CreateManager<UnityWebMgr>();
        CreateManager<LoginModule>();
        CreateManager<ResMgr>();
        CreateManager<ResourcesMgr>();
        CreateManager<AssetVersionUpdate>();
        CreateManager<DataMgr>();
        CreateManager<ScoreDataMgr>();
        CreateManager<PropDataMgr>();
        CreateManager<PkQuestionMgr>();
        CreateManager<MidadorConfigJsonMgr>();
        CreateManager<MidadorPrizeCountConfig>();
        CreateManager<SoundComponent>();
        CreateManager<SoundMgr>();
        CreateManager<InputMgr>();
        CreateManager<IntroduceMgr>();
        CreateManager<GameTool>();
        CreateManager<QRMgr>();
        CreateManager<GameApplication>();
        CreateManager<HomeQuit>();
        CreateManager<UIManager>();

        //远程配置表（从资源服务器下载）
        CreateManager<HomePageConfigJson>();
        CreateManager<HomePageButtomBtnsConfigJson>();
        CreateManager<HomePageLogicConfigJson>();
        CreateManager<HomePageJudgeConfigJson>();
        CreateManager<HomePageMathConfigJson>();
        CreateManager<HomePageMemoryConfigJson>();
        CreateManager<HomePageObserveConfigJson>();
        CreateManager<HeadImageJsonMgr>();
        CreateManager<SkinJsonMgr>();
        CreateManager<ShopGoodJsonMgr>();
        CreateManager<ChannelPriceJsonMgr>();
        CreateManager<PKRivalJson>();
        CreateManager<PKGameRemveJsonMgr>();
        CreateManager<ParentTalkJsonMgr>();
        CreateManager<GameNpcTalkAnimMgr>();
        CreateManager<GameNpcTalkTextMgr>();
        CreateManager<UnitNpcTalkAnimMgr>();
        CreateManager<UnitNpcTalkTextMgr>();
        CreateManager<UnitEndNpcTalkAnimMgr>();
        CreateManager<UnitEndNpcTalkTextMgr>();
    }

    void Start()
    {
        Debug.Log("GameStart-Start()");
        //渠道支付SDK，初始化完成后打开第一个界面
        LoginModule login = SingletonMono<LoginModule>.Instance;
        // The SDK is chosen from GlobalConfig's channel, whose channel config the Awake order
        // above has already initialised.
        login.paySdk = PaySDKFactory.CreateSDK(SingletonMono<GlobalConfig>.Instance.channel);
        // payPanel is the same object as paySdk seen as IPayPanel. It is null when the SDK does
        // not implement that interface.
        login.payPanel = login.paySdk as IPayPanel;
        // The first panel opens only when the SDK invokes this callback, so if it never does, no
        // panel appears.
        login.paySdk.Init(OpenFirstPanel);
    }

    /// <summary>
    /// 管理器从同名预制体创建，挂在启动物体下，物体名即管理器名（原生回调按名字查找）
    /// </summary>
    private T CreateManager<T>() where T : Component
    {
        // A prefab named exactly like the type must exist under Resources, because Instantiate
        // fails when Load returns null. The copy is parented to this object.
        GameObject go = Instantiate(Resources.Load<GameObject>(typeof(T).Name), transform);
        // Renaming drops the "(Clone)" suffix that Unity adds to instantiated copies.
        go.name = typeof(T).Name;
        T manager = go.GetComponent<T>();
        // A prefab without the component still works, because the component is added here.
        if (manager == null)
        {
            manager = go.AddComponent<T>();
        }
        return manager;
    }

    /// <summary>
    /// 按访问方式打开第一个界面
    /// </summary>
    private void OpenFirstPanel()
    {
        GameAccessTypeEnum access = SingletonMono<GlobalConfig>.Instance.gameAccessEnum;
        Debug.Log("GameStart-OpenFirstPanel:" + access);
        switch (access)
        {
            case GameAccessTypeEnum.DeveloperGame:
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.DeveloperGame);
                break;
            case GameAccessTypeEnum.DeveloperPk:
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PKHome);
                break;
            // All three NPC access modes open the same developer NPC talk panel, and any mode not
            // listed opens HomePage.
            case GameAccessTypeEnum.NpcUnitStart:
            case GameAccessTypeEnum.NpcUnitLevel:
            case GameAccessTypeEnum.NpcUnitEnd:
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.DeveloperNpcTalk);
                break;
            default:
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.HomePage);
                break;
        }
    }
}
