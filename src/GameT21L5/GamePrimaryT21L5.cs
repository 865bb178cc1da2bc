/*
 * Runs three rounds of a 4x4 grid puzzle. PlayGame slides the round's board in, draws a random
 * answer order and one of three fixed layouts, and SetSubjectUI fills the 16 cells, hiding one
 * element per row behind a question icon. ShowDatiBoard then lays out four answer buttons in
 * random slots, and each click sets currentEleIndex and runs Check against the current row
 * (selectIndex). A correct answer flies into the grid and advances the row; after four rows the
 * board leaves and the next round starts. subjectIndex is 1-based, selectIndex runs 0 to 3, and
 * isSelect blocks clicks while an answer is handled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Spine;
using ETHotfix;

namespace GameT21L5
{
    public class GamePrimaryT21L5 : GameSyvanex.GameSyvanexBasePnl
    {
        /// <summary>
        /// Source values 1 to 4 for both the answer order and the button slot order. Throughout the
        /// class, value v maps to list entry v-1.
        /// </summary>
        int[] answerArr = { 1, 2, 3, 4 };
        public SkeletonGraphic spinePartical;
        public Transform front;
        public Transform guangquan;
        public Transform[] boards;
        public Transform[] ltArr;
        public Button[] Buttons;
        /// <summary>
        /// Slide targets for the boards. Only the local X of location_left (slide in) and
        /// location_org (slide out) is used.
        /// </summary>
        public Transform location_org,location_left,location_right;

        private List<Transform[]> cellsList;
        public Transform[] subject1Cells;
        public Transform[] subject2Cells;
        public Transform[] subject3Cells;

        /// <summary>
        /// Per round, four arrays indexed by element value minus one, each holding that value's
        /// element for columns 0 to 3.
        /// </summary>
        private List<List<Transform[]>> sbjEleList;
        private List<Transform[]> subject1ElemList;
        public Transform[] subject1Row1;
        public Transform[] subject1Row2;
        public Transform[] subject1Row3;
        public Transform[] subject1Row4;

        private List<Transform[]> subject2ElemList;
        public Transform[] subject2Row1;
        public Transform[] subject2Row2;
        public Transform[] subject2Row3;
        public Transform[] subject2Row4;

        private List<Transform[]> subject3ElemList;
        public Transform[] subject3Row1;
        public Transform[] subject3Row2;
        public Transform[] subject3Row3;
        public Transform[] subject3Row4;

        /// <summary>
        /// Three Latin-square layouts: each row and each column holds 1 to 4 exactly once. So every
        /// row has exactly one cell matching its answer, and each element of a round is placed in
        /// exactly one cell.
        /// </summary>
        private List<int[,]> subjectList = new List<int[,]>()
        {
            new int[,]{ {1,2,3,4 }, { 3,4,2,1 }, { 2,1,4,3 }, { 4,3,1,2 } },
            new int[,]{ { 3, 1, 2, 4 }, { 2, 4, 3, 1 }, { 1, 2, 4, 3 }, { 4,3,1,2 } },
            new int[,]{ { 2, 4, 3, 1 }, { 1, 3, 4, 2 }, { 3, 2, 1, 4 }, { 4, 1, 2, 3 } }
        };

        /// <summary>
        /// Per round, one question icon per row, shown in the cell whose element is hidden.
        /// </summary>
        private List<Transform[]> sbjQiconList;
        public Transform[] subject1QIson;
        public Transform[] subject2QIson;
        public Transform[] subject3QIson;

        /// <summary>
        /// SetSubjectUI fills this with each row's hidden element in row order, so entry
        /// selectIndex is the element the current row expects.
        /// </summary>
        private List<Transform> sbjAswList = new List<Transform>();

        private List<Transform> sbjDatiListBoard;
        public Transform sbj1DatiBoard;
        public Transform sbj2DatiBoard;
        public Transform sbj3DatiBoard;

        /// <summary>
        /// Per round, the four answer buttons indexed by value minus one. The button at index k
        /// reports value k+1.
        /// </summary>
        private List<Transform[]> sbjDatiEleList;
        public Transform[] sbj1DatiEleArr;
        public Transform[] sbj2DatiEleArr;
        public Transform[] sbj3DatiEleArr;

        /// <summary>
        /// sbjAswArr[r] is the value hidden in row r. aswArrLt holds the slot order of the answer
        /// buttons.
        /// </summary>
        private int[] sbjAswArr;
        int[] aswArrLt;

        /// <summary>
        /// Value 1 to 4 of the last clicked button, written by the OnBtn handlers just before Check
        /// runs.
        /// </summary>
        private int currentEleIndex;
        private int selectIndex=0;

        Animator fingerAnimator;

        /// <summary>
        /// Check sets this lock. It is cleared when a correct answer's fly-in finishes, or right
        /// after a wrong answer outside Pk mode.
        /// </summary>
        private bool isSelect=false;

        protected override void Start()
        {
            base.Start();

            fingerAnimator = finger.GetComponentInChildren<Animator>();

            //播放背景音乐
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);

            for(int i=0;i<sbj2DatiEleArr.Length;i++)
            {
                sbj2DatiEleArr[i].GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }

            cellsList = new List<Transform[]>() { subject1Cells, subject2Cells, subject3Cells };
            subject1ElemList = new List<Transform[]>() { subject1Row1, subject1Row2, subject1Row3, subject1Row4 };
            subject2ElemList = new List<Transform[]>() { subject2Row1, subject2Row2, subject2Row3, subject2Row4 };
            subject3ElemList = new List<Transform[]>() { subject3Row1, subject3Row2, subject3Row3, subject3Row4 };
            sbjEleList = new List<List<Transform[]>>() { subject1ElemList, subject2ElemList, subject3ElemList };

            sbjQiconList = new List<Transform[]>() { subject1QIson, subject2QIson, subject3QIson };

            sbjDatiListBoard = new List<Transform>() { sbj1DatiBoard,sbj2DatiBoard,sbj3DatiBoard };

            sbjDatiEleList = new List<Transform[]>() { sbj1DatiEleArr, sbj2DatiEleArr, sbj3DatiEleArr };

            sbj1DatiEleArr[0].GetComponent<Button>().onClick.AddListener(OnBtn1Click);
            sbj1DatiEleArr[1].GetComponent<Button>().onClick.AddListener(OnBtn2Click);
            sbj1DatiEleArr[2].GetComponent<Button>().onClick.AddListener(OnBtn3Click);
            sbj1DatiEleArr[3].GetComponent<Button>().onClick.AddListener(OnBtn4Click);

            sbj2DatiEleArr[0].GetComponent<Button>().onClick.AddListener(OnBtn1Click);
            sbj2DatiEleArr[1].GetComponent<Button>().onClick.AddListener(OnBtn2Click);
            sbj2DatiEleArr[2].GetComponent<Button>().onClick.AddListener(OnBtn3Click);
            sbj2DatiEleArr[3].GetComponent<Button>().onClick.AddListener(OnBtn4Click);

            sbj3DatiEleArr[0].GetComponent<Button>().onClick.AddListener(OnBtn1Click);
            sbj3DatiEleArr[1].GetComponent<Button>().onClick.AddListener(OnBtn2Click);
            sbj3DatiEleArr[2].GetComponent<Button>().onClick.AddListener(OnBtn3Click);
            sbj3DatiEleArr[3].GetComponent<Button>().onClick.AddListener(OnBtn4Click);

            // Placeholder until the title callback below replaces it with the value from
            // GetSubjectIndex.
            subjectIndex = 1;

            //显示游戏标题
            RegisterGetPauseEvent(GetPauseEvent);
            // PlayGame starts only after the 5 s title, using the round from GetSubjectIndex.
            ShowGameTitle(21, 5, () =>
            {
                Debuger.Log("游戏开始！");
                subjectIndex = GetSubjectIndex();
                PlayGame();//开始游戏
            },5.0f);
        }

        void GetPauseEvent(bool isPause)
        {
            if (isPause)
            {
                // The finger pointer is hidden and scaled to zero, and a zero time scale freezes
                // scaled-time tweens until resume.
                fingerAnimator.gameObject.SetActive(false);
                Time.timeScale = 0;
                finger.localScale = Vector3.zero;
            }
            else
            {
                fingerAnimator.gameObject.SetActive(true);
                fingerAnimator.SetBool("isPlay",true);
                Time.timeScale = 1;
                finger.localScale = Vector3.one;
            }
        }

        void OnParticalComplete(TrackEntry trackEntry)
        {
            if ("animation".Equals(trackEntry.animation.name))
            {
                spinePartical.AnimationState.SetEmptyAnimation(0, 0);
            }
        }

        void PlayCorrectPartical(Transform target)
        {
            // Moves the particle to the target, clears track 0 and plays "animation" once from its
            // start.
            spinePartical.gameObject.SetActive(true);
            spinePartical.transform.position = target.position;
            spinePartical.AnimationState.SetEmptyAnimation(0, 0);
            spinePartical.AnimationState.SetAnimation(0, "animation", false);
        }

        private void Check()
        {
            // Ignores clicks while a previous answer is still being handled.
            if (isSelect == true)
            {
                return;
            }

            isSelect = true;

            // Example: with sbjAswArr {3,1,4,2} and selectIndex 0, only the button reporting 3 is
            // correct; the next correct click, in row 1, needs value 1.
            if (sbjAswArr[selectIndex] == currentEleIndex)
            {
                //正确后元素在答题板上的移动操作
                sbjAswList[selectIndex].gameObject.SetActive(true);
                Transform ele = sbjAswList[selectIndex];
                Transform org = ele.parent;
                ele.parent = front;
                ele.localScale = Vector3.one;

                Transform[] datiEleArr = sbjDatiEleList[subjectIndex - 1];
                Debug.Log(datiEleArr[selectIndex]);
                
                ele.position = datiEleArr[currentEleIndex - 1].position;
                ele.DOMove(org.position, 1.0f);
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L5To");

                // After the 1 s flight the element returns to its cell, the row's question icon is
                // hidden and the row counter advances.
                SingletonMono<GameTool>.Instance.DelaySeconds(1.0f, () =>
                {
                    ele.parent = org;
                    
                    sbjQiconList[subjectIndex - 1][selectIndex].gameObject.SetActive(false);
                    PlayCorrectPartical(ele);

                    currectCount++;
                    PlayO();
                    selectIndex++;
                    Debug.Log("正确！");
                    SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
                    SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);
                    
                    // Rows run 0 to 3, so a selectIndex of 4 ends the round.
                    if (selectIndex <= 3)
                    {
                        ShowLight(sbjAswList, selectIndex);
                    }
                    else
                    {
                        Debug.Log($"第{subjectIndex}题结束！");
                        ShowLight(null, -1);
                        // Disables the answer buttons so the finished round takes no more input.
                        for (int i = 0; i < sbj1DatiEleArr.Length; i++)
                        {
                            datiEleArr[i].GetComponent<Button>().interactable = false;
                        }
                        SingletonMono<GameTool>.Instance.DelaySeconds(2.0f, () => {
                            // In Pk mode the win is reported after a further 2 s, and this panel
                            // starts no other round.
                            if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                            {
                                SingletonMono<GameTool>.Instance.DelaySeconds(2.0f, () => {
                                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                                });
                            }
                            else
                            {
                                for (int i = 0; i < datiEleArr.Length; i++)
                                {
                                    datiEleArr[i].GetComponent<Button>().interactable = false;
                                    // Each button plays "xiaoshi" and moves from its slot back
                                    // under the round's board, which then slides out.
                                    datiEleArr[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                                    datiEleArr[i].parent = sbjDatiListBoard[subjectIndex - 1];
                                    SingletonMono<SoundMgr>.Instance.PlayClip("T21L5SmallOut");
                                }
                                MoveBoard(boards[subjectIndex - 1], Drection.org, 1.0f);//绿色面板退出

                                subjectIndex++;
                                // After round 3, subjectIndex is 4 and the score is sent;
                                // otherwise the next round starts 1 s later.
                                if (subjectIndex > 3)
                                {
                                    GameOverSendScore();
                                }
                                else
                                {
                                    SingletonMono<GameTool>.Instance.DelaySeconds(1.0f, () =>
                                    {
                                        PlayGame();
                                    });
                                }
                            }
                        });
                    }

                    // Released at the end of the flight, once the next row or the round's end has
                    // been set up.
                    isSelect = false;//释放状态
                });
            }
            else
            {
                Debug.Log("错误！");
                // Shakes the clicked button for 2 s with strength 5. selectIndex is unchanged, so
                // the same row is asked again.
                sbjDatiEleList[subjectIndex - 1][currentEleIndex - 1].DOShakePosition(2.0f, 5);
                errorCount++;
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
                PlayX();

                if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                {
                    // In Pk mode the lock stays set, so no later click counts before the loss is
                    // reported 2 s on.
                    SingletonMono<GameTool>.Instance.DelaySeconds(2.0f, () => {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    });
                }
                else
                {
                    isSelect = false;//释放状态
                }
            }
        }

        /// <summary>
        /// The four handlers differ only in the value they write. Start wires them to button
        /// indexes 0 to 3 of every round.
        /// </summary>
        void OnBtn1Click()
        {
            currentEleIndex = 1;
            Debug.Log("currentEleIndex："+ currentEleIndex);
            Check();
        }
        void OnBtn2Click()
        {
            currentEleIndex = 2;
            Debug.Log("currentEleIndex：" + currentEleIndex);
            Check();
        }
        void OnBtn3Click()
        {
            currentEleIndex = 3;
            Debug.Log("currentEleIndex：" + currentEleIndex);
            Check();
        }
        void OnBtn4Click()
        {
            currentEleIndex = 4;
            Debug.Log("currentEleIndex：" + currentEleIndex);
            Check();
        }

        private void PlayGame()
        {
            //播放游戏说明音频
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT21L5", false, 1.0f);

            // Each round starts again at row 0.
            selectIndex = 0;
            
            float moveTime = 0.5f;
            // The board slides to location_left over 0.5 s, and the grid is built only after that
            // slide.
            MoveBoard(boards[subjectIndex-1], Drection.left, moveTime);//绿色面板进入

            SingletonMono<GameTool>.Instance.DelaySeconds(moveTime,()=>
            {
                //随机产生答案数组
                sbjAswArr = RandomTool.GetRandomRange<int>(answerArr,4);
                foreach(int a in sbjAswArr)
                {
                    Debug.Log("答案:" + a);
                }
                    
                //随机产生题面数组
                int sbjIndex = UnityEngine.Random.Range(0, subjectList.Count);
                SetSubjectUI(cellsList[subjectIndex - 1], subjectList[sbjIndex], sbjEleList[subjectIndex-1], sbjAswArr, sbjQiconList[subjectIndex-1], sbjAswList);
            });
        }

        void MoveBoard(Transform trans ,Drection drection,float moveTime)
        {
            if (null == trans)
                return;

            // location_left is the fallback target for any other direction.
            Transform targetPos = location_left;
            switch (drection)
            {
                case Drection.left:
                    targetPos = location_left;
                    SingletonMono<SoundMgr>.Instance.PlayClip("T21L5BigIn");
                    break;
                case Drection.org:
                    targetPos = location_org;
                    SingletonMono<SoundMgr>.Instance.PlayClip("T21L5BigOut");
                    break;
                default:
                    break;
            }
            // Only local X is tweened, using the target's local X as is, so target and board must
            // share a parent space for the positions to line up.
            trans.DOLocalMoveX(targetPos.localPosition.x, moveTime);
        }

        void SetSubjectUI(Transform[] cells,int[,] arrSubject,List<Transform[]> eleList,int[] aswArr,Transform[] qIconArr,List<Transform> aswList)
        {
            aswList.Clear();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Element for value v in column j. Because each layout column holds every
                    // value once, no element is placed twice.
                    Transform ele = eleList[(arrSubject[i, j] - 1)][j];
                    // Example: layout 1 row 0 is {1,2,3,4}. With aswArr[0] = 3, column 2 keeps
                    // eleList[2][2] hidden in the cell at zero scale and shows qIconArr[0] there
                    // instead.
                    if (arrSubject[i, j] == aswArr[i])
                    {
                        aswList.Add(eleList[(arrSubject[i, j] - 1)][j]);
                        eleList[((arrSubject[i, j] - 1))][j].parent = cells[(i * 4 + j)];
                        eleList[((arrSubject[i, j] - 1))][j].localPosition = Vector3.zero;
                        eleList[((arrSubject[i, j] - 1))][j].localScale = Vector3.zero;
                        Debug.LogFormat("{0}add:{1}",i, arrSubject[i, j]);
                        ele = qIconArr[i];
                    }

                    ele.gameObject.SetActive(true);
                    ele.parent = cells[(i * 4 + j)];
                    // Cells appear in reading order 0.2 s apart, so the last of the 16 cells
                    // starts at 3.0 s.
                    ShowEle(ele, (i * 4 + j) * 0.2f);
                }
            }

            // The 3.4 s wait gives the last cell time to enter before the answer board appears and
            // the ring marks row 0.
            SingletonMono<GameTool>.Instance.DelaySeconds(3.4f, () => {
                ShowDatiBoard(sbjDatiEleList[subjectIndex-1]);
                ShowLight(sbjAswList, 0);
            });
        }

        void ShowEle(Transform spineTrans, float delayTime)
        {
            SkeletonGraphic spine = spineTrans.GetComponent<SkeletonGraphic>();
            // Objects without a SkeletonGraphic are only reparented, with no position, scale or
            // animation reset.
            if (null == spine)
                return;
            SingletonMono<GameTool>.Instance.DelaySeconds(delayTime, () => {
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L5EleIn");
                spineTrans.localPosition = Vector3.zero;
                spineTrans.localScale = Vector3.one;
                spine.AnimationState.SetAnimation(0, "ruchang", false);
                Debug.Log(spineTrans);
            });
        }

        void ShowDatiBoard(Transform[] eleArr)
        {
            // The button for value aswArrLt[i] goes into slot ltArr[i], and each button enters 0.2
            // s after the one before it.
            aswArrLt = RandomTool.GetRandomRange<int>(answerArr, 4);
            // The button placed in the first slot is the one auto-selected after 0.8 s, so
            // navigation starts there.
            Button btn = eleArr[(aswArrLt[0] - 1)].GetComponent<Button>();
            for (int i=0;i< aswArrLt.Length;i++)
            {
                eleArr[(aswArrLt[i] - 1)].gameObject.SetActive(true);
                eleArr[(aswArrLt[i] - 1)].parent = ltArr[i];
                ShowEle(sbjDatiEleList[subjectIndex - 1][(aswArrLt[i] - 1)], 0.2f * i);
            }

            //按钮自动选中
            SingletonMono<GameTool>.Instance.DelaySeconds(0.8f,()=>
            {
                if (null != btn)
                {
                    btn.Select();
                }
            });
        }

        void ShowLight(List<Transform> aswList,int index)
        {
            // A null list or a negative index hides the ring, as at the end of a round.
            if (aswList == null||index<0)
            {
                guangquan.gameObject.SetActive(false);
                return;
            }

            guangquan.gameObject.SetActive(true);
            guangquan.position = aswList[index].position;
        }

        private void Update()
        {
            if (GetPause()) return;//判断游戏是否已经暂停，如果已经暂停d则不进行任何操作
            timerCount += Time.deltaTime;
            FingerPointer();

            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Stops coroutines on this panel after the base cleanup, then calls MyStopAllCoroutine
            // on the GameTool singleton.
            base.StopAllCoroutines();

            //中断整个单例的所有协程程序
            SingletonMono<GameTool>.Instance.MyStopAllCoroutine();
        }

        /// <summary>
        /// MoveBoard treats left as the slide-in target and org as the slide-out target.
        /// </summary>
        private enum Drection
        {
            left = 0,
            org = 1,
        }
    }
}
