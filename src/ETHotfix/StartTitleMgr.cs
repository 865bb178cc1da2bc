/*
 * Shows a start title for a stage, unit and level, then hides it after a fixed delay. Init stores
 * the stage data and collects the title's DOTween animations. PlayTitleAnim shows the title and
 * starts the tweens and the title sound. ShowStartTitleUpdate, called each frame, counts time
 * until the delay has passed, then hides the title and hands over to the introduction sound in
 * IntroduceMgr.
 */
using DG.Tweening;
using ETHotfix;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix {
    public class StartTitleMgr : Singleton<StartTitleMgr>
    {
        private Transform mTitle;
        DOTweenAnimation[] dotweens;
        private StageTypeEnum stage;
        private int unit;
        private int level;

        bool mIsShowStartTitle = false;
        float mShowStartTitleTimer = 0;
        /// <summary>
        /// Delay in seconds before the title is hidden.
        /// </summary>
        float mShowStartTitleTime = 5f;

        public void Init(StageTypeEnum stage, ReferenceCollector rc,int unit,int level) {
            mTitle = null;
            dotweens = null;
            mIsShowStartTitle = false;

            this.stage = stage;
            this.unit = unit;
            this.level = level;

            mTitle = rc.Get<GameObject>("Title").transform;
            dotweens = mTitle.GetComponentsInChildren<DOTweenAnimation>();
        }

        /// <summary>
        /// Same as the other Init, but takes the title transform directly instead of looking up a
        /// "Title" object in the ReferenceCollector.
        /// </summary>
        public void Init(StageTypeEnum stage, Transform title, int unit, int level) {
            mTitle = null;
            dotweens = null;
            mIsShowStartTitle = false;

            this.stage = stage;
            this.unit = unit;
            this.level = level;

            mTitle = title;
            dotweens = mTitle.GetComponentsInChildren<DOTweenAnimation>();
        }

        public void PlayTitleAnim() {
            mIsShowStartTitle = true;
            SingletonMono<SoundMgr>.Instance.PlayGameTitleSound(stage, unit , level);


            mTitle.localScale = Vector3.one;
            for (int i = 0; i < dotweens.Length; i++) {
                dotweens[i].DOPlayForward();
            }
        }

        void HideStartTitle() {
            mTitle.GetComponent<RectTransform>().localScale = Vector3.zero;
        }

        public void ShowStartTitleUpdate() {
            if (mIsShowStartTitle) {
                mShowStartTitleTimer += Time.deltaTime;
                if (mShowStartTitleTimer > mShowStartTitleTime) {
                    HideStartTitle();

                    SingletonMono<IntroduceMgr>.Instance.StartPlayIntroduceSound();
                    mShowStartTitleTimer = 0;
                    mIsShowStartTitle = false;
                }
            }
        }
    }
}
