/*
 * Runs a three-round item-picking game: after a timed title screen, the chair and the medical box
 * play their entrance animations in turn, then a round's three items appear. The player moves a
 * finger cursor with the arrow keys and confirms with Enter. Progress is driven by Spine
 * completion events and Invoke delays, with each step subscribing the next handler on the medical
 * box, so the event order matters. A round ends when both of its answer items are hidden.
 * Daily-task mode then clears the items and loads the next round, while PK mode reports one win or
 * loss.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// 功能：七单元，第一关
    /// </summary>
    public class GamePrimaryT7L1 : GameBasePanel
    {
        public Transform title;
        /// <summary>
        /// Delay before HideStartTitle ends the title screen and begins the entrance animations.
        /// </summary>
        private float mShowStartTitleTime = 4; // 显示起始画面的秒数

        private GamePlayModeEnum currentMode; // 当前模式
        /// <summary>
        /// Row index into answer and level; 0-based, running 0 to 2 in daily-task mode.
        /// </summary>
        private int gameIndex; // 关卡index
        /// <summary>
        /// Backing field; writing it directly moves the index without touching the finger or the
        /// item scale, which is used while paused.
        /// </summary>
        private int curItemIndex; // 当前位置index
        /// <summary>
        /// Set on confirm and read later by the open, move and fail handlers, so it must stay
        /// unchanged until the item tween or the fail animation completes.
        /// </summary>
        private int confirmItemIdex; //当前确定的物品

        public GameObject chair; // 手术椅
        public GameObject medicalBox; //医药箱
        public GameObject board; //白板
        public GameObject OX; // OX

        /// <summary>
        /// One row per round holding the two item indices that count as correct; round 0 accepts
        /// items 0 and 2, rounds 1 and 2 accept items 0 and 1. A round is won once both listed
        /// items are hidden.
        /// </summary>
        private int[,] answer = new int[3, 2] { { 0, 2 }, { 0, 1 }, { 0, 1 } };
        /// <summary>
        /// First three children of the active level, filled by StartGame; an item whose activeSelf
        /// is false has already been collected.
        /// </summary>
        private GameObject[] curItem = new GameObject[3];
        public GameObject[] fingers; // 手指

        /// <summary>
        /// True while the player may move, confirm and get hints; without it Update does nothing
        /// else.
        /// </summary>
        private bool isShowFinger;//显示手指
        /// <summary>
        /// Records that the finger was hidden or deferred because of a pause, so Update can bring
        /// it back once the pause ends.
        /// </summary>
        private bool isSaveShowFinger;//保存显示手指
        private const float HINT_TIME = 10.0f; // 提示时间
        private float curHintTime; // 当前提示时间

        private SkeletonGraphic medicalBoxSkeleton;

        /// <summary>
        /// Two world-space points per item index, used as the tween path into the box for items 0,
        /// 1 and 2.
        /// </summary>
        private Vector3[] waypoints_first = new Vector3[] { new Vector3(1.075763f, 4.654822f, 90), new Vector3(-3.349354f, 3.558869f, 90) };
        private Vector3[] waypoints_second = new Vector3[] { new Vector3(0.8882737f, 4.610874f, 90), new Vector3(-3.326505f, 3.581717f, 90) };
        private Vector3[] waypoints_third = new Vector3[] { new Vector3(0.6991149f, 4.589619f, 90), new Vector3(-3.358931f, 3.54185f, 90) };

        /// <summary>
        /// Assigning the property, even to its current value, moves the highlight. It hides the old
        /// finger and resets the old item's scale, then shows and animates the new finger, enlarges
        /// that item by 10% and plays the select sound. curItem must already be filled and the
        /// index must be valid for both fingers and curItem.
        /// </summary>
        public int CurItemIndex
        {
            get
            {
                return curItemIndex;
            }
            set
            {
                fingers[curItemIndex].SetActive(false);
                (curItem[curItemIndex].GetComponent<RectTransform>()).localScale = new Vector3(1.0f, 1.0f, 1.0f);

                curItemIndex = value;
                fingers[curItemIndex].SetActive(true);
                fingers[curItemIndex].GetComponent<Animator>().SetBool("isPlay", true);
                (curItem[curItemIndex].GetComponent<RectTransform>()).localScale = new Vector3(1.1f, 1.1f, 1.0f);

                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            }
        }

        public GameObject[] level;

        protected override void Start()
        {
            base.Start();
            // Must run before the title and before StartGame, since gameIndex selects the level
            // and the answer row.
            GetGamePlayInfo();

            //设置UI材质球
            chair.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");

            Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, title, 7, 1);
            Singleton<StartTitleMgr>.Instance.PlayTitleAnim();

            SingletonMono<SoundMgr>.Instance.PlayGameBGM();

            // Starts the chain HideStartTitle, chair entrance, medical box entrance, StartGame.
            Invoke("HideStartTitle", mShowStartTitleTime);
        }

        private void Update()
        {
            // While paused, the visible finger is hidden once and marked for restoring, and no
            // input is read.
            if (GetPause())
            {
                if (isShowFinger)
                {
                    isShowFinger = false;
                    fingers[CurItemIndex].SetActive(false);
                    isSaveShowFinger = true;
                }
                return;
            }

            // The first unpaused frame after a pause shows the finger again through ShowFingers.
            if (isSaveShowFinger)
            {
                isSaveShowFinger = false;
                ShowFingers();
            }

            if (isShowFinger)
            {
                MoveFinger();
                ShowHint();
                ConfirmButton();
                TimerCount();
            }
        }

        private void GetGamePlayInfo()
        {
            // The PK question index is treated as 1-based, so 1 maps to level 0.
            if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
            {
                Debuger.Log("PK模式");
                currentMode = GamePlayModeEnum.Pk;
                gameIndex = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex() - 1;
            }
            else
            {
                Debuger.Log("每日任务模式");
                currentMode = GamePlayModeEnum.DayTask;
                gameIndex = 0;
            }
        }

        private void HideStartTitle()
        {
            // Scaling to zero hides the title without deactivating it.
            title.GetComponent<RectTransform>().localScale = Vector3.zero;
            chair.SetActive(true);

            SkeletonGraphic skeletonGraphic = chair.GetComponent<SkeletonGraphic>();
            // The chair's entrance finishing triggers the medical box entrance.
            skeletonGraphic.AnimationState.Complete += OnChairAnimationComplete;
            skeletonGraphic.AnimationState.SetAnimation(0, "ruchang", false);

            SingletonMono<SoundMgr>.Instance.PlayClip("T7L1MedicalBox", false);
        }

        private void OnChairAnimationComplete(TrackEntry trackEntry)
        {
            medicalBox.SetActive(true);

            medicalBoxSkeleton = medicalBox.GetComponent<SkeletonGraphic>();
            medicalBoxSkeleton.AnimationState.Complete += OnMedicalBoxAnimationComplete;
            medicalBoxSkeleton.AnimationState.SetAnimation(0, "ruchang", false);
        }

        private void OnMedicalBoxAnimationComplete(TrackEntry trackEntry)
        {
            // Removed before looping the idle animation, since Spine raises Complete on every loop
            // and would otherwise restart the game setup each time.
            medicalBoxSkeleton.AnimationState.Complete -= OnMedicalBoxAnimationComplete;

            medicalBoxSkeleton.AnimationState.SetAnimation(0, "daiji", true);

            board.SetActive(true);
            Invoke("StartGame", 1.5f);
        }

        private void StartGame()
        {
            Debug.Log("开始游戏, 当前关卡 : " + gameIndex);

            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT7L1");
            // Only this round's level object is shown; its first three children become the
            // selectable items.
            level[gameIndex].SetActive(true);

            SingletonMono<SoundMgr>.Instance.PlayClip("T7L1ShowItem");

            for (int i = 0; i < curItem.Length; i++)
            {
                curItem[i] = level[gameIndex].transform.GetChild(i).gameObject;
            }

            // Input is enabled 3 seconds after the items appear.
            Invoke("ShowFingers", 3.0f);
        }

        private void ShowFingers()
        {
            if (GetPause())
            {
                isSaveShowFinger = true;
                return;
            }
            isShowFinger = true;
            // Self-assignment runs the setter to show the finger on the current item; at a new
            // round curItemIndex keeps its previous value.
            CurItemIndex = curItemIndex;
        }

        private void MoveFinger()
        {
            // Up moves to the previous active item, or jumps from 2 to 0 when item 1 is hidden.
            // Down mirrors this and jumps from 0 to 2, e.g. in round 1 after item 1 has been
            // collected.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                if (CurItemIndex > 0)
                {
                    if (curItem[CurItemIndex - 1].activeSelf)
                        CurItemIndex--;
                    else if (CurItemIndex == 2)
                        CurItemIndex -= 2;
                }
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow) && CurItemIndex < fingers.Length - 1)
            {
                if (curItem[CurItemIndex + 1].activeSelf)
                    CurItemIndex++;
                else if (CurItemIndex == 0)
                    CurItemIndex += 2;
            }
        }

        private void ShowHint()
        {
            // isTips comes from the base panel and switches hints on.
            if (!isTips)
                return;

            curHintTime += Time.deltaTime;

            // Every 10 seconds without a confirm, the first answer item still visible plays its
            // hint animation; in round 0, for example, item 0 is hinted until it is collected,
            // then item 2.
            if (curHintTime >= HINT_TIME)
            {
                curHintTime = 0.0f;

                for (int i = 0; i < answer.GetLength(1); i++)
                {
                    if (curItem[answer[gameIndex, i]].activeSelf)
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundTips();
                        SkeletonGraphic skeletonGraphic = curItem[answer[gameIndex, i]].GetComponent<SkeletonGraphic>();
                        skeletonGraphic.AnimationState.SetAnimation(0, "daantixing", false);
                        break;
                    }
                }
            }
        }

        private void ConfirmButton()
        {
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                // Confirming restarts the hint countdown and locks input until the resulting
                // animations finish.
                curHintTime = 0.0f;
                confirmItemIdex = CurItemIndex;
                isShowFinger = false;
                fingers[confirmItemIdex].SetActive(false);

                if (confirmItemIdex.Equals(answer[gameIndex, 0]) || confirmItemIdex.Equals(answer[gameIndex, 1]))
                {
                    currectCount++;
                    SingletonMono<SoundMgr>.Instance.PlayClip("T7L1SelectCorrect");

                    // Correct path: the box opens, OnMedicalBoxOpenComplete moves the item in,
                    // OnItemMoveComplete closes the box, then the correct reaction plays and
                    // OnMedicalBoxCorrectComplete decides the next step.
                    medicalBoxSkeleton.AnimationState.Complete += OnMedicalBoxOpenComplete;
                    medicalBoxSkeleton.AnimationState.SetAnimation(0, "dakai", false);
                }

                else
                {
                    errorCount++;
                    SingletonMono<SoundMgr>.Instance.PlayEffectError();
                    SingletonMono<SoundMgr>.Instance.PlaySoundError();

                    // Wrong path waits for the X mark on OX to finish while the box plays its
                    // wrong-answer animation.
                    OX.GetComponent<SkeletonGraphic>().AnimationState.Complete += OnMedicalBoxFailComplete;
                    OX.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    medicalBoxSkeleton.AnimationState.SetAnimation(0, "huidacuowu", false);
                }
            }
        }

        private void OnMedicalBoxFailComplete(TrackEntry trackEntry)
        {
            medicalBoxSkeleton.AnimationState.SetAnimation(0, "daiji", true);

            OX.GetComponent<SkeletonGraphic>().AnimationState.Complete -= OnMedicalBoxFailComplete;
            // Resetting the pose and clearing the tracks removes the X, so the next mark starts
            // from a blank state.
            OX.GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
            OX.GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();

            // PK allows one attempt per question and ends it as a loss, while daily-task mode
            // re-enables input on the same item for another try.
            if (currentMode.Equals(GamePlayModeEnum.Pk))
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
            else
            {
                CurItemIndex = confirmItemIdex;
                isShowFinger = true;
            }
        }

        private void OnMedicalBoxOpenComplete(TrackEntry trackEntry)
        {
            Vector3[] waypoints = null;

            switch (confirmItemIdex)
            {
                case 0:
                    waypoints = waypoints_first;
                    break;
                case 1:
                    waypoints = waypoints_second;
                    break;
                case 2:
                    waypoints = waypoints_third;
                    break;
                default:
                    break;
            }

            // In PK mode every path point is shifted by (2.7, -1, 0) before tweening.
            if (currentMode.Equals(GamePlayModeEnum.Pk))
            {
                for (int i = 0; i < waypoints.Length; i++)
                {
                    waypoints[i] = waypoints[i] + new Vector3(2.7f, -1.0f);
                }
            }

            // Catmull-Rom path over 0.8 seconds with resolution 10; OnItemMoveComplete runs when
            // it ends.
            Tweener pathTween = curItem[confirmItemIdex].transform.DOPath(waypoints, 0.8f, PathType.CatmullRom, PathMode.Full3D, 10).
                OnComplete(OnItemMoveComplete).Play();

            SingletonMono<SoundMgr>.Instance.PlayClip("T7L1MoveItem");
        }

        private void OnMedicalBoxCloseComplete(TrackEntry trackEntry)
        {
            // Handlers are swapped before the next animation, so each box animation's completion
            // advances exactly one step.
            medicalBoxSkeleton.AnimationState.Complete -= OnMedicalBoxCloseComplete;
            medicalBoxSkeleton.AnimationState.Complete += OnMedicalBoxCorrectComplete;
            medicalBoxSkeleton.AnimationState.SetAnimation(0, "huidazhengque", false);
        }

        private void OnMedicalBoxCorrectComplete(TrackEntry trackEntry)
        {
            medicalBoxSkeleton.AnimationState.Complete -= OnMedicalBoxCorrectComplete;
            // Idle is played non-looping here, unlike the looping idle after the entrance or a
            // wrong answer.
            medicalBoxSkeleton.AnimationState.SetAnimation(0, "daiji", false);

            // Both answer items hidden means the round is complete.
            if (!curItem[answer[gameIndex, 0]].activeSelf && !curItem[answer[gameIndex, 1]].activeSelf)
            {
                GameWin();
                Invoke("NextLevel", 3.0f);
            }
            else
            {
                Debug.Log("显示手指图片");
                for (int i = 0; i < curItem.Length; i++)
                {
                    if (curItem[i].activeSelf)
                    {
                        // While paused only the field is set, so no finger appears; isShowFinger
                        // still becomes true, so Update's pause branch marks the finger for
                        // restoring through the setter.
                        if (GetPause())
                        {
                            curItemIndex = i;
                        }
                        else
                        {
                            CurItemIndex = i;
                        }
                        isShowFinger = true;
                        break;
                    }
                }
            }
        }

        public void OnItemMoveComplete()
        {
            // Hiding the item records it as collected for the win check and for cursor movement.
            curItem[confirmItemIdex].SetActive(false);

            medicalBoxSkeleton.AnimationState.Complete -= OnMedicalBoxOpenComplete;
            medicalBoxSkeleton.AnimationState.Complete += OnMedicalBoxCloseComplete;
            medicalBoxSkeleton.AnimationState.SetAnimation(0, "guanbi", false);
        }

        private void GameWin()
        {
            OX.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
            SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
            SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
        }

        private void NextLevel()
        {
            OX.GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
            OX.GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();

            if (!currentMode.Equals(GamePlayModeEnum.Pk))
            {
                // Daily-task rounds 0 and 1 fade out the remaining items and continue with the
                // next round once the disappear animation finishes; the last round sends the score
                // instead.
                if (gameIndex < 2)
                {
                    for (int i = 0; i < curItem.Length; i++)
                    {
                        if (curItem[i].activeSelf)
                        {
                            curItem[i].GetComponent<SkeletonGraphic>().AnimationState.Complete += OnItemDisappearComplete;
                            curItem[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                        }
                    }
                }
                else if (gameIndex == level.Length - 1)
                {
                    Debug.Log("通关");
                    GameOverSendScore();
                }
            }
            else
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
            }
        }

        private void OnItemDisappearComplete(TrackEntry trackEntry)
        {
            // Advances to the next row of answer and level and reruns the round setup, including
            // the 3-second delay before input.
            level[gameIndex].SetActive(false);
            gameIndex++;
            StartGame();
        }

        private void TimerCount()
        {
            // Accumulates the base panel's timerCount only while the player can act.
            timerCount += Time.deltaTime;
        }
    }
}
