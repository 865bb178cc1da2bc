/*
 * Runs a three-round "find the missing item" mini-game. StartGame plays staggered curtain
 * animations, then GameCoroutine calls RepeatGame, which shows a cabinet holding two of three
 * randomly drawn items and a board of three buttons showing all three. Each button's name encodes
 * "slot:item", and OnBtnCicked splits it to compare against finalAnswer. A right answer flies the
 * item into the cabinet, increments gameIndex and either starts the next round or ends the game; a
 * wrong answer plays a cross animation and, in PK mode, reports a loss. HideFinger ties pausing to
 * Time.timeScale, which also stalls the WaitForSeconds coroutines and default DOTween tweens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;
using UnityEngine;
using UnityEngine.UI;
using ETHotfix;
using Spine.Unity;
using DG.Tweening;
using Debuger = ETModel.Debuger;
using SolmeLia;

namespace SolmeLia
{
    public class GamePrimaryT11L1 : SolmeLiaCommonBase
    {
        public GameObject duicuo;
        public SelectClickHandle selectClickHandle;
        public SelectClickHandle deSelectClickHandle;
        public GameObject finger;
        public GameObject[] Buttons;
        public GameObject board;
        public GameObject guizi;
        public GameObject mengban;

        /// <summary>
        /// True only while the finger was hidden by a pause, so unpausing re-shows a finger that
        /// was visible before the pause.
        /// </summary>
        private bool hidenState;
        
        /// <summary>
        /// Result of splitting the clicked button's name on ':'; index 0 is the board slot and
        /// index 1 the item id.
        /// </summary>
        private string[] names;
        private string wrongName;
        public SelectBtn lastSelected;

        /// <summary>
        /// Static handle to the latest started instance, assigned in Start.
        /// </summary>
        public static GamePrimaryT11L1 Instance = null;

        private GamePlayModeEnum currentMode = GamePlayModeEnum.DayTask;
        /// <summary>
        /// Item id, as a string, that the cabinet is missing in the current round; compared against
        /// names[1].
        /// </summary>
        private string finalAnswer = string.Empty;

        protected override void Start()
        {
            base.Start();
            Instance = this;
            selectClickHandle += OnBtnSelected;
            deSelectClickHandle += OnBtnDeSelected;
            GetGamePlayInfo();
        }

        void OnBtnDeSelected(GameObject go)
        {
        }

        /// <summary>
        /// 按钮选中时的响应事件
        /// </summary>
        /// <param name="go"></param>
        void OnBtnSelected(GameObject go)
        {
            Debug.Log("OnBtnSelected: "+go.name);
            // Moves the finger to the button, then adds a local offset of (50, -50) so it points
            // at the button instead of covering it.
            finger.transform.position = go.transform.position;
            finger.transform.localPosition += new Vector3(50f, -50f, 0);
        }

        #region 开头蒙蔽动画
        public void FadeMengBanAnim()
        {
            Sequence seq = DOTween.Sequence();
            // Makes the whole curtain transparent almost instantly once 4.2 seconds have passed,
            // when every panel from MengKaiChangAnim has finished.
            Tweener t4 = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f).SetDelay(4.2f);
            seq.Append(t4);
        }
        #endregion

        private void HideFinger(bool isHide)
        {
            Debug.Log("HideFinger====isHide: "+isHide);
            if (isHide)
            {
                hidenState = true;
                finger.SetActive(false);
                // Freezing timeScale also halts scaled-time waits and tweens, so round timing
                // resumes where it stopped.
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
                // Re-shows the finger only if the pause hid it, so a finger hidden for other
                // reasons stays hidden.
                if (hidenState&&!finger.activeSelf)
                {
                    hidenState = false;
                    finger.SetActive(true);
                }
            }
        }
        
        public override void StartGame(int gameIndex)
        {
            FadeMengBanAnim();
            RegisterGetPauseEvent(HideFinger);
            finger.SetActive(false);
            SoundMgr.Instance.PlayClip("GamePrimaryNameT11L1",false);
            // Panels start 0.4 s apart but endDelay shrinks by 0.4 s, so each fades at startDelay
            // + 2 + endDelay = 4.2 s, e.g. panel 1: 0.4 + 2 + 1.8.
            MengKaiChangAnim(0, 1000f , 0f , 2f , 0.5f , 0f , 2.2f, 1);
            MengKaiChangAnim(1, 1000f , 0f , 2f , 0.5f , 0.4f , 1.8f, 1);
            MengKaiChangAnim(2, 1000f , 0f , 2f , 0.5f , 0.8f , 1.4f, 1);
            MengKaiChangAnim(3, 1000f , 0f , 2f , 0.5f , 1.2f , 1f, 1);
            MengKaiChangAnim(4, 1000f , 0f , 2f , 0.5f , 1.6f, 0.6f, 1);
      
            // Background music is skipped in PK mode.
            if (!DataMgr.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
            {
                SoundMgr.Instance.PlayBGM("BGMGame1/BGMGame2",true, 0.48f);
            }
            readyCountTime = true;
            // The 4.6 s delay lets the curtain fade at 4.2 s before the first round appears.
            StartCoroutine(GameCoroutine(4.6f));
        }

        IEnumerator GameCoroutine(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            SoundMgr.Instance.PlayClip("T11L1FindLoseArticalGoods",false);
            RepeatGame(this.gameIndex);
        }

        public void RepeatGame(int gameIndex)
        {
            //init  
            duicuo.SetActive(false);
            // Slides the cabinet back to x = 0 from the -1000 offset RightAnswer moves it to
            // between rounds.
            guizi.transform.DOLocalMoveX(0, 1.2f, false);
            SoundMgr.Instance.PlayClip("ShowBigPic",false);
            // Board hierarchy is round/slot/item; every item under every round is hidden before
            // the current round's ones are shown.
            for (int i = 0; i < board.transform.childCount; i++)
            {
                for (int j = 0; j < board.transform.GetChild(i).childCount; j++)
                {
                    for (int k = 0; k < board.transform.GetChild(i).GetChild(j).childCount; k++)
                    {
                        board.transform.GetChild(i).GetChild(j).GetChild(k).gameObject.SetActive(false);
                    }
                }
            }
            for (int i = 0; i < 3; i++)
            {
                guizi.transform.Find(i+string.Empty).gameObject.SetActive(false);
            }
            for (int i = 0; i < guizi.transform.childCount; i++)
            {
                for (int j = 0; j < guizi.transform.GetChild(i).childCount; j++)
                {
                    guizi.transform.GetChild(i).GetChild(j).gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < Buttons.Length; i++)
            {
                // Handlers are removed before AddClickEvent below so repeated rounds don't stack
                // click handlers.
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
            }

            //random
            int[] array= GetRandomRange(3,0,5);
            guizi.transform.Find(gameIndex + string.Empty).gameObject.SetActive(true);
            // Two positions out of the three drawn items are shown in the cabinet; the remaining
            // one becomes the answer.
            int[] rightindex = GetRandomRange(2, 0, 3);
            for (int i = 0; i < rightindex.Length; i++)
            {
                guizi.transform.Find(gameIndex + "/" + array[rightindex[i]] ).gameObject.SetActive(true);
            }
            
            List<int > list = new List<int>(){
            array[rightindex[0]],
            array[rightindex[1]]};
            // E.g. array {4,1,3} with rightindex {2,0} shows items 3 and 4, so finalAnswer becomes
            // "1".
            for (int i = 0; i < array.Length; i++)
            {
                if (!list.Contains(array[i]))
                {
                    finalAnswer = array[i] + string.Empty;
                    Debug.Log("finalAnswer: "+finalAnswer);
                }
            }
            //panel change
            for (int i = 0; i < 3; i++)
            {
                // The name "slot:item" is what OnBtnCicked later splits; e.g. "2:3" means slot 2
                // shows item 3.
                Buttons[i].transform.name = i + ":" + array[i];
                board.transform.Find(gameIndex+"/" + i + "/" + array[i]).gameObject.SetActive(true);
                board.transform.Find(gameIndex + "/" + i + "/bg").gameObject.SetActive(true);
                Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
            }
            SoundMgr.Instance.PlayClip("ShowSmallPic",false);
            Tweener t4 = board.transform.DOLocalMoveY(0f, 1f, false);
            // The finger only reappears after the board has finished sliding in.
            t4.OnComplete(OnFingerOver);
            transform.GetComponent<CanvasGroup>().interactable = true;
            // Selecting the first button triggers OnBtnSelected, placing the finger on it.
            Buttons[0].GetComponent<SelectBtn>().Select();

        }

        void OnFingerOver()
        {
            finger.SetActive(true);
        }

        IEnumerator DelayUse(float delayTime, Action action)
        {
            yield return new WaitForSeconds(delayTime);
            action?.Invoke();
        }
        IEnumerator RightAnswer()
        {
            // Clones the chosen item under its own board slot so the clone can fly to the cabinet
            // while the original stays in place.
            GameObject goo = Instantiate(board.transform.Find(gameIndex + "/" + names[0]+"/"+names[1]).gameObject, board.transform.Find(gameIndex + "/" + names[0]+"/"+names[1]));
            goo.transform.DOMove(guizi.transform.Find(gameIndex + "/" + names[1]).position, 1.2f);
            currectCount++;
            Debug.Log("right");
            SoundMgr.Instance.PlayCorrect();
            duicuo.SetActive(true);
            duicuo.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
            for (int i = 0; i < Buttons.Length; i++)
            {
                // Clearing click handlers blocks further answers until RepeatGame re-adds them.
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
            }
            yield return new WaitForSeconds(1.1f);
           Destroy(goo);
           // After the clone is destroyed at 1.1 s, the real item appears in the cabinet slot,
           // completing it.
           guizi.transform.Find(gameIndex + "/" + names[1]).gameObject.SetActive(true);
           StartCoroutine(DelayUse(1.5f, () =>
           {
                if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                {
                    // In PK mode DelayPKGame is started on every right answer, before the round
                    // check below.
                    StartCoroutine(DelayPKGame());
                }
                duicuo.SetActive(false);
                finger.SetActive(false);
                // Rounds are numbered 0 to 2; once gameIndex passes 2 the game ends instead of
                // sliding out for another round.
                gameIndex++;
                if (gameIndex <= 2)
                {
                    SoundMgr.Instance.PlayClip("HidenBigPic",false);
                    SoundMgr.Instance.PlayClip("HidenSmallPic",false);
                    board.transform.DOLocalMoveY(1000, 1.2f, false);
                    guizi.transform.DOLocalMoveX(-1000, 1.2f, false);
                    // Sets soundTipTime to 16777215 while the board and cabinet slide out.
                    soundTipTime = 16777215;
                }
                if (gameIndex > 2)
                {
                    if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        StartCoroutine(DelayPKGame());
                    }
                    else
                    {
                        GameOverSendScore();
                    }
                    return;
                }
                // Next round begins 2 s later, giving the slide-out tweens (1.2 s) time to finish.
                StartCoroutine(GameCoroutine(2f));
            }));
      
        }
        void OnBtnCicked(GameObject go)
        {
            //答题正确或者回答错误
            names = go.name.Split(':');

            // Only the item id part of the name is compared, so any slot holding the answer counts
            // as correct.
            if (names[1].CompareTo(finalAnswer) == 0)
            {
                StartCoroutine(RightAnswer());
            }
            else
            {
                // A wrong item is one the cabinet already holds, so its cabinet animation
                // "huidacuowu" is played below.
                wrongName = go.name;
                Debug.Log(wrongName + "   回答错误");
                SoundMgr.Instance.PlayError();
                errorCount++;
                //匹配错误之后播放的动画
                guizi.transform.Find(gameIndex + "/" + names[1]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                // Input stays disabled until WrongCompleteAnim runs at the end of the cross
                // animation.
                transform.GetComponent<CanvasGroup>().interactable = false;
                //打叉动画
                duicuo.SetActive(true);
                duicuo.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                // The handler unsubscribes itself, so each wrong answer gets exactly one
                // completion callback.
                duicuo.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete += WrongCompleteAnim;
                StartCoroutine(DelayQuitePKGame());
            }
        }

        /// <summary>
        /// In PK mode a wrong answer ends the round as a loss 1.2 s later; in other modes the
        /// player may try again.
        /// </summary>
        IEnumerator DelayQuitePKGame()
        {
            yield return new WaitForSeconds(1.2f);
            if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SoundMgr.Instance.StopAllClip();
                PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Lose);
            }

        }

        /// <summary>
        /// Remembers the current button and disables the first four buttons; ResetBtn relies on
        /// lastSelected being set here or externally.
        /// </summary>
        public void ForbidBtn(SelectBtn currentBtn)
        {
            lastSelected = currentBtn;
            for (int i = 0; i < 4; i++)
            {
                Buttons[i].GetComponent<SelectBtnT11L1>().interactable = false;
            }
        }

        public void ResetBtn()
        {
            for (int i = 0; i < 4; i++)
            {
                Buttons[i].GetComponent<SelectBtnT11L1>().interactable = true;
            }
           // Restores selection to the remembered button, which also moves the finger back via
           // OnBtnSelected.
           lastSelected.Select();
        }

      

        void WrongCompleteAnim(TrackEntry obj)
        {
            // Re-enables input disabled in OnBtnCicked and hides the cross.
            transform.GetComponent<CanvasGroup>().interactable = true;
            duicuo.SetActive(false);
            duicuo.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete -= WrongCompleteAnim;
            Debug.Log(wrongName + "   动画结束");
        }

        #region 蒙蔽升降动画
        /// <summary>
        /// Drops curtain panel whichOne to local Y end with an elastic ease after startDelay, then
        /// fades its Image; because the fade is appended, its endDelay counts from the end of the
        /// move.
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration,float startDelay = 0, float endDelay = 4, int times = 1)
        {
            Sequence seq = DOTween.Sequence();
            Tweener t = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration, false).SetEase(Ease.InOutElastic).SetLoops(times).SetAutoKill(false).SetDelay(startDelay);
            t.SetAutoKill(false);
            Tweener t1 = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0, 0.001f).SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);
            seq.Append(t).Append(t1);
        }
        #endregion

        public override void PlayTipVoice()
        {
            // Replays the round's instruction clip as the tip voice.
            SoundMgr.Instance.PlayClip("T11L1FindLoseArticalGoods",false);
        }

        public override void DoWrongTip()
        {
        }
    }
}
