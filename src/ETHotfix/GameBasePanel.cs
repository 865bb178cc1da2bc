/*
 * Serves as the base behaviour for game panels: it handles pause, the score report at the end of a
 * game and cleanup when the panel is destroyed. Start makes sure a CanvasGroup exists and adjusts
 * the UI scale. It also calls PlayStart on the pay SDK when that SDK is a PayMidaDor, reads the
 * tips flag and registers BasePauseGame on the pause delegate. SetPause changes the camera mask
 * and the Enter-key flag, then runs the pause delegate, and one frame later blocks input and
 * records the pause state. Subclasses fill the counters and call GameOverSendScore, which picks
 * between showing a local score and uploading one based on the play mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ETHotfix;

namespace ETHotfix
{
    public class GameBasePanel : MonoBehaviour
    {
        /// <summary>
        /// Start creates this if it is missing, and PauseCoroutine switches its interactable flag
        /// so that no input gets through while the game is paused.
        /// </summary>
        protected CanvasGroup canvasGroup;
        /// <summary>
        /// Set one frame after SetPause by PauseCoroutine, so GetPause still returns the old value
        /// during the frame in which SetPause was called.
        /// </summary>
        protected bool isPause;
        public bool isOverGame;
        private bool isNeedTips;
        /// <summary>
        /// Subclasses increase these counters and the timer, and GameOverSendScore reads them for
        /// the report and the score.
        /// </summary>
        protected int errorCount;
        protected int currectCount;
        protected float timerCount;



        public bool EnableQuitGame { get; set; }

        protected bool isTips { get => isNeedTips; set => isNeedTips = value; }





        /// <summary>
        /// A multicast delegate that holds BasePauseGame after Start, plus any handlers that
        /// subclasses add; UnRegisterGetPauseEvent clears all of them together.
        /// </summary>
        Action<bool> getPauseEvent;



        protected virtual void Start()
        {
            if (!canvasGroup)
            {
                canvasGroup = transform.GetComponent<CanvasGroup>();
                if (!canvasGroup) canvasGroup = transform.gameObject.AddComponent<CanvasGroup>();
            }
            if (SingletonMono<UIManager>.Instance) SingletonMono<UIManager>.Instance.SetMainReviewUIScale();

            //支持重置状态内容
            if (SingletonMono<LoginModule>.Instance != null && SingletonMono<LoginModule>.Instance.paySdk != null)
            {
                PayMidaDor payMidaDor = SingletonMono<LoginModule>.Instance.paySdk as PayMidaDor;
                if (payMidaDor != null)
                {
                    payMidaDor.PlayStart();
                }
            }

            EnableQuitGame = true;
            //默认是否需要提示
            isTips = GetIsTips();

            // Until this line runs, SetPause only calls handlers that were registered earlier, so
            // Time.timeScale does not change.
            RegisterGetPauseEvent(BasePauseGame);
        }

        /// <summary>
        /// A timeScale of 0 makes Time.deltaTime zero, which freezes every time-scaled update and
        /// timer in subclasses.
        /// </summary>
        private void BasePauseGame(bool isPause)
        {
            if (isPause)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        /// <summary>
        /// 获得子项或category序号
        /// </summary>
        /// <returns></returns>
        protected int GetSubjectIndex()
        {
            // Returns 1 outside Pk mode; in Pk mode PkQuestionMgr supplies the index.
            int index = 1;
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                index = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
            }
            else
            {
                index = 1;
            }

            return index;
        }

        /// <summary>
        /// Returns true when DataMgr is absent or the mode is not Pk; in Pk mode it returns
        /// PkQuestionMgr's flag, and true if that manager is missing.
        /// </summary>
        private bool GetIsTips()
        {
            bool isTips = true;
            if (null == SingletonMono<DataMgr>.Instance)
            {
                return true;
            }
            if (SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
            {
                if (null != SingletonMono<PkQuestionMgr>.Instance)
                {
                    isTips = SingletonMono<PkQuestionMgr>.Instance.isNeedTips;
                }
            }

            return isTips;
        }


        /// <summary>
        /// Clears the pause handlers first, so a later SetPause no longer changes Time.timeScale;
        /// the report itself runs after a 0.5 second delay.
        /// </summary>
        protected void GameOverSendScore()
        {
            isOverGame = true;
            DOTween.timeScale = 1;
            UnRegisterGetPauseEvent();
            SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () =>
            {
                // These defaults hold only until the switch below replaces them for each supported
                // mode.
                var unit = 1;
                var level = 1;
                Debuger.Log("GameOverSendScore");

                Debuger.Log("GamePlayMode:" + SingletonMono<DataMgr>.Instance.GamePlayMode);
                Debuger.Log("发送成绩报告...");
                Debuger.Log("正确数：" + currectCount);
                Debuger.Log("错误数：" + errorCount);
                Debuger.Log("时间秒：" + timerCount);

                //如果是测试场景。。。就销毁自己。。。
                if ("gameTest".Equals(SceneManager.GetActiveScene().name))
                {
                    Destroy(gameObject);
                    return;
                }

                // In game mode the application quits before any score is computed or shown.
                if (SingletonMono<LoginModule>.Instance.isGameMode)
                {
                    SingletonMono<GameApplication>.Instance.Quit();
                    return;
                }

                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    // Home and Review work out the score locally and show the Win panel with it,
                    // without uploading anything.
                    case GamePlayModeEnum.Home:
                    case GamePlayModeEnum.Review:
                        unit = SingletonMono<DataMgr>.Instance.reviewUnit;
                        level = SingletonMono<DataMgr>.Instance.reviewLevel;
                        var score = ScoreDataMgr.CalculateScore(ScoreDataMgr.CalculateRate(currectCount, errorCount), (int)timerCount, unit, level);
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.Win, false, score);
                        return;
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
                    // Any other mode ends here, so no panel is shown.
                    default:
                        return;
                }

                // The daily-task modes look up the score type for this unit and level and upload
                // the result; the Win panel appears only in the success callback.
                ScoreTypeEnum scoreType = BaseJson<GameScoreTypeJsonMgr, GameScoreTypeJson>.Instance.GetScoreType(unit, level);
                ScoreDataMgr.UpdateUnitLevelScore(unit, level, scoreType, (int)timerCount, currectCount, errorCount, delegate ()
                {
                    Debuger.Log("成绩发送成功！");
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.Win, false);
                });

            });

        }


        /// <summary>
        /// 设置 spine 的shader
        /// </summary>
        /// <param name="spines"></param>
        protected void SetSpinesShader(SkeletonGraphic[] spines)
        {
            for (int i = 0; i < spines.Length; i++)
            {
                spines[i].material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        protected void RegisterGetPauseEvent(Action<bool> getPauseEvent)
        {
            // Uses +=, so registering the same handler twice makes it run twice for each pause.
            this.getPauseEvent += getPauseEvent;
        }

        public void UnRegisterGetPauseEvent()
        {
            getPauseEvent = null;
        }

        /// <summary>
        /// Holds the Enter-key state from before the pause so that unpausing can restore it;
        /// pausing twice in a row overwrites it with true.
        /// </summary>
        private bool enterKeyStateCache = true;
        public void SetPause(bool isPause)
        {
            if (isPause)
            {
                // Sets bits 0 through 8, so the main camera renders only layers 0 to 8 while the
                // game is paused.
                Camera.main.cullingMask = 1 << 0 | 1 << 1 | 1 << 2 | 1 << 3 | 1 << 4 | 1 << 5 | 1 << 6 | 1 << 7 | 1 << 8;
                Debuger.Log("暂停");
                enterKeyStateCache = SingletonMono<InputMgr>.Instance.enableEnterKey;
                SingletonMono<InputMgr>.Instance.enableEnterKey = true;
            }
            else
            {
                // A value of -1 sets every bit, which makes all layers render again.
                Camera.main.cullingMask = -1;
                Debuger.Log("取消暂停");
                SingletonMono<InputMgr>.Instance.enableEnterKey = enterKeyStateCache;
            }
            getPauseEvent?.Invoke(isPause);

            // The interactable flag and isPause change one frame later, after the handlers have
            // already run.
            StartCoroutine(PauseCoroutine(isPause));
        }

        IEnumerator PauseCoroutine(bool isPause)
        {
            yield return null;
            if (canvasGroup != null)
            {
                canvasGroup.interactable = !isPause;
            }
            this.isPause = isPause;
        }

        public bool GetPause()
        {
            return isPause;
        }

        /// <summary>
        /// Stops the ask sound, resets the camera mask if a main camera exists and stops coroutines
        /// so that a pending PauseCoroutine cannot run. It then sets the UI scale to 0.6667 and
        /// enables the Enter key.
        /// </summary>
        protected virtual void OnDestroy()
        {
            Debug.Log("game-prefab-OnDestroy");
            SingletonMono<SoundMgr>.Instance.StopPlayGameAskSound();

            if (SingletonMono<LoginModule>.Instance.paySdk != null)
            {
                PayMidaDor payMidaDor = SingletonMono<LoginModule>.Instance.paySdk as PayMidaDor;
                if (payMidaDor != null)
                {
                }
            }

            if (Camera.main != null)
            {
                Camera.main.cullingMask = -1;
            }
            StopAllCoroutines();
            if (SingletonMono<UIManager>.Instance) SingletonMono<UIManager>.Instance.SetMainReviewUIScale(0.6667f);
            SingletonMono<InputMgr>.Instance.enableEnterKey = true;
        }
    }
}
