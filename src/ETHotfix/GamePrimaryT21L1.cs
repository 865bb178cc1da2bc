/*
 * Runs a three-round arithmetic game in which numbered doll buttons are picked, and each pick
 * flings a card clone into one of three equation slots that are then checked against the target
 * shown in result. Start waits 2.2 seconds and calls StartGame. StartGame fills actionNumInts,
 * curactionNumIntsIndex and dollsBodyNum with the round's answer numbers, their doll positions and
 * every number in use, and then ViewDolls and ArithmeticCardsView_IE reveal the board and set
 * isGameStart. Picks arrive either from the Enter key in CheckEnterKeyDown, which uses the
 * EventSystem selection, or through CheckConfirmButtonDown; both count picks in curChooseTimes and
 * call JudgeResult after the last one. JudgeResult_IE moves curGamerLevel from 0 to 1 to 2 on a
 * correct sum and replays the hidden dolls on a wrong one, while the pause callback sets
 * Time.timeScale and so freezes every delay.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// The levels check different equations: level 0 checks slot 1 + slot 2 + 3, level 1 checks
    /// slot 0 + slot 1 + slot 2, and level 2 checks slot 0 + slot 1 − slot 2, each against the
    /// number in result.
    /// </summary>
    public class GamePrimaryT21L1 : GameBasePanel
    {
        public Button button;
        /// <summary>
        /// Feedback object whose Animator gets the "dui" trigger on a correct answer and "cuo" on a
        /// wrong one; each time it stays visible for 1.3 seconds.
        /// </summary>
        public GameObject ox;

        //飞书插画
        public GameObject flyQuan;
        /// <summary>
        /// Every card clone made while the panel lives; landed cards are only deactivated, and
        /// DestroyFlyCard destroys them all.
        /// </summary>
        public List<GameObject> flyCardList = new List<GameObject>();
        /// <summary>
        /// Parent transform for the card clones.
        /// </summary>
        public Transform flyPos;

        public delegate void Infodelegate(string info);

        /// <summary>
        /// Raised by SendInfo.
        /// </summary>
        public event Infodelegate InfoEvent;

        /// <summary>
        /// Answer numbers of the current round in slot order: two for level 0, three for the
        /// others.
        /// </summary>
        private List<int> actionNumInts = new List<int>();
        /// <summary>
        /// Doll index for each entry of actionNumInts at the same list position; ViewDolls writes
        /// actionNumInts[k] onto dolls[curactionNumIntsIndex[k]].
        /// </summary>
        private List<int> curactionNumIntsIndex = new List<int>();
        /// <summary>
        /// Every number put on a doll this round, answers first; GetNum checks it so decoy numbers
        /// differ from each other and from the answers.
        /// </summary>
        private List<int> dollsBodyNum = new List<int>();

        /// <summary>
        /// Input gate: true once the board is revealed or a wrong answer has been replayed, and
        /// false from the final pick until judging ends.
        /// </summary>
        public bool isGameStart;
        /// <summary>
        /// When true, CheckEnterKeyDown ignores the Enter key.
        /// </summary>
        public bool isMobilePhoneDevice;
        public Transform titleText;

        /// <summary>
        /// Number buttons. They share dolls[1].parent, whose Rigidbody2D is switched on to drop the
        /// row after a correct answer, and StartGame moves that parent back to zero.
        /// </summary>
        public Transform[] dolls;
        public Sprite[] dollsSprits;

        /// <summary>
        /// Equation cards. Indices 0, 2 and 4 are the targets the number cards fly to, and they
        /// feed actionNums[0], [1] and [2]; arithmeticCards[0].parent carries the Rigidbody2D for
        /// the drop.
        /// </summary>
        public GameObject[] arithmeticCards;
        /// <summary>
        /// Entry 1 is put on arithmeticCards[3] in level 2.
        /// </summary>
        public Sprite[] symbolsAddSubtract;

        /// <summary>
        /// Dolls hidden by picks this round, in pick order, so that a wrong answer can show them
        /// again.
        /// </summary>
        private List<GameObject> hideDolls = new List<GameObject>();
        /// <summary>
        /// Smoke effect whose "yanwu" animation plays at each pick, each reveal and each replayed
        /// doll.
        /// </summary>
        public SkeletonGraphic skeletonGraphicEffect;
        /// <summary>
        /// Ring i marks the slot at arithmeticCards[2 * i] as the next target; RingsSplashControl
        /// keeps exactly one lit.
        /// </summary>
        public SkeletonGraphic[] ringsskeletonGraphic;

        /// <summary>
        /// Cursor that Update keeps on the selected object's local position while play is on.
        /// </summary>
        public GameObject bulleyeObj;

        /// <summary>
        /// Button that was selected when the pause began; it is reselected on resume.
        /// </summary>
        public Button curSelectButton;

        /// <summary>
        /// Three slot texts that read "?" until a card lands and writes its number.
        /// </summary>
        public Text[] actionNums;
        /// <summary>
        /// Target text; in levels 0 and 1 it is also parsed as the exclusive upper bound for decoy
        /// numbers.
        /// </summary>
        public Text result;

        /// <summary>
        /// Round index from 0 to 2 that picks the branch in every level switch.
        /// </summary>
        private int curGamerLevel = 0;

        /// <summary>
        /// Wrong answers; JudgeResult_IE raises it once per wrong judgement.
        /// </summary>
        public int ErrorCount
        {
            get
            {
                return errorCount;
            }
            set
            {
                errorCount = value;
            }
        }

        /// <summary>
        /// Correct answers; JudgeResult_IE raises it once per correct judgement.
        /// </summary>
        public int CurrectCount
        {
            get
            {
                return currectCount;
            }
            set { currectCount = value; }
        }
        /// <summary>
        /// Picks made in the current round. The pick that brings it to 2 in level 0, or to 3 in
        /// levels 1 and 2, starts judging, and JudgeResult_IE sets it back to 0.
        /// </summary>
        private int curChooseTimes;

        // 暂停按钮事件，游戏中接收返回值
        private bool isEixtGame = false;

        #region 返回暂停按钮事件处理

        /// <summary>
        /// Pause callback. Passing true stops the game clock, which also stalls every
        /// WaitForSeconds delay and every tween on scaled time, and remembers the selected button;
        /// passing false restarts the clock and reselects that button.
        /// </summary>
        private void HideFinger(bool isHide)
        {
            if (isHide == true)
            {
                Debug.Log("打算退出游戏");
                isEixtGame = true;
                // The selection may be empty, so it is tested before a Button is read from it.
                if (null != EventSystem.current.currentSelectedGameObject)
                {
                    curSelectButton = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
                }
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
                Debug.Log("返回游戏");
                isEixtGame = false;
                // Null when nothing was selected at the moment of the pause.
                if (null != curSelectButton)
                {
                    curSelectButton.Select();
                }
            }
        }

        #endregion

        protected override void Start()
        {
            base.Start();

            // HideFinger receives the pause state through the base panel's pause registration.
            RegisterGetPauseEvent(HideFinger);

            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT21L1");

            // In PK mode the level comes from PkQuestionMgr, which counts from 1, so an index of 2
            // gives level 1. Values outside 0 to 2 match no case in the level switches.
            if(SingletonMono<DataMgr>.Instance.GamePlayMode==GamePlayModeEnum.Pk)
            {
                curGamerLevel = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                curGamerLevel--;
            }
            else
            {
                curGamerLevel = 0;
            }
            // ox is switched on only long enough to assign shaders to the materials of its two
            // images, and is then hidden until feedback is needed.
            ox.SetActive(true);
            ox.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            skeletonGraphicEffect.material.shader = Shader.Find("Spine/SkeletonGraphic");
            ox.SetActive(false);

            // The first action is empty; after 2.2 seconds the title is hidden and the first round
            // starts.
            StartCoroutine(DelayHandleAction(2.2f, () =>
            {

            }, () =>
            {
                titleText.gameObject.SetActive(false);
                StartGame(curGamerLevel);
            }
            ));

        }

        void Update()
        {
            // While paused, nothing in this frame runs, including the Enter check.
            if (isEixtGame)
                return;

            // Cursor tracking and arrow sounds run only when something is selected and play is on.
            if (EventSystem.current.currentSelectedGameObject && isGameStart)
            {
                if (!bulleyeObj.activeSelf)
                {
                    bulleyeObj.SetActive(true);
                }

                // Accumulates time only during frames that pass the check above.
                timerCount += Time.deltaTime;

                // Copies a local position, so the cursor lines up with the selection only when
                // both share the same parent space.
                bulleyeObj.transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;

                if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.UpArrow))
                {
                    SingletonMono<SoundMgr>.Instance.KeyArrowSound();
                }
            }
            // Runs on every unpaused frame; CheckEnterKeyDown applies its own mobile and
            // isGameStart checks.
            CheckEnterKeyDown();
        }

        public void Test(int _curIndex, GameObject[] _objs, int _columnMax)
        {
            for (int i = 0; i < dolls.Length; i++)
            {
                if (EventSystem.current.currentSelectedGameObject.name.Equals(dolls[i].name) && i.Equals(_columnMax))
                {
                    Debug.Log("当前");
                }
            }
        }
        /// <summary>
        /// Each Enter press counts as one pick of the selected doll. A pick clones a card with the
        /// doll's number, sends it toward a target slot and writes the number there when it lands,
        /// then hides the doll and moves the selection on. Level 0 fills slots 1 and 2, levels 1
        /// and 2 fill slots 0, 1 and 2, and the last pick calls JudgeResult.
        /// </summary>
        void CheckEnterKeyDown()
        {
            if (isMobilePhoneDevice)
                return;
            if (!isGameStart)
                return;

            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                Debug.Log("遥控确认按下！！！！");
                // The smoke plays at the cursor, which Update has placed on the selected doll.
                skeletonGraphicEffect.gameObject.SetActive(true);
                skeletonGraphicEffect.gameObject.transform.localPosition = bulleyeObj.transform.localPosition;
                skeletonGraphicEffect.AnimationState.SetAnimation(0, "yanwu", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L1Hit");
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L1NumCardFall");
                switch (curGamerLevel)
                {
                    // Level 0 fills only slots 1 and 2, because its check adds a fixed 3.
                    case 0:
                        // Incremented before the test, so the first press of a round sees 1.
                        curChooseTimes++;
                        if (curChooseTimes.Equals(1))
                        {
                            hideDolls.Add(EventSystem.current.currentSelectedGameObject);
                            // IniObj clones flyQuan under flyPos; the clone is also recorded for
                            // cleanup.
                            GameObject go = IniObj("T21L1/shuzipai", flyPos);

                            go.GetComponentInChildren<Text>().text = EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text;
                            flyCardList.Add(go);

                            // The card starts where the doll is, using the doll's local
                            // coordinates.
                            go.transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;

                            // Only X is tweened here. downTime is the free-fall time for the
                            // vertical gap to the target card, and it sets both the tween length
                            // and the landing callback.
                            float downTime = ParabolicTrajectory(go, arithmeticCards[2]);
                            go.transform.DOMoveX(arithmeticCards[2].transform.position.x, downTime);
                            // After downTime the card is hidden and its label becomes the text of
                            // slot 1, which JudgeResult_IE later parses.
                            StartCoroutine(DelayHandleAction(downTime, () =>
                            {
                            }, () =>
                            {
                                go.SetActive(false);
                                actionNums[1].text = go.GetComponentInChildren<Text>().text;
                            }
                              ));

                            // The doll must be inactive before CheckNextActivityObjIndex runs,
                            // because that search only matches inactive dolls by name.
                            EventSystem.current.currentSelectedGameObject.SetActive(false);

                            // Selects the next active doll after this one, wrapping to the start
                            // of the array.
                            dolls[CheckNextActivityObjIndex(EventSystem.current.currentSelectedGameObject)].gameObject.GetComponent<Button>().Select();
                            // Ring 2 now marks slot 2 as the next target.
                            RingsSplashControl(2);
                        }
                        else if (curChooseTimes.Equals(2))
                        {
                            hideDolls.Add(EventSystem.current.currentSelectedGameObject);
                            GameObject go = IniObj("T21L1/shuzipai", flyPos);

                            go.GetComponentInChildren<Text>().text = EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text;
                            flyCardList.Add(go);

                            go.transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                            float downTime = ParabolicTrajectory(go, arithmeticCards[4]);
                            go.transform.DOMoveX(arithmeticCards[4].transform.position.x, downTime);
                            StartCoroutine(DelayHandleAction(downTime, () =>
                            {
                            }, () =>
                            {
                                go.SetActive(false);
                                actionNums[2].text = go.GetComponentInChildren<Text>().text;
                            }
                               ));

                            EventSystem.current.currentSelectedGameObject.SetActive(false);

                            dolls[CheckNextActivityObjIndex(EventSystem.current.currentSelectedGameObject)].gameObject.GetComponent<Button>().Select();

                            // Last pick of level 0. Judging waits downTime plus 1 second, so slot
                            // 2 already holds its number when it is parsed.
                            JudgeResult(downTime);
                        }
                        break;
                    // Levels 1 and 2 fill slots 0, 1 and 2 in that order, and light ring 1 and
                    // then ring 2 after the first and second picks.
                    case 1:
                        curChooseTimes++;
                        if (curChooseTimes.Equals(1))
                        {
                            hideDolls.Add(EventSystem.current.currentSelectedGameObject);
                            GameObject go = IniObj("T21L1/shuzipai", flyPos);

                            go.GetComponentInChildren<Text>().text = EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text;
                            flyCardList.Add(go);

                            go.transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                            float downTime = ParabolicTrajectory(go, arithmeticCards[0]);
                            go.transform.DOMoveX(arithmeticCards[0].transform.position.x, downTime);
                            StartCoroutine(DelayHandleAction(downTime, () =>
                            {
                            }, () =>
                            {
                                go.SetActive(false);
                                actionNums[0].text = go.GetComponentInChildren<Text>().text;
                            }
                               ));

                            EventSystem.current.currentSelectedGameObject.SetActive(false);

                            dolls[CheckNextActivityObjIndex(EventSystem.current.currentSelectedGameObject)].gameObject.GetComponent<Button>().Select();
                            // Ring 1 marks slot 1, the target of the next pick.
                            RingsSplashControl(1);
                        }
                        else if (curChooseTimes.Equals(2))
                        {
                            hideDolls.Add(EventSystem.current.currentSelectedGameObject);
                            GameObject go = IniObj("T21L1/shuzipai", flyPos);

                            go.GetComponentInChildren<Text>().text = EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text;
                            flyCardList.Add(go);

                            go.transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                            float downTime = ParabolicTrajectory(go, arithmeticCards[2]);
                            go.transform.DOMoveX(arithmeticCards[2].transform.position.x, downTime);
                            StartCoroutine(DelayHandleAction(downTime, () =>
                            {
                            }, () =>
                            {
                                go.SetActive(false);
                                actionNums[1].text = go.GetComponentInChildren<Text>().text;
                            }
                               ));

                            EventSystem.current.currentSelectedGameObject.SetActive(false);
                            RingsSplashControl(2);
                            dolls[CheckNextActivityObjIndex(EventSystem.current.currentSelectedGameObject)].gameObject.GetComponent<Button>().Select();
                        }
                        else if (curChooseTimes.Equals(3))
                        {
                            hideDolls.Add(EventSystem.current.currentSelectedGameObject);
                            GameObject go = IniObj("T21L1/shuzipai", flyPos);
                            go.GetComponentInChildren<Text>().text = EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text;
                            flyCardList.Add(go);

                            go.transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                            float downTime = ParabolicTrajectory(go, arithmeticCards[4]);
                            go.transform.DOMoveX(arithmeticCards[4].transform.position.x, downTime);
                            StartCoroutine(DelayHandleAction(downTime, () =>
                            {
                            }, () =>
                            {
                                go.SetActive(false);
                                actionNums[2].text = go.GetComponentInChildren<Text>().text;
                            }
                               ));

                            EventSystem.current.currentSelectedGameObject.SetActive(false);

                            dolls[CheckNextActivityObjIndex(EventSystem.current.currentSelectedGameObject)].gameObject.GetComponent<Button>().Select();
                            // The third pick ends the round in level 1.
                            JudgeResult(downTime);
                        }
                        break;
                    // Level 2 picks run exactly as in level 1; only the check in JudgeResult_IE
                    // differs.
                    case 2:
                        curChooseTimes++;
                        if (curChooseTimes.Equals(1))
                        {
                            hideDolls.Add(EventSystem.current.currentSelectedGameObject);
                            GameObject go = IniObj("T21L1/shuzipai", flyPos);

                            go.GetComponentInChildren<Text>().text = EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text;
                            flyCardList.Add(go);

                            go.transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                            float downTime = ParabolicTrajectory(go, arithmeticCards[0]);
                            go.transform.DOMoveX(arithmeticCards[0].transform.position.x, downTime);
                            StartCoroutine(DelayHandleAction(downTime, () =>
                            {
                            }, () =>
                            {
                                go.SetActive(false);
                                actionNums[0].text = go.GetComponentInChildren<Text>().text;
                            }
                               ));

                            EventSystem.current.currentSelectedGameObject.SetActive(false);

                            dolls[CheckNextActivityObjIndex(EventSystem.current.currentSelectedGameObject)].gameObject.GetComponent<Button>().Select();
                            RingsSplashControl(1);
                        }
                        else if (curChooseTimes.Equals(2))
                        {
                            hideDolls.Add(EventSystem.current.currentSelectedGameObject);
                            GameObject go = IniObj("T21L1/shuzipai", flyPos);

                            go.GetComponentInChildren<Text>().text = EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text;
                            flyCardList.Add(go);

                            go.transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                            float downTime = ParabolicTrajectory(go, arithmeticCards[2]);
                            go.transform.DOMoveX(arithmeticCards[2].transform.position.x, downTime);
                            StartCoroutine(DelayHandleAction(downTime, () =>
                            {
                            }, () =>
                            {
                                go.SetActive(false);
                                actionNums[1].text = go.GetComponentInChildren<Text>().text;
                            }
                            ));

                            EventSystem.current.currentSelectedGameObject.SetActive(false);
                            RingsSplashControl(2);
                            dolls[CheckNextActivityObjIndex(EventSystem.current.currentSelectedGameObject)].gameObject.GetComponent<Button>().Select();
                        }
                        else if (curChooseTimes.Equals(3))
                        {
                            hideDolls.Add(EventSystem.current.currentSelectedGameObject);
                            GameObject go = IniObj("T21L1/shuzipai", flyPos);

                            go.GetComponentInChildren<Text>().text = EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text;
                            flyCardList.Add(go);

                            go.transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                            float downTime = ParabolicTrajectory(go, arithmeticCards[4]);
                            go.transform.DOMoveX(arithmeticCards[4].transform.position.x, downTime);
                            StartCoroutine(DelayHandleAction(downTime, () =>
                            {
                            }, () =>
                            {
                                go.SetActive(false);
                                actionNums[2].text = go.GetComponentInChildren<Text>().text;
                            }
                               ));

                            EventSystem.current.currentSelectedGameObject.SetActive(false);

                            dolls[CheckNextActivityObjIndex(EventSystem.current.currentSelectedGameObject)].gameObject.GetComponent<Button>().Select();
                            // The third pick ends the round in level 2, whose check subtracts slot
                            // 2.
                            JudgeResult(downTime);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the index of the next active doll after _curObj, which must already be inactive.
        /// It finds the inactive doll with the same name, scans forward from there, and then wraps
        /// from index 0. Example with six dolls where dolls 2 and 5 are hidden and _curObj is doll
        /// 5: the forward scan finds nothing and the wrap returns 0. When no doll is active, or no
        /// inactive doll has that name, it returns 0.
        /// </summary>
        public int CheckNextActivityObjIndex(GameObject _curObj)
        {
            int index = 0;
            int downIndex = 0;
            for (int i = 0; i < dolls.Length; i++)
            {
                if (dolls[i].gameObject.activeSelf)
                    continue;
                // Matching is by name, so if two dolls share a name the first inactive one is
                // used.
                if (dolls[i].gameObject.name.Equals(_curObj.name))
                {
                    Debug.Log("死者物体索引" + i);
                    downIndex = i;
                    for (int j = downIndex + 1; j < dolls.Length; j++)
                    {
                        if (dolls[j].gameObject.activeSelf)
                        {
                            index = j;
                            return index;
                        }
                    }
                    for (int j = 0; j < downIndex; j++)
                    {
                        if (dolls[j].gameObject.activeSelf)
                        {
                            index = j;
                            return index;
                        }
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Returns sqrt(2 × dy × 0.1) seconds, where dy is the vertical world distance between the
        /// two objects; this is the time to fall dy at an acceleration of 10 units per second
        /// squared. A gap of 5 gives sqrt(1) = 1 second, and a gap of 2.5 gives about 0.71 seconds.
        /// Horizontal distance plays no part.
        /// </summary>
        public float ParabolicTrajectory(GameObject _intObjPos, GameObject _endObjPos)
        {
            float dis = Mathf.Abs(_intObjPos.transform.position.y - _endObjPos.transform.position.y);
            float time = Mathf.Sqrt(2 * dis * 0.1f);
            return time;
        }

        /// <summary>
        /// Raises InfoEvent with the string only when it has subscribers.
        /// </summary>
        public void SendInfo(string _info)
        {
            if (InfoEvent != null)
            {
                InfoEvent(_info);
            }
        }

        /// <summary>
        /// Runs the same pick sequence as CheckEnterKeyDown, but for a doll passed in together with
        /// its number as text, instead of the current selection and its label. It checks
        /// isGameStart but not isMobilePhoneDevice. It also lights the next ring inside the landing
        /// callback, so the ring changes when the card arrives rather than at the press.
        /// </summary>
        public void CheckConfirmButtonDown(GameObject _curObj, string _bodyNum)
        {
            if (!isGameStart)
                return;

            skeletonGraphicEffect.gameObject.SetActive(true);
            skeletonGraphicEffect.gameObject.transform.localPosition = bulleyeObj.transform.localPosition;
            skeletonGraphicEffect.AnimationState.SetAnimation(0, "yanwu", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T21L1Hit");
            SingletonMono<SoundMgr>.Instance.PlayClip("T21L1NumCardFall");
            switch (curGamerLevel)
            {
                case 0:
                    // Incremented before the test, so the first pick of a round sees 1.
                    curChooseTimes++;
                    if (curChooseTimes.Equals(1))
                    {
                        hideDolls.Add(_curObj);
                        GameObject go = IniObj("T21L1/shuzipai", flyPos);

                        // The card shows _bodyNum, and the landing callback writes the same string
                        // into the slot.
                        go.GetComponentInChildren<Text>().text = _bodyNum;
                        flyCardList.Add(go);

                        go.transform.localPosition = _curObj.transform.localPosition;
                        float downTime = ParabolicTrajectory(go, arithmeticCards[2]);
                        go.transform.DOMoveX(arithmeticCards[2].transform.position.x, downTime);
                        StartCoroutine(DelayHandleAction(downTime, () =>
                        {
                        }, () =>
                        {
                            go.SetActive(false);
                            actionNums[1].text = _bodyNum;
                            RingsSplashControl(2);
                        }
                        ));

                        // Hidden before the search, which only matches inactive dolls.
                        _curObj.SetActive(false);

                        dolls[CheckNextActivityObjIndex(_curObj)].gameObject.GetComponent<Button>().Select();
                    }
                    else if (curChooseTimes.Equals(2))
                    {
                        hideDolls.Add(_curObj);
                        GameObject go = IniObj("T21L1/shuzipai", flyPos);

                        go.GetComponentInChildren<Text>().text = _bodyNum;
                        flyCardList.Add(go);

                        go.transform.localPosition = _curObj.transform.localPosition;
                        float downTime = ParabolicTrajectory(go, arithmeticCards[4]);
                        go.transform.DOMoveX(arithmeticCards[4].transform.position.x, downTime);
                        StartCoroutine(DelayHandleAction(downTime, () =>
                        {
                        }, () =>
                        {
                            go.SetActive(false);
                            actionNums[2].text = _bodyNum;
                        }
                        ));

                        _curObj.SetActive(false);

                        dolls[CheckNextActivityObjIndex(_curObj)].gameObject.GetComponent<Button>().Select();

                        // Last pick of level 0; judging waits for the landing plus one second.
                        JudgeResult(downTime);
                    }
                    break;
                case 1:
                    // Levels 1 and 2 fill slots 0, 1 and 2 in order; after slot 2 the round is
                    // judged.
                    curChooseTimes++;
                    if (curChooseTimes.Equals(1))
                    {
                        hideDolls.Add(_curObj);
                        GameObject go = IniObj("T21L1/shuzipai", flyPos);

                        go.GetComponentInChildren<Text>().text = _bodyNum;
                        flyCardList.Add(go);

                        go.transform.localPosition = _curObj.transform.localPosition;
                        float downTime = ParabolicTrajectory(go, arithmeticCards[0]);
                        go.transform.DOMoveX(arithmeticCards[0].transform.position.x, downTime);
                        StartCoroutine(DelayHandleAction(downTime, () =>
                        {
                        }, () =>
                        {
                            go.SetActive(false);
                            actionNums[0].text = _bodyNum;
                            // Lit on landing: ring 1 points at slot 1 as the next target.
                            RingsSplashControl(1);
                        }
                        ));

                        _curObj.SetActive(false);

                        dolls[CheckNextActivityObjIndex(_curObj)].gameObject.GetComponent<Button>().Select();
                    }
                    else if (curChooseTimes.Equals(2))
                    {
                        hideDolls.Add(_curObj);
                        GameObject go = IniObj("T21L1/shuzipai", flyPos);

                        go.GetComponentInChildren<Text>().text = _bodyNum;
                        flyCardList.Add(go);

                        go.transform.localPosition = _curObj.transform.localPosition;
                        float downTime = ParabolicTrajectory(go, arithmeticCards[2]);
                        go.transform.DOMoveX(arithmeticCards[2].transform.position.x, downTime);
                        StartCoroutine(DelayHandleAction(downTime, () =>
                        {
                        }, () =>
                        {
                            go.SetActive(false);
                            actionNums[1].text = _bodyNum;
                            RingsSplashControl(2);
                        }
                        ));

                        _curObj.SetActive(false);

                        dolls[CheckNextActivityObjIndex(_curObj)].gameObject.GetComponent<Button>().Select();
                    }
                    else if (curChooseTimes.Equals(3))
                    {
                        hideDolls.Add(_curObj);
                        GameObject go = IniObj("T21L1/shuzipai", flyPos);

                        go.GetComponentInChildren<Text>().text = _bodyNum;
                        flyCardList.Add(go);

                        go.transform.localPosition = _curObj.transform.localPosition;
                        float downTime = ParabolicTrajectory(go, arithmeticCards[4]);
                        go.transform.DOMoveX(arithmeticCards[4].transform.position.x, downTime);
                        StartCoroutine(DelayHandleAction(downTime, () =>
                        {
                        }, () =>
                        {
                            go.SetActive(false);
                            actionNums[2].text = _bodyNum;
                        }
                        ));

                        _curObj.SetActive(false);

                        dolls[CheckNextActivityObjIndex(_curObj)].gameObject.GetComponent<Button>().Select();

                        // The third pick ends the round in level 1.
                        JudgeResult(downTime);
                    }
                    break;
                case 2:
                    curChooseTimes++;
                    if (curChooseTimes.Equals(1))
                    {
                        hideDolls.Add(_curObj);
                        GameObject go = IniObj("T21L1/shuzipai", flyPos);

                        go.GetComponentInChildren<Text>().text = _bodyNum;
                        flyCardList.Add(go);

                        go.transform.localPosition = _curObj.transform.localPosition;
                        float downTime = ParabolicTrajectory(go, arithmeticCards[0]);
                        go.transform.DOMoveX(arithmeticCards[0].transform.position.x, downTime);
                        StartCoroutine(DelayHandleAction(downTime, () =>
                        {
                        }, () =>
                        {
                            go.SetActive(false);
                            actionNums[0].text = _bodyNum;
                            RingsSplashControl(1);
                        }
                        ));

                        _curObj.SetActive(false);

                        dolls[CheckNextActivityObjIndex(_curObj)].gameObject.GetComponent<Button>().Select();
                    }
                    else if (curChooseTimes.Equals(2))
                    {
                        hideDolls.Add(_curObj);
                        GameObject go = IniObj("T21L1/shuzipai", flyPos);

                        go.GetComponentInChildren<Text>().text = _bodyNum;
                        flyCardList.Add(go);

                        go.transform.localPosition = _curObj.transform.localPosition;
                        float downTime = ParabolicTrajectory(go, arithmeticCards[2]);
                        go.transform.DOMoveX(arithmeticCards[2].transform.position.x, downTime);
                        StartCoroutine(DelayHandleAction(downTime, () =>
                        {
                        }, () =>
                        {
                            go.SetActive(false);
                            actionNums[1].text = _bodyNum;
                            RingsSplashControl(2);
                        }
                        ));

                        _curObj.SetActive(false);

                        dolls[CheckNextActivityObjIndex(_curObj)].gameObject.GetComponent<Button>().Select();
                    }
                    else if (curChooseTimes.Equals(3))
                    {
                        hideDolls.Add(_curObj);
                        GameObject go = IniObj("T21L1/shuzipai", flyPos);

                        go.GetComponentInChildren<Text>().text = _bodyNum;
                        flyCardList.Add(go);

                        go.transform.localPosition = _curObj.transform.localPosition;
                        float downTime = ParabolicTrajectory(go, arithmeticCards[4]);
                        go.transform.DOMoveX(arithmeticCards[4].transform.position.x, downTime);
                        StartCoroutine(DelayHandleAction(downTime, () =>
                        {
                        }, () =>
                        {
                            go.SetActive(false);
                            actionNums[2].text = _bodyNum;
                        }
                         ));

                        _curObj.SetActive(false);

                        dolls[CheckNextActivityObjIndex(_curObj)].gameObject.GetComponent<Button>().Select();
                        // The third pick ends the round in level 2.
                        JudgeResult(downTime);

                    }
                    break;
            }
        }

        /// <summary>
        /// Starts a round. It clears the per-round lists, returns the doll row to its parent origin
        /// after any drop, fills the lists for the level and starts the reveal. The IniParameter
        /// call must come before ViewDolls, which reads the lists and, in levels 0 and 1, parses
        /// result.text. The parameter shadows the field of the same name, and ViewDolls switches on
        /// the field; every caller shown passes the field's current value.
        /// </summary>
        private void StartGame(int curGamerLevel)
        {
            hideDolls.Clear();
            actionNumInts.Clear();
            curactionNumIntsIndex.Clear();
            dollsBodyNum.Clear();

            dolls[1].parent.gameObject.transform.localPosition = Vector3.zero;
            switch (curGamerLevel)
            {
                case 0:
                    IniParameter_FirstStart();
                    break;
                case 1:
                    IniParameter_SecondStart();

                    break;
                case 2:
                    IniParameter_ThirdStart();

                    break;
            }
            // The reveal runs as a coroutine, so input stays closed until ArithmeticCardsView_IE
            // sets isGameStart.
            StartCoroutine(ViewDolls());
        }

        /// <summary>
        /// Level 0. result is 10 to 15, because Range excludes its upper bound; randomFirst is 0 to
        /// result − 3, and randomTwo takes the rest minus 3. So randomFirst + randomTwo + 3 =
        /// result, the sum that JudgeResult_IE checks. Example: result 12 and randomFirst 4 give
        /// randomTwo 5, and 4 + 5 + 3 = 12.
        /// </summary>
        public void IniParameter_FirstStart()
        {
            int result = UnityEngine.Random.Range(10, 16);
            int randomFirst = UnityEngine.Random.Range(0, result - 2);
            int randomTwo = result - randomFirst - 3;

            actionNumInts.Add(randomFirst);
            actionNumInts.Add(randomTwo);

            dollsBodyNum.Add(randomFirst);
            dollsBodyNum.Add(randomTwo);

            // One answer doll comes from the first half of the array and one from the second, so
            // the two indices never collide; with 8 dolls they fall in 0–3 and 4–7.
            int indexOne = UnityEngine.Random.Range(0, dolls.Length / 2);
            int indexTwo = UnityEngine.Random.Range(dolls.Length / 2, dolls.Length);

            curactionNumIntsIndex.Add(indexOne);
            curactionNumIntsIndex.Add(indexTwo);

            // this.result is the Text field; the local int result is the value shown.
            this.result.text = result.ToString();
        }

        /// <summary>
        /// Level 1. result is 11 to 19, symol is 0 to result − 3, symolTwo is 0 to result − symol −
        /// 1, and symolThree takes the remainder, which is at least 1, so the three add up to
        /// result. Example: result 15, symol 6 and symolTwo 4 give symolThree 5.
        /// </summary>
        public void IniParameter_SecondStart()
        {
            int result = UnityEngine.Random.Range(11, 20);
            int symol = UnityEngine.Random.Range(0, result - 2);
            int symolTwo = UnityEngine.Random.Range(0, result - symol);
            int symolThree = result - symol - symolTwo;

            actionNumInts.Add(symol);
            actionNumInts.Add(symolTwo);
            actionNumInts.Add(symolThree);

            dollsBodyNum.Add(symol);
            dollsBodyNum.Add(symolTwo);
            dollsBodyNum.Add(symolThree);

            Debug.Log(symol + "::" + symolTwo + "::" + symolThree + "::" + result);

            // Three distinct doll indices are drawn, redrawing on repeats; this needs at least
            // three dolls, or the redraw loops never end.
            int indexOne = UnityEngine.Random.Range(0, dolls.Length);

            curactionNumIntsIndex.Add(indexOne);

            int indexTwo = UnityEngine.Random.Range(0, dolls.Length);

            while (curactionNumIntsIndex.Contains(indexTwo))
            {
                indexTwo = UnityEngine.Random.Range(0, dolls.Length);
            }

            curactionNumIntsIndex.Add(indexTwo);

            int indexThree = UnityEngine.Random.Range(0, dolls.Length);
            while (curactionNumIntsIndex.Contains(indexThree))
            {
                indexThree = UnityEngine.Random.Range(0, dolls.Length);
            }

            curactionNumIntsIndex.Add(indexThree);

            this.result.text = result.ToString();
            // Only slot 0 is set here; after StartGame(1), JudgeResult_IE sets slots 1 and 2 to
            // "?".
            actionNums[0].text = "?";
        }
        /// <summary>
        /// Level 2. plusOne is 0 to 10, plusTwo is below it, and plusThree is the difference, so
        /// plusTwo + plusThree − plusOne is 0, the target written to result. Example: plusOne 7 and
        /// plusTwo 3 give plusThree 4, and 3 + 4 − 7 = 0. When plusOne is 0, Range(0, 0) returns 0,
        /// so all three numbers are 0.
        /// </summary>
        public void IniParameter_ThirdStart()
        {
            int plusOne = UnityEngine.Random.Range(0, 11);
            int plusTwo = UnityEngine.Random.Range(0, plusOne);

            int plusThree = plusOne - plusTwo;
            Debug.Log(plusTwo + "::" + plusThree + "::" + plusOne);
            // plusOne is added last because it belongs to the third slot, which the level 2 check
            // subtracts.
            actionNumInts.Add(plusTwo);
            actionNumInts.Add(plusThree);
            actionNumInts.Add(plusOne);

            dollsBodyNum.Add(plusTwo);
            dollsBodyNum.Add(plusThree);
            dollsBodyNum.Add(plusOne);

            // Same distinct-index draw as level 1, with the same need for at least three dolls.
            int indexOne = UnityEngine.Random.Range(0, dolls.Length);

            curactionNumIntsIndex.Add(indexOne);

            int indexTwo = UnityEngine.Random.Range(0, dolls.Length);

            while (curactionNumIntsIndex.Contains(indexTwo))
            {
                indexTwo = UnityEngine.Random.Range(0, dolls.Length);
            }

            curactionNumIntsIndex.Add(indexTwo);

            int indexThree = UnityEngine.Random.Range(0, dolls.Length);
            while (curactionNumIntsIndex.Contains(indexThree))
            {
                indexThree = UnityEngine.Random.Range(0, dolls.Length);
            }

            curactionNumIntsIndex.Add(indexThree);

            // The target is always 0 in this level.
            this.result.text = "0";

            actionNums[0].text = "?";
            actionNums[1].text = "?";
            actionNums[2].text = "?";

            // Card 3 sits between target cards 2 and 4 in the array; it gets sprite 1 of
            // symbolsAddSubtract, resized to its native size.
            arithmeticCards[3].GetComponent<Image>().sprite = symbolsAddSubtract[1];
            arithmeticCards[3].GetComponent<Image>().SetNativeSize();
        }

        /// <summary>
        /// Draws from _minNum up to _maxNum − 1 until the value is not in _indexs, then records it
        /// in dollsBodyNum. Every call passes dollsBodyNum itself as _indexs, so each decoy is new
        /// against all numbers already on the board. The range must hold more unused values than
        /// there are decoy dolls, or the loop never ends; in level 2, for example, the draw is from
        /// 0 to 9 with up to three values already taken.
        /// </summary>
        private int GetNum(List<int> _indexs, int _minNum, int _maxNum)
        {
            int randomNum = UnityEngine.Random.Range(_minNum, _maxNum);
            while (_indexs.Contains(randomNum))
            {
                randomNum = UnityEngine.Random.Range(_minNum, _maxNum);

            }
            dollsBodyNum.Add(randomNum);
            return randomNum;
        }

        /// <summary>
        /// Used after a correct answer, before the next round's reveal turns the dolls on again.
        /// </summary>
        public void HideAllDolls()
        {
            for (int i = 0; i < dolls.Length; i++)
            {
                dolls[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// After a wrong answer, brings the picked dolls back in pick order, one every 0.5 seconds
        /// with smoke, then empties hideDolls and reopens input. With three picked dolls, input
        /// returns after 1.5 seconds of scaled time.
        /// </summary>
        public IEnumerator ViewAnswerWrongDolls()
        {
            Debug.Log("隐藏的娃娃数量！！！！" + hideDolls.Count);
            for (int i = 0; i < hideDolls.Count; i++)
            {
                hideDolls[i].SetActive(true);
                skeletonGraphicEffect.gameObject.transform.localPosition = hideDolls[i].transform.localPosition;
                skeletonGraphicEffect.gameObject.SetActive(true);
                skeletonGraphicEffect.AnimationState.SetAnimation(0, "yanwu", false);
                yield return new WaitForSeconds(0.5f);
            }
            hideDolls.Clear();
            isGameStart = true;
        }

        /// <summary>
        /// Shows the dolls one every 0.5 seconds, each with a random sprite and a number: answer
        /// numbers on the dolls listed in curactionNumIntsIndex, and fresh decoys from GetNum on
        /// the rest. Decoys run from 0 to the target minus 1 in levels 0 and 1, and from 0 to 9 in
        /// level 2. The cards appear only after dolls.Length × 0.5 seconds.
        /// </summary>
        public IEnumerator ViewDolls()
        {
            for (int i = 0; i < dolls.Length; i++)
            {
                dolls[i].gameObject.SetActive(true);
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L1TumblerView");
                // Sprites are drawn with repeats allowed; only the numbers are kept distinct.
                int dollsSpritsIndex = UnityEngine.Random.Range(0, dollsSprits.Length);
                dolls[i].gameObject.GetComponentInChildren<Image>().sprite = dollsSprits[dollsSpritsIndex];
                switch (curGamerLevel)
                {
                    case 0:
                        if (i.Equals(curactionNumIntsIndex[0]))
                        {
                            dolls[i].GetComponentInChildren<Text>().text = actionNumInts[0].ToString();
                        }
                        else if (i.Equals(curactionNumIntsIndex[1]))
                        {
                            dolls[i].GetComponentInChildren<Text>().text = actionNumInts[1].ToString();
                        }
                        else
                        {
                            // result.text was written by IniParameter_FirstStart, so it parses as
                            // the round's target.
                            dolls[i].GetComponentInChildren<Text>().text = GetNum(dollsBodyNum, 0, int.Parse(result.text)).ToString();
                        }
                        break;
                    case 1:
                        if (i.Equals(curactionNumIntsIndex[0]))
                        {
                            dolls[i].GetComponentInChildren<Text>().text = actionNumInts[0].ToString();
                        }
                        else if (i.Equals(curactionNumIntsIndex[1]))
                        {
                            dolls[i].GetComponentInChildren<Text>().text = actionNumInts[1].ToString();
                        }
                        else if (i.Equals(curactionNumIntsIndex[2]))
                        {
                            dolls[i].GetComponentInChildren<Text>().text = actionNumInts[2].ToString();
                        }
                        else
                        {
                            dolls[i].GetComponentInChildren<Text>().text = GetNum(dollsBodyNum, 0, int.Parse(result.text)).ToString();
                        }
                        break;
                    case 2:
                        if (i.Equals(curactionNumIntsIndex[0]))
                        {
                            dolls[i].GetComponentInChildren<Text>().text = actionNumInts[0].ToString();
                        }
                        else if (i.Equals(curactionNumIntsIndex[1]))
                        {
                            dolls[i].GetComponentInChildren<Text>().text = actionNumInts[1].ToString();
                        }
                        else if (i.Equals(curactionNumIntsIndex[2]))
                        {
                            dolls[i].GetComponentInChildren<Text>().text = actionNumInts[2].ToString();
                        }
                        else
                        {
                            dolls[i].GetComponentInChildren<Text>().text = GetNum(dollsBodyNum, 0, 10).ToString();
                        }
                        break;
                }

                skeletonGraphicEffect.gameObject.transform.localPosition = dolls[i].localPosition;
                skeletonGraphicEffect.gameObject.SetActive(true);
                // The smoke's shader is switched here to the premultiplied-alpha variant,
                // replacing the one set in Start.
                skeletonGraphicEffect.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
                skeletonGraphicEffect.AnimationState.SetAnimation(0, "yanwu", false);
                yield return new WaitForSeconds(0.5f);
            }
            // The card reveal starts only after every doll is shown.
            ArithmeticCardsView();
        }
        /// <summary>
        /// 算数卡牌出现动画
        /// </summary>
        public void ArithmeticCardsView()
        {
            StartCoroutine(ArithmeticCardsView_IE());
        }

        /// <summary>
        /// Moves the cards' parent to world position (0, 1, 90) to undo any drop, hides the rings
        /// and cards, then shows the cards one every 0.3 seconds. After that it lights the ring for
        /// the first target slot (ring 1 in level 0, ring 0 in the others), opens input and selects
        /// doll 0.
        /// </summary>
        public IEnumerator ArithmeticCardsView_IE()
        {
            arithmeticCards[0].transform.parent.gameObject.transform.position = new Vector3(0, 1, 90);
            for (int i = 0; i < ringsskeletonGraphic.Length; i++)
            {
                ringsskeletonGraphic[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < arithmeticCards.Length; i++)
            {
                arithmeticCards[i].SetActive(false);
            }

            for (int i = 0; i < arithmeticCards.Length; i++)
            {
                arithmeticCards[i].SetActive(true);
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L1NumCardView");
                yield return new WaitForSeconds(0.3f);
            }

            switch (curGamerLevel)
            {
                case 0:
                    RingsSplashControl(1);
                    break;
                case 1:
                    RingsSplashControl(0);
                    break;
                case 2:
                    RingsSplashControl(0);
                    break;
            }
            // Input opens only here or at the end of ViewAnswerWrongDolls.
            isGameStart = true;
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT21L1");
            dolls[0].gameObject.GetComponent<Button>().Select();
        }

        public void HideArithmeticCardsView()
        {
            for (int i = 0; i < arithmeticCards.Length; i++)
            {
                arithmeticCards[i].SetActive(false);
            }
        }

        /// <summary>
        /// Runs actionOne at once, waits _time seconds of scaled time, then runs actionTwo; either
        /// action may be null. Callers use it both to show and later hide ox and to do one thing
        /// now and another later.
        /// </summary>
        public IEnumerator DelayHandleAction(float _time, System.Action actionOne = null, System.Action actionTwo = null)
        {
            if (actionOne != null)
            {
                actionOne();
            }
            yield return new WaitForSeconds(_time);
            if (actionTwo != null)
            {
                actionTwo();
            }
        }

        /// <summary>
        /// Adds 1 second to the last card's fall time so that its landing callback has written the
        /// slot before JudgeResult_IE parses it; a fall of 0.8 seconds means judging after 1.8
        /// seconds. StartCoroutine runs JudgeResult_IE up to its first yield at once, so
        /// isGameStart is already false and further presses are ignored.
        /// </summary>
        public void JudgeResult(float _time)
        {
            StartCoroutine(JudgeResult_IE(_time + 1f));
        }

        /// <summary>
        /// Closes input and hides the cursor at once, then after the delay compares the level's sum
        /// of slot texts with result. A correct answer turns on both Rigidbody2D drops and plays
        /// the "dui" feedback; 3 seconds later it turns them off and starts the next level, or
        /// finishes after level 2. A wrong answer plays "cuo", resets the slots to "?", restores
        /// the picked dolls and relights the first target ring.
        /// </summary>
        public IEnumerator JudgeResult_IE(float _time)
        {
            isGameStart = false;
            bulleyeObj.SetActive(false);
            // int.Parse below needs every judged slot to hold a number, which the landing
            // callbacks have written by the end of this wait.
            yield return new WaitForSeconds(_time);
            switch (curGamerLevel)
            {
                case 0:
                    // Level 0: slot 1 + slot 2 + 3 must equal the target, matching how
                    // IniParameter_FirstStart split it.
                    int amount = int.Parse(actionNums[1].text) + int.Parse(actionNums[2].text) + 3;
                    if (int.Parse(result.text).Equals(amount))
                    {
                        CurrectCount++;
                        Debug.Log("第一关答对");
                        curChooseTimes = 0;
                        // Turning simulation on lets both parents fall; StartGame and
                        // ArithmeticCardsView_IE put them back in place.
                        dolls[1].parent.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        arithmeticCards[0].transform.parent.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        bulleyeObj.SetActive(false);
                        StartCoroutine(DelayHandleAction(1.3f, () =>
                        {
                            ox.SetActive(true);
                            ox.GetComponent<Animator>().SetTrigger("dui");
                            SingletonMono<SoundMgr>.Instance.PlayClip("T21L1ChangeLevel");
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                            SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                        }, () =>
                        {
                            ox.SetActive(false);
                        }

                          ));

                        // The first action runs at once, so DelayQuiteGamePK completes 1.5 seconds
                        // from now; the second runs after 3 seconds, stopping the physics and
                        // starting level 1.
                        StartCoroutine(DelayHandleAction(3f, () =>
                        {
                            StartCoroutine(DelayQuiteGamePK());
                        }, () =>
                        {
                            dolls[1].parent.gameObject.GetComponent<Rigidbody2D>().simulated = false;
                            arithmeticCards[0].transform.parent.gameObject.GetComponent<Rigidbody2D>().simulated = false;
                            HideAllDolls();
                            curGamerLevel = 1;
                            StartGame(1);
                            // Set after StartGame(1) because IniParameter_SecondStart resets only
                            // slot 0.
                            actionNums[1].text = "?";
                            actionNums[2].text = "?";
                            curChooseTimes = 0;
                        }
                        ));
                    }
                    else
                    {
                        Debug.Log("第一关答错");
                        ErrorCount++;
                        StartCoroutine(DelayQuiteGamePK());
                        StartCoroutine(DelayHandleAction(1.3f, () =>
                        {
                            ox.SetActive(true);
                            ox.GetComponent<Animator>().SetTrigger("cuo");
                            SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                        }, () =>
                        {
                            ox.SetActive(false);
                        }
                         ));
                        // Selection returns to doll 0 while the picked dolls are being shown
                        // again.
                        dolls[0].gameObject.GetComponent<Button>().Select();
                        actionNums[1].text = "?";
                        actionNums[2].text = "?";
                        curChooseTimes = 0;
                        // Input reopens only when this replay finishes.
                        StartCoroutine(ViewAnswerWrongDolls());
                        // Ring 1 again marks slot 1, the first target in level 0.
                        RingsSplashControl(1);
                    }
                    break;
                case 1:

                    // Level 1: all three slots must add up to the target.
                    int amount2 = int.Parse(actionNums[0].text) + int.Parse(actionNums[1].text) + int.Parse(actionNums[2].text);

                    if (int.Parse(result.text).Equals(amount2))
                    {
                        Debug.Log("第二关答对");
                        CurrectCount++;
                        curChooseTimes = 0;
                        arithmeticCards[0].transform.parent.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        dolls[1].parent.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        bulleyeObj.SetActive(false);
                        StartCoroutine(DelayHandleAction(1.3f, () =>
                        {
                            ox.SetActive(true);
                            ox.GetComponent<Animator>().SetTrigger("dui");
                            SingletonMono<SoundMgr>.Instance.PlayClip("T21L1ChangeLevel");
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                            SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                        }, () =>
                        {
                            ox.SetActive(false);
                        }

                          ));

                        StartCoroutine(DelayHandleAction(3f, () =>
                        {
                            StartCoroutine(DelayQuiteGamePK());
                        }, () =>
                        {
                            dolls[1].parent.gameObject.GetComponent<Rigidbody2D>().simulated = false;
                            arithmeticCards[0].transform.parent.gameObject.GetComponent<Rigidbody2D>().simulated = false;
                            HideAllDolls();
                            // The field is updated before StartGame so that ViewDolls picks the
                            // level 2 branch.
                            curGamerLevel = 2;
                            StartCoroutine(DelayQuiteGamePK());
                            StartGame(2);
                        }
                        ));
                    }
                    else
                    {
                        Debug.Log("第二关答错");
                        StartCoroutine(DelayQuiteGamePK());
                        ErrorCount++;
                        StartCoroutine(DelayHandleAction(1.3f, () =>
                        {
                            ox.SetActive(true);
                            ox.GetComponent<Animator>().SetTrigger("cuo");
                            SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                        }, () =>
                        {
                            ox.SetActive(false);
                        }
                         ));
                        dolls[0].gameObject.GetComponent<Button>().Select();
                        actionNums[0].text = "?";
                        actionNums[1].text = "?";
                        actionNums[2].text = "?";
                        curChooseTimes = 0;
                        StartCoroutine(ViewAnswerWrongDolls());
                        // Ring 0 again marks slot 0, the first target in levels 1 and 2.
                        RingsSplashControl(0);
                    }
                    break;
                case 2:
                    // Level 2: slot 0 + slot 1 − slot 2 must equal the target, which
                    // IniParameter_ThirdStart set to 0.
                    int amount3 = int.Parse(actionNums[0].text) + int.Parse(actionNums[1].text) - int.Parse(actionNums[2].text);
                    if (int.Parse(result.text).Equals(amount3))
                    {
                        Debug.Log("第三关答对");
                        CurrectCount++;
                        curChooseTimes = 0;
                        arithmeticCards[0].transform.parent.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        dolls[1].parent.gameObject.GetComponent<Rigidbody2D>().simulated = true;
                        bulleyeObj.SetActive(false);

                        StartCoroutine(DelayHandleAction(1.3f, () =>
                        {
                            ox.SetActive(true);
                            ox.GetComponent<Animator>().SetTrigger("dui");
                            SingletonMono<SoundMgr>.Instance.PlayClip("T21L1ChangeLevel");
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                            SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                        }, () =>
                        {
                            ox.SetActive(false);
                        }

                          ));

                        StartCoroutine(DelayHandleAction(3f, () =>
                        {
                            StartCoroutine(DelayQuiteGamePK());
                        }, () =>
                        {
                            dolls[1].parent.gameObject.GetComponent<Rigidbody2D>().simulated = false;
                            arithmeticCards[0].transform.parent.gameObject.GetComponent<Rigidbody2D>().simulated = false;
                            HideAllDolls();
                        }
                       ));
                        // Level 2 is the last round and no new one starts. Outside PK mode the
                        // score is sent, and in every mode PkQuestionMgr is told of a win with a
                        // 1.5-second delay.
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectPKWin");
                        if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
                        {
                            GameOverSendScore();
                        }
                        SingletonMono<PkQuestionMgr>.Instance.PkDelayGameOver(PkResultTypeEnum.Win, 1.5f);
                    }
                    else
                    {
                        Debug.Log("第三关答错");
                        StartCoroutine(DelayQuiteGamePK());
                        ErrorCount++;

                        StartCoroutine(DelayHandleAction(1.3f, () =>
                        {
                            ox.SetActive(true);
                            ox.GetComponent<Animator>().SetTrigger("cuo");
                            SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                        }, () =>
                        {
                            ox.SetActive(false);
                        }
                        ));
                        dolls[0].gameObject.GetComponent<Button>().Select();
                        actionNums[0].text = "?";
                        actionNums[1].text = "?";
                        actionNums[2].text = "?";
                        curChooseTimes = 0;
                        StartCoroutine(ViewAnswerWrongDolls());
                        RingsSplashControl(0);
                    }
                    break;
            }
        }

        /// <summary>
        /// Hides every ring and loops "yuanhuan" on ring _index only; _index must be a valid index
        /// into ringsskeletonGraphic.
        /// </summary>
        public void RingsSplashControl(int _index)
        {
            for (int i = 0; i < ringsskeletonGraphic.Length; i++)
            {
                ringsskeletonGraphic[i].gameObject.SetActive(false);
            }
            ringsskeletonGraphic[_index].gameObject.SetActive(true);
            ringsskeletonGraphic[_index].AnimationState.SetAnimation(0, "yuanhuan", true);
        }

        /// <summary>
        /// Clones flyQuan, parents it to _pos and resets its scale to 1. Assigning transform.parent
        /// keeps the clone's world position, which callers then replace through localPosition.
        /// </summary>
        public GameObject IniObj(string _path, Transform _pos)
        {
            GameObject curObj = GameObject.Instantiate(flyQuan);
            curObj.transform.parent = _pos;
            curObj.transform.localScale = Vector3.one;

            return curObj;
        }

        /// <summary>
        /// When the panel goes away, destroys the card clones and empties the round lists.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            DestroyFlyCard();

            actionNumInts.Clear();
            curactionNumIntsIndex.Clear();
            dollsBodyNum.Clear();
            hideDolls.Clear();
        }

        /// <summary>
        /// Destroys every clone in flyCardList, clears the list and asks Unity to unload assets
        /// that nothing references any more.
        /// </summary>
        private void DestroyFlyCard()
        {
            for (int i = 0; i < flyCardList.Count; i++)
            {
                GameObject.Destroy(flyCardList[i]);
                flyCardList[i] = null;
            }
            flyCardList.Clear();
            Resources.UnloadUnusedAssets();
        }
        /// <summary>
        /// After 1.5 seconds of scaled time, and only in PK mode, reports a loss to
        /// PkQuestionMgr.NextGame; outside PK mode it does nothing.
        /// </summary>
        private IEnumerator DelayQuiteGamePK()
        {
            yield return new WaitForSeconds(1.5f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }
    }
}
