/*
 * Runs a three-round memory game: in each round the four animals of the current stage pop up one
 * at a time, then one animal's tip is shown and the player must pick which animal was there from
 * four shuffled buttons. StartGame opens the masks and, after 4.6 seconds, GameCoroutine calls
 * RepeatGame, which resets the scene and starts the ShowAnimals coroutine. ShowAnimals picks
 * finalAnswer, renames the buttons after the shuffled animals and wires them to OnBtnCicked. A
 * correct click advances the inherited gameIndex and either schedules the next round through
 * GameCoroutine or, past round 2, ends the game. A wrong click shows the X mark and blocks input
 * until that animation completes, and in PK mode ends the game as a loss.
 */
using DG.Tweening;
using ETHotfix;
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SolmeLia
{
    public class GamePrimaryT10L4 : SolmeLiaCommonBase
    {
        /// <summary>
        /// Assigned in Start; ShowAnimals writes the sound tip timer through it.
        /// </summary>
        public static GamePrimaryT10L4 Instance = null;
        private ETHotfix.GamePlayModeEnum currentMode = ETHotfix.GamePlayModeEnum.DayTask;

        public GameObject[] myScenes;//每一关的场景

        public GameObject CorrectMark;//对
        public GameObject WrongMark;//错

        public SelectClickHandle selectClickHandle;//选中就移动手的委托
        public SelectClickHandle deSelectClickHandle;//结束移动手的委托

        public GameObject finger;//手指
        public GameObject[] Buttons;//按钮
        public GameObject mengban;//蒙板

        //暂停时隐藏手指
        private bool hidenState = false;
        /// <summary>
        /// Name of the last wrongly clicked button, kept so WrongCompleteAnim can log it.
        /// </summary>
        private string wrongName;
        private string[] names = new string[] { "huli", "houzi", "tuzi", "xiong",
        "laohu","yingwu","changjinglu","chiwei",
        "songshu","lu" ,"daxiang" ,"shizi"  };
        /// <summary>
        /// Animals for rounds 0, 1 and 2, chosen by gameIndex. Each array must hold exactly four
        /// names, because SetAnimals, ShowAnimals and the button loop index them 0 to 3. Each name
        /// must also match a child under the scene's animals, tips and blank nodes.
        /// </summary>
        private string[] stageOneNames = new string[] { "huli", "houzi", "tuzi", "xiong" };
        private string[] stageTwoNames = new string[] { "laohu", "yingwu", "changjinglu", "chiwei" };
        private string[] stageThreeNames = new string[] { "songshu", "lu", "daxiang", "shizi" };
        /// <summary>
        /// Name of the animal whose tip is shown in the current round; OnBtnCicked treats the
        /// button whose name equals it as correct.
        /// </summary>
        private string finalAnswer = string.Empty;//最终的答案

        protected override void Start()
        {
            base.Start();
            Instance = this;
            // Any caller invoking selectClickHandle moves the finger through OnBtnSelected.
            selectClickHandle += OnBtnSelected;
            deSelectClickHandle += OnBtnDeSelected;
            GetGamePlayInfo();
        }

        //移动结束
        private void OnBtnDeSelected(GameObject go)
        {
        }

        //移动手
        private void OnBtnSelected(GameObject go)
        {
            Debug.Log("OnBtnSelected: " + go.name);
            // The finger is first placed on the button's world position, then shifted 50 right and
            // 50 down in local space so it sits below-right of the button's centre.
            this.finger.transform.position = go.transform.position;
            this.finger.transform.localPosition += new Vector3(50, -50, 0);//设置偏移量
        }

        public void FadeMengBanAnim()
        {
            Sequence seq = DOTween.Sequence();
            // Fades the overlay image to transparent almost instantly (0.001 s) after a 4.2 s
            // delay, the same moment the four MengKaiChangAnim panels fade out.
            var tween1 = mengban.transform.GetComponent<Image>().DOFade(0f, 0.001f);
            tween1.SetDelay(3.8f + 0.4f);
            seq.Append(tween1);
        }

        //暂停时隐藏手指
        private void HideFinger(bool isHide)
        {
            // Pausing sets time scale to 0 and hides the finger. The flag records that the pause
            // hid it, so resuming restores the finger only in that case.
            if (isHide)
            {
                Time.timeScale = 0;//暂停游戏
                hidenState = true;
                finger.SetActive(false);
            }
            else
            {
                Time.timeScale = 1;
                if (hidenState && !finger.activeSelf)
                {
                    hidenState = false;
                    finger.SetActive(true);
                }
            }
        }

        //开始游戏
        public override void StartGame(int gameIndex)
        {
            // The overlay and panel fades are timed from this call. GameCoroutine's 4.6 s delay
            // starts the first round 0.4 s after everything has faded at 4.2 s.
            this.FadeMengBanAnim();

            this.SetScene();
            this.SetAnimals();
            RegisterGetPauseEvent(HideFinger);//暂停时隐藏手指
            finger.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT10L4");
            // For every panel, start delay plus the 2 s move plus end delay sums to 4.2 s
            // (0+2+2.2, 0.4+2+1.8, 0.8+2+1.4, 1.2+2+1.0), so the panels start moving 0.4 s apart
            // but all fade together.
            MengKaiChangAnim(0, 1000f, 0f, 2f, 0.5f, 0f, 2.2f);
            MengKaiChangAnim(1, 1000f, 0f, 2f, 0.5f, 0.4f, 1.8f);
            MengKaiChangAnim(2, 1000f, 0f, 2f, 0.5f, 0.8f, 1.4f);
            MengKaiChangAnim(3, 1000f, 0f, 2f, 0.5f, 1.2f, 1.0f);
            if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
            {
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            }
            this.readyCountTime = true;
            StartCoroutine(GameCoroutine(3.8f + 0.8f));
        }

        private IEnumerator GameCoroutine(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            // On later rounds the finished round's scene stays visible through the 2 s delay set
            // in OnBtnCicked and is hidden only here.
            if (gameIndex >= 1)
            {
                myScenes[gameIndex - 1].gameObject.SetActive(false);
            }
            SingletonMono<SoundMgr>.Instance.PlayClip("T10L4RemberAnimalPos");
            RepeatGame(gameIndex);
        }

        //关卡的变化场景
        public void SetScene()
        {
            // Leaves only the current gameIndex scene active; gameIndex must be below
            // myScenes.Length or the indexer throws.
            for (int i = 0; i < myScenes.Length; i++)
            {
                myScenes[i].SetActive(false);
            }
            Debug.Log("gameIndex " + gameIndex);
            myScenes[gameIndex].SetActive(true);

        }

        //动物的创建
        public void SetAnimals()
        {
            string[] animalsNames = null;
            // Hides every animal in every scene so each round starts with none visible; scenes
            // past index 2 reuse the previous stage's names.
            for (int j = 0; j < myScenes.Length; j++)
            {
                switch (j)
                {
                    case 0://一
                        animalsNames = stageOneNames;
                        break;
                    case 1://二
                        animalsNames = stageTwoNames;
                        break;
                    case 2://三
                        animalsNames = stageThreeNames;
                        break;
                    default:
                        break;
                }
                for (int i = 0; i < 4; i++)
                {
                    myScenes[j].transform.Find("animals").Find(animalsNames[i]).gameObject.SetActive(false);
                }
            }
        }

        public string[] GetAnimals()
        {
            // For a gameIndex outside 0 to 2, this freshly allocated array of four nulls is what
            // gets returned.
            string[] animalsNames = new string[4];//循环展示动物
            switch (gameIndex)
            {
                case 0://一
                    animalsNames = stageOneNames;
                    break;
                case 1://二
                    animalsNames = stageTwoNames;
                    break;
                case 2://三
                    animalsNames = stageThreeNames;
                    break;
                default:
                    break;
            }
            return animalsNames;
        }

        //循环展示动物
        public IEnumerator ShowAnimals()
        {
            string[] animalsNames = GetAnimals();//第二步动物名称变化
            // The loop body runs once. It shows the four animals in the order given by
            // randomShowPos, waiting randomTime after each.
            for (int circle = 0; circle < 1; circle += 1)
            {
                yield return null;
                 // Each of the four entries is an index into animalsNames.
                 int[] randomShowPos = GetRandomRange(4, 0, 4);//动物的随机展示问题
                 float[] randomTime = new float[4];//随机时间 1.5 -2.5

                // Later rounds reveal faster: waits are drawn from 1.5–2.5 s in round 0, 1.5–2 s
                // in round 1 and 1–1.5 s in round 2. Any other index leaves them at 0.
                for (int i1 = 0; i1 < 4; i1++)
                {
                    switch (gameIndex)
                    {
                        case 0://一
                            randomTime[i1] = UnityEngine.Random.Range(1.5f, 2.5f);
                            break;
                        case 1://二
                            randomTime[i1] = UnityEngine.Random.Range(1.5f, 2f);
                            break;
                        case 2://三
                            randomTime[i1] = UnityEngine.Random.Range(1f, 1.5f);
                            break;
                        default:
                            break;
                    }
                }

                // The timer is raised again before the third and fourth reveals and set to 15 once
                // the question is posed.
                Instance.soundTipTime = 35f;//屏蔽声音提示
                SingletonMono<SoundMgr>.Instance.PlayClip("T10L4AnimalPopHead");
                // Each reveal activates the animal, then plays its tantou animation once on track
                // 0.
                myScenes[gameIndex].transform.Find("animals").Find(animalsNames[randomShowPos[0]]).gameObject.SetActive(true);
                myScenes[gameIndex].transform.Find("animals").Find(animalsNames[randomShowPos[0]]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tantou", false);
                yield return new WaitForSeconds(randomTime[0]);
                SingletonMono<SoundMgr>.Instance.PlayClip("T10L4AnimalPopHead");
                myScenes[gameIndex].transform.Find("animals").Find(animalsNames[randomShowPos[1]]).gameObject.SetActive(true);
                myScenes[gameIndex].transform.Find("animals").Find(animalsNames[randomShowPos[1]]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tantou", false);
                yield return new WaitForSeconds(randomTime[1]);

                Instance.soundTipTime = 35f;//屏蔽声音提示
                SingletonMono<SoundMgr>.Instance.PlayClip("T10L4AnimalPopHead");
                myScenes[gameIndex].transform.Find("animals").Find(animalsNames[randomShowPos[2]]).gameObject.SetActive(true);
                myScenes[gameIndex].transform.Find("animals").Find(animalsNames[randomShowPos[2]]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tantou", false);
                yield return new WaitForSeconds(randomTime[2]);

                Instance.soundTipTime = 35f;//屏蔽声音提示
                SingletonMono<SoundMgr>.Instance.PlayClip("T10L4AnimalPopHead");
                myScenes[gameIndex].transform.Find("animals").Find(animalsNames[randomShowPos[3]]).gameObject.SetActive(true);
                myScenes[gameIndex].transform.Find("animals").Find(animalsNames[randomShowPos[3]]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tantou", false);
                yield return new WaitForSeconds(randomTime[3]);
            }

            // The answer is drawn independently of the reveal order. Random.Range with integer
            // bounds excludes 4, so the index is 0 to 3.
            switch (gameIndex)
            {
                case 0://一
                    finalAnswer = stageOneNames[UnityEngine.Random.Range(0, 4)];
                    break;
                case 1://二
                    finalAnswer = stageTwoNames[UnityEngine.Random.Range(0, 4)];
                    break;
                case 2://三
                    finalAnswer = stageThreeNames[UnityEngine.Random.Range(0, 4)];
                    break;
                default:
                    break;
            }
            //创建答案提示
            myScenes[gameIndex].transform.Find("tips").Find(finalAnswer).gameObject.SetActive(true);
            // The tip loops its guangbiao animation on track 5 until OnBtnCicked hides it after
            // the correct answer.
            myScenes[gameIndex].transform.Find("tips").Find(finalAnswer).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(5, "guangbiao", true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T10L4WhichAnimalHere");
            Instance.soundTipTime = 15f;
            Debug.Log("预设答案：" + finalAnswer);

            // Moves the answer panel to local Y -224 over 1 s; after rounds 0 and 1, OnBtnCicked
            // moves it back to -1224.
            myScenes[gameIndex].transform.Find("blank").transform.DOLocalMoveY(-224, 1.0f);
            SingletonMono<SoundMgr>.Instance.PlayClip("ShowSmallPic");
            //动物的随机替换问题
            for (int i = 0; i < Buttons.Length; i++) //  动物分别为 0 1 2 3 
            {
                // Handlers from the previous round are removed before new ones are added below.
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
            }
            // Slot i gets the animal at nums[i]: its picture under blank moves to x = uiPos[i],
            // and button i is renamed to that animal, which is the name OnBtnCicked compares with
            // finalAnswer. For example, nums {2,0,3,1} in round 0 puts tuzi leftmost at -406 and
            // makes Buttons[0] stand for tuzi.
            int[] nums = GetRandomRange(4, 0, 4);
            int[] uiPos = new int[] { -406, -143, 129, 408 };
            for (int i = 0; i < nums.Length; i++)
            {
                switch (gameIndex)
                {
                    case 0://一
                        myScenes[gameIndex].transform.Find("blank").transform.Find(stageOneNames[nums[i]]).localPosition = new Vector3(uiPos[i], 0f, 0f);
                        Buttons[i].transform.name = stageOneNames[nums[i]];
                        Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
                        break;
                    case 1://二
                        myScenes[gameIndex].transform.Find("blank").transform.Find(stageTwoNames[nums[i]]).localPosition = new Vector3(uiPos[i], 0f, 0f);
                        Buttons[i].transform.name = stageTwoNames[nums[i]];
                        Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
                        break;
                    case 2://三
                        myScenes[gameIndex].transform.Find("blank").transform.Find(stageThreeNames[nums[i]]).localPosition = new Vector3(uiPos[i], 0f, 0f);
                        Buttons[i].transform.name = stageThreeNames[nums[i]];
                        Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
                        break;
                    default:
                        break;
                }
            }
            // Input opens only after the panel has finished its 1 s move.
            yield return new WaitForSeconds(1.0f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T10L4LightRing");
            SingletonMono<SoundMgr>.Instance.PlayClip("T10L4PopSmallPic");

            finger.SetActive(true);
            transform.GetComponent<CanvasGroup>().interactable = true;
            Buttons[0].GetComponent<SelectBtn>().Select();
        }

        //重复游戏
        public void RepeatGame(int gameIndex)
        {
            // Resets both marks and the scenes before the reveal coroutine starts; GameCoroutine
            // calls this once per round.
            CorrectMark.SetActive(false);
            WrongMark.SetActive(false);
            SetScene();
            SetAnimals();
            StartCoroutine(ShowAnimals());
        }

        /// <summary>
        /// Runs action after delayTime seconds of scaled time, so a pause also holds it; a null
        /// action is skipped.
        /// </summary>
        private IEnumerator DelayUse(float delayTime, Action action)
        {
            yield return new WaitForSeconds(delayTime);
            if (action != null)
            {
                action();
            }
        }

        //播放动物声音
        private void PlayAnimalSound(string name)
        {
            // Each of the twelve names maps to its own clip; any other name plays nothing.
            switch (name)
            {
                case "huli":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T10L4Fox");
                    break;
                case "houzi":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T10L4Monkey");
                    break;
                case "tuzi":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T10L4Rabbit");
                    break;
                case "xiong":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T10L4Xiong");
                    break;
                case "laohu":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T10L4Tigger");
                    break;
                case "yingwu":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T10L4YingWu");
                    break;
                case "changjinglu":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T10L4BigDeer");
                    break;
                case "chiwei":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T10L4ChiWei");
                    break;
                case "songshu":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T10L4SongShu");
                    break;
                case "lu":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T10L4Deer");
                    break;
                case "daxiang":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T10L4Elephant");
                    break;
                case "shizi":
                    SingletonMono<SoundMgr>.Instance.PlayClip("T10L4Lion");
                    break;
                default:
                    break;
            }
        }

        private void OnBtnCicked(GameObject go)
        {
            // CompareTo returning 0 means the button's name equals finalAnswer.
            if (go.name.CompareTo(finalAnswer) == 0)
            {
                PlayAnimalSound(go.name);//动物叫声
                Debug.Log("right");
                currectCount++;
                myScenes[gameIndex].transform.Find("tips").Find(finalAnswer).gameObject.SetActive(false);
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                CorrectMark.SetActive(true);
                CorrectMark.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                // Queues a 2 s mix to empty on track 0 after a 1.5 s delay.
                CorrectMark.transform.GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2f, 1.5f);//动画完成后停留一下

                for (int i = 0; i < Buttons.Length; i++) // 移除所有的按钮事件
                {
                    // Clearing every button handler blocks further clicks until the next round
                    // wires new ones.
                    Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
                }
                myScenes[gameIndex].transform.Find("animals").Find(go.name).gameObject.SetActive(true);
                myScenes[gameIndex].transform.Find("animals").Find(go.name).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                myScenes[gameIndex].transform.Find("animals").Find(go.name).GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2f, 2f);//动画完成后停留一下
                // After 1.5 s the round is closed and gameIndex advanced. The lambda captures go,
                // so it hides the animal that was answered.
                StartCoroutine(DelayUse((1.5f), () =>
                {
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        StartCoroutine(DelayPKGame());
                    }
                    CorrectMark.SetActive(false);
                    finger.SetActive(false);
                    // Rounds 0 and 1 hide the answered animal and drop the panel to Y -1224; the
                    // last round leaves both on screen.
                    if (gameIndex < 2)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T10L4HidenBigPic");
                        myScenes[gameIndex].transform.Find("animals").Find(go.name).gameObject.SetActive(false);
                        myScenes[gameIndex].transform.Find("blank").transform.DOLocalMoveY(-1224, 1.2f);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T10L4HidenSmallPic");
                    }
                    gameIndex++;
                    // For example, answering round 2 makes gameIndex 3, which ends the game:
                    // outside PK the score is sent, and in PK DelayPKGame was started above. For
                    // lower values, GameCoroutine hides the finished scene after 2 s and starts
                    // the next round.
                    if (gameIndex > 2)
                    {
                        if (SingletonMono<DataMgr>.Instance.GamePlayMode != GamePlayModeEnum.Pk)
                        {
                            GameOverSendScore();
                        }
                    }
                    else
                    {
                        StartCoroutine(GameCoroutine(2f));
                    }
                }));
            }
            else
            {
                wrongName = go.name;
                Debug.Log(wrongName + "   回答错误");
                SingletonMono<SoundMgr>.Instance.PlayError();
                errorCount++;
                // Only the clicked picture shakes: 1.2 s, strength 12, 6 vibrations, randomness
                // 90, fading out.
                myScenes[gameIndex].transform.Find("blank/" + go.name).transform.DOShakeRotation(1.2f, 12f, 6, 90f, true);
                // Input stays off until WrongCompleteAnim runs at the end of the X animation.
                transform.GetComponent<CanvasGroup>().interactable = false;
                WrongMark.SetActive(true);
                WrongMark.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                WrongMark.transform.GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2f, 1.5f);//动画完成后停留一下
                // The handler removes itself on its first call, so each wrong click adds and drops
                // one subscription.
                WrongMark.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete += WrongCompleteAnim;
                StartCoroutine(DelayQuitePKGame());
            }
        }

        private IEnumerator DelayQuitePKGame()
        {
            // In PK mode a wrong answer ends the game as a loss 1.2 s after the click; in other
            // modes the player may try again.
            yield return new WaitForSeconds(1.2f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<SoundMgr>.Instance.StopAllClip();
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }

        private void WrongCompleteAnim(TrackEntry obj)
        {
            // Called on the first animation completion on the X mark's state; it re-enables input,
            // hides the mark and unsubscribes itself.
            transform.GetComponent<CanvasGroup>().interactable = true;
            WrongMark.SetActive(false);
            WrongMark.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete -= WrongCompleteAnim;
            Debug.Log(wrongName + "   动画结束");
        }

        //蒙板开的动画
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0f, float endDelay = 4.0f, int times = 1)
        {
            Sequence seq = DOTween.Sequence();
            // Panel whichOne is the mengban child named by its number. It moves to local Y end
            // with an elastic ease, then its image fades out almost instantly, each step after the
            // delay passed in.
            var tween1 = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration).SetEase(Ease.InOutElastic).SetLoops(times).SetAutoKill(false).SetDelay(startDelay);
            var tween2 = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0f, 0.001f).SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);
            seq.Append(tween1).Append(tween2);
        }

        /// <summary>
        /// Replays the same question prompt that ShowAnimals plays when the tip appears.
        /// </summary>
        public override void PlayTipVoice()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T10L4WhichAnimalHere");
        }

        /// <summary>
        /// Left empty: all wrong-answer feedback is handled in OnBtnCicked.
        /// </summary>
        public override void DoWrongTip() { }

    }
}
