/*
 * Runs a three-stage animal-picking game in which each stage shows four animals and the player
 * must click the one whose footprint is shown. StartGame plays an opening in which the covering
 * panels under mengban move and fade, then GameCoroutine builds each round through RepeatGame.
 * RepeatGame renames the four Buttons after a shuffled set of the current stage's animals and
 * picks the answer, so the click, select and deselect handlers can find both the animal and the
 * verdict by the button's name alone. A right answer advances the inherited gameIndex and
 * schedules the next round or the final score. A wrong answer locks input until the duicuo "X"
 * animation completes, and in Pk mode it ends the game as a loss.
 */
using DG.Tweening;
using ETHotfix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SolmeLia
{
    /// <summary>
    /// Start stores the running level in the static Instance field, so the most recently started
    /// level is the one reached through it.
    /// </summary>
    public class AnimalSpotLevel : SolmeLiaCommonBase
    {
        /// <summary>
        /// Spine marker shown after each answer: it plays "O" for a right answer and "X" for a
        /// wrong one.
        /// </summary>
        public GameObject duicuo;
        public SelectClickHandle selectClickHandle;
        public SelectClickHandle deSelectClickHandle;
        /// <summary>
        /// Marker moved onto the selected button; it stays hidden until the animals finish sliding
        /// in.
        /// </summary>
        public GameObject finger;
        /// <summary>
        /// RepeatGame indexes entries 0 to 3, so at least four buttons are required.
        /// </summary>
        public GameObject[] Buttons;
        /// <summary>
        /// Needs a child named after every animal in the three stage arrays, because children are
        /// looked up with Transform.Find by name.
        /// </summary>
        public GameObject animals;
        /// <summary>
        /// Needs a child per animal name as well; only the answer's child is shown in each round.
        /// </summary>
        public GameObject footPrint;
        /// <summary>
        /// Needs an Image component and children named "0" to "3", each with its own Image, for the
        /// opening animation.
        /// </summary>
        public GameObject mengban;
        /// <summary>
        /// 隐藏状态
        /// </summary>
        private bool hidenState;
        /// <summary>
        /// Kept only so the wrong-answer logs can name the button.
        /// </summary>
        private string wrongName;
        private GamePlayModeEnum currentMode = GamePlayModeEnum.DayTask;
        public static AnimalSpotLevel Instance = null;
        string[] names = {"daxiang","gongji","gou","laohu","ma","mao","niu","xiong","yang","yazi","houzi","qingwa" } ;
        /// <summary>
        /// Each stage array must hold exactly four names, because the shuffle and the answer pick
        /// both draw indices from 0 to 3.
        /// </summary>
        string[] stageOneNames = { "daxiang", "yang", "mao", "gongji" };
        string[] stageTwoNames = { "qingwa", "gou", "laohu", "yazi" };
        string[] stageThreeNames = { "houzi", "niu", "ma", "xiong" };
        string answer = string.Empty;
        protected override void Start()
        {
            base.Start();
            Instance = this;
            selectClickHandle += OnBtnSelected;
            deSelectClickHandle += OnBtnDeSelected;
            GetGamePlayInfo();
        }
        private void OnBtnDeSelected(GameObject go)
        {
            Debug.Log("OnBtnDeSelected: " + go.name);
            // Mixes track 0 back to empty over 2 seconds, which undoes the "jinzhang" animation
            // started on selection.
            animals.transform.Find(go.name).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetEmptyAnimation(0, 2f);
        }

        private void OnBtnSelected(GameObject go)
        {
            Debug.Log("OnBtnSelected: " + go.name);
            // Copies the button's world position first, then offsets it locally by (50, -50) so
            // the finger sits below and to the right of the button.
            finger.transform.position = go.transform.position;
            finger.transform.localPosition += new Vector3(50, -50,0);
            animals.transform.Find(go.name).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "jinzhang", false);
        }

        /// <summary>
        /// Builds a random permutation of 0..3 by drawing and rejecting repeats until all four
        /// values appear. For example, the draws 2, 2, 0, 3, 0, 1 give [2, 0, 3, 1]. The integer
        /// Random.Range excludes its upper bound, so 4 is never drawn.
        /// </summary>
        public int[] GetRandomPos()
        {
            List<int> intList = new List<int>();//存放生成不同随机数
            int tips = -1;//用于保存预生成的随机数
                          //绘制i个个不同的随机数
            while (intList.Count < 4)
            {
                tips = Random.Range(0, 4);//预生成一个随机数
                if (!intList.Contains(tips))//判断是否重复
                {
                    intList.Add(tips);
                }
                else
                {
                    continue;
                }

            }
            return intList.ToArray();
        }

        public void FadeMengBanAnim()
        {
            // The 4.2-second delay matches the total time of each panel in StartGame, so the
            // backdrop and the panels vanish together.
            Sequence mengSequence = DOTween.Sequence();
            Tweener mengTween;
            mengTween = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f).SetDelay(4.2f);
            mengSequence.Append(mengTween);
        }

        // 暂停添加做的一些事情，用回调传到已做好的事情
        private void HideFinger(bool isHide)
        {
            if (isHide)
            {
                hidenState = true;
                finger.SetActive(false);
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
                if (hidenState)
                {
                    if (!finger.activeSelf)
                    {
                        hidenState = false;
                        finger.SetActive(true);
                    }
                }
            }
        }

        public override void StartGame(int gameIndex)
        {
            FadeMengBanAnim();
            RegisterGetPauseEvent(HideFinger);
            finger.SetActive(false);
            // The four panels differ only in their delays. Start delay, move duration and end
            // delay add up to 4.2 seconds for every panel (0+2+2.2, 0.4+2+1.8, 0.8+2+1.4,
            // 1.2+2+1).
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT11L2");
            MengKaiChangAnim(0,1000,0,2,0.5f,0,2.2f,1);
            MengKaiChangAnim(1,1000,0,2,0.5f,0.4f,1.8f,1);
            MengKaiChangAnim(2,1000,0,2,0.5f,0.8f,1.4f,1);
            MengKaiChangAnim(3,1000,0,2,0.5f,1.2f,1f,1);
            if(!SingletonMono<ETHotfix.DataMgr>.Instance.GamePlayMode.Equals(ETHotfix.GamePlayModeEnum.Pk))
            {
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            }
            readyCountTime = true;
            // 4.6 seconds leaves a short gap after the opening finishes at 4.2 seconds.
            StartCoroutine(GameCoroutine(4.6f));
        }

        IEnumerator GameCoroutine(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            SingletonMono<SoundMgr>.Instance.PlayClip("T11L2FindBadPeople");
            soundTipTime = 15;
            canWrongAnswerTip = 10;
            // Passes the inherited gameIndex field; the StartGame parameter of the same name is
            // not forwarded.
            RepeatGame(gameIndex);
        }

        /// <summary>
        /// Resets the round and lays it out again. All old click handlers are removed before new
        /// ones are added, so each button carries exactly one OnBtnCicked per round.
        /// </summary>
        public void RepeatGame(int gameIndex)
        {
            duicuo.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("ShowSmallPic");
            // Brings the footprint panel back to y 162 after a previous round moved it up to 1000.
            footPrint.transform.DOLocalMoveY(162,1);
            for (int i = 0; i < animals.transform.childCount; i++)
            {
                animals.transform.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < footPrint.transform.childCount; i++)
            {
                footPrint.transform.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
            }
            // Example for stage 0 with [2, 0, 3, 1]: the buttons become "mao", "daxiang", "gongji"
            // and "yang", and each animal is moved onto its button. The answer is then picked on
            // its own from the same four names.
            int[] randomArr = GetRandomPos();
            switch (gameIndex)
            {
                case 0:
                    for (int i = 0; i < randomArr.Length; i++)
                    {
                        // Renaming the button is what ties it to its animal; OnBtnCicked,
                        // OnBtnSelected and OnBtnDeSelected all work from go.name.
                        Buttons[i].name = stageOneNames[randomArr[i]];
                        animals.transform.Find(stageOneNames[randomArr[i]]).localPosition = Buttons[i].transform.localPosition;
                        animals.transform.Find(stageOneNames[randomArr[i]]).gameObject.SetActive(true);
                        Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
                    }
                    answer = stageOneNames[Random.Range(0, 4)];
                    Debug.Log("答案： " + answer);
                    footPrint.transform.Find(answer).gameObject.SetActive(true);
                    break;
                case 1:
                    for (int i = 0; i < randomArr.Length; i++)
                    {
                        Debug.Log(stageTwoNames[randomArr[i]]);
                        Buttons[i].name = stageTwoNames[randomArr[i]];
                        animals.transform.Find(stageTwoNames[randomArr[i]]).localPosition = Buttons[i].transform.localPosition;
                        animals.transform.Find(stageTwoNames[randomArr[i]]).gameObject.SetActive(true);
                        Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
                    }
                    answer = stageTwoNames[Random.Range(0, 4)];
                    Debug.Log("答案： " + answer);
                    footPrint.transform.Find(answer).gameObject.SetActive(true);
                    break;
                case 2:
                    for (int i = 0; i < randomArr.Length; i++)
                    {
                        Debug.Log(stageThreeNames[randomArr[i]]);
                        Buttons[i].name = stageThreeNames[randomArr[i]];
                        animals.transform.Find(stageThreeNames[randomArr[i]]).localPosition = Buttons[i].transform.localPosition;
                        animals.transform.Find(stageThreeNames[randomArr[i]]).gameObject.SetActive(true);
                        Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
                    }
                    answer = stageThreeNames[Random.Range(0, 4)];
                    Debug.Log("答案： " + answer);
                    footPrint.transform.Find(answer).gameObject.SetActive(true);
                    break;
                // A gameIndex outside 0 to 2 shows no animals and leaves the previous answer in
                // place.
                default:
                    break;
            }

            SingletonMono<SoundMgr>.Instance.PlayClip("ShowBigPic");
            // The finger appears only when this 1.2-second slide completes.
            Tweener tweener = animals.transform.DOLocalMoveY(0, 1.2f);
            tweener.OnComplete(OnFingerOver);
            // Re-enables input that a wrong answer may have left disabled.
            transform.GetComponent<CanvasGroup>().interactable = true;
            Buttons[0].GetComponent<SelectBtn>().Select();
        }

        private void OnFingerOver()
        {
            finger.SetActive(true);
        }

        IEnumerator DelayUse(float delayTime, System.Action action)
        {
            yield return new WaitForSeconds(delayTime);
            action?.Invoke();
        }

        /// <summary>
        /// A name with no case plays no sound.
        /// </summary>
        private void PlayAnimalSound(string name)
        {
            switch (name)
            {
                case "daxiang":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L2Elephant");
                    break;
                case "gongji":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L2Chicken");
                    break;
                case "gou":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L2Dog");
                    break;
                case "laohu":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L2Tigger");
                    break;
                case "ma":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L2Hourse");
                    break;
                case "mao":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L2Cat");
                    break;
                case "niu":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L2Ox");
                    break;
                case "xiong":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L2Bear");
                    break;
                case "yang":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L2Sheap");
                    break;
                case "yazi":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L2Duck");
                    break;
                case "houzi":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L2Monkey");
                    break;
                case "qingwa":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L2Fog");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 根据按钮名字来确定是否为正确答案
        /// </summary>
        private void OnBtnCicked(GameObject go)
        {
            // CompareTo returns 0 only when the button's name equals the current answer.
            if (go.name.CompareTo(answer) == 0)
            {
                PlayAnimalSound(go.name);
                Debug.Log("right");
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                currectCount++;
                duicuo.SetActive(true);
                duicuo.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                // Removing every handler blocks further clicks during the 1.5-second feedback; the
                // next RepeatGame adds them again.
                for (int i = 0; i < Buttons.Length; i++)
                {
                    Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
                }
                animals.transform.Find(go.name).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "kuqi", false);
                // Queues a 2-second mix back to empty, starting 2 seconds after "kuqi".
                animals.transform.Find(go.name).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2, 2);
                // Example: on a right answer in stage 0, gameIndex becomes 1, both panels slide
                // away, and GameCoroutine(2) builds stage 1. In stage 2 the index becomes 3, so no
                // new round starts, and outside Pk mode the score is sent. In Pk mode DelayPKGame
                // starts first, and a next round is still scheduled while gameIndex is 2 or less.
                StartCoroutine(DelayUse(1.5f, () =>
                {
                    if(SingletonMono<ETHotfix.DataMgr>.Instance.GamePlayMode == ETHotfix.GamePlayModeEnum.Pk)
                    {
                        StartCoroutine(DelayPKGame());
                    }
                    duicuo.SetActive(false);
                    finger.SetActive(false);
                    gameIndex++;
                    if (gameIndex <= 2)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("HidenBigPic");
                        SingletonMono<SoundMgr>.Instance.PlayClip("HidenSmallPic");
                        animals.transform.DOLocalMoveY(-1000, 1.2f);
                        footPrint.transform.DOLocalMoveY(1000, 1.2f);
                        soundTipTime = 16777215;
                    }
                    if (gameIndex > 2)
                    {
                        if (SingletonMono<ETHotfix.DataMgr>.Instance.GamePlayMode != ETHotfix.GamePlayModeEnum.Pk)
                        {
                            GameOverSendScore();
                        }
                        return;
                    }
                    StartCoroutine(GameCoroutine(2));
                }));
            }
            else
            {
                // The handlers stay attached here, so clicks work again once WrongCompleteAnim
                // restores interactability.
                wrongName = go.name;
                Debug.Log(wrongName + "   回答错误");
                SingletonMono<SoundMgr>.Instance.PlayError();
                errorCount++;
                transform.GetComponent<CanvasGroup>().interactable = false;
                footPrint.transform.DOShakeRotation(1.2f, 12, 6, 90);
                duicuo.SetActive(true);
                duicuo.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                // WrongCompleteAnim unsubscribes itself, so each wrong answer unlocks input once.
                duicuo.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete += WrongCompleteAnim;
                animals.transform.Find(go.name).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                // Queues a 5-second mix back to empty, starting 0.5 seconds after "huidacuowu".
                animals.transform.Find(go.name).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 5, 0.5f);
                // Outside Pk mode this coroutine does nothing after its wait. In Pk mode it stops
                // the clips and reports a loss 1.2 seconds after the wrong click.
                StartCoroutine(DelayQuitePKGame());
            }
        }

        IEnumerator DelayQuitePKGame()
        {
            yield return new WaitForSeconds(1.2f);
            if (SingletonMono<ETHotfix.DataMgr>.Instance.GamePlayMode == ETHotfix.GamePlayModeEnum.Pk)
            {
                SingletonMono<SoundMgr>.Instance.StopAllClip();
                SingletonMono<ETHotfix.PkQuestionMgr>.Instance.NextGame(ETHotfix.PkResultTypeEnum.Lose);
            }
        }

        private void WrongCompleteAnim(Spine.TrackEntry obj)
        {
            transform.GetComponent<CanvasGroup>().interactable = true;
            duicuo.SetActive(false);
            duicuo.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete -= WrongCompleteAnim;
            Debug.Log(wrongName + "   动画结束");
        }

        /// <summary>
        /// whichOne selects the mengban child named by its digit. The sequence moves that panel to
        /// end with an InOutElastic ease, then fades its Image almost instantly. Both tweens are
        /// kept alive after they complete because of SetAutoKill(false).
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay =0,float endDelay = 4,int times = 1)
        {
            Sequence mengSequence = DOTween.Sequence();
            Tweener mengTween;
            mengTween = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration).SetEase(Ease.InOutElastic).SetLoops(times)
                .SetAutoKill(false).SetDelay(startDelay);
            mengSequence.Append(mengTween);
            mengTween = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0, 0.001f).SetEase(Ease.Linear).SetLoops(times)
                .SetAutoKill(false).SetDelay(endDelay);
            mengSequence.Append(mengTween);
        }

        public override void PlayTipVoice()
        {
            // Replays the instruction clip that opens every round.
            SingletonMono<SoundMgr>.Instance.PlayClip("T11L2FindBadPeople");
        }

        /// <summary>
        /// Plays the hint animation on the current answer's animal and queues a return to empty 2
        /// seconds later, which points the player to the right choice.
        /// </summary>
        public override void DoWrongTip()
        {
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            Debug.Log("回答错误提醒");
            animals.transform.Find(answer).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", false);
            animals.transform.Find(answer).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2, 2);
        }
    }
}
