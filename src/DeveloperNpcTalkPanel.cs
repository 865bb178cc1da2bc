/*
 * Plays a scripted NPC dialogue chosen by GlobalConfig's access type. OnEnter builds the ordered
 * entry list for the configured unit or level, loads voice sounds, then background prefabs, then
 * NPC prefabs in nested callbacks, and starts the first entry. Each entry is an
 * underscore-separated string giving the NPC, its animation, its screen side, its display type and
 * an optional background and idle animation. Update drives NpcUpdate, which waits for the current
 * voice clip to stop, holds a short gap, then plays the next entry's sound, text and spine
 * together, all keyed by playIndex, until FinishNpc destroys what was loaded.
 */
using ETHotfix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class DeveloperNpcTalkPanel : BasePanel
{
    /// <summary>
    /// 舞台
    /// </summary>
    Transform bgs;
    /// <summary>
    /// 角色
    /// </summary>
    Transform npcs;
    /// <summary>
    /// 遮罩层
    /// </summary>
    public Transform mask;
    /// <summary>
    /// 控制面板
    /// </summary>
    Button nextBtn;

    Text Text_name_left;
    Text Text_talkabout_left;
    Text Text_name_right;
    Text Text_talkabout_right;
    Text Text_name_center;
    Text Text_talkabout_center;

    Transform npcLocation_center;
    Transform npcLocation_left;
    Transform npcLocation_right;

    Transform paper_panel;

    Transform finger;

    /// <summary>
    /// Set by InitData; together they select the dialogue data, the voice keys and the sound asset
    /// names, so all three stay in step.
    /// </summary>
    int playUnit = 1;
    int playLevel = 1;

    /// <summary>
    /// True when DataMgr reports no day-task access; ShowNextBtn then keeps the next button hidden
    /// and disabled.
    /// </summary>
    bool isFirstIn = true;

    /// <summary>
    /// 全部角色动画集合
    /// </summary>
    List<string> npcNames = new List<string>();

    /// <summary>
    /// 全部角色动画集合
    /// </summary>
    Dictionary<string, Transform> npcsTrans_dic = new Dictionary<string, Transform>();

    /// <summary>
    /// 角色spine动画播放顺序的数组
    /// </summary>
    List<string> mNpcSpineOrder = new List<string>();

    /// <summary>
    /// 角色动画加载完成时记录的数组
    /// </summary>
    Dictionary<string, Transform> npcBg_dic = new Dictionary<string, Transform>();

    /// <summary>
    /// 开场角色动画
    /// </summary>
    public Transform loading_spine;

    /// <summary>
    /// Zero-based position in mNpcSpineOrder; the text and voice lookups pass playIndex + 1 because
    /// their data is numbered from 1.
    /// </summary>
    private int playIndex;
    /// <summary>
    /// Set per entry by NpcPlaySpine; chooses whether NpcTalkCompleteSpine freezes the animation
    /// (true) or switches it to the idle animation (false).
    /// </summary>
    private bool isFilm;

    private string currenSpineName = string.Empty; //主播放
    private string idleName = "daiji"; //待机动画名称

    /// <summary>
    /// Set when the first entry starts; NpcUpdate does nothing until then, and it is cleared after
    /// the last entry.
    /// </summary>
    private bool IsNpcPlay;
    /// <summary>
    /// 两段播音的间隔时间
    /// </summary>
    private float mIntervalTimer;

    /// <summary>
    /// 两段播音的间隔时间
    /// </summary>
    private float mIntervalTime = 0.7f;

    protected override void Start()
    {
        base.Start();
        // Every reference is looked up by key from the ReferenceCollector; OnEnter, InitData and
        // ShowNextBtn use these fields, so they need Start to have run first.
        ReferenceCollector refCollect = transform.GetComponent<ReferenceCollector>();
        npcs = refCollect.Get<GameObject>("npcs").transform;
        bgs = refCollect.Get<GameObject>("bgs").transform;
        nextBtn = refCollect.Get<GameObject>("btn_next").GetComponent<Button>();
        nextBtn.onClick.AddListener(OnNextBtnClick);
        finger = refCollect.Get<GameObject>("Finger").transform;
        finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

        Text_name_left = refCollect.Get<GameObject>("Text_name_left").GetComponent<Text>();
        Text_talkabout_left = refCollect.Get<GameObject>("Text_talkabout_left").GetComponent<Text>();
        Text_name_right = refCollect.Get<GameObject>("Text_name_right").GetComponent<Text>();
        Text_talkabout_right = refCollect.Get<GameObject>("Text_talkabout_right").GetComponent<Text>();
        Text_name_center = refCollect.Get<GameObject>("Text_name_center").GetComponent<Text>();
        Text_talkabout_center = refCollect.Get<GameObject>("Text_talkabout_center").GetComponent<Text>();

        npcLocation_center = refCollect.Get<GameObject>("npcLocation_center").transform;
        npcLocation_left = refCollect.Get<GameObject>("npcLocation_left").transform;
        npcLocation_right = refCollect.Get<GameObject>("npcLocation_right").transform;

        paper_panel = refCollect.Get<GameObject>("paper_pnl").transform;
    }

    /// <summary>
    /// 结束角色播音
    /// </summary>
    void FinishNpc()
    {
        UnloadAssets();

        paper_panel.gameObject.SetActive(false);

        loading_spine.gameObject.SetActive(false);
    }

    /// <summary>
    /// 结束角色播音
    /// </summary>
    void FinsihUnitNpc()
    {
        SingletonMono<DataMgr>.Instance.NpcType = NpcTypeEnum.GameStartNpc;

        // In DayTaskClg mode the panel is re-entered at once; otherwise OnEnter runs only when
        // DataMgr invokes the SetAccessDayTask callback.
        if (SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.DayTaskClg))
        {
            OnEnter();
        }
        else
        {
            SingletonMono<DataMgr>.Instance.SetAccessDayTask(() =>
            {
                OnEnter();
            });
        }
    }

    void FinishGameNpc()
    {
        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.LoadingGame);
    }

    void FinishUnitEndNpc()
    {
        //暂时直接跳转，不播放单元结算动画
        StartCoroutine(PushPnl());
    }

    IEnumerator PushPnl()
    {
        // Pops this panel, then waits one frame before pushing Report and LoadingGame, so the pop
        // and the push run in separate frames.
        SingletonMono<UIManager>.Instance.PopPanel();
        yield return null;
        SingletonMono<UIManager>.Instance.PushPnl(UIPanelType.Report, UIPanelType.LoadingGame);
    }

    /// <summary>
    /// Npc角色说话完毕后，播放的spine模式
    /// </summary>
    void NpcTalkCompleteSpine()
    {
        if (currenSpineName.Contains("daiji")) return;

        if (npcsTrans_dic != null && npcsTrans_dic.ContainsKey(currenSpineName))
        {
            //停止当前说话的Npc播放待机动画
            if (isFilm)
            {
                NpcSpineTool.TimeScale(npcsTrans_dic[currenSpineName], 0);
            }
            else
            {
                NpcSpineTool.SetAnimation(npcsTrans_dic[currenSpineName], 0, idleName);
            }
            currenSpineName = idleName;
        }

    }

    /// <summary>
    /// 播放角色spine
    /// </summary>
    void NpcPlaySpine(string npcName, string animName, string animLocation, string animType)
    {
        // Both guards drop the entry silently, leaving currenSpineName, the text panel and the
        // mask from the previous entry unchanged.
        if (npcsTrans_dic.Count == 0) return;

        if (!npcsTrans_dic.ContainsKey(npcName)) return;

        

        currenSpineName = npcName;

        // SetTxtPnlLocation receives spineLocation by ref and may replace it according to
        // animLocation; npcLocation_left is the starting value.
        Transform spineLocation = npcLocation_left;

        NpcSpineTool.SetTxtPnlLocation(animLocation, ref spineLocation, npcLocation_left, npcLocation_right, npcLocation_center,
            Text_name_left, Text_talkabout_left, Text_name_right, Text_talkabout_right, Text_name_center, Text_talkabout_center);

        // Only the exact string nofilm shows the paper panel at 0.8 scale with the mask; any other
        // type hides both and marks the entry as film.
        if (animType == "nofilm")
        {
            isFilm = false;
            paper_panel.localScale = 0.8f * Vector3.one;
            mask.gameObject.SetActive(true);
        }
        else
        {
            isFilm = true;
            paper_panel.localScale = Vector3.zero;
            mask.gameObject.SetActive(false);
        }

        NpcSpineTool.SetActive(npcsTrans_dic[npcName], true);
        // The track is cleared before the new animation is set, and only the x of the chosen
        // anchor is used, with y and z at zero.
        NpcSpineTool.ClearTrack(npcsTrans_dic[npcName]);
        NpcSpineTool.SetAnimation(npcsTrans_dic[npcName], 0, animName);
        NpcSpineTool.SetLocation(npcsTrans_dic[npcName], new Vector3(spineLocation.localPosition.x, 0, 0));
    }

    void HideNpcSpine(string npcName)
    {
        // Resetting to the setup pose before hiding makes this NPC start from its setup pose the
        // next time it is shown. The name must be a key of npcsTrans_dic, or the indexer throws
        // KeyNotFoundException.
        NpcSpineTool.SetToSetupPose(npcsTrans_dic[npcName]);
        NpcSpineTool.SetActive(npcsTrans_dic[npcName], false);
    }

    /// <summary>
    /// 按播放顺序播放角色spine以及bg
    /// </summary>
    void NpcPlaySpineInOrder(int index)
    {
        #region 方式1
        // The previous entry's NPC is hidden first; when two entries in a row use the same NPC it
        // is hidden and then shown again by NpcPlaySpine.
        if (index >= 1)
        {
            var lastArray = mNpcSpineOrder[index - 1].Split(new[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
            HideNpcSpine(lastArray[0]);
        }
        #endregion

        // Fields are split on underscores with empty parts dropped: for an entry like
        // A_talk_right_nofilm_BG2 the NPC is A, the animation talk, the side right, the type
        // nofilm and the background BG2; a sixth field would replace idleName.
        var dataArray = mNpcSpineOrder[index].Split(new[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);

        if (dataArray.Length >= 5)
        {
            SetNpcBg(dataArray[4]);
        }

        if (dataArray.Length >= 6)
        {
            // InitData does not reset idleName, so a value set here stays for all later entries
            // without a sixth field, including later runs of the panel.
            idleName = dataArray[5];
        }

        Debug.LogFormat("播放动画:{0}, {1}", dataArray[0], dataArray[1]);
        NpcPlaySpine(dataArray[0], dataArray[1], dataArray[2], dataArray[3]);
    }

    void SetNpcBg(string bgName)
    {
        // Only the background whose key equals bgName is scaled to 1.5; every other one is scaled
        // to zero to hide it, and an unknown name hides them all.
        foreach (var item in npcBg_dic)
        {
            if (item.Key.Equals(bgName))
            {
                item.Value.localScale = 1.5f * Vector3.one;
            }
            else
            {
                item.Value.localScale = Vector3.zero;
            }
        }
    }

    void NpcTalkText(int talkIndex)
    {
        string[] array = null;
        // The text comes from the manager matching NpcType, using the 1-based index; array[0] is
        // the speaker name and array[1] the line. NpcType must be one of the three named cases,
        // because array stays null otherwise.
        switch (SingletonMono<DataMgr>.Instance.NpcType)
        {
            case NpcTypeEnum.Null:
                break;
            case NpcTypeEnum.UnitStartNpc:
                array = UnitNpcTalkTextMgr.Instance.GetUnitNpcTalkText(playUnit, talkIndex + 1);
                break;
            case NpcTypeEnum.GameStartNpc:
                array = GameNpcTalkTextMgr.Instance.GetGameNpcTalkText(playUnit, playLevel, talkIndex + 1);
                break;
            case NpcTypeEnum.UnitEndNpc:
                array = UnitEndNpcTalkTextMgr.Instance.GetUnitEndNpcTalkText(playUnit, talkIndex + 1);
                break;
            default:
                break;
        }
        var dataArray = mNpcSpineOrder[talkIndex].Split(new[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
        // The side field picks which name and text boxes receive the line; an unknown side falls
        // back to the left boxes, and the other boxes keep their previous text.
        switch (dataArray[2])
        {
            case "left":
                Text_name_left.text = array[0];
                Text_talkabout_left.text = array[1];
                break;
            case "right":
                Text_name_right.text = array[0];
                Text_talkabout_right.text = array[1];
                break;
            case "center":
                Text_name_center.text = array[0];
                Text_talkabout_center.text = array[1];
                break;
            default:
                Text_name_left.text = array[0];
                Text_talkabout_left.text = array[1];
                break;
        }
    }

    /// <summary>
    /// The voice key is built from unit and level, and the clip number is index + 1: for unit 3,
    /// level 2 in GameStartNpc mode and playIndex 0 this is primaryt3l2, clip 1. NpcStopSound and
    /// IsNpcPlayingSound build the same keys and must stay identical to this.
    /// </summary>
    void NpcPlaySound(int index)
    {
        switch (SingletonMono<DataMgr>.Instance.NpcType)
        {
            case NpcTypeEnum.Null:
                break;
            case NpcTypeEnum.UnitStartNpc:
                SingletonMono<SoundMgr>.Instance.PlayNpcSound("primaryunit" + playUnit, (index + 1));
                break;
            case NpcTypeEnum.GameStartNpc:
                SingletonMono<SoundMgr>.Instance.PlayNpcSound("primaryt" + playUnit + "l" + playLevel, (index + 1));
                break;
            case NpcTypeEnum.UnitEndNpc:
                SingletonMono<SoundMgr>.Instance.PlayNpcSound("primaryendunit" + playUnit, (index + 1));
                break;
            default:
                break;
        }
    }
    void NpcStopSound(int index)
    {
        switch (SingletonMono<DataMgr>.Instance.NpcType)
        {
            case NpcTypeEnum.Null:
                break;
            case NpcTypeEnum.UnitStartNpc:
                SingletonMono<SoundMgr>.Instance.StopNpcSound("primaryunit" + playUnit, (index + 1));
                break;
            case NpcTypeEnum.GameStartNpc:
                SingletonMono<SoundMgr>.Instance.StopNpcSound("primaryt" + playUnit + "l" + playLevel, (index + 1));
                break;
            case NpcTypeEnum.UnitEndNpc:
                SingletonMono<SoundMgr>.Instance.StopNpcSound("primaryendunit" + playUnit, (index + 1));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns false for NpcTypeEnum.Null or an unknown type, which NpcUpdate treats as the clip
    /// having ended.
    /// </summary>
    bool IsNpcPlayingSound(int index)
    {
        bool play = false;
        switch (SingletonMono<DataMgr>.Instance.NpcType)
        {
            case NpcTypeEnum.Null:
                break;
            case NpcTypeEnum.UnitStartNpc:
                play = SingletonMono<SoundMgr>.Instance.isNpcPlaying("primaryunit" + playUnit, (index + 1));
                break;
            case NpcTypeEnum.GameStartNpc:
                play = SingletonMono<SoundMgr>.Instance.isNpcPlaying("primaryt" + playUnit + "l" + playLevel, (index + 1));
                break;
            case NpcTypeEnum.UnitEndNpc:
                play = SingletonMono<SoundMgr>.Instance.isNpcPlaying("primaryendunit" + playUnit, (index + 1));
                break;
            default:
                break;
        }
        return play;
    }

    /// <summary>
    /// 展示完UI界面后播放
    /// </summary>
    void ShowNpcTalkUI()
    {
        // Starts the entry at playIndex with voice, text and animation in that order, then sets
        // IsNpcPlay so NpcUpdate begins polling.
        NpcPlaySound(playIndex);
        NpcTalkText(playIndex);
        NpcPlaySpineInOrder(playIndex);

        IsNpcPlay = true;
    }

    void DestroyNpc()
    {
        // Destroys every instantiated background and NPC, then empties both dictionaries and the
        // play order; npcNames is left for InitData to clear.
        if (npcBg_dic != null && npcBg_dic.Count > 0)
        {
            foreach (var item in npcBg_dic)
            {
                Transform npcOj = item.Value;
                if (npcOj != null)
                {
                    Destroy(npcOj.gameObject);
                }
            }
            npcBg_dic.Clear();
        }

        if (npcsTrans_dic != null && npcsTrans_dic.Count > 0)
        {
            foreach (var item in npcsTrans_dic)
            {
                Transform npcOj = item.Value;
                if (npcOj != null)
                {
                    Destroy(npcOj.gameObject);
                }
            }
            npcsTrans_dic.Clear();
        }

        mNpcSpineOrder.Clear();
    }

    private void OnNextBtnClick()
    {
    }

    void ShowNextBtn()
    {
        // The button is hidden by scale zero and disabled; in DayTaskClg mode, or when this is not
        // the first entry, it is shown and selected so it has focus.
        if(SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.DayTaskClg))
        {
            nextBtn.transform.localScale = Vector3.one;
            nextBtn.interactable = true;
            nextBtn.Select();
        }
        else if (isFirstIn)
        {
            nextBtn.transform.localScale = Vector3.zero;
            nextBtn.interactable = false;
        }
        else
        {
            nextBtn.transform.localScale = Vector3.one;
            nextBtn.interactable = true;
            nextBtn.Select();
        }
    }

    IEnumerator StartNpc()
    {
        yield return null;
        ShowNpcTalkUI();
    }
    
    void DownloadBGPrefabs(List<string> bgNames, System.Action callBack)
    {
       
        // count is shared by every load callback of this call and grows as each load completes, in
        // any order; callBack runs once count equals bgNames.Count. An empty list starts no load,
        // so callBack is never called. InitData empties npcBg_dic beforehand, so the skip below
        // normally does not apply.
        int count = 0;
        for (int i = 0; i < bgNames.Count; i++)
        {
            if (npcBg_dic.ContainsKey(bgNames[i])) continue;
            SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServer<GameObject>(bgNames[i].ToLower(), (bgOj, name) =>
            {
                Transform bg = ResourcesMgr.InstantiateInstance(bgOj.transform, bgs, Vector3.zero, Vector3.zero);
                // Keys are stored upper-cased from the name the loader passes back, so SetNpcBg's
                // exact Equals only matches a background field written the same way.
                npcBg_dic.Add(name.ToUpper(), bg);
                
                count++;
                if (count == bgNames.Count)
                {
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
            });
        }
    }
    void DownloadNpcPrefabs(List<string> npcNames,System.Action callBack)
    {
        // Uses the same counting as DownloadBGPrefabs. Each NPC is placed under npcs at unit scale
        // and hidden until NpcPlaySpine shows it; a name loaded twice would make Add throw, which
        // is why OnEnter removes duplicates from npcNames.
        int count=0;
        for (int i = 0; i < npcNames.Count; i++)
        {
            SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServer<GameObject>(npcNames[i], (npcOj, name) =>
            {
                Transform npc = ResourcesMgr.InstantiateInstance(npcOj.transform, npcs, Vector3.zero, Vector3.one);
                npcsTrans_dic.Add(name, npc);
                NpcSpineTool.SetActive(npc, false);

                count++;
                if (count == npcNames.Count)
                {
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
            });
        }
    }
    /// <summary>
    /// Resets playback state and all collections before each run. The switch then sets unit, level
    /// and NpcType from the developer settings, with level 1 for unit start and level 5 for unit
    /// end; OnEnter relies on the playUnit and playLevel set here.
    /// </summary>
    void InitData()
    {
        IsNpcPlay = false;

        mIntervalTimer = 0.0f;
        mIntervalTime = 0.7f;

        currenSpineName = string.Empty;

        playIndex = 0;
        npcNames.Clear();
       
        npcsTrans_dic.Clear();

        npcBg_dic.Clear();

        mNpcSpineOrder.Clear();

        switch (SingletonMono<GlobalConfig>.Instance.gameAccessEnum)
        {
            case GameAccessTypeEnum.NpcUnitStart:
                playUnit = SingletonMono<GlobalConfig>.Instance.developerNpcUnitStart.unit;
                playLevel = 1;
                SingletonMono<DataMgr>.Instance.NpcType = NpcTypeEnum.UnitStartNpc;
                break;
            case GameAccessTypeEnum.NpcUnitLevel:
                playUnit = SingletonMono<GlobalConfig>.Instance.developerNpcLevel.unit;
                playLevel = SingletonMono<GlobalConfig>.Instance.developerNpcLevel.level;
                SingletonMono<DataMgr>.Instance.NpcType = NpcTypeEnum.GameStartNpc;
                break;
            case GameAccessTypeEnum.NpcUnitEnd:
                playUnit = SingletonMono<GlobalConfig>.Instance.developerNpcUnitEnd.unit;
                playLevel = 5;
                SingletonMono<DataMgr>.Instance.NpcType = NpcTypeEnum.UnitEndNpc;
                break;
            default:
                break;
        }

        isFirstIn = !SingletonMono<DataMgr>.Instance.IsAccessDayTask;

        //设置手指提示可见
        finger.localScale = Vector3.one;

        Debuger.Log("unit and level:" + playUnit + "-" + playLevel);
    }

    public override void OnEnter(params object[] prams)
    {
        base.OnEnter(prams);
        canvasGroup.alpha = 1;
        paper_panel.localScale = Vector3.zero;
        nextBtn.transform.localScale = Vector3.zero;

        SingletonMono<SoundMgr>.Instance.PlayBGM("BGMNull", false, 0.48f);

        // InitData must run before the switch below, which reads the playUnit and playLevel it
        // sets.
        InitData();

        string[] npcAnimArray = null;
        string[] npcSoundArray = null;

        // Each case gets the ordered entries and builds one sound asset name per entry, numbered
        // from 1: unit 2 with three entries gives NpcGamePrimaryUnit2Talk1 to
        // NpcGamePrimaryUnit2Talk3. With any other access type npcAnimArray stays null and the
        // Length reads below throw.
        switch (SingletonMono<GlobalConfig>.Instance.gameAccessEnum)
        {
            case GameAccessTypeEnum.NpcUnitStart:
                npcAnimArray = UnitNpcTalkAnimMgr.Instance.GetUnitNpcTalkAnimAnims(playUnit);

                npcSoundArray = new string[npcAnimArray.Length];
                for (int j = 0; j < npcSoundArray.Length; j++)
                {
                    npcSoundArray[j] = "NpcGamePrimaryUnit" + playUnit + "Talk" + (j + 1);
                }


                break;
            case GameAccessTypeEnum.NpcUnitLevel:

                // The level case looks up its entries by a grade computed from unit and level
                // rather than by unit alone.
                int grade = GradeTool.ToGradeFromUnitAndLevel(playUnit, playLevel);
                npcAnimArray = GameNpcTalkAnimMgr.Instance.GetGameNpcTalkAnimAnims(grade);
                npcSoundArray = new string[npcAnimArray.Length];
                for (int j = 0; j < npcSoundArray.Length; j++)
                {
                    npcSoundArray[j] = "NpcGamePrimaryT" + playUnit + "L" + playLevel + "Talk" + (j + 1);
                }
                break;
            case GameAccessTypeEnum.NpcUnitEnd:
                // A unit of zero or below is treated as unit 1 for unit-end dialogue.
                playUnit = playUnit <= 0 ? 1 : playUnit;
                npcAnimArray = UnitEndNpcTalkAnimMgr.Instance.GetUnitEndNpcTalkAnimAnims(playUnit);
               
                npcSoundArray = new string[npcAnimArray.Length];
                for (int j = 0; j < npcSoundArray.Length; j++)
                {
                    npcSoundArray[j] = "NpcGamePrimaryEndUnit" + playUnit + "Talk" + (j + 1);
                }
                break;
            default:
                break;
        }

        // Collects distinct background names from the fifth field in first-seen order; entries
        // with fewer than five fields add none.
        List<string> bgNames = new List<string>();
        for (int i = 0; i < npcAnimArray.Length; i++)
        {
            string[] dataArray = npcAnimArray[i].Split(new[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);

            if (dataArray.Length >= 5)
            {
                if (bgNames.Contains(dataArray[4]))
                {
                    continue;
                }
                bgNames.Add(dataArray[4]);
            }
        }
        // NPC names are also taken only from entries with at least five fields, so an NPC named
        // only in shorter entries is never loaded and NpcPlaySpine skips it.
        for (int i = 0; i < npcAnimArray.Length; i++)
        {
            string[] dataArray = npcAnimArray[i].Split(new[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);

            if (dataArray.Length >= 5)
            {
                if (npcNames.Contains(dataArray[0]))
                {
                    continue;
                }
                npcNames.Add(dataArray[0]);
            }
        }

        foreach (var item in npcNames)
        {
            Debuger.Log(item);                
        }

        //先加载声音资源，再依次加载背景与角色
        SingletonMono<SoundComponent>.Instance.DownLoadSoundAssets(() =>
        {
            DownloadBGPrefabs(bgNames, () =>
            {
                DownloadNpcPrefabs(npcNames, () =>
                {
                    //把所有NpcName，动画名称，播放的位置按顺序输出出来播放
                    for (int i = 0; i < npcAnimArray.Length; i++)
                    {
                        // The order list is filled only inside the last callback, after sounds,
                        // backgrounds and NPCs have loaded, and playback starts right after from
                        // playIndex 0.
                        mNpcSpineOrder.Add(npcAnimArray[i]);
                    }

                    ShowNextBtn();

                    ShowNpcTalkUI();

                });

            });
        },npcSoundArray);
    }

    public override void OnPause()
    {
        base.OnPause();
        //暂停时隐藏手指提示
        finger.localScale = Vector3.zero;
    }

    public override void OnResume()
    {
        base.OnResume();
        //恢复时显示手指提示
        finger.localScale = Vector3.one;

    }

    public override void OnExit()
    {
        base.OnExit();
        //界面Exit后隐藏
        canvasGroup.alpha = 0;
        // Exit destroys the loaded NPCs and backgrounds, so the next OnEnter loads them again.
        UnloadAssets();
    }

    void UnloadAssets()
    {
        DestroyNpc();
        // Runs after DestroyNpc so that assets held only by the destroyed objects can be released.
        Resources.UnloadUnusedAssets();
    }
    private void Update()
    {
        // While the canvas group is not interactable nothing here runs, so the gap timer and the
        // move to the next entry stop as well.
        if (!canvasGroup.interactable)
            return;

        NpcUpdate();
        SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
        SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
    }

    void NpcUpdate()
    {
        // The gap timer grows only while the current clip is silent: with mIntervalTime at 0.7 and
        // 60 frames per second, the next entry starts about 42 frames after the clip ends.
        if (IsNpcPlay && !IsNpcPlayingSound(playIndex))
        {
            mIntervalTimer += Time.deltaTime;

            NpcTalkCompleteSpine();

            if (mIntervalTimer >= mIntervalTime)
            {
                playIndex++;
                // After the last entry, playback returns to index 0, FinishNpc destroys the loaded
                // objects, and IsNpcPlay is cleared so polling stops.
                if (playIndex >= mNpcSpineOrder.Count)
                {
                    mIntervalTimer = 0;
                    playIndex = 0;
                    FinishNpc();
                    IsNpcPlay = false;
                }
                else
                {
                    // Plays the next entry in the same order as ShowNpcTalkUI, and the timer
                    // restarts for the next gap.
                    NpcPlaySound(playIndex);
                    NpcTalkText(playIndex);
                    NpcPlaySpineInOrder(playIndex);
                    mIntervalTimer = 0;
                }
            }
        }
    }
}
