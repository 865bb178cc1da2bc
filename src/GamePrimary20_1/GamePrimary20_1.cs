/*
 * Runs the three-level side-scrolling runner. OnInit resets the key bar, runner, background and
 * obstacles with the level's time and speed. The background's init callback then starts a 3-2-1
 * countdown whose completion starts all three movers. Hitting an obstacle or reaching the flag
 * calls OnLevelFinish, which shows a popup. When the popup ends, a win moves to the next level or
 * sends the score after level 3, and a loss replays the level. In Pk mode either result goes to
 * PkQuestionMgr instead.
 */
using ETHotfix;
using UnityEngine;

namespace GamePrimary20_1
{
    public class GamePrimary20_1 : GameBasePanel
    {
        private static GamePrimary20_1 instance;
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; obstacles reach the panel through it.
        /// </summary>
        public static GamePrimary20_1 Instance => instance;

        public Spine.Unity.SkeletonGraphic Go321;
        public TopUI UI;
        private int subjectIndex = 1;
        public Tumeimei Tumeimei;
        public Barriers Barriers;
        public Backgrounds Backgrounds;
        public Popup SuccessPopup;
        public Popup LosePopup;

        void Awake()
        {
            instance = this;
        }

        protected override void Start()
        {
            base.Start();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT20L1", false, 1.0f);
            Tumeimei.Init(Helper20_1.CurrentLevelTime(subjectIndex));
            Go321.gameObject.SetActive(false);
            RegisterGetPauseEvent(GetPauseEvent);
        }

        private void GetPauseEvent(bool isPause)
        {
            if (isPause)
            {
                // A zero timeScale also halts FixedUpdate, scaled timers and pending Invoke calls
                // such as the popup delay.
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        void Update()
        {
            timerCount += Time.deltaTime;
        }

        public void OnInit()
        {
            UI.Reset();
            Tumeimei.Init(Helper20_1.CurrentLevelTime(subjectIndex));
            Backgrounds.Init(subjectIndex, Helper20_1.CurrentLevelSpeed(subjectIndex));
            Barriers.Init(Helper20_1.CurrentLevelSpeed(subjectIndex), Helper20_1.CurrentLevelTime(subjectIndex));
            Backgrounds.OnInitFinish = OnPlay321;
        }

        public void OnPlay321()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T20L1321go", false, 1.0f);
            Go321.gameObject.SetActive(true);
            // The game starts only when the non-looping 321go track completes.
            Go321.AnimationState.SetAnimation(0, "321go", false)
                .Complete += (entry) =>
            {
                this.OnStartGame();
                this.Go321.gameObject.SetActive(false);
            };
        }

        public void OnStartGame()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT20L1", false, 1.0f);
            Backgrounds.Play();
            Barriers.Play();
            Tumeimei.Play();
        }

        public void OnLevelFinish(bool isPass)
        {
            // Reaching the flag wins only if three keys were collected; otherwise it is handled as
            // a loss.
            if (UI.IsSuccess() && isPass)
            {
                SuccessPopup.Play();
                // Assigning the callback after Play works because the popup calls it three seconds
                // later.
                SuccessPopup.OnFinish = OnSuccessFinish;
                SingletonMono<SoundMgr>.Instance.PlayClip("T20L1Success", false, 1.0f);
                SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
            }
            else
            {
                Barriers.Stop();
                Backgrounds.Stop();
                LosePopup.Play();
                LosePopup.OnFinish = OnLoseFinish;
                SingletonMono<SoundMgr>.Instance.PlaySoundError();
                SingletonMono<SoundMgr>.Instance.PlayClip("T20L1Lose", false, 1.0f);
            }
        }

        void OnSuccessFinish()
        {
            subjectIndex++;
            currectCount++;
            if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
            }
            else
            {
                // subjectIndex starts at 1, so the score is sent after the third successful level.
                if (subjectIndex > 3)
                {
                    this.GameOverSendScore();
                }
                else
                {
                    this.OnInit();
                }
            }
        }

        void OnLoseFinish()
        {
            errorCount++;
            if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
            else
            {
                this.OnInit();
            }

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            DG.Tweening.DOTween.KillAll(false);
            instance = null;
        }
    }

    public class Helper20_1
    {
        public static int KeyCount = 0;


        /// <summary>
        /// Levels 1 to 3 map to 25, 30 and 40 seconds; any other level indexes outside the array
        /// and throws.
        /// </summary>
        public static float CurrentLevelTime(int level)
        {
            float[] times = new float[] {
                25,30,40
            };
            return times[level - 1];
        }
        /// <summary>
        /// Same indexing as CurrentLevelTime, giving obstacle speeds 4, 5 and 6, which Barriers
        /// applies per physics step.
        /// </summary>
        public static float CurrentLevelSpeed(int level)
        {
            float[] times = new float[] {
               4,5,6
            };
            return times[level - 1];
        }

    }
}
