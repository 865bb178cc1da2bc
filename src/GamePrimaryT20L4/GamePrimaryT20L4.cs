/*
 * Runs the matching round. A car drives in while the background scrolls to a level's cave, four
 * diamonds appear on the buttons, and the player picks the one whose cave type matches. A right
 * pick moves the diamond into the cave and advances the level, ending after three levels, or after
 * one in PK mode. A wrong pick moves the diamond over, shakes it back, then either reopens input
 * or ends the PK round. answerCave, set by StartLevel, is shared by every step, and GameUpdate
 * drives a 20 s hint timer.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;


namespace GamePrimaryT20L4
{
    public class GamePrimaryT20L4 : ObteNor.GamePrimary
    {
        public static GamePrimaryT20L4 Instance;
        int currentLevel = 0;
        public ValvaTo.BgMove BgMove;
        public SkeletonGraphic AnswerSpine;
        public Options options;
        Cave answerCave;
        public Car car;
        public ValvaTo.Finger finger;
        bool isPk;
        [System.NonSerialized]public Button selectButton;
        void Awake()
        {
            Instance = this;
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Instance = null;
        }
        protected override void OnStart()
        {
            CloseCtrl();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            // Subtracting 1 makes the level 0-based; it also selects the question panel and the
            // diamond pool.
            currentLevel = GetSubjectIndex() - 1;
            isPk = ETHotfix.GamePlayModeEnum.Pk.Equals(SingletonMono<ETHotfix.DataMgr>.Instance.GamePlayMode);
            ShowTitle(20, 4, () =>
            {
                StartLevel();
                isStartPause = true;
            }, 5f);
           
        }

        public void StartLevel()
        {
            car.DriveCar();
            // answerCave must be set here, before any click is judged or any hint is shown.
            answerCave= BgMove.ShowQuestion(currentLevel,isPk);
            BgMove.Move(currentLevel, () =>
            {
                car.Stop();
                // The returned delay covers the staggered diamond entrances (0.9 s for four), so
                // input opens only once the last diamond has started appearing.
                var delaytime = options.ShowDiamond(currentLevel,answerCave.caveType);
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT20L4");
                Delay(delaytime, () =>
                {
                    OpenCtrl();
                    ShowButon();
                    options.buttons[0].Select();
                    // Arms the hint countdown in GameUpdate.
                    isNoti = true;
                });
            }, isPk);
        }

        public void FrushErrorLevel()
        {
            OpenCtrl();
            ShowButon();    
            options.buttons[0].Select();
            isNoti = true;//错误后开启
        }

        public void PlayAnswerSpine()
        {
            AnswerSpine.AnimationState.SetAnimation(0,"animation",false);
        }
        public void OnClick(Diamond diamond)
        {
            CloseCtrl();
            HideButton();
            CancelNoti();
            // Resetting the timer means the next round of input waits the full 20 s before a hint.
            notiTimer = 0;
            finger.Hide();
            if (diamond.cave == answerCave.caveType)
            {
                Right(diamond);
                //选择正确
            }
            else
            {
                Error(diamond);               
            }
        }

        public void Right(Diamond diamond)
        {
          // Move and rotation finish within the 1 s delay below. Diamond.Right's returned 1.5 s
          // then covers its animation before the sound and the answer animation. AnswerRight
          // follows 2 s later, so a right pick takes 4.5 s in all.
          diamond.transform.DOMove(answerCave.transform.position,1);
          diamond.transform.DORotate(Vector3.zero,0.9f);
            Delay(1, () => {
                Delay(diamond.Right(answerCave.transform), () =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T20L4DaDui");
                    PlayAnswerSpine();
                    Delay(2,AnswerRight);
                });
            });
        }
        
        void AnswerRight()
        {
            Debug.Log("正确");
            PlayOX(0);
            // The right diamond now sits under the cave, so only the wrong ones are found under
            // the buttons and sent back.
            HideErrorAnswer();
            Delay(2, () =>
            {
                currentLevel++;
                // PK ends after the first right answer; otherwise levels 0, 1 and 2 are played,
                // and after level 2 currentLevel becomes 3 and the game succeeds.
                if (currentLevel >= 3 || isPk)
                {
                    GameSuccess();
                }
                else StartLevel();
            });
        }

        void HideErrorAnswer() 
        {
            finger.Hide();
            foreach (var button in options.buttons)
            {
                var diamond = button.GetComponentInChildren<Diamond>();
                if (diamond)
                {
                    diamond.Hide();
                }
            }
        }

        void GameSuccess()
        {
            car.Through(() => {
                if (isPk)
                {
                    JudgePK(true);
                }

                else
                    SendScore();
            });
            //开车子          
        }
        public void Error(Diamond diamond)
        {
            Debug.Log("错误");
            // The start position and rotation are saved so the diamond can return after the
            // wrong-answer animation.
            var pos = diamond.transform.position;
            diamond.transform.DOMove(answerCave.transform.position, 1);
            var r = diamond.transform.rotation;
            diamond.transform.DORotateQuaternion(Quaternion.identity, 0.9f);

            Delay(1, () => {
                // Diamond.Error returns 1 s, the return trip takes 1 s, and the extra 0.1 s lets
                // the diamond land first, so AnswerError runs about 3.1 s after the click.
                Delay(diamond.Error(), () =>
                {
                    diamond.transform.DOMove(pos, 1f);
                    diamond.transform.DORotateQuaternion(r, 0.9f);
                    Delay(1.1f, () => {
                        AnswerError();
                    });
                });
            });

            //菱形图移动到答案位置   播放错误的动画
            //走回去
        }

        void AnswerError()
        {
            //播放错误的语音  音效 
            PlayOX(1);

            // In PK a wrong answer ends the round; otherwise input reopens after 1.2 s with the
            // same diamonds.
            if (isPk)
            {
                Delay(2, () =>
                {
                    JudgePK(false);
                });
            }
            else
                Delay(1.2f, FrushErrorLevel);
        }

        float notiTimer = 0;
        bool isNoti;
        float notiTime = 20;
        public override void GameUpdate()
        {
            // Counts only while a hint is armed and DragMask is inactive, so time with DragMask
            // shown does not count toward the 20 s.
            if (isNoti && !DragMask.activeSelf)
            {
                notiTimer += Time.deltaTime;
                if (notiTimer > notiTime)
                {
                    // Clearing isNoti makes the hint fire once per armed period; FrushErrorLevel
                    // or the next level arms it again.
                    isNoti = false;
                    Noti();
                }
            }
        }

        void Noti()
        {
            Debug.Log("提示");
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundTips);
            foreach (var button in options.buttons)
            {
                // Every shown diamond whose type matches the answer pulses, not just the first
                // one.
                if (button.currentDiamond.cave == answerCave.caveType)
                {
                    button.currentDiamond.Noti();
                }
            }//闪烁
        }

        void CancelNoti()
        {
            isNoti = false;
            foreach (var button in options.buttons)
            {
                if (button.currentDiamond.cave == answerCave.caveType)
                {
                    button.currentDiamond.CancelNoti();
                }
            }
        }
        void HideButton()
        {
            foreach (var button in options.buttons)
            {
                // With the Button component disabled, SelectButton also skips moving the finger on
                // selection.
                button.button.enabled = false;
            }
        }
        void ShowButon()
        {
            foreach (var button in options.buttons)
            {
                button.button.enabled = true;
            }
        }
    }
}
