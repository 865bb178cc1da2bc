/*
 * Runs a whack-a-mole round: three target pictures are shown, then eight moles rise, each carrying
 * one picture, and the player must hit the moles bearing the targets in the shown order. After the
 * title, ShowSubject starts a round. SetSubject picks the targets, TweenBoardComeIn shows them,
 * and TweenBoardLocat docks the board and deals targets plus distractors onto random moles. Update
 * polls Hit every frame, and each new picture hit flies to the next ring slot through MoveCard.
 * After the third hit, Check either advances subjectIndex or replays the round.
 */
using DG.Tweening;
using ETHotfix;
using GameSyvanex;
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameT21L3
{
    public class GamePrimaryT21L3 : GameSyvanexBasePnl
    {
        /// <summary>
        /// Home parent for all picture cards; HideAllCard moves every card back here between
        /// rounds.
        /// </summary>
        public Transform shapsTran;
        /// <summary>
        /// Picture cards indexed by picture number 0 to 12; during a round they are reparented onto
        /// moles and ring slots.
        /// </summary>
        public Transform[] shaps;
        /// <summary>
        /// Animated pictures indexed by the same picture number as shaps, shown on the board while
        /// the targets are introduced.
        /// </summary>
        public SkeletonGraphic[] ShapSpines;
        /// <summary>
        /// The eight moles; slot k here matches btns[k] and row k of dishuPositons.
        /// </summary>
        public Transform[] dishus;
        /// <summary>
        /// The three target picture numbers for this round, in the order they must be hit; set by
        /// SetSubject.
        /// </summary>
        private int[] subjectInts = null;
        //地鼠未出洞口，二维数组
        public float[,] dishuPositons = new float[,]{
            { -400, -138}, { -456, -194},{ -400, -138},{ -361, -99},
            { -369, -103},{ -339, -77},{-391,-129},{-339,-77}};
        // 地鼠所在位置
        private int[] locations;
        /// <summary>
        /// Pictures dealt this round: the three targets first, then five distractors; answerList[k]
        /// rides mole locations[k].
        /// </summary>
        private int[] answerList;
        public SkeletonGraphic chuiziSpine;
        /// <summary>
        /// Number of targets hit this round (0 to 3); it also chooses the ring slot for the next
        /// card and which ring highlight is shown.
        /// </summary>
        private int currentSubjectIndex = 0;
        /// <summary>
        /// One button per mole, with the same indices as dishus; Hit recovers the mole index from
        /// the selected button's name.
        /// </summary>
        public Button[] btns;
        /// <summary>
        /// Three destination slots for hit cards, filled in hit order.
        /// </summary>
        public Transform[] yuanhuans;
        /// <summary>
        /// Highlights for the ring slots; ShowYuanhuan activates at most one of them.
        /// </summary>
        public Transform[] yuanhuan_spines;
        public Transform board;
        /// <summary>
        /// Picture numbers hit this round, in hit order and without duplicates; Check compares it
        /// position by position with subjectInts.
        /// </summary>
        private List<int> myAnswer = new List<int>();

        // Start is called before the first frame update
        protected override void Start()
        {
            base.Start();
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
            for (int i = 0; i < btns.Length; i++)
            {
                // Clicks only log; hits are read in Hit from Enter presses and the selected
                // button's name.
                btns[i].onClick.AddListener(OnBtnClick);
            }
            chuiziSpine.AnimationState.Complete += OnChuiziComplete;
            // Each mole gets its own Complete handler so the callback knows which mole's spine to
            // reset; eight moles are assumed, matching the eight rows of dishuPositons.
            dishus[0].Find("dishu_spine").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnDishu0Complete;
            dishus[1].Find("dishu_spine").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnDishu1Complete;
            dishus[2].Find("dishu_spine").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnDishu2Complete;
            dishus[3].Find("dishu_spine").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnDishu3Complete;
            dishus[4].Find("dishu_spine").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnDishu4Complete;
            dishus[5].Find("dishu_spine").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnDishu5Complete;
            dishus[6].Find("dishu_spine").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnDishu6Complete;
            dishus[7].Find("dishu_spine").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnDishu7Complete;

            for (int i = 0; i < dishus.Length; i++)
            {
                // All moles start in the looping idle clip.
                dishus[i].Find("dishu_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }
            // The round starts only when the title callback fires, so subjectIndex and subjectInts
            // are unset before then.
            ShowGameTitle(21, 3, () =>
            {
                Debuger.Log("游戏开始！");
                subjectIndex = GetSubjectIndex();
                ShowSubject();
            }, 5);
        }
        /// <summary>
        /// Returns a mole to its looping idle clip.
        /// </summary>
        private void OnDishuComplete(SkeletonGraphic spine)
        {
            spine.AnimationState.SetAnimation(0, "daiji", true);
        }
        /// <summary>
        /// Fires for every clip that ends on mole 0's track; only the end of the hit clip "beida"
        /// sends it back to idle. The other seven handlers do the same for their own mole.
        /// </summary>
        private void OnDishu0Complete(TrackEntry entry)
        {
            if ("beida".Equals(entry.animation.Name))
            {
                OnDishuComplete(dishus[0].Find("dishu_spine").GetComponent<SkeletonGraphic>());
            }
        }
        private void OnDishu1Complete(TrackEntry entry)
        {
            if ("beida".Equals(entry.animation.Name))
            {
                OnDishuComplete(dishus[1].Find("dishu_spine").GetComponent<SkeletonGraphic>());
            }
        }
        private void OnDishu2Complete(TrackEntry entry)
        {
            if ("beida".Equals(entry.animation.Name))
            {
                OnDishuComplete(dishus[2].Find("dishu_spine").GetComponent<SkeletonGraphic>());
            }
        }
        private void OnDishu3Complete(TrackEntry entry)
        {
            if ("beida".Equals(entry.animation.Name))
            {
                OnDishuComplete(dishus[3].Find("dishu_spine").GetComponent<SkeletonGraphic>());
            }
        }
        private void OnDishu4Complete(TrackEntry entry)
        {
            if ("beida".Equals(entry.animation.Name))
            {
                OnDishuComplete(dishus[4].Find("dishu_spine").GetComponent<SkeletonGraphic>());
            }
        }
        private void OnDishu5Complete(TrackEntry entry)
        {
            if ("beida".Equals(entry.animation.Name))
            {
                OnDishuComplete(dishus[5].Find("dishu_spine").GetComponent<SkeletonGraphic>());
            }
        }
        private void OnDishu6Complete(TrackEntry entry)
        {
            if ("beida".Equals(entry.animation.Name))
            {
                OnDishuComplete(dishus[6].Find("dishu_spine").GetComponent<SkeletonGraphic>());
            }
        }
        private void OnDishu7Complete(TrackEntry entry)
        {
            if ("beida".Equals(entry.animation.Name))
            {
                OnDishuComplete(dishus[7].Find("dishu_spine").GetComponent<SkeletonGraphic>());
            }
        }
        /// <summary>
        /// Clearing track 0 after the swing leaves the hammer with no running clip until the next
        /// hit sets one again.
        /// </summary>
        private void OnChuiziComplete(TrackEntry entry)
        {
            if ("chuizi".Equals(entry.animation.Name))
            {
                chuiziSpine.AnimationState.ClearTrack(0);
            }
        }
        private void OnBtnClick()
        {
            Debuger.Log("点了");
        }
        /// <summary>
        /// 展示题目
        /// </summary>
        private void ShowSubject()
        {
            // subjectIndex counts rounds. Once it passes 3 the game ends and the score is sent, so
            // a correct answer in round 3 finishes the game.
            if (subjectIndex > 3)
            {
                GameOverSendScore();
                return;
            }
            //播放音乐
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT21L3");
            // Resets per-round state before the board sequence rebuilds it; a failed round arrives
            // here with the same subjectIndex and draws new targets.
            currentSubjectIndex = 0;
            // Input stays off until TweenBoardLocat runs, after the targets have been shown.
            SetInteratable(false);
            myAnswer.Clear();
            // Cards must come back from the moles and ring slots before the new deal reuses them.
            HideAllCard();
            HideShapSpine();
            SetSubject(subjectIndex);
            TweenBoardComeIn();
        }
        /// <summary>
        /// 确定是哪个题目，随机抽三张图片
        /// </summary>
        /// <param name="index"></param>
        private void SetSubject(int index)
        {
            // Round 1 asks for three of four pictures and round 2 for three of six. Any other
            // index, including 3, asks for three from {6, 7, 8}.
            if (index == 1)
            {
                subjectInts = RandomTool.GetRandomRange(new int[] { 0, 1, 2, 3 }, 3);
            }
            else if (index == 2)
            {
                subjectInts = RandomTool.GetRandomRange(new int[] { 2, 4, 5, 6, 11, 12 }, 3);
            }
            else
            {
                subjectInts = RandomTool.GetRandomRange(new int[] { 6, 7, 8 }, 3);
            }

            for (int i = 0; i < subjectInts.Length; i++)
            {
                Debuger.Log("第" + index + "题，第" + (i + 1) + "个图案序号：" + subjectInts[i]);
            }
        }
        /// <summary>
        /// 把地鼠放到地鼠的图片子物体中
        /// </summary>
        private void TweenDiShuSubjectComeIn()
        {
            // Shuffles the eight mole slots: locations[k] is the mole that will carry
            // answerList[k].
            int[] a = new int[] { 0, 1, 2, 3, 4, 5, 6, 7 };
            locations = RandomTool.GetRandomRange(a, 8);
            // Thirteen picture numbers; removing the three targets leaves ten, from which five
            // distractors are requested.
            List<int> allCard = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
            for (int i = 0; i < subjectInts.Length; i++)
            {
                allCard.Remove(subjectInts[i]);
            }
            int[] noRandCard = allCard.ToArray();
            int[] tmp = RandomTool.GetRandomRange(noRandCard, 5);
            if (tmp != null)
            {
                // Targets go first, so answerList positions 0 to 2 hold subjectInts. For example,
                // with locations = {5, 2, ...}, subjectInts[0] rides mole 5 and subjectInts[1]
                // rides mole 2.
                answerList = new int[]{ subjectInts[0],subjectInts[1],subjectInts[2]
                ,tmp[0],tmp[1],tmp[2],tmp[3],tmp[4]};
            }
            for (int i = 0; i < answerList.Length; i++)
            {
                SetDishuCard(locations[i], answerList[i]);
            }
            // Moles snap down and buttons are disabled before the rise, so each button is enabled
            // only as its mole comes up.
            ResetDishuLocation();
            DishuSubjectComeIn();
        }
        /// <summary>
        /// 园环转动
        /// </summary>
        /// <param name="index"></param>
        private void ShowYuanhuan(int index)
        {
            // Index 3 means all three slots are filled, so every highlight is hidden.
            if (index > 2)
            {
                ResetYuanhuan();
                return;
            }
            // Only the highlight for the next slot to fill stays active.
            for (int i = 0; i < yuanhuan_spines.Length; i++)
            {
                if (i == index)
                {
                    yuanhuan_spines[i].gameObject.SetActive(true);
                }
                else
                {
                    yuanhuan_spines[i].gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// 重置园环
        /// </summary>
        private void ResetYuanhuan()
        {
            for (int i = 0; i < yuanhuan_spines.Length; i++)
            {
                yuanhuan_spines[i].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 重置地鼠位置
        /// </summary>
        private void ResetDishuLocation()
        {
            for (int i = 0; i < dishus.Length; i++)
            {
                // Column 0 of dishuPositons is each mole's hidden y and column 1 its raised y; for
                // mole 0 these are -400 and -138. Only y changes and x is kept.
                dishus[i].localPosition = new Vector3(dishus[i].localPosition.x, dishuPositons[i, 0], 0);
            }
            // Buttons are disabled along with the reset so a hidden mole cannot be hit.
            for (int i = 0; i < btns.Length; i++)
            {
                btns[i].interactable = false;
            }
        }
        /// <summary>
        /// 把字牌图片加到地鼠头上
        /// </summary>
        /// <param name="dishuIndex"></param>
        /// <param name="cardIndex"></param>
        private void SetDishuCard(int dishuIndex, int cardIndex)
        {
            // The card is parented to the mole's "pai" child and zeroed so it moves with the
            // mole's tweens; without that child the card stays inactive.
            Transform card = dishus[dishuIndex].Find("pai");
            if (null != card)
            {
                shaps[cardIndex].gameObject.SetActive(true);
                shaps[cardIndex].SetParent(card);
                shaps[cardIndex].localPosition = Vector3.zero;
                shaps[cardIndex].localScale = Vector3.one;
            }
        }
        /// <summary>
        /// 地鼠不间断钻出
        /// </summary>
        private void DishuSubjectComeIn()
        {
            // All eight delayed actions use the same 0.2 s delay, so the moles rise together, each
            // raising its mole and enabling its button. From the fourth on, each also sets finger
            // to full scale and selects its button, so the selection ends on whichever of those
            // runs last.
            SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () =>
            {
                TweenDiShuComeIn(locations[0]);
                btns[locations[0]].interactable = true;
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () =>
            {
                TweenDiShuComeIn(locations[1]);
                btns[locations[1]].interactable = true;
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () =>
            {
                TweenDiShuComeIn(locations[2]);
                btns[locations[2]].interactable = true;
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () =>
            {
                TweenDiShuComeIn(locations[3]);
                btns[locations[3]].interactable = true;
                finger.transform.localScale = Vector3.one;
                btns[locations[3]].Select();
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () =>
            {
                TweenDiShuComeIn(locations[4]);
                btns[locations[4]].interactable = true;
                finger.transform.localScale = Vector3.one;
                btns[locations[4]].Select();
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () =>
            {
                TweenDiShuComeIn(locations[5]);
                btns[locations[5]].interactable = true;
                finger.transform.localScale = Vector3.one;
                btns[locations[5]].Select();
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () =>
            {
                TweenDiShuComeIn(locations[6]);
                btns[locations[6]].interactable = true;
                finger.transform.localScale = Vector3.one;
                btns[locations[6]].Select();
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () =>
            {
                TweenDiShuComeIn(locations[7]);
                btns[locations[7]].interactable = true;
                finger.transform.localScale = Vector3.one;
                btns[locations[7]].Select();
            });
        }
        /// <summary>
        /// 地鼠上升
        /// </summary>
        /// <param name="index"></param>
        private void TweenDiShuComeIn(int index)
        {
            // Out-of-range indices are ignored. The mole snaps to its hidden y and rises to its
            // raised y over 0.3 s; mole 1, for example, goes from -456 to -194.
            if (index >= dishus.Length)
                return;
            dishus[index].localPosition = new Vector3(dishus[index].localPosition.x, dishuPositons[index, 0], 0);
            dishus[index].DOLocalMoveY(dishuPositons[index, 1], 0.3f);
        }
        /// <summary>
        /// 地鼠下降
        /// </summary>
        /// <param name="index"></param>
        private void TweenDiShuComeOut(int index)
        {
            if (index >= dishus.Length)
                return;
            // A mole already at or below its hidden y is not moved; otherwise it snaps to its
            // raised y and sinks back over 0.2 s.
            if (dishus[index].localPosition.y <= dishuPositons[index, 0])
                return;
            dishus[index].localPosition = new Vector3(dishus[index].localPosition.x, dishuPositons[index, 1], 0);
            dishus[index].DOLocalMoveY(dishuPositons[index, 0], 0.2f);
        }
        private IEnumerator TweenDiShuGuoWinInOut(int index)
        {
            TweenDiShuComeIn(index);
            // The 0.4 s wait lets the 0.3 s rise finish before the mole sinks.
            yield return new WaitForSeconds(0.4f);
            TweenDiShuComeOut(index);
        }
        /// <summary>
        /// 游戏胜利，地鼠上下错开
        /// </summary>
        private void TweenDiShuWinGuoChange()
        {
            // Moles 0 to 7 start 0.2 s apart, from 0 s to 1.4 s, and each stays up for 0.4 s,
            // producing a wave across the row. These coroutines run on this object and are stopped
            // in OnDestroy.
            SingletonMono<GameTool>.Instance.DelaySeconds(0f, () =>
            {
                StartCoroutine(TweenDiShuGuoWinInOut(0));
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () =>
            {
                StartCoroutine(TweenDiShuGuoWinInOut(1));
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(0.4f, () =>
            {
                StartCoroutine(TweenDiShuGuoWinInOut(2));
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(0.6f, () =>
            {
                StartCoroutine(TweenDiShuGuoWinInOut(3));
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(0.8f, () =>
            {
                StartCoroutine(TweenDiShuGuoWinInOut(4));
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(1f, () =>
            {
                StartCoroutine(TweenDiShuGuoWinInOut(5));
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(1.2f, () =>
            {
                StartCoroutine(TweenDiShuGuoWinInOut(6));
            });
            SingletonMono<GameTool>.Instance.DelaySeconds(1.4f, () =>
            {
                StartCoroutine(TweenDiShuGuoWinInOut(7));
            });
        }
        /// <summary>
        /// 底板出现
        /// </summary>
        private void TweenBoardComeIn()
        {
            // Opens the round: the board grows from the centre to 1.5x over 0.5 s, and the targets
            // appear 0.6 s later. After Waiting(5.0f), TweenBoardLocat docks the board and input
            // is turned on.
            SingletonMono<SoundMgr>.Instance.PlayClip("T21L3KuangShow");
            // Moles are put down and their buttons disabled while the targets are on display.
            ResetDishuLocation();
            board.transform.localPosition = Vector3.zero;
            board.transform.localScale = Vector3.zero;
            board.DOScale(1.5f, 0.5f);
            SingletonMono<GameTool>.Instance.DelaySeconds(0.6f, () =>
            {
                ShowShapSpine(subjectInts);
                Waiting(5.0f, () =>
                {
                    TweenBoardLocat();
                    SetInteratable(true);
                });
            });
        }
        /// <summary>
        /// 底板消失
        /// </summary>
        private void TweenBoardComeOut()
        {
            // Places the board at its docked y of 296 at normal scale, then slides it up to y 430
            // over 0.5 s.
            board.transform.localPosition = new Vector3(0, 296, 0);
            board.transform.localScale = Vector3.one;
            board.DOLocalMoveY(430, 0.5f);
        }
        /// <summary>
        /// 底板归位
        /// </summary>
        private void TweenBoardLocat()
        {
            // The board moves from the centre up to y 296 over 0.5 s while shrinking from 1.5x to
            // 1x over 1 s. When the move ends, the animals are hidden, the first ring highlight is
            // shown and the moles are dealt.
            SingletonMono<SoundMgr>.Instance.PlayClip("T21L3KuangHide");

            board.transform.localPosition = Vector3.zero;
            board.transform.localScale = 1.5f * Vector3.one;
            board.DOLocalMoveY(296, 0.5f);
            board.DOScale(1, 1.0f);
            SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () =>
            {
                HideShapSpine();
                ShowYuanhuan(currentSubjectIndex);
                TweenDiShuSubjectComeIn();
            });
        }
        /// <summary>
        /// 展示小动物
        /// </summary>
        /// <param name="subjectIndexs"></param>
        private void ShowShapSpine(int[] subjectIndexs)
        {
            // Exactly three targets are assumed. They are placed at x = -160, 0 and 160 and
            // revealed at 0.2, 0.7 and 1.2 s with a sound and the entrance clip; each delayed
            // action captures its own spine from the loop body.
            for (int i = 0; i < 3; i++)
            {
                SkeletonGraphic spine = ShapSpines[subjectIndexs[i]];
                spine.gameObject.SetActive(true);
                spine.transform.localScale = Vector3.zero;
                spine.transform.localPosition = new Vector3(-160 + 160 * i, spine.transform.localPosition.y, spine.transform.localPosition.z);
                SingletonMono<GameTool>.Instance.DelaySeconds(0.2f + 0.5f * i, () =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T21L3ImgShow");
                    spine.transform.localScale = Vector3.one;
                    spine.AnimationState.SetAnimation(0, "ruchang", false);
                });
            }
        }
        /// <summary>
        /// 隐藏小物体
        /// </summary>
        private void HideShapSpine()
        {
            // Sets every animal to zero scale, x 0 and inactive, undoing ShowShapSpine.
            for (int i = 0; i < ShapSpines.Length; i++)
            {
                SkeletonGraphic spine = ShapSpines[i];
                spine.transform.localScale = Vector3.zero;
                spine.transform.localPosition = new Vector3(0, spine.transform.localPosition.y, spine.transform.localPosition.z);
                spine.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 打击
        /// </summary>
        private void Hit()
        {
            // No hit is handled while the panel reports it is not interactable.
            if (!GetGamePnlInteratable())
                return;
            // Each Enter press is one hammer swing, whether or not it picks a new card.
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                chuiziSpine.AnimationState.SetAnimation(0, "chuizi", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L3Hit");
                string btnName = Singleton<UITool>.Instance.GetCurrentSelectedBtnName();
                // The selected button's name is expected to be "btn" plus a 1-based number; "btn3"
                // splits to "3" and gives mole index 2.
                string[] strs = btnName.Split(new string[] { "btn" }, StringSplitOptions.RemoveEmptyEntries);
                int index = 0;
                try
                {
                    index = Convert.ToInt32(strs[0]) - 1;
                }
                catch (Exception)
                {
                    Debug.LogError("Hit()-Convert.ToInt32(" + strs[1] + ")出错！");
                }
                Debuger.Log("打击第" + index + "个地鼠");
                //打击地鼠，地鼠图片出现的位置
                SkeletonGraphic dishuSpine = dishus[index].Find("dishu_spine").GetComponent<SkeletonGraphic>();
                // The mole plays its hit clip even after three cards are picked; its Complete
                // handler then returns it to idle.
                dishuSpine.AnimationState.SetAnimation(0, "beida", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L3Jiao");
                // After the third card, only the animation and sounds play, because the answer is
                // already settled.
                if (currentSubjectIndex > 2)
                    return;
                // Input is off during the card flight. MoveCard turns it back on, and hitting an
                // already chosen picture turns it on at once.
                SetInteratable(false);
                // Maps the mole index back to the picture it carries.
                int backIndex = GetBtnAnswer(index);//获取图片序号
                if (!myAnswer.Contains(backIndex))
                {
                    myAnswer.Add(backIndex);
                    if (shaps[backIndex])
                    {
                        // The card goes to the ring slot numbered by how many cards are already
                        // placed, and the count advances immediately, before the flight ends.
                        MoveCard(shaps[backIndex], yuanhuans[currentSubjectIndex]);
                        currentSubjectIndex++;
                    }

                }
                else
                {
                    SetInteratable(true);
                }
            }
        }
        /// <summary>
        /// 卡片移动
        /// </summary>
        /// <param name="card"></param>
        /// <param name="targetLocation"></param>
        private void MoveCard(Transform card, Transform targetLocation)
        {
            // The card is reparented at once but keeps its position; after 0.7 s it glides to the
            // slot centre over 0.8 s. By then currentSubjectIndex already counts this card, so the
            // next slot's highlight shows. On the third card the count is 3, which hides all
            // highlights and runs Check with input left off.
            SingletonMono<SoundMgr>.Instance.PlayClip("T21L3ImgMove");
            card.SetParent(targetLocation);
            SingletonMono<GameTool>.Instance.DelaySeconds(0.7f, () =>
            {
                card.DOLocalMove(Vector3.zero, 0.8f);
                SingletonMono<GameTool>.Instance.DelaySeconds(0.8f, () =>
                {
                    ShowYuanhuan(currentSubjectIndex);
                    SetInteratable(true);
                    if (currentSubjectIndex >= 3)
                    {
                        Check();
                        SetInteratable(false);
                    }
                });
            });
        }
        /// <summary>
        /// 检查对错
        /// </summary>
        private void Check()
        {
            // Order matters: myAnswer must equal subjectInts at every position. The first mismatch
            // fails the round and breaks, and the success branch at i = 2 is reached only when
            // positions 0, 1 and 2 all match. Targets {6, 8, 7} hit as {6, 7, 8} fail at i = 1.
            for (int i = 0; i < subjectInts.Length; i++)
            {
                if (subjectInts[i] != myAnswer[i])
                {
                    Debug.Log("失败！");
                    PlayResultImg(true);
                    errorCount++;
                    SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                    SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
                    PlayX();
                    // In Pk mode the loss goes to PkQuestionMgr after 2 s; otherwise the same
                    // round restarts after 2.5 s with subjectIndex unchanged.
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        SingletonMono<GameTool>.Instance.DelaySeconds(2.0f, () =>
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        });
                    }
                    else
                    {
                        SingletonMono<GameTool>.Instance.DelaySeconds(2.5f, () =>
                        {
                            finger.transform.localScale = Vector3.zero;
                            ShowSubject();
                        });
                    }
                    break;
                }
                else
                {
                    if (i >= 2)
                    {
                        Debug.Log("正确");
                        currectCount++;
                        PlayResultImg(false);
                        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
                        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T21L3ImgCorrect");
                        PlayO();
                        TweenDiShuWinGuoChange();
                        // A win in Pk mode goes to PkQuestionMgr. Otherwise subjectIndex advances
                        // before ShowSubject, so a win in round 3 ends the game.
                        if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                        {
                            SingletonMono<GameTool>.Instance.DelaySeconds(2.0f, () =>
                            {
                                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                            });
                        }
                        else
                        {
                            SingletonMono<GameTool>.Instance.DelaySeconds(2.5f, () =>
                            {
                                finger.transform.localScale = Vector3.zero;
                                subjectIndex++;
                                ShowSubject();
                            });
                        }
                    }

                }
            }
        }
        /// <summary>
        /// 隐藏卡片
        /// </summary>
        private void HideAllCard()
        {
            // Cards may still sit under moles' "pai" children or ring slots from the last round;
            // reparenting and deactivating them clears the field.
            for (int i = 0; i < shaps.Length; i++)
            {
                shaps[i].SetParent(shapsTran);
                shaps[i].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 检查自己是哪个按钮
        /// 获取按钮对应的图片
        /// </summary>
        /// <param name="btnIndex">按钮的序号</param>
        /// <returns>图片的序号</returns>
        private int GetBtnAnswer(int btnIndex)
        {
            // locations holds mole indices in deal order, so the position of btnIndex in it
            // indexes answerList. With locations = {5, 2, ...} and btnIndex 2, the position is 1,
            // giving answerList[1], the second target.
            List<int> posIndex = new List<int>(locations);
            int backIndex = posIndex.IndexOf(btnIndex);
            int cardIndex = answerList[backIndex];//图片序号
            return cardIndex;
        }

        // Update is called once per frame
        void Update()
        {
            // While paused nothing advances, including the timer and hit input.
            if (GetPause())
            {
                return;
            }
            timerCount += Time.deltaTime;
            FingerPointer();
            Hit();
            CountingTimeUpdate();
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
        }
        protected override void OnDestroy()
        {
            // Stops this panel's coroutines, such as the win wave, and also calls GameTool's
            // MyStopAllCoroutine.
            base.OnDestroy();
            StopAllCoroutines();
            SingletonMono<GameTool>.Instance.MyStopAllCoroutine();
        }
    }
}
