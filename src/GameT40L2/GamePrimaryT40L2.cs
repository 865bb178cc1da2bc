/*
 * Runs a single-question game panel. Start registers a pause handler that freezes Unity's time
 * scale, plays background music and reads the question number. PlayGame plays its sound sequence
 * and updates the correct and error counts, moving to the next PK game in PK mode or sending the
 * score otherwise. Update counts play time while the game is not paused.
 */
using ETHotfix;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace GameT40L2
{
    public class GamePrimaryT40L2 : GameBasePanel
    {
        //当前是第几题（题号）
        private int subjectIndex = 1;
       
        protected override void Start()
        {
            //子类没有继承start方法，默认执行的是父类的方法，
            //加上base关键字之后，相当于先执行了父类方法（base 里的业务逻辑和子类里的业务逻辑代码互不冲突）
            base.Start();
            //监听方法
            RegisterGetPauseEvent(PauseGame);
            //播放背景音乐
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
            //当前是第几题（题号）
            subjectIndex = GetSubjectIndex();
            
        }

        /// <summary>
        /// A time scale of 0 stops deltaTime-based updates and WaitForSeconds coroutines across the
        /// whole game, not just this panel; 1 resumes them.
        /// </summary>
        private void PauseGame(bool isPause)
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

        void PlayGame()
        {
            //播放音效
            SingletonMono<SoundMgr>.Instance.PlayClip("T40L2xxxx");
            //（判断音效是否正在播放）
            SingletonMono<SoundMgr>.Instance.isPlaying("T40L2xxxx");
            //暂停播放
            SingletonMono<SoundMgr>.Instance.PauseClip("T40L2xxxx");
            //终止播放
            SingletonMono<SoundMgr>.Instance.StopClip("T40L2xxxx");
           //选择选项按钮的音效
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectSelect);
      
            // currectCount goes up on every call, before the mode check.
            currectCount++;
            //正确的音效
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);
            //如果是PK模式，下一题
            if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
            }

            else
            {

                // Outside PK mode this branch counts an error, plays the error sounds, adds the
                // tip sound when isTips is set and sends the score.
                errorCount ++;
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
                if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                }
                else
                {
                    if (isTips)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundTips);
                    }
                    GameOverSendScore();
                }


            }

        }

        private void Update()
        {
            // While paused, timerCount stops and no keys are read.
            if (GetPause())
            {
                return;
            }
            timerCount += Time.deltaTime;
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Left))
            {

            }
      
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Right)) {

            }
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {

            }
        }
    }
}
