/*
 * Runs a shuffle round game: the child of tong named doctor and three baozi children are shown,
 * closed, swapped around the four slots, and the player must pick the slot holding doctor.
 * StartGame plays the mask opening, GameCoroutine brings in badboy and tong, RepeatGame places
 * doctor at a random slot and opens the doors, and DoTransMovePosition shuffles at a speed set by
 * gameIndex before naming the answer buttons after the buckets above them. A correct pick advances
 * gameIndex and starts the next round or ends after the third; a wrong pick reshuffles the same
 * round.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ETHotfix;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SolmeLia
{//玩具医院
    public class GamePrimaryT19L5 : SolmeLiaCommonBase
    {
        /// <summary>
        /// Set in Start to whichever instance started last.
        /// </summary>
        public static GamePrimaryT19L5 Instance = null;

        public GameObject duicuo;
        public SelectClickHandle selectClickHandle;
        public SelectClickHandle deSelectClickHandle;
        public GameObject finger;
        /// <summary>
        /// Answer buttons, one per slot from left to right; DoTransMovePosition renames each to the
        /// bucket above its slot, and that name is what OnBtnCicked checks.
        /// </summary>
        public GameObject[] Buttons;
        public GameObject badboy;
        public GameObject tong;
        public GameObject DoctorLater;
        public GameObject texiao;
        public GameObject mengban;
        /// <summary>
        /// Whether the finger was visible when a pause hid it.
        /// </summary>
        private bool fingerState;

        private Tweener tBadBody;
        private Tweener tTong;

        private GamePlayModeEnum currentMode = GamePlayModeEnum.DayTask;
        /// <summary>
        /// The four slot positions; buckets are placed exactly on these, and the shuffle finds a
        /// bucket by exact equality with an entry.
        /// </summary>
        private Vector3[] tongPos = new Vector3[] { Vector3.right * 457f, Vector3.right * -440f, Vector3.right * -142f, Vector3.right * 157f };
        private Vector3[] initPos = new Vector3[4];
        private string finalAnswer = "doctor";
        private bool firstEnter = true;

        public string doctor = "doctor";//医生的医袋名字
        public string baozi = "baozi";//坏学生的医袋名字

        /// <summary>
        /// Seconds until the prompt voice is replayed; reset to 10 when a prompt starts.
        /// </summary>
        public float tipSoundTime = 10;
        /// <summary>
        /// Null until the first shuffle finishes, so Update replays nothing before then.
        /// </summary>
        private string soundTempName;
        protected override void Start()
        {
            duicuo.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            duicuo.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            base.Start();
            Instance = this;
            // Adds this game's handlers to the selection delegates.
            selectClickHandle += OnBtnSelected;
            deSelectClickHandle += OnBtnDeSelected;
            GetGamePlayInfo();
        }
        void OnBtnDeSelected(GameObject go)
        {
        }
        void OnBtnSelected(GameObject go)
        {
            Debug.Log("OnBtnSelected: " + go.name);
            // Moves the finger onto the selected button, then 50 right and 50 down in local units
            // so it points at the button.
            finger.transform.position = go.transform.position;
            finger.transform.localPosition += new Vector3(50, -50, 0);
        }
        public void FadeMengBanAnim()
        {
            Sequence sq = DOTween.Sequence();
           // Fades the mask image to invisible almost instantly after 4.2 s, when the per-piece
           // sequences from StartGame have all finished.
           Tweener t3 = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f).SetDelay(4.2f);
            sq.Append(t3);
        }
        private void HideFinger(bool isHide)
        {
            // Pause callback: remembers whether the finger was visible, hides it and freezes
            // scaled time; resume restores time and the finger.
            if (isHide)
            {
                fingerState = finger.activeSelf;
                if (fingerState)
                {
                    finger.SetActive(false);
                }
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
                // Shows the finger again only if it was visible before the pause and nothing has
                // shown it since.
                if (fingerState && !finger.activeSelf)
                {
                    fingerState = false;
                    finger.SetActive(true);
                }
            }
        }
        public override void StartGame(int gameIndex)
        {
            FadeMengBanAnim();
            RegisterGetPauseEvent(HideFinger);
            finger.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT19L5", false);
            // Each piece's start delay, 2 s move and end delay sum to 4.2 s, e.g. 0 + 2 + 2.2 and
            // 1.6 + 2 + 0.6, matching FadeMengBanAnim.
            MengKaiChangAnim(0, 1000, 0,2, 0.5f, 0, 2.2f);
            MengKaiChangAnim(1, 1000, 0, 2, 0.5f, 0.4f, 1.8f);
            MengKaiChangAnim(2, 1000, 0, 2,0.5f, 0.8f, 1.4f);
            MengKaiChangAnim(3, 1000, 0, 2,0.5f, 1.2f,1);
            MengKaiChangAnim(4, 1000, 0, 2,0.5f, 1.6f, 0.6f);
            if (!DataMgr.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
            {
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            }
            // Lets Update start accumulating timerCount.
            readyCountTime = true;
            // 4.6 s leaves the 4.2 s mask opening finished before the characters enter.
            StartCoroutine(GameCoroutine(4.6f));
        }
        IEnumerator GameCoroutine(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            badboy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            // When the move ends, OntBadBodyMoveYupOver switches badboy to the looping talk
            // animation.
            tBadBody = badboy.transform.DOLocalMoveY(-313, 2).OnComplete(OntBadBodyMoveYupOver);
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L5roolEnter", false);
            tong.transform.DOLocalMoveY(0, 2);
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L5tongEnter", false);
            yield return new WaitForSeconds(2);
            StartCoroutine(RepeatGame(gameIndex));
        }
        public override void DoWrongTip()
        {
        }
        public override void PlayTipVoice()
        {
        }
        /// <summary>
        /// Moves the mask child named whichOne.ToString() to local y end with an elastic ease after
        /// startDelay, then fades its Image to 0 after endDelay.
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0, float endDelay = 4, int times = 1)
        {
            Sequence sq = DOTween.Sequence();
            Tweener t1 = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration).SetEase(Ease.InOutElastic).SetLoops(times).SetAutoKill(false).SetDelay(startDelay);
            Tweener t3 =mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0, 0.001f).SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);

            sq.Append(t1).Append(t3);
        }
        IEnumerator RepeatGame(int gameIndex)
        {
           List<Vector3> tempPosList = new List<Vector3>(tongPos);
            // posInit[0] picks which of the four slots gets doctor.
            int[] posInit = GetRandomRange(1, 0, 4);
            tong.transform.Find("doctor").localPosition = tempPosList[posInit[0]];
            // tt equals posInit[0] because the four slots differ; removing it leaves three slots
            // that baozi0, baozi1 and baozi2 fill in order.
            int tt = tempPosList.IndexOf(tempPosList[posInit[0]]);
            tempPosList.RemoveAt(tt);
            for (int a = 0; a < tempPosList.Count; a++)
            {
                tong.transform.Find("baozi"+a).localPosition = tempPosList[a];
            }
            yield return null;
            // The first round plays the intro and sends badboy away; later rounds bring tong back
            // down from 700, where DoAnswerRightAnim sent it.
            if (firstEnter)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT19L51", false);
                yield return new WaitForSeconds(7.5f);
                badboy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                Debug.Log("PlayVoice Over");
                badboy.transform.DOLocalMoveY(-698, 2);
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L5roolQuite", false);
               

                // Opens every door on track 0 so the player sees the contents, waits 3 s, then
                // closes them.
                for (int a = 0; a < tong.transform.childCount; a++)
                {
                    tong.transform.GetChild(a).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kaimen", false);
                }
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L5door", false);
                yield return new WaitForSeconds(3);
                
                for (int a = 0; a < tong.transform.childCount; a++)
                {
                    tong.transform.GetChild(a).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false);
                }
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L5door", false);
            }
            else
            {
                yield return new WaitForSeconds(1);
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L5tongEnter", false);
                tong.transform.DOLocalMoveY(0, 2);
                yield return new WaitForSeconds(2);
                for (int a = 0; a < tong.transform.childCount; a++)
                {
                    // Clears all tracks first, dropping the track 1 answer animations left from
                    // the previous round before reopening.
                    tong.transform.GetChild(a).GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
                    tong.transform.GetChild(a).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kaimen", false);
                }
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L5door", false);
                yield return new WaitForSeconds(3);
                for (int a = 0; a < tong.transform.childCount; a++)
                {
                    tong.transform.GetChild(a).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false);
                }
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L5door", false);
            }
            StartCoroutine(DoTransMovePosition());
        }
        IEnumerator DoTransMovePosition()
        {
            yield return new WaitForSeconds(1f);
            int numTransTimes = 0;
            float moveTransTime = 0f;
            float delayTime = 0f;
            // Rounds 0, 1 and 2 give 5, 6 and 8 swaps at 1.2, 1.0 and 0.8 s each; any other
            // gameIndex leaves numTransTimes 0, so no swap runs.
            switch (gameIndex)
            {
                case 0:
                    numTransTimes = 5;
                    moveTransTime = 1.2f;
                    delayTime = 1.2f;
                    break;
                case 1:
                    numTransTimes = 6;
                    moveTransTime = 1f;
                    delayTime = 1f;
                    break;
                case 2:
                    numTransTimes = 8;
                    moveTransTime = 0.8f;
                    delayTime = 0.8f;
                    break;

            }
            for (int i = 0; i < numTransTimes; i++)
            {
                // The integer Random.Range excludes the upper bound, so 2 to 4 slots take part in
                // each swap.
                int numTemp = Random.Range(2, 5);
                int[] posArray = GetRandomRange(numTemp, 0, 4);
                List<GoInfo> goInfos = new List<GoInfo>();
                for (int a = 0; a < numTemp; a++)
                {
                    GoInfo info = new GoInfo();
                    info.position = tongPos[posArray[a]];
                    // Exact position equality only works because each earlier swap ended on a
                    // slot; the wait of delayTime, equal to moveTransTime, lets every tween
                    // complete first.
                    for (int b = 0; b < tong.transform.childCount; b++)
                    {
                        if (tong.transform.GetChild(b).transform.localPosition.Equals(tongPos[posArray[a]]))
                        {
                            info.transName = tong.transform.GetChild(b).transform.name;
                        }
                    }
                    goInfos.Add(info);
                }
                // Rotates the chosen buckets: each moves to the next chosen slot and the last
                // moves to the first. With two slots A and B, A's bucket goes to B arcing up 150
                // while B's goes to A arcing down 150, so they pass without overlapping.
                for (int a = 0; a < goInfos.Count; a++)
                {
                    if ((a + 1) < goInfos.Count)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T19L5tongMove", false);
                        tong.transform.Find(goInfos[a].transName).DOLocalMoveX(goInfos[a+1].position.x, moveTransTime);
                        // Integer division makes a / 2 zero for the first two entries, so those
                        // arc up and later ones down; the last entry uses the opposite direction.
                        if (a / 2 == 0)
                        {
                            tong.transform.Find(goInfos[a].transName).DOLocalMoveY(150, moveTransTime / 2);
                        }
                        else
                        {
                            tong.transform.Find(goInfos[a].transName).DOLocalMoveY(-150, moveTransTime / 2);
                        }
                        // The second half brings Y back to 0, ending together with the X move.
                        tong.transform.Find(goInfos[a].transName).DOLocalMoveY(0, moveTransTime / 2).SetDelay(moveTransTime / 2);
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T19L5tongMove", false);
                        tong.transform.Find(goInfos[a].transName).DOLocalMoveX(goInfos[0].position.x, moveTransTime);

                        if (a / 2 == 0)
                        {
                            tong.transform.Find(goInfos[a].transName).DOLocalMoveY(-150, moveTransTime / 2);
                        }
                        else
                        {
                            tong.transform.Find(goInfos[a].transName).DOLocalMoveY(150, moveTransTime / 2);
                        }
                        tong.transform.Find(goInfos[a].transName).DOLocalMoveY(0, moveTransTime / 2).SetDelay(moveTransTime / 2);
                    }
                }
                yield return new WaitForSeconds(delayTime);

            }
            
            // Takes the first tongPos.Length children, the four buckets, for ordering by x.
            List<Transform> buttonNames = new List<Transform>(); 
            for (int i = 0; i < tongPos.Length; i++)
            {
                buttonNames.Add(tong.transform.GetChild(i).transform);
            }
            // Sorts left to right; the comparer never returns 0, which is harmless because no two
            // buckets share a slot.
            buttonNames.Sort(delegate (Transform x, Transform y)
            {
                if (x.localPosition.x < y.localPosition.x)
                {
                    return -1;
                }
                return 1;
            });
            for (int i = 0; i < buttonNames.Count; i++)
            {
                Debug.Log(buttonNames[i]);
                // Button i now carries the name of the bucket in the i-th slot from the left.
                Buttons[i].transform.name = buttonNames[i].transform.name;
            }
            finger.SetActive(true);
            for (int i = 0; i < Buttons.Length; i++)
            {
                // DoAnswerRightAnim removes these handlers again before the next round.
                Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
            }
            Buttons[0].GetComponent<SelectBtn>().Select();
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT19L52", false);
            soundTempName = "PrimaryIntroduceT19L52";
            // Re-enables clicks that DoWrongAnswerAnim turned off.
            transform.GetComponent<CanvasGroup>().interactable = true;
            tipSoundTime = 10;
        }
        void OntBadBodyMoveYupOver()
        {
            badboy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shuohua", true);
        }
        IEnumerator DoAnswerRightAnim()
        {
            yield return null;
            currectCount++;
            finger.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayCorrect();
            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
            }
            // Advanced before the check below, so after the third correct pick it reaches 3 and
            // the game ends.
            gameIndex++;
            // Opens doctor's door on track 1 and queues the cheer and then idle after it.
            tong.transform.Find(doctor).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(1, "kaimen", false);
            tong.transform.Find(doctor).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(1, "huanhu", false, 1);
            tong.transform.Find(doctor).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(1, "daiji", false, 1);
            yield return new WaitForSeconds(1);
            // The laugh clip loops and is stopped one second later.
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L5doctorxiao", true);
            yield return new WaitForSeconds(1);
            SingletonMono<SoundMgr>.Instance.StopClip("T19L5doctorxiao");
            yield return new WaitForSeconds(2f);
            if (gameIndex <= 2)
            {
                firstEnter = false;
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                duicuo.GetComponent<Animator>().Play("dui");
                yield return new WaitForSeconds(1f);
                // Lifts tong to y 700; RepeatGame brings it back to 0 for the next round.
                tTong = tong.transform.DOLocalMoveY(700, 2);
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L5tongQuite", false);
                yield return new WaitForSeconds(1);
                tong.transform.Find(doctor).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(1, "guanmen", false);
                // In PK mode control passes to DelayPKGame instead of another round.
                if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                {
                    StartCoroutine(DelayPKGame());
                }
                else
                {
                    StartCoroutine(RepeatGame(gameIndex));
                }
            }
            else if (gameIndex > 2)
            {
                DoctorLater.SetActive(true);
                DoctorLater.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huanhu", true);
                texiao.SetActive(true);
                SingletonMono<SoundMgr>.Instance.PlaySoundWin();
                if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                {
                    StartCoroutine(DelayPKGame());
                }
                else
                {
                    yield return new WaitForSeconds(2f);
                    GameOverSendScore();
                }

            }
        }
        void OnBtnCicked(GameObject go)
        {
            // Correct only when the clicked button's name matches finalAnswer exactly, i.e. the
            // button under doctor's slot.
            if (go.name.CompareTo(finalAnswer) == 0)
            {
                Debug.Log("回答正确");
                // A huge value keeps the replay timer from firing during the answer animation; it
                // is reset to 10 when the next shuffle ends.
                tipSoundTime = 268435456f;
                SingletonMono<SoundMgr>.Instance.StopClip(soundTempName);
                StartCoroutine(DoAnswerRightAnim());
            }
            else
            {
                Debug.Log("回答错误");
                StartCoroutine(DoWrongAnswerAnim(go.name));
                // Runs alongside the wrong-answer animation; in PK mode it reports a loss 1.2 s
                // later.
                StartCoroutine(DelayQuitePKGame());
            }
        }
        IEnumerator DoWrongAnswerAnim(string name)
        {
            yield return null;
            SingletonMono<SoundMgr>.Instance.PlayEffectError();
            errorCount++;
            finger.SetActive(false);
            // Blocks further clicks until the reshuffle ends.
            transform.GetComponent<CanvasGroup>().interactable = false;
            tong.transform.Find(name).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(1, "kaimen", false);
            tong.transform.Find(name).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(1, "huidacuowu", false, 1);
            tong.transform.Find(name).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(1, "daiji", false, 1);
            yield return new WaitForSeconds(1);
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L5baozikill", true);
            yield return new WaitForSeconds(1);
            SingletonMono<SoundMgr>.Instance.StopClip("T19L5baozikill");
            yield return new WaitForSeconds(1f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L5doctorcry", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L5door", false);

            for (int i = 0; i < tong.transform.childCount; i++)
            {
                // Opens every other bucket so the player sees where doctor was, and queues crying
                // on doctor's bucket.
                if(tong.transform.GetChild(i).name != name)
                {
                    tong.transform.GetChild(i).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(1, "kaimen", false);
                    if(tong.transform.GetChild(i).transform.name.Equals(finalAnswer))
                        tong.transform.GetChild(i).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(1, "kuqi", false, 1);
                }
            }
            yield return new WaitForSeconds(1f);
            SingletonMono<SoundMgr>.Instance.PlayError();
            duicuo.GetComponent<Animator>().Play("cuo");
            yield return new WaitForSeconds(3f);
            for (int a = 0; a < tong.transform.childCount; a++)
            {
                tong.transform.GetChild(a).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(1, "guanmen", false);
            }
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L5door", false);
            // Reshuffles for the same gameIndex, since a wrong pick does not advance it.
            StartCoroutine(DoTransMovePosition());
        }
        void Update()
        {
            if (GetPause())
            {
                return;
            }
            tipSoundTime -= Time.deltaTime;
            if (tipSoundTime <= 0f && soundTempName != null)
            {
                // When the countdown hits 0 and the prompt has finished it replays; tipSoundTime
                // stays at or below 0, so the next frame sees it playing and resets to 10, giving
                // a fresh 10 s wait after each replay.
                if (!SingletonMono<SoundMgr>.Instance.isPlaying(soundTempName))
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip(soundTempName, false);
                }
                else
                {
                    tipSoundTime = 10;
                }
            }
            // While isTips is set, DoWrongTip runs every 10 s; here it does nothing.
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
            // Submit keys click the currently selected SelectBtn, but only while the CanvasGroup
            // is interactable; this also restarts the wrong-tip countdown.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown((KeyCode)10) || Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                GameObject selected = EventSystem.current.currentSelectedGameObject;
                if(selected != null)
                {
                    if (!GetComponent<CanvasGroup>().interactable)
                    {
                        return;
                    }
                    SelectBtn select = selected.GetComponent<SelectBtn>();
                    if (select != null)
                    {
                        canWrongAnswerTip = 10;
                        select.OnClick();
                    }
                }
            }
        }

        /// <summary>
        /// Only in PK mode: after 1.2 s stops all clips and reports a loss to PkQuestionMgr.
        /// </summary>
        IEnumerator DelayQuitePKGame()
        {
            yield return new WaitForSeconds(1.2f);
            if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<SoundMgr>.Instance.StopAllClip();
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }
        /// <summary>
        /// A chosen slot and the name of the bucket on it, captured before any tween of the swap
        /// moves.
        /// </summary>
        public class GoInfo
        {
            public Vector3 position;
            public string transName;
        }
    }
}
