/*
 * Plays a scripted NPC dialogue for the unit start, game start or unit end, chosen by
 * DataMgr.NpcType, with one sound clip, one text line and one spine animation per step. OnEnter
 * resets state, reads the step strings for the current unit and level, collects the distinct
 * background and NPC names, then chains three downloads (sounds, backgrounds, NPC prefabs) before
 * filling mNpcSpineOrder and showing step 0. Update drives NpcUpdate, which waits until the step's
 * clip stops plus mIntervalTime seconds and then advances. After the last step FinishNpc destroys
 * the loaded objects and routes by NpcType; a finished unit-start dialogue switches the type to
 * GameStartNpc and re-enters this panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// Each step string splits on '_' with empty pieces dropped into NPC name, animation name, text
    /// position, display type, and optionally a background name and an idle animation name;
    /// "npc1_talk_left_nofilm_bg1" plays "talk" on npc1 in the left slot, in paper mode, over
    /// background bg1.
    /// </summary>
    public class NpcTalkPanel : BasePanel
    {
        public Transform bgs;
        public Transform npcs;
        public Transform mask;
        public Button nextBtn;
        public Text Text_name_left;
        public Text Text_talkabout_left;
        public Text Text_name_right;
        public Text Text_talkabout_right;
        public Text Text_name_center;
        public Text Text_talkabout_center;
        public Transform npcLocation_center;
        public Transform npcLocation_left;
        public Transform npcLocation_right;
        public Transform paper_panel;
        public Transform finger;

        /// <summary>
        /// The sound and text lookups use playIndex + 1, because those are numbered from 1.
        /// </summary>
        private int playIndex = 0; //当前播放对话的索引
        private int playUnit = 1; //当前关卡单元
        private int playLevel = 1; //当前关卡
        /// <summary>
        /// While true and the play mode is not DayTaskClg, the next button stays hidden and its
        /// clicks are ignored; InitData clears it on every OnEnter.
        /// </summary>
        private bool isFirstIn = true;

        private bool isFilm;//true胶片，false纸片
        private List<string> npcNames = new List<string>();//npc名称
        /// <summary>
        /// NPC instances keyed by asset name, filled by DownloadNpcPrefabs and destroyed in
        /// DestroyNpc.
        /// </summary>
        private Dictionary<string, Transform> npcsTrans_dic = new Dictionary<string, Transform>();
        /// <summary>
        /// Step strings in play order; filled only after all downloads finish, so steps exist only
        /// from then on.
        /// </summary>
        private List<string> mNpcSpineOrder = new List<string>();
        /// <summary>
        /// Background instances keyed by the upper-cased name the loader returns; SetNpcBg shows
        /// one and hides the rest.
        /// </summary>
        private Dictionary<string, Transform> npcBg_dic = new Dictionary<string, Transform>();

        /// <summary>
        /// Name of the NPC currently talking, or idleName once NpcTalkCompleteSpine has switched it
        /// to idle.
        /// </summary>
        private string currenSpineName = string.Empty;
        private string idleName = "daiji"; //默认闲置动画名称
        private bool IsNpcPlay = false; //NPC是否开始第一句对话
        private float mIntervalTimer = 0; //间隔计时器,等计时器到达到mIntervalTime后开始播放
        private float mIntervalTime = 0.7f; //每次对话间隔时间

        protected override void Start()
        {
            base.Start();
            nextBtn.onClick.AddListener(OnNextBtnClick);
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
        }

        /// <summary>
        /// 结束NPC说话
        /// </summary>
        private void FinishNpc()
        {
            // Assets are released before routing, so a re-entry from FinsihUnitNpc loads its own
            // set into emptied collections.
            UnloadAssets();
            mask.gameObject.SetActive(false);
            switch (SingletonMono<DataMgr>.Instance.NpcType)
            {
                case NpcTypeEnum.Null:
                    break;
                case NpcTypeEnum.UnitStartNpc:
                    FinsihUnitNpc();
                    Debuger.Log("结束单元npc剧情");
                    break;
                case NpcTypeEnum.GameStartNpc:
                    FinishGameNpc();
                    Debuger.Log("结束游戏npc剧情");
                    break;
                case NpcTypeEnum.UnitEndNpc:
                    FinishUnitEndNpc();
                    Debuger.Log("结束单元后npc剧情");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 完成单元剧情
        /// </summary>
        private void FinsihUnitNpc()
        {
            // Changing NpcType before re-entering makes OnEnter load the game-start dialogue for
            // the same unit and level.
            SingletonMono<DataMgr>.Instance.NpcType = NpcTypeEnum.GameStartNpc;
            // DayTaskClg re-enters at once; other modes first go through DataMgr.SetAccessDayTask
            // and re-enter from its callback.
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

        private void FinishGameNpc()
        {
            // Ends the sequence by pushing the game loading panel.
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.LoadingGame);
        }

        private void FinishUnitEndNpc()
        {
            StartCoroutine(PushPnl());
        }

        private IEnumerator PushPnl()
        {
            // This panel is popped first; one frame later Report and LoadingGame are pushed
            // together.
            SingletonMono<UIManager>.Instance.PopPanel();
            yield return null;
            SingletonMono<UIManager>.Instance.PushPnl(UIPanelType.Report, UIPanelType.LoadingGame);
        }

        /// <summary>
        /// 对话结束后切换当前spine到待机状态
        /// </summary>
        private void NpcTalkCompleteSpine()
        {
            // Returns at once when the current name already holds "daiji", as it does after an
            // earlier call set it to the default idleName, so the per-frame calls during the
            // interval switch the NPC only once.
            if (currenSpineName.Contains("daiji")) return;
            if ((npcsTrans_dic != null) && npcsTrans_dic.ContainsKey(currenSpineName))
            {
                // Film mode freezes the NPC at its current frame by setting its time scale to 0;
                // paper mode loops the idle animation instead.
                if (isFilm == true)
                {
                    NpcSpineTool.TimeScale(npcsTrans_dic[currenSpineName], 0);
                }
                else
                {
                    NpcSpineTool.SetAnimation(npcsTrans_dic[currenSpineName], 0, idleName, true);
                }
                currenSpineName = idleName;
            }
        }

        /// <summary>
        /// 播放NPC动画
        /// </summary>
        /// <param name="npcName">动画名</param>
        /// <param name="animName">动作名称</param>
        /// <param name="animLocation">显示位置</param>
        /// <param name="animType">动画类型</param>
        private void NpcPlaySpine(string npcName, string animName, string animLocation, string animType)
        {
            // A step naming an NPC that was not loaded is skipped and leaves the current name
            // unchanged.
            if (npcsTrans_dic.Count == 0) return;
            if (!npcsTrans_dic.ContainsKey(npcName)) return;
            currenSpineName = npcName;
            Transform location = npcLocation_left;
            // SetTxtPnlLocation picks location from animLocation; left is the starting value.
            NpcSpineTool.SetTxtPnlLocation(animLocation, ref location, npcLocation_left, npcLocation_right, npcLocation_center, Text_name_left, Text_talkabout_left, Text_name_right, Text_talkabout_right, Text_name_center, Text_talkabout_center);
            // Only the exact type "nofilm" selects paper mode, which shows the paper panel at 0.8
            // scale and the mask; any other type is film mode and hides both.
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
            // The track is cleared before the new looping animation is set, and the NPC is placed
            // at the slot's x with y and z at 0.
            NpcSpineTool.ClearTrack(npcsTrans_dic[npcName], 0);
            NpcSpineTool.SetAnimation(npcsTrans_dic[npcName], 0, animName, true);
            NpcSpineTool.SetLocation(npcsTrans_dic[npcName], new Vector3(location.localPosition.x, 0, 0));
        }

        private void HideNpcSpine(string npcName)
        {
            // Resetting to the setup pose before deactivating lets the NPC start from its default
            // pose the next time it is shown.
            NpcSpineTool.SetToSetupPose(npcsTrans_dic[npcName]);
            NpcSpineTool.SetActive(npcsTrans_dic[npcName], false);
        }

        private void NpcPlaySpineInOrder(int index)
        {
            // Step 0 has no previous step; for later steps the previous NPC is hidden even when
            // the same NPC speaks again, and NpcPlaySpine then shows it again.
            if (index >= 1)
            {
                string[] animInfoForeShow = mNpcSpineOrder[index - 1].Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
                HideNpcSpine(animInfoForeShow[0]);
            }
            string[] animInfo = mNpcSpineOrder[index].Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (animInfo.Length >= 5) //有背景可选
            {
                SetNpcBg(animInfo[4]);
            }
            // A sixth field replaces idleName, and the new name stays in effect for later steps as
            // well.
            if (animInfo.Length >= 6) //设置待机动画
            {
                idleName = animInfo[5];
            }
            Debug.LogFormat("播放动画:{0}, {1}", animInfo[0], animInfo[1]);
            NpcPlaySpine(animInfo[0], animInfo[1], animInfo[2], animInfo[3]);
        }

        /// <summary>
        /// 设置背景图片
        /// </summary>
        /// <param name="bgName"></param>
        private void SetNpcBg(string bgName)
        {
            // The exactly matching key gets 1.5 scale and all others 0; if no key matches, every
            // background is hidden.
            foreach (KeyValuePair<string, Transform> item in npcBg_dic)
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

        /// <summary>
        /// 设置对话文字
        /// </summary>
        /// <param name="talkIndex"></param>
        private void NpcTalkText(int talkIndex)
        {
            string[] talkText = null;
            switch (SingletonMono<DataMgr>.Instance.NpcType)
            {
                case NpcTypeEnum.Null:
                    break;
                case NpcTypeEnum.UnitStartNpc:
                    talkText = BaseJsonRemote<UnitNpcTalkTextMgr, UnitNpcTalkText>.Instance.GetUnitNpcTalkText(playUnit, talkIndex + 1);
                    break;
                case NpcTypeEnum.GameStartNpc:
                    talkText = BaseJsonRemote<GameNpcTalkTextMgr, GameNpcTalkText>.Instance.GetGameNpcTalkText(playUnit, playLevel, talkIndex + 1);
                    break;
                case NpcTypeEnum.UnitEndNpc:
                    talkText = BaseJsonRemote<UnitEndNpcTalkTextMgr, UnitEndNpcTalkText>.Instance.GetUnitEndNpcTalkText(playUnit, talkIndex + 1);
                    break;
                default:
                    break;
            }

            string[] animInfo = mNpcSpineOrder[talkIndex].Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
            // The position field picks which pair of text fields gets the line; an unknown
            // position falls back to left.
            switch (animInfo[2])
            {
                case "left":
                    Text_name_left.text = talkText[0];
                    Text_talkabout_left.text = talkText[1];
                    break;
                case "right":
                    Text_name_right.text = talkText[0];
                    Text_talkabout_right.text = talkText[1];
                    break;
                case "center":
                    Text_name_center.text = talkText[0];
                    Text_talkabout_center.text = talkText[1];
                    break;
                default:
                    Text_name_left.text = talkText[0];
                    Text_talkabout_left.text = talkText[1];
                    break;
            }
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        private void NpcPlaySound(int index)
        {
            switch (SingletonMono<DataMgr>.Instance.NpcType)
            {
                case NpcTypeEnum.Null:
                    break;
                case NpcTypeEnum.UnitStartNpc:
                    // Sound keys join a prefix with the unit, and the game-start key adds the
                    // level: unit 2, level 3 gives "primaryt2l3", and step index 0 plays clip 1.
                    SingletonMono<SoundMgr>.Instance.PlayNpcSound("primaryunit" + playUnit, index + 1);
                    break;
                case NpcTypeEnum.GameStartNpc:
                    SingletonMono<SoundMgr>.Instance.PlayNpcSound("primaryt" + playUnit + "l" + playLevel, index + 1);
                    break;
                case NpcTypeEnum.UnitEndNpc:
                    SingletonMono<SoundMgr>.Instance.PlayNpcSound("primaryendunit" + playUnit, index + 1);
                    break;
                default:
                    break;
            }
        }

        private void NpcStopSound(int index)
        {
            // Builds the same key and clip number as NpcPlaySound, so it stops the clip that step
            // started.
            switch (SingletonMono<DataMgr>.Instance.NpcType)
            {
                case NpcTypeEnum.Null:
                    break;
                case NpcTypeEnum.UnitStartNpc:
                    SingletonMono<SoundMgr>.Instance.StopNpcSound("primaryunit" + playUnit, index + 1);
                    break;
                case NpcTypeEnum.GameStartNpc:
                    SingletonMono<SoundMgr>.Instance.StopNpcSound("primaryt" + playUnit + "l" + playLevel, index + 1);
                    break;
                case NpcTypeEnum.UnitEndNpc:
                    SingletonMono<SoundMgr>.Instance.StopNpcSound("primaryendunit" + playUnit, index + 1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 声音是否正在播放
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool IsNpcPlayingSound(int index)
        {
            // isDone receives the isNpcPlaying result, so the method returns true while the clip
            // plays; NpcType Null returns false, which lets NpcUpdate move on after the interval.
            bool isDone = false;
            switch (SingletonMono<DataMgr>.Instance.NpcType)
            {
                case NpcTypeEnum.Null:
                    break;
                case NpcTypeEnum.UnitStartNpc:
                    isDone = SingletonMono<SoundMgr>.Instance.isNpcPlaying("primaryunit" + playUnit, index + 1);
                    break;
                case NpcTypeEnum.GameStartNpc:
                    isDone = SingletonMono<SoundMgr>.Instance.isNpcPlaying("primaryt" + playUnit + "l" + playLevel, index + 1);
                    break;
                case NpcTypeEnum.UnitEndNpc:
                    isDone = SingletonMono<SoundMgr>.Instance.isNpcPlaying("primaryendunit" + playUnit, index + 1);
                    break;
                default:
                    break;
            }
            return isDone;
        }

        /// <summary>
        /// 开始NPC动画、声音
        /// </summary>
        private void ShowNpcTalkUI()
        {
            // Starts step playIndex; IsNpcPlay is set last and turns on the clip polling in
            // NpcUpdate.
            mask.gameObject.SetActive(true);
            NpcPlaySound(playIndex);
            NpcTalkText(playIndex);
            NpcPlaySpineInOrder(playIndex);
            IsNpcPlay = true;
        }

        /// <summary>
        /// 销毁NPC、bg
        /// </summary>
        private void DestroyNpc()
        {
            // Each loaded GameObject is destroyed and the dictionaries and name lists emptied, so
            // the next OnEnter loads everything again.
            if ((npcBg_dic != null) && npcBg_dic.Count > 0)
            {
                foreach (KeyValuePair<string, Transform> item in npcBg_dic)
                {
                    Transform npcTrans = item.Value;
                    if (npcTrans != null)
                    {
                        Debuger.Log("剧情销毁：" + npcTrans.gameObject.name);
                        GameObject.Destroy(npcTrans.gameObject);
                    }
                }
                npcBg_dic.Clear();
            }

            if ((npcsTrans_dic != null) && npcsTrans_dic.Count > 0)
            {
                foreach (KeyValuePair<string, Transform> item in npcsTrans_dic)
                {
                    Transform npcTrans = item.Value;
                    if (npcTrans != null)
                    {
                        Debuger.Log("剧情销毁：" + npcTrans.gameObject.name);
                        GameObject.Destroy(npcTrans.gameObject);
                    }
                }
                npcsTrans_dic.Clear();
            }


            npcNames.Clear();
            mNpcSpineOrder.Clear();
        }

        /// <summary>
        /// 下一步按钮点击
        /// </summary>
        private void OnNextBtnClick()
        {
            // In DayTaskClg the button always ends the dialogue; in other modes it does so only
            // once isFirstIn is cleared. Both stop the current clip before FinishNpc.
            if (GamePlayModeEnum.DayTaskClg.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
            {
                NpcStopSound(playIndex);
                FinishNpc();
            }
            else
            {
                if (isFirstIn) return;
                NpcStopSound(playIndex);
                FinishNpc();
            }
        }

        /// <summary>
        /// 显示下一步按钮
        /// </summary>
        private void ShowNextBtn()
        {
            // DayTaskClg always shows and selects the button; other modes hide it with scale zero
            // and make it non-interactable while isFirstIn is set.
            if (SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.DayTaskClg))
            {
                nextBtn.transform.localScale = Vector3.one;
                nextBtn.interactable = true;
                nextBtn.Select();
            }
            else
            {
                if (isFirstIn)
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
        }

        #region 动画下载、初始化

        private IEnumerator StartNpc()
        {
            // Waits one frame before showing the first step.
            yield return null;
            ShowNpcTalkUI();
        }

        /// <summary>
        /// 下载所有BG
        /// </summary>
        /// <param name="bgNames"></param>
        /// <param name="callBack"></param>
        private void DownloadBGPrefabs(List<string> bgNames, System.Action callBack)
        {
            // count rises once per finished load and callBack runs when it equals the number of
            // names in bgNames; names already in npcBg_dic are not requested again.
            int count = 0;
            for (int i = 0; i < bgNames.Count; i++)
            {
                if (npcBg_dic.ContainsKey(bgNames[i])) continue;
                SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServer<GameObject>(bgNames[i].ToLower(), delegate (GameObject bgOj, string name)
                 {
                     Transform bg = ResourcesMgr.InstantiateInstance(bgOj.transform, bgs, Vector3.zero, Vector3.zero);
                     // Keys use the loader's name argument upper-cased.
                     npcBg_dic.Add(name.ToUpper(), bg);
                     count++;
                     if (count == bgNames.Count)
                     {
                         callBack?.Invoke();
                     }
                 }, -1, false, null, AssetType.REMOTE);
            }
        }

        /// <summary>
        /// 下载所有Npc，通过配置下载
        /// </summary>
        /// <param name="npcNames"></param>
        /// <param name="callBack"></param>
        private void DownloadNpcPrefabs(List<string> npcNames, System.Action callBack)
        {
            // Each prefab is instantiated under npcs, stored by asset name and hidden; callBack
            // runs on the load the loader marks as finished.
            ResourcesMgr.LoadAssetbundleArrServer<GameObject>(npcNames.ToArray(), delegate (AssetAB<GameObject> asset, bool isFinish)
             {
                 GameObject prefab = asset.AssetRes;
                 string name = asset.AssetName;
                 Transform npcTrans = ResourcesMgr.InstantiateInstance(prefab.transform, npcs, Vector3.zero, Vector3.one);
                 npcsTrans_dic.Add(name, npcTrans);
                 NpcSpineTool.SetActive(npcTrans, false);
                 if (isFinish)
                 {
                     callBack?.Invoke();
                 }
             });
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // Resets playback state; the timer restarts from zero with a 0.7-second gap.
            IsNpcPlay = false;
            mIntervalTimer = 0;
            mIntervalTime = 0.7f;
            currenSpineName = string.Empty;

            playIndex = 0;
            npcNames.Clear();
            npcsTrans_dic.Clear();
            npcBg_dic.Clear();
            mNpcSpineOrder.Clear();

            //当前关卡
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                // Unit and level come from GradeDataMgr fields chosen by play mode; any other mode
                // keeps the previous values, which start at unit 1, level 1.
                case GamePlayModeEnum.DayTask:
                    playUnit = Singleton<GradeDataMgr>.Instance.UnitChallenge;
                    playLevel = Singleton<GradeDataMgr>.Instance.LevelChallenge;
                    break;
                case GamePlayModeEnum.DayTaskRestart:
                    playUnit = Singleton<GradeDataMgr>.Instance.ChallengeReviewUnit;
                    playLevel = Singleton<GradeDataMgr>.Instance.ChallengeReviewLevel;
                    break;
                case GamePlayModeEnum.DayTaskClg:
                    playUnit = Singleton<GradeDataMgr>.Instance.ChallengeClgUnit;
                    playLevel = Singleton<GradeDataMgr>.Instance.ChallengeClgLevel;
                    break;
                default:
                    break;
            }
            // Cleared here, before ShowNextBtn runs in the download callback, so the button is
            // shown in every mode by then.
            isFirstIn = false;
            finger.localScale = Vector3.one;

            Debuger.Log("unit and level:" + playUnit + "-" + playLevel);
        }

        #endregion

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            // The paper panel, next button and mask start hidden; NpcPlaySpine and ShowNextBtn
            // bring them back after loading.
            paper_panel.localScale = Vector3.zero;
            nextBtn.transform.localScale = Vector3.zero;
            mask.gameObject.SetActive(false);
            //背景音乐
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMNull",false,0.48f);

            InitData();

            #region 通过unit和level获取当前关卡的动画和文字信息

            string[] npcAnimArray = null;
            string[] npcABName = null;
            switch (SingletonMono<DataMgr>.Instance.NpcType)
            {
                case NpcTypeEnum.UnitStartNpc:
                    // npcABName holds one name per step, numbered from 1, for DownLoadSoundAssets;
                    // unit 2 with three steps gives "NpcGamePrimaryUnit2Talk1" through
                    // "NpcGamePrimaryUnit2Talk3".
                    npcAnimArray = BaseJsonRemote<UnitNpcTalkAnimMgr, UnitNpcTalkAnim>.Instance.GetUnitNpcTalkAnimAnims(playUnit);
                    npcABName = new string[npcAnimArray.Length];
                    for (int i = 0; i < npcABName.Length; i++)
                    {
                        npcABName[i] = "NpcGamePrimaryUnit" + playUnit + "Talk" + (i + 1);
                    }
                    break;
                case NpcTypeEnum.GameStartNpc:
                    // Game-start steps are looked up by one grade number that GradeTool derives
                    // from unit and level, while the names still use unit and level.
                    int grade = GradeTool.ToGradeFromUnitAndLevel(playUnit, playLevel);
                    npcAnimArray = BaseJsonRemote<GameNpcTalkAnimMgr, GameNpcTalkAnim>.Instance.GetGameNpcTalkAnimAnims(grade);
                    npcABName = new string[npcAnimArray.Length];
                    for (int i = 0; i < npcABName.Length; i++)
                    {
                        npcABName[i] = "NpcGamePrimaryT" + playUnit + "L" + playLevel + "Talk" + (i + 1);
                    }
                    break;
                case NpcTypeEnum.UnitEndNpc:
                    // Unit-end dialogue uses the unit before the current one, floored at 1: unit 3
                    // gives 2, unit 1 stays 1. The new value also feeds the text and sound keys
                    // for this run.
                    playUnit = (playUnit - 1) > 0 ? (playUnit - 1) : 1;
                    npcAnimArray = BaseJsonRemote<UnitEndNpcTalkAnimMgr, UnitEndNpcTalkAnim>.Instance.GetUnitEndNpcTalkAnimAnims(playUnit);
                    npcABName = new string[npcAnimArray.Length];
                    for (int i = 0; i < npcABName.Length; i++)
                    {
                        npcABName[i] = "NpcGamePrimaryEndUnit" + playUnit + "Talk" + (i + 1);
                    }
                    break;
                default:
                    break;
            }
            List<string> bgNames = new List<string>();
            // Only steps with at least five fields add a name; each background is kept once, in
            // first-seen order, so it is loaded once.
            for (int i = 0; i < npcAnimArray.Length; i++)
            {
                string[] animInfo = npcAnimArray[i].Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (animInfo.Length >= 5) //有背景可选
                {
                    if (bgNames.Contains(animInfo[4])) continue;
                    bgNames.Add(animInfo[4]);
                    Debug.Log("bg:" + animInfo[4]);
                }
            }
            // NPC names follow the same five-field rule, so an NPC named only in shorter steps is
            // not downloaded and NpcPlaySpine skips it.
            for (int i = 0; i < npcAnimArray.Length; i++)
            {
                string[] animInfo = npcAnimArray[i].Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (animInfo.Length >= 5)
                {
                    if (npcNames.Contains(animInfo[0])) continue;
                    npcNames.Add(animInfo[0]);
                    Debug.Log("npc:" + animInfo[0]);
                }
            }

            #endregion

            #region 通过AB资源服务器下载npc剧情动画资源

            // Sounds, backgrounds and NPC prefabs load one after another through nested callbacks;
            // the steps are copied and shown only after the last load completes.
            SingletonMono<SoundComponent>.Instance.DownLoadSoundAssets(() =>
            {
                Debug.Log("完成声音下载");
                DownloadBGPrefabs(bgNames, () =>
                {
                    Debug.Log("完成bg下载");
                    DownloadNpcPrefabs(npcNames, () =>
                    {
                        Debug.Log("完成npc下载");
                        //show
                        for (int i = 0; i < npcAnimArray.Length; i++)
                        {
                            mNpcSpineOrder.Add(npcAnimArray[i]);
                        }

                        ShowNextBtn();
                        ShowNpcTalkUI();
                    });
                });
            }, npcABName);

            #endregion
        }

        public override void OnPause()
        {
            base.OnPause();
            // The finger is hidden while another panel is on top and shown again on resume.
            finger.localScale = Vector3.zero;
        }

        public override void OnResume()
        {
            base.OnResume();
            finger.localScale = Vector3.one;
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
            // Leaving the panel also destroys the loaded instances and unloads unused assets, as
            // the end of the dialogue does.
            UnloadAssets();
        }
        /// <summary>
        /// 销毁NPC、清空AB包资源
        /// </summary>
        private void UnloadAssets()
        {
            DestroyNpc();
            Resources.UnloadUnusedAssets();
        }

        private void Update()
        {
            if (!canvasGroup.interactable) return;
            NpcUpdate();
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
        }

        /// <summary>
        /// NPC说话
        /// </summary>
        private void NpcUpdate()
        {
            // Once a step's clip has stopped, the timer grows each frame and the NPC goes idle;
            // after 0.7 seconds the next step starts. With three steps playIndex goes 0, 1, 2, and
            // reaching 3 resets it and ends the dialogue.
            if (IsNpcPlay && !IsNpcPlayingSound(playIndex))
            {
                mIntervalTimer += Time.deltaTime;
                NpcTalkCompleteSpine();
                if (mIntervalTimer >= mIntervalTime)
                {
                    playIndex += 1;
                    if (playIndex >= mNpcSpineOrder.Count)
                    {
                        mIntervalTimer = 0;
                        playIndex = 0;
                        // Setting IsNpcPlay to false stops the polling until the next
                        // ShowNpcTalkUI.
                        FinishNpc();
                        IsNpcPlay = false;
                    }
                    else
                    {
                        NpcPlaySound(playIndex);
                        //设置旁白对话
                        NpcTalkText(playIndex);
                        //播放动画
                        NpcPlaySpineInOrder(playIndex);

                        mIntervalTimer = 0;
                    }
                }
            }
        }

        private void OnDestroy()
        {
            // All serialized references and collections are set to null when the panel is
            // destroyed.
            bgs = null;
            npcs = null;
            mask = null;
            nextBtn = null;
            Text_name_left = null;
            Text_talkabout_left = null;
            Text_name_right = null;
            Text_talkabout_right = null;
            Text_name_center = null;
            Text_talkabout_center = null;
            npcLocation_center = null;
            npcLocation_left = null;
            npcLocation_right = null;
            paper_panel = null;
            finger = null;
            npcNames = null;
            npcsTrans_dic = null;
            mNpcSpineOrder = null;
            npcBg_dic = null;
        }
    }

}
