/*
 * Shows a unit's title card before the NPC dialogue. OnEnter picks the unit from GradeDataMgr
 * according to the play mode and downloads that unit's sound assets. It then plays the unit clip
 * and loads the background and title images from remote asset bundles, one after the other. 2.4
 * seconds after the title appears, it pushes the NpcTalk panel.
 */
using System.Collections;
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class UnitTitlePanel : BasePanel
    {
        public Transform root;
        public Transform unitBg;
        public Transform unitTitle;

        private Transform bgImage;
        private Transform titleImage;

        /// <summary>
        /// Start at 1; in play modes not handled in OnEnter they keep whatever values the previous
        /// entry left.
        /// </summary>
        private int unit = 1;
        private int level = 1;

        public UnitTitlePanel() { }

        /// <summary>
        /// 下载单元标题背景图
        /// </summary>
        /// <param name="callBack"></param>
        private void DownloadBG(string bgName,System.Action callBack)
        {
            SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServer<GameObject>(bgName, (bgObj, name) =>
             {
                 // The background is parented under unitBg at its origin and enlarged to 1.5 times
                 // its scale.
                 bgImage = ResourcesMgr.InstantiateInstance(bgObj.transform, unitBg, Vector3.zero, 1.5f * Vector3.one);
                 if (callBack != null) callBack();
             }, -1, false, null, AssetType.REMOTE);
        }
        /// <summary>
        /// 加载单元标题图片
        /// </summary>
        /// <param name="titleName"></param>
        private void DownloadTitle(string titleName, System.Action callBack)
        {
            SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServer<GameObject>(titleName, (titleObj, name) =>
            {
                titleImage = ResourcesMgr.InstantiateInstance(titleObj.transform, unitTitle, Vector3.zero, Vector3.one);
                // Unused assets are unloaded once the second image exists, after both downloads in
                // the chain have been instantiated.
                Resources.UnloadUnusedAssets();
                if (callBack != null) callBack();
            }, -1, false, null, AssetType.REMOTE);
        }


        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            SingletonMono<DataMgr>.Instance.NpcType = NpcTypeEnum.UnitStartNpc;

            // Each daily-task mode reads its own unit and level pair from GradeDataMgr.
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.DayTask:
                    unit = Singleton<GradeDataMgr>.Instance.UnitChallenge;
                    level = Singleton<GradeDataMgr>.Instance.LevelChallenge;
                    break;
                case GamePlayModeEnum.DayTaskRestart:
                    unit = Singleton<GradeDataMgr>.Instance.ChallengeReviewUnit;
                    level = Singleton<GradeDataMgr>.Instance.ChallengeReviewLevel;
                    break;
                case GamePlayModeEnum.DayTaskClg:
                    unit = Singleton<GradeDataMgr>.Instance.ChallengeClgUnit;
                    level = Singleton<GradeDataMgr>.Instance.ChallengeClgLevel;
                    break;
                default:
                    break;
            }
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMNull", false,0.48f);
            WebMgr.AddAccessLog( "20180920_npcUnit" + unit + "_column", "column");
            // Callbacks are nested, so the order is sound assets, then background, then title,
            // then the NPC talk; a download that never calls back stops the chain there.
            SingletonMono<SoundComponent>.Instance.DownLoadSoundAssets(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("primaryunit" + unit, false, 1f);
                string bgName = BaseJsonRemote<UnitNpcTalkAnimMgr, UnitNpcTalkAnim>.Instance.GetUnitBg(unit);
                DownloadBG(bgName.ToLower(), () =>
                {
                    DownloadTitle("unittitle" + unit, () =>
                    {
                        StartCoroutine(NpcTalk());
                    });
                });
            }, "PrimaryUnit" + unit);

        }
        private IEnumerator NpcTalk()
        {
            // Keeps the title card on screen for 2.4 seconds; OnPause then hides it when NpcTalk
            // is pushed on top.
            yield return new WaitForSeconds(2.4f);
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NpcTalk, true);
        }
        public override void OnPause()
        {
            base.OnPause();
            canvasGroup.alpha = 0;
        }
    }
}
