/*
 * Base panel for select-button games. Subclasses supply PlayTipVoice, DoWrongTip and StartGame,
 * and this class runs the shared timers and keyboard input. On each unpaused frame Update counts
 * soundTipTime down to a tip voice and counts canWrongAnswerTip down while isTips is set. It also
 * adds to timerCount while readyCountTime is set, and turns Space, Enter, Return or keypad 0 into
 * a click on the selected SelectBtn. GetGamePlayInfo picks a zero-based gameIndex from the play
 * mode and calls StartGame.
 */
using System.Collections;
using ETHotfix;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SolmeLia
{
    public abstract class SolmeLiaCommonBase : GameBasePanel
    {
        public float soundTipTime = 15f;
        public float canWrongAnswerTip = 10f;
        protected bool readyCountTime;
        protected int gameIndex;
        public abstract void PlayTipVoice();
        public abstract void DoWrongTip();
        public abstract void StartGame(int gameIndex);
        /// <summary>
        /// Returns backCount distinct ints in draw order, from minInclude up to max - 1, so (3, 0,
        /// 5) could give 4, 0 and 2. backCount must not exceed max - minInclude, or the loop cannot
        /// finish.
        /// </summary>
        public int[] GetRandomRange(int backCount, int minInclude, int max)
        {
            System.Collections.Generic.List<int> numbers = new System.Collections.Generic.List<int>();
            int number = -1;
            while (numbers.Count < backCount)
            {
                number = Random.Range(minInclude, max);
                if (!numbers.Contains(number))
                {
                    numbers.Add(number);
                }
            }
            return numbers.ToArray();
        }


        public IEnumerator DelayPKGame()
        {
            yield return new WaitForSeconds(1.2f);
            // After 1.2 seconds, and only in Pk mode, stops all sound and reports a win to
            // PkQuestionMgr.
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<SoundMgr>.Instance.StopAllClip();
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);

            }
        }
        public void GetGamePlayInfo()
        {
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Review:
                case GamePlayModeEnum.DayTask:
                case GamePlayModeEnum.DayTaskRestart:
                case GamePlayModeEnum.DayTaskClg:
                    gameIndex = 0;
                    StartGame(gameIndex);
                    break;
                case GamePlayModeEnum.Pk:
                    // The Pk index is one-based, so it is shifted down by one; every other mode
                    // starts at 0.
                    gameIndex = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex() - 1;
                    StartGame(gameIndex);
                    break;
                default:
                    gameIndex = 0;
                    StartGame(gameIndex);
                    break;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (GetPause())
            {
                return;
            }
            soundTipTime -= Time.deltaTime;
            if (soundTipTime <= 0)
            {
                PlayTipVoice();
                // After a tip plays, the period is 15 seconds, whatever start value a button set.
                soundTipTime = 15;
            }
            if (isTips)
            {
                canWrongAnswerTip -= Time.deltaTime;
                if (canWrongAnswerTip <= 0)
                {
                    canWrongAnswerTip = 10;
                    DoWrongTip();
                }
            }

            if (readyCountTime)
            {
                timerCount += Time.deltaTime;
            }
            if (Input.GetKeyDown(KeyCode.Space)
                || Input.GetKeyDown(KeyCode.KeypadEnter)
                || Input.GetKeyDown(KeyCode.Return)
                || Input.GetKeyDown(KeyCode.Keypad0))
            {
                GameObject selectGo = EventSystem.current.currentSelectedGameObject;

                if (selectGo != null)
                {
                    // Keys do nothing while the panel's CanvasGroup is not interactable.
                    if (!GetComponent<CanvasGroup>().interactable)
                    {
                        return;
                    }
                    SelectBtn selectBtn = selectGo.GetComponent<SelectBtn>();
                    if (selectBtn != null)
                    {
                        // A keyboard click restarts the wrong-answer countdown.
                        canWrongAnswerTip = 10;
                        selectBtn.OnClick();
                    }
                }
            }
        }
    }
}
