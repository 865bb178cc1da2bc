/*
 * Runs a three-round game in which the player picks the one of three choices that matches a
 * randomly chosen picture. StartGame plays the mengban intro tweens and audio, then GameCoroutine
 * waits and calls RepeatGame, which sets up the round for the inherited gameIndex and registers
 * OnBtnCicked on the buttons. A correct pick plays sounds and animations, and 1.5 s later
 * increments gameIndex; it then either schedules the next round or, once past round 2, ends and
 * sends the score outside Pk mode. A wrong pick disables the CanvasGroup until duicuo's "X"
 * animation completes, and in Pk mode reports a loss. Children of choice and picture are found by
 * the path "gameIndex/name", so button names and child names must both be "0" to "2".
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ETHotfix;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
namespace SolmeLia
{
    public class GamePrimaryT11L3 :SolmeLiaCommonBase
    {
        /// <summary>
        /// Assigned in Start, so it refers to the most recently started instance.
        /// </summary>
        public  static GamePrimaryT11L3 Instance = null;

        public GameObject duicuo;
        public SelectClickHandle selectClickHandle;
        public SelectClickHandle deSelectClickHandle;
        public GameObject finger;
        public GameObject[] Buttons;
        public GameObject choice;
        public GameObject picture;
        public GameObject mengban;
        /// <summary>
        /// Set by any pause, so the next resume can tell that it should restore the finger.
        /// </summary>
        private bool hidenState;
        private string wrongName;
        private GamePlayModeEnum currentMode = GamePlayModeEnum.DayTask;
        /// <summary>
        /// Holds "0", "1" or "2" and is compared against the clicked button's name.
        /// </summary>
        private string finalAnswer  = string.Empty;
        private void Start()
        {
            base.Start();
            Instance = this;
            this.selectClickHandle += this.OnBtnSelected;  
            this.deSelectClickHandle += this.OnBtnDeSelected;
            StartGame(0);
        }
        void OnBtnDeSelected(GameObject go)
        {
            Debug.Log("OnBtnDeSelected: "+go.name);
            // After the last round gameIndex is 3, and deselection does nothing from then on.
            if (gameIndex > 2) {
                return;
            }
            // Clears the selection flag and queues the looping "daiji" animation to start 0.2 s
            // later on track 0.
            choice.transform.Find(gameIndex + "/" + go.name).GetComponent<Animator>().SetBool("selectAnim", false);    
            choice.transform.Find(gameIndex + "/" + go.name).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 0.2f); 
        }
        void OnBtnSelected(GameObject go)
        {
            Debug.Log("OnBtnSelected: "+go.name);
            // The finger takes the button's world position first and is then nudged by (50, -50)
            // in local units.
            finger.transform.position = go.transform.position;
            finger.transform.localPosition += new Vector3(50, -50, 0);
            choice.transform.Find(gameIndex + "/" + go.name).GetComponent<Animator>().SetBool("selectAnim", true);
            choice.transform.Find(gameIndex + "/" + go.name).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jinzhang", false);
        }
        /// <summary>
        /// 蒙版开场动画
        /// </summary>
        public void FadeMengBanAnim()
        {
            // The mask image fades to alpha 0 in 0.001 s after a 4.2 s delay, which acts as an
            // instant cut rather than a visible fade.
            var mySqeue = DOTween.Sequence();
            var fadeAlpha = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f).SetDelay(4.2F);
            mySqeue.Append(fadeAlpha);
        }
        
        /// <summary>
        /// Registered as the pause callback in StartGame. Pausing hides the finger and freezes
        /// scaled time, which stalls the WaitForSeconds delays used here.
        /// </summary>
        private void HideFinger(bool isHide)
        {
            if (isHide) {
                hidenState = true;
                finger.SetActive(false);
                Time.timeScale = 0;
                return;
            }

            Time.timeScale = 1;
            // Resuming shows the finger again only if it is inactive, then clears the flag so that
            // a second resume does nothing.
            if (hidenState && !finger.activeSelf) {
                hidenState = false;
                finger.SetActive(true);
            }
        }
        public override void StartGame(int gameIndex)
        {
            FadeMengBanAnim();
            RegisterGetPauseEvent(HideFinger);
            finger.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT11L3");
            // For each of the four pieces, start delay plus the 2 s move plus end delay adds up to
            // 4.2 s; for example, piece 1 gives 0.4 + 2 + 1.8. This matches the delay in
            // FadeMengBanAnim.
            MengKaiChangAnim(0, 1000, 0, 2, 0.5f, 0f, 2.2f);
            MengKaiChangAnim(1, 1000, 0, 2, 0.5f, 0.4f, 1.8f);
            MengKaiChangAnim(2, 1000, 0, 2, 0.5f, 0.8f, 1.4f);
            MengKaiChangAnim(3, 1000, 0, 2, 0.5f, 1.2f, 1f);
            // Background music is skipped in Pk mode.
            if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk)) {
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2");
            }
            readyCountTime = true;
            // The 4.6 s wait lets the 4.2 s intro finish before the first round begins.
            StartCoroutine(GameCoroutine(4.6f));
        }
        
        IEnumerator GameCoroutine(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            SingletonMono<SoundMgr>.Instance.PlayClip("T11L3FindBadPeople");
            // These two values are reset at the start of every round, including rounds reached
            // from OnBtnCicked.
            soundTipTime = 15f;
            canWrongAnswerTip = 10f;
            RepeatGame(gameIndex);
        }
        
        public void RepeatGame(int gameIndex)
        {
            duicuo.SetActive(false);
            //答案图片出现动画
            picture.transform.DOLocalMoveY(73, 1f, false);
            SingletonMono<SoundMgr>.Instance.PlayClip("ShowSmallPic");
            // 关闭三只动物和三张图片
            for (int i = 0; i < choice.transform.childCount; i++) {
                for (int j = 0; j < choice.transform.GetChild(i).childCount; j++) {
                    choice.transform.GetChild(i).GetChild(j).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < picture.transform.childCount; i++) {
                for (int j = 0; j < picture.transform.GetChild(i).childCount; j++) {
                    picture.transform.GetChild(i).GetChild(j).gameObject.SetActive(false);
                }
            }
            // Clears the previous handlers before OnBtnCicked is registered again below.
            for (int i = 0; i < Buttons.Length; i++) {
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
            }
            // Unity's integer Random.Range excludes the upper bound, so the answer is "0", "1" or
            // "2".
            finalAnswer = Random.Range(0, 3).ToString();
            Debug.Log("答案： "+finalAnswer);
            picture.transform.Find(gameIndex+"/"+finalAnswer).gameObject.SetActive(true);
            int[] randomRange = GetRandomRange(3, 0, 3);
            for (int i = 0; i < randomRange.Length; i++) {
                // Each button is renamed to its index; for example, Buttons[2] becomes "2".
                // go.name in the handlers then matches both the child path and finalAnswer.
                Buttons[randomRange[i]].transform.name = randomRange[i].ToString(); 
                choice.transform.Find(gameIndex+"/"+randomRange[i]).gameObject.SetActive(true);
                Buttons[randomRange[i]].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
            }
            SingletonMono<SoundMgr>.Instance.PlayClip("ShowBigPic");
            // The finger appears only once the choices finish sliding in to x = 230.
            Tweener tweener = choice.transform.DOLocalMoveX(230, 1.2f, false);
            tweener.OnComplete(OnFingerOver);
            // Restores input that may have been disabled by a wrong pick in the previous round.
            transform.GetComponent<CanvasGroup>().interactable = true;
            Buttons[0].GetComponent<SelectBtn>().Select();
        }
        void OnFingerOver()
        {
            finger.SetActive(true);
        }
        /// <summary>
        /// Runs the callback after the delay in scaled time, so a pause also holds it back.
        /// </summary>
        IEnumerator DelayUse(float delayTime, System.Action action)
        {
            yield return new WaitForSeconds(delayTime);
            action?.Invoke();
        }
        /// <summary>
        /// Maps the round and the chosen name to a clip; any other round or name plays nothing.
        /// </summary>
        void ChoiceAnimalSound(string name)
        {
            switch (gameIndex) {
                case 0:
                    switch (name) {
                        case "0":
                            SingletonMono<SoundMgr>.Instance.PlayClip("T11L3Sheap");
                            break;
                        case "1":
                            SingletonMono<SoundMgr>.Instance.PlayClip("T11L3Hippo");
                            break;
                        case "2":
                            SingletonMono<SoundMgr>.Instance.PlayClip("T11L3Cat");
                            break;
                    }
           
                    break;
                case 1:
                    switch (name) {
                        case "0":
                            SingletonMono<SoundMgr>.Instance.PlayClip("T11L3Hourse");
                            break;
                        case "1":
                            SingletonMono<SoundMgr>.Instance.PlayClip("T11L3Ox");
                            break;
                        case "2":
                            SingletonMono<SoundMgr>.Instance.PlayClip("T11L3Pig");
                            break;
                    }
           
                    break;
                case 2:
                    switch (name) {
                        case "0":
                            SingletonMono<SoundMgr>.Instance.PlayClip("T11L3Dog");
                            break;
                        case "1":
                            SingletonMono<SoundMgr>.Instance.PlayClip("T11L3Panther");
                            break;
                        case "2":
                            SingletonMono<SoundMgr>.Instance.PlayClip("T11L3Giraffe");
                            break;
                    }
           
                    break;
            }
        }
        private void OnBtnCicked(GameObject go) {
            // A CompareTo result of 0 means the clicked name equals finalAnswer exactly.
            if (go.name.CompareTo(finalAnswer)==0) {
                //正确
                currectCount++;
                ChoiceAnimalSound(go.name);
                Debug.Log("right");
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                duicuo.SetActive(true);
                duicuo.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                // Removing every handler blocks further clicks until RepeatGame registers them
                // again.
                for (int i = 0; i < Buttons.Length; i++) {
                    Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
                }
                choice.transform.Find(gameIndex+"/"+go.name).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhengque", false);
                // Queues an empty animation 2 s later with a 2 s mix, which fades "zhengque" out.
                choice.transform.Find(gameIndex+"/"+go.name).GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2f, 2f);
                StartCoroutine(DelayUse(1.5f,()=> {
                    // In Pk mode the Pk coroutine starts, and the round handling below still runs.
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk) {
                        StartCoroutine(DelayPKGame());
                    }
                    duicuo.SetActive(false);
                    finger.SetActive(false);
                    // Choices and picture slide away only when another round follows.
                    if (gameIndex < 2) {
                        SingletonMono<SoundMgr>.Instance.PlayClip("HidenBigPic");
                        SingletonMono<SoundMgr>.Instance.PlayClip("HidenSmallPic");
                        choice.transform.DOLocalMoveX(1230, 1.2f, false);
                        picture.transform.DOLocalMoveY(1073, 1.2f, false);
                    }
                    // For example, a correct pick in round 2 makes gameIndex 3, which ends the
                    // game here without scheduling another round.
                    gameIndex++;
                    if (gameIndex > 2) {
                        if (SingletonMono<DataMgr>.Instance.GamePlayMode != GamePlayModeEnum.Pk) {
                            GameOverSendScore();
                        }
                        return;
                    }
                    // Later rounds start after 2 s instead of the opening 4.6 s, since no intro
                    // plays.
                    StartCoroutine(GameCoroutine(2f));
                }));
            }
            else {
               // 画面抖动
               wrongName = go.name;
               Debug.Log(wrongName+ "   回答错误");
               SingletonMono<SoundMgr>.Instance.PlayError();
               errorCount++;
               // Input stays off until WrongCompleteAnim runs when the "X" animation completes.
               transform.GetComponent<CanvasGroup>().interactable = false;
               choice.transform.Find(gameIndex + "/" + go.name).DOShakeRotation(1.2f, 12, 6, 90, true);
               duicuo.SetActive(true);
               duicuo.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
               // The handler removes itself, so each wrong pick subscribes it once and it fires
               // once.
               duicuo.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete += WrongCompleteAnim;
               choice.transform.Find(gameIndex+"/"+go.name).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "cuowu", false);
               choice.transform.Find(gameIndex+"/"+go.name).GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 5f, 0.5f);
               // The 1.2 s delay in this coroutine matches the 1.2 s shake above.
               StartCoroutine(DelayQuitePKGame());
            }
        }

        private void WrongCompleteAnim(Spine.TrackEntry obj)
        {
            // Re-enables the choices that the wrong branch disabled.
            transform.GetComponent<CanvasGroup>().interactable = true;
            duicuo.SetActive(false);
            duicuo.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete -= WrongCompleteAnim;
            Debug.Log(wrongName+ "   动画结束");
        }

        /// <summary>
        /// 各种蒙开场动画
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0f, float endDelay = 4f, int times = 1)
       {
           // Animates one mengban child, looked up by its index as the name. The sequence first
           // moves it to end over startDuration after startDelay, then drops its alpha to 0 after
           // endDelay; the start parameter is not read.
           var mySqeue = DOTween.Sequence();
           var firstAppend = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration).SetEase(Ease.InOutElastic)
              .SetLoops(times).SetAutoKill(false).SetDelay(startDelay);
           var secondAppend = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0, 0.001f).SetEase(Ease.Linear)
              .SetLoops(times).SetAutoKill(false).SetDelay(endDelay);
           mySqeue.Append(firstAppend).Append(secondAppend);
       }
       
       public override void PlayTipVoice()
       {
           // Replays the same instruction clip that GameCoroutine plays at the start of each
           // round.
           SingletonMono<SoundMgr>.Instance.PlayClip("T11L3FindBadPeople");
       }
       IEnumerator DelayQuitePKGame()
       {
           yield return new WaitForSeconds(1.2f);
           // Outside Pk mode a wrong pick only costs errorCount, and the player can try again.
           if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk) {
               SingletonMono<SoundMgr>.Instance.StopAllClip();
               SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
           }
       } 
       public override void DoWrongTip()
       {
           SingletonMono<SoundMgr>.Instance.PlaySoundTips();
           // Hints at the correct choice for the current round, then fades back after 0.5 s with a
           // 5 s mix.
           choice.transform.Find(gameIndex+"/"+finalAnswer).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", false);
           choice.transform.Find(gameIndex+"/"+finalAnswer).GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 5f, 0.5f);
       }
    }
}
