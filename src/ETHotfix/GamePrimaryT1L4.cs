/*
 * Runs a claw-machine quiz: each of three questions shows one fruit and four candidate fruits in
 * slots, and the player picks the matching one. Arrow keys move the claw between slots and Enter
 * lowers it. Update then drives a chain of timed phases, each guarded by its own flag and timer,
 * and each phase switches on the next when its time runs out. A right answer clears the board and
 * moves to the next question, or ends the game after the third. A wrong answer puts the fruit back
 * and lets the player try the same question again. In Pk mode, the first answer reports a win or
 * loss to PkQuestionMgr instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 一抓二抓
///
/// 1.显示题、爆泡动画。
/// 2.玩家控制爪子移动，选择是否确定。
/// 3.确定后，爪子变细，延伸到下面，夹住水果。
/// 4.判断是否正确。
/// 正确：夹着水果上去，水果爆炸。并不是同心圆。
/// 错误：水果飞掉，爪子收回。正确答案出现
/// </summary>
namespace ETHotfix
{
    public class GamePrimaryT1L4 : GameBasePanel
    {
        #region 动画名称

        /// <summary>
        /// Names of the Spine animations passed to SetAnimation on the question burst and on the
        /// claw.
        /// </summary>
        private class AnimationName
        {
            public static string animation = "animation";
            public static string Idle = "daiji";
            public static string Clamp = "zhua";
        }

        #endregion
        // 爪子
        private Transform claw;

        // 爪子伸缩滑块
        private Slider claw_slider;
        /// <summary>
        /// Spine skeleton on the claw handle; StretchClaw plays the grab animation on it once,
        /// without looping.
        /// </summary>
        private Spine.Unity.SkeletonGraphic claw_spine;

        /// <summary>
        /// Local positions of the four claw slots, read by 1-based slot number minus one; only the
        /// x value is used, so the claw moves only sideways.
        /// </summary>
        private List<Vector3> claw_location_list = new List<Vector3>();

        // 当前题目序号
        private int mSubjectCount = 1;
        // 位置索引
        private int locationIndex = 1;

        // 正常水果列表
        private List<Transform> fruits_normal_list = new List<Transform>();
        // 水果错误列表
        private List<Transform> fruits_failure_list = new List<Transform>();

        // 水果位置列表
        private List<Transform> fruits_locations_list = new List<Transform>();

        //题目动画
        private Spine.Unity.SkeletonGraphic bomb_anim;

        //当前题目容器
        private Transform subject_location;
        // 当前题目的水果
        Transform current_subject_fruit;

        // 当前水果(正确的)
        private int currectIndex = 0;

        // 按键控制
        private bool isKeyControl = false;

        // 夹住的水果位置
        private Transform fruit_claw_location;

        // 当前题目的动画爆煋
        private Transform currect_anim;

        // 当前题目子列表
        private List<List<int>> subject_list = new List<List<int>>();

        // 当前题目子列表（wuli）
        private List<Transform> current_subject_list = new List<Transform>();
        // 当前位置顺序
        private List<int> current_location_new = new List<int>();

        // 爪子坐标
        private Transform claw_locations;

        /// <summary>
        /// Root of the play area; the fruit templates, slot anchors, question container and burst
        /// animation are all found under it.
        /// </summary>
        private Transform GameTrans;

        // 爪子伸长滑块的当前值
        private float claw_slider_value;

        /// <summary>
        /// Each phase below has the same three fields: a flag that turns the phase on, a timer that
        /// gathers Time.deltaTime while it is on, and a length in seconds. Stretching waits 2 s
        /// while the slider tween takes 1.5 s, so the claw is fully lowered before the fruit is
        /// attached.
        /// </summary>
        private bool isStretchingClaw = false;
        private float stretchingClawTimer = 0;
        private float stretchingClawTime = 2.0f;

        /// <summary>
        /// Grip phase: a 1 s pause with the fruit attached before the claw starts to rise.
        /// </summary>
        private bool isClampingClaw = false;
        private float clampingClawTimer = 0;
        private float clampingClawTime = 1f;

        /// <summary>
        /// Rising phase: 2 s, which outlasts the 1.5 s tween in WithdrawClaw that brings the slider
        /// back to 0.
        /// </summary>
        private bool isWithdrawingClaw = false;
        private float withdrawingClawTimer = 0;
        private float withdrawingClawTime = 2f;

        /// <summary>
        /// Correct-answer highlight, shown for 1 s before the board is cleared.
        /// </summary>
        private bool isShowWin = false;
        private float showWinTimer = 0;
        private float showWinTime = 1f;

        /// <summary>
        /// Pause after clearing, in which the highlight plays backwards before the next question,
        /// the end of the game or a Pk result.
        /// </summary>
        private bool isWinWaiting = false;
        private float winWaitingTimer = 0;
        private float winWaitingTime = 1f;

        /// <summary>
        /// How long the wrong fruit stays shown on the claw before it is put back.
        /// </summary>
        private bool isShowingErrorFruit = false;
        private float showingErrorFruitTimer = 0;
        private float showingErrorFruitTime = 1.5f;

        /// <summary>
        /// Time for the wrong fruit to slide back (the slide itself takes 0.8 s) before input or a
        /// Pk loss.
        /// </summary>
        private bool isRecycleingFruit = false;
        private float recycleingFruitTimer = 0;
        private float recycleingFruitTime = 1.2f;

        /// <summary>
        /// Copy of the correct fruit placed in the highlight by ShowCurrectFruit and destroyed in
        /// WinWaiting.
        /// </summary>
        private Transform currectFruit;

        /// <summary>
        /// Delay after the third correct answer before the score is sent.
        /// </summary>
        private bool isEndWaiting = false;
        private float endWaitingTimer = 0;
        private float endWaitingTime = 1.5f;

        /// <summary>
        /// Init runs first so that every list is empty before the loops below fill it. A second run
        /// cannot add to entries left from an earlier one. The lookups expect exactly 4 claw slots,
        /// 12 fruit templates, 12 wrong-answer fruits on the claw handle, and 4 slot anchors.
        /// SetSubject has to run before any question is shown.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            Init();
            //获得组件
            ReferenceCollector rc = transform.GetComponent<ReferenceCollector>();
            claw = rc.Get<GameObject>("claw").transform;
            claw_locations = rc.Get<GameObject>("claw_locations").transform;
            GameTrans = rc.Get<GameObject>("Game").transform;


            // 滑块
            claw_slider = claw.Find("claw_anim/claw_slider").GetComponent<Slider>();
            // 爪子的spine动画
            claw_spine = claw.Find("claw_anim/claw_slider/Handle Slide Area/Handle/claw_spine").GetComponent<SkeletonGraphic>();
            // 获得爪子可移动位置
            for (int i = 0; i < 4; i++)
            {
                claw_location_list.Add(claw_locations.Find("location_" + (i + 1)).transform.localPosition);
            }

            // 获得正确水果列表
            for (int i = 0; i < 12; i++)
            {
                fruits_normal_list.Add(GameTrans.Find("fruits_normal/fruit_" + (i + 1)).transform);
            }
            // 获得错误水果列表
            for (int i = 0; i < 12; i++)
            {
                fruits_failure_list.Add(claw_slider.transform.Find("Handle Slide Area/Handle/error_claw_location/error_anim/fruit_" + (i + 1)));
            }
            // 获得水果位置列表
            for (int i = 0; i < 4; i++)
            {
                fruits_locations_list.Add(GameTrans.Find("fruits_locations/location_" + (i + 1) + "/location_anim").transform);
            }
            //夹住的水果位置
            fruit_claw_location = claw_slider.transform.Find("Handle Slide Area/Handle/fruit_claw_location");

            //当前题目的水果动画
            bomb_anim = GameTrans.Find("subject/bomb/bomb_anim").GetComponent<SkeletonGraphic>();
            //当前题目的水果容器
            subject_location = GameTrans.Find("subject/subject_location").transform;
            //当前水果的动画爆煋
            currect_anim = GameTrans.Find("currect/currect_anim/currect_fruit").transform;

            // 设置题目
            SetSubject();


            Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, rc, 1, 4);
            SingletonMono<IntroduceMgr>.Instance.Init(1, 4);
            Singleton<StartTitleMgr>.Instance.PlayTitleAnim();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
        }
        /// <summary>
        /// Clears references and recreates the lists, and sets the question and slot counters back
        /// to 1.
        /// </summary>
        private void Init()
        {
            claw = null;
            claw_slider = null;
            claw_spine = null;
            claw_location_list = new List<Vector3>();
            mSubjectCount = 1;
            locationIndex = 1;
            fruits_normal_list = new List<Transform>();
            fruits_failure_list = new List<Transform>();
            fruits_locations_list = new List<Transform>();
            bomb_anim = null;
            subject_location = null;
            current_subject_fruit = null;
            currectIndex = 0;
            isKeyControl = false;
            subject_list = new List<List<int>>();
            current_subject_list = new List<Transform>();
            fruit_claw_location = null;
            current_location_new = new List<int>();
            currect_anim = null;
            claw_locations = null;
            GameTrans = null;
        }
        /// <summary>
        /// 移动爪子
        /// </summary>
        /// <param name="index"></param>
        private void MoveClaw(int index)
        {
            // Tweens only the claw's local x, over 0.6 s, toward the given 1-based slot. Enter is
            // checked against this position, so it is ignored while the claw is still moving.
            claw.DOLocalMoveX(claw_location_list[index - 1].x, 0.6f);
        }

        /// <summary>
        /// 伸爪子
        /// </summary>
        private void StretchClaw()
        {
            // The claw is lowered by tweening the plain field claw_slider_value from its current
            // value to 10 over 1.5 s. ClawSliderUpdate copies that field into the slider every
            // frame. Setting the flag starts the stretching phase.
            claw_spine.AnimationState.SetAnimation(0, AnimationName.Clamp, false);
            DOTween.To(() => claw_slider_value, (x) => claw_slider_value = x, 10, 1.5f);

            isStretchingClaw = true;
        }
        /// <summary>
        /// 伸爪子中
        /// </summary>
        private void StretchingClaw()
        {
            // When time runs out, the fruit in the chosen slot is moved onto the anchor on the
            // slider handle. From then on it rides up with the claw as the slider goes back down.
            if (isStretchingClaw)
            {
                stretchingClawTimer += Time.deltaTime;
                if (stretchingClawTimer > stretchingClawTime)
                {
                    //夹起水果
                    current_subject_list[locationIndex - 1].SetParent(fruit_claw_location);
                    // Once parented, the position is reset to zero and the scale to one so the
                    // fruit sits on the anchor at its normal size, whatever it was under the slot.
                    current_subject_list[locationIndex - 1].localPosition = Vector3.zero;
                    current_subject_list[locationIndex - 1].localScale = Vector3.one;

                    isClampingClaw = true;
                    stretchingClawTimer = 0;
                    isStretchingClaw = false;
                }
            }
        }
        /// <summary>
        /// 夹住中
        /// </summary>
        private void ClampingClaw()
        {
            // After the grip pause, starts the upward tween and moves on to the rising phase.
            if (isClampingClaw)
            {
                clampingClawTimer += Time.deltaTime;
                if (clampingClawTimer > clampingClawTime)
                {
                    // 收缩爪子
                    WithdrawClaw();
                    isWithdrawingClaw = true;
                    clampingClawTimer = 0;
                    isClampingClaw = false;
                }
            }
        }
        /// <summary>
        /// 收缩爪子中
        /// </summary>
        private void WithdrawingClaw()
        {
            // When the claw is back up, the carried fruit is hidden by scaling it to zero and the
            // answer is judged. The chosen slot must equal currectIndex, the slot where
            // ShowSubject placed the correct fruit. For example, currectIndex 3 and locationIndex
            // 3 counts as correct, and slot 2 counts as wrong.
            if (isWithdrawingClaw)
            {
                withdrawingClawTimer += Time.deltaTime;
                if (withdrawingClawTimer > withdrawingClawTime)
                {
                    //错误的水果回到正确位置，正确的水果消失
                    HideCurrentClawFruit();

                    // currectCount and errorCount are not declared in this class, so the base
                    // panel keeps them; each one counts a single judged attempt.
                    if (locationIndex == currectIndex)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayCorrect();
                        // 正确显示光效
                        ShowCurrectFruit();

                        isShowWin = true;
                        // 答对题目
                        currectCount++;
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlayError();
                        // 错误显示光效
                        ShowErrorFruit(locationIndex);

                        isShowingErrorFruit = true;
                        // 答错题目
                        errorCount++;
                    }
                    withdrawingClawTimer = 0;
                    isWithdrawingClaw = false;
                }
            }
        }
        /// <summary>
        /// 显示胜利效果
        /// </summary>
        private void ShowWin()
        {
            // After 1 s of highlight, starts the delayed clean-up of the board and moves on to the
            // pause.
            if (isShowWin)
            {
                showWinTimer += Time.deltaTime;
                if (showWinTimer > showWinTime)
                {
                    // 清除所有水果
                    ClearAllFruits();

                    isWinWaiting = true;
                    showWinTimer = 0;
                    isShowWin = false;
                }
            }
        }
        /// <summary>
        /// 胜利等待中
        /// </summary>
        private void WinWaiting()
        {
            // Plays backwards the tweens on the highlight container that ShowCurrectFruit played
            // forward, then removes the copy of the correct fruit.
            if (isWinWaiting)
            {
                winWaitingTimer += Time.deltaTime;
                if (winWaitingTimer > winWaitingTime)
                {

                    DOTweenAnimation[] anims_bg = currect_anim.parent.GetComponents<DOTweenAnimation>();
                    foreach (var item in anims_bg)
                    {
                        item.DOPlayBackwards();
                    }

                    DestroyCurrectFruit();
                    // In Pk mode a single correct answer ends this game with a win, and the method
                    // returns before the phase flags are reset.
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        return;
                    }
                    else
                    {
                        mSubjectCount++;
                        // Questions are numbered 1–3, so incrementing to 4 means all three are
                        // done. Otherwise IsStart is raised, and Update turns that into
                        // ShowSubject(mSubjectCount) on a later frame.
                        if (mSubjectCount >= 4)
                        {
                            isEndWaiting = true;
                        }
                        else
                        {
                            SingletonMono<IntroduceMgr>.Instance.IsStart = true;
                        }


                    }




                    winWaitingTimer = 0;
                    isWinWaiting = false;
                }
            }
        }
        /// <summary>
        /// 显示错误水果
        /// </summary>
        private void ShowingErrorFruit()
        {
            // After 1.5 s the wrong-answer fruit under the claw is hidden. The real fruit is shown
            // again, handed back to its slot anchor and tweened to the anchor's origin. Setting
            // the parent before the tween keeps its current world place, so the fruit slides back
            // rather than jumping.
            if (isShowingErrorFruit)
            {
                showingErrorFruitTimer += Time.deltaTime;
                if (showingErrorFruitTimer > showingErrorFruitTime)
                {
                    // 隐匿错误水果
                    HideErrorAllFruit();
                    // 显示爪子上的水果
                    ShowCurrentClawFruit();
                    // 回收爪子上的水果
                    RecycleCurrentClawFruit();
                    // 爪子上的水果复位
                    ClawFruitMoveToLocation();

                    isRecycleingFruit = true;
                    showingErrorFruitTimer = 0;
                    isShowingErrorFruit = false;
                }
            }
        }

        /// <summary>
        /// 回收水果中
        /// </summary>
        private void RecycleingFruit()
        {
            // In Pk mode a wrong answer ends the game with a loss. Otherwise input comes back and
            // the same question can be tried again, with the slots and currectIndex unchanged.
            if (isRecycleingFruit)
            {
                recycleingFruitTimer += Time.deltaTime;
                if (recycleingFruitTimer > recycleingFruitTime)
                {
                    // Like the win path, the Pk branch returns before the flags are reset.
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        return;
                    }
                    else
                    {
                        isKeyControl = true;
                    }
                    recycleingFruitTimer = 0;
                    isRecycleingFruit = false;
                }
            }
        }
        /// <summary>
        /// 显示正确水果
        /// </summary>
        private void ShowCurrectFruit()
        {
            // The correct fruit id for the current question is the first entry of its subject_list
            // row. Its template is fruits_normal_list[id - 1]; for example, id 5 uses index 4. The
            // copy is parented to the highlight anchor with position, rotation and scale reset to
            // neutral.
            currectFruit = UnityEngine.Object.Instantiate(fruits_normal_list[subject_list[mSubjectCount - 1][0] - 1]);
            currectFruit.SetParent(currect_anim);
            currectFruit.localPosition = Vector3.zero;
            currectFruit.localRotation = Quaternion.Euler(Vector3.zero);
            currectFruit.localScale = Vector3.one;
            DOTweenAnimation[] anims_bg = currect_anim.parent.GetComponents<DOTweenAnimation>();
            foreach (var item in anims_bg)
            {
                item.DOPlayForward();
            }
        }

        /// <summary>
        /// 销毁当前水果
        /// </summary>
        private void DestroyCurrectFruit()
        {
            // Takes the copy made by ShowCurrectFruit, so it relies on a correct answer having
            // been shown first.
            GameObject.Destroy(currectFruit.gameObject);
        }
        /// <summary>
        /// 显示错误水果
        /// </summary>
        /// <param name="index"></param>
        private void ShowErrorFruit(int index)
        {
            // Hides all twelve wrong-answer fruits, then shows only the one whose id sits in the
            // chosen slot. The slot comes from the field locationIndex. For example, if slot 2
            // holds id 9, fruits_failure_list[8] is shown.
            for (int i = 0; i < fruits_failure_list.Count; i++)
            {
                fruits_failure_list[i].localScale = Vector3.zero;
            }
            // 显示爪子上的水果			
            fruits_failure_list[current_location_new[locationIndex - 1] - 1].localScale = Vector3.one;
        }
        /// <summary>
        /// 隐藏所有错误水果
        /// </summary>
        private void HideErrorAllFruit()
        {
            for (int i = 0; i < fruits_failure_list.Count; i++)
            {
                fruits_failure_list[i].localScale = Vector3.zero;
            }
        }
        /// <summary>
        /// 隐藏爪子上的水果
        /// </summary>
        private void HideCurrentClawFruit()
        {
            // Scales to zero instead of deactivating, so the object stays in the scene and can be
            // shown again by ShowCurrentClawFruit.
            current_subject_list[locationIndex - 1].localScale = Vector3.zero;
        }
        /// <summary>
        /// 显示爪子上的水果
        /// </summary>
        private void ShowCurrentClawFruit()
        {
            // Brings back the full scale of the fruit hidden by HideCurrentClawFruit, still under
            // the claw anchor at this point.
            current_subject_list[locationIndex - 1].localScale = Vector3.one;
        }

        /// <summary>
        /// 回收爪子上的水果
        /// </summary>
        private void RecycleCurrentClawFruit()
        {
            // Moves the fruit under the anchor of the slot it came from; current_subject_list and
            // the slot anchors share the same 0-based order.
            current_subject_list[locationIndex - 1].SetParent(fruits_locations_list[locationIndex - 1]);
        }

        /// <summary>
        /// 爪子上的水果移动到复位
        /// </summary>
        private void ClawFruitMoveToLocation()
        {
            // Tweens over 0.8 s to the slot anchor's origin, the place ShowSubject first put it.
            current_subject_list[locationIndex - 1].DOLocalMove(Vector3.zero, 0.8f);
        }

        /// <summary>
        /// 清除所有水果
        /// </summary>
        private void ClearAllFruits()
        {
            // Plays every slot anchor's tween backwards, undoing the forward play in ShowSubject.
            for (int i = 0; i < fruits_locations_list.Count; i++)
            {
                fruits_locations_list[i].GetComponent<DOTweenAnimation>().DOPlayBackwards();
            }

            for (int i = 0; i < current_subject_list.Count; i++)
            {
                // Destruction waits 1 s so the backward tweens can play while the fruits are still
                // visible. This includes the fruit the claw carried, which is still in this list.
                GameObject.Destroy(current_subject_list[i].gameObject, 1);
            }
            // Also removes the copy of the question fruit made in ShowSubject.
            GameObject.Destroy(current_subject_fruit.gameObject, 1);

        }

        /// <summary>
        /// 收缩爪子
        /// </summary>
        private void WithdrawClaw()
        {
            // Tweens the same field StretchClaw drives back to 0 over 1.5 s; ClawSliderUpdate
            // passes it on to the slider.
            DOTween.To(() => claw_slider_value, (x) => claw_slider_value = x, 0, 1.5f);
        }

        /// <summary>
        /// 爪子按键控制
        /// </summary>
        private void ClawKeyControl()
        {
            // Input is only read while isKeyControl is set. It is turned on by ShowSubject and
            // after a wrong answer is put back, and turned off when Enter starts a grab.
            if (!isKeyControl)
            {
                return;
            }

            //方块移动
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T1L4Move", false, 1);
                // The slot number is kept between 1 and 4; pressing left at slot 1 or right at
                // slot 4 replays the move sound and re-targets the same x.
                if (locationIndex <= 1)
                {
                    locationIndex = 1;
                }
                else
                {
                    locationIndex--;
                }
                MoveClaw(locationIndex);
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T1L4Move", false, 1);
                if (locationIndex >= 4)
                {
                    locationIndex = 4;
                }
                else
                {
                    locationIndex++;
                }
                MoveClaw(locationIndex);
            }
            //回车控制爪子伸长
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                // The confirm sound always plays, but the grab only starts if the claw is within
                // 0.1 local units of the chosen slot's x. That means the 0.6 s move tween must
                // have finished, so the grab happens over the slot being judged.
                if (Mathf.Abs(claw_location_list[locationIndex - 1].x - claw.transform.localPosition.x) <= 0.1)
                {
                    StretchClaw();
                    SingletonMono<SoundMgr>.Instance.PlayClip("T1L4Claw", false, 1);

                    isKeyControl = false;
                }
            }
        }

        /// <summary>
        /// 设置题目
        /// </summary>
        private void SetSubject()
        {
            // Builds three questions, each a list of four distinct fruit ids from 1 to 12, with
            // the correct id at index 0.
            List<int> listItems = new List<int>();
            listItems.Add(1);
            listItems.Add(2);
            listItems.Add(3);
            listItems.Add(4);
            listItems.Add(5);
            listItems.Add(6);
            listItems.Add(7);
            listItems.Add(8);
            listItems.Add(9);
            listItems.Add(10);
            listItems.Add(11);
            listItems.Add(12);


            //获得3题正确答案
            List<int> currectFruitIndex = new List<int>();
            int currectFruitIndexCount = 0;
            // Draws three correct ids without repeats by removing each pick from the pool. The
            // three questions therefore never share a correct fruit.
            for (int i = 0; i < 3; i++)
            {
                currectFruitIndexCount = UnityEngine.Random.Range(0, listItems.Count);
                currectFruitIndex.Add(listItems[currectFruitIndexCount]);
                listItems.RemoveAt(currectFruitIndexCount);
            }

            for (int i = 0; i < currectFruitIndex.Count; i++)
            {
                Debuger.Log(currectFruitIndex[i]);
            }

            Debuger.Log("////////////////");
            // Each question gets its own full pool of 1–12 again, so wrong choices may repeat
            // across questions.
            for (int j = 0; j < 3; j++)
            {
                List<int> nextItems = new List<int>();
                nextItems.Add(currectFruitIndex[j]);

                listItems = new List<int>();
                listItems.Add(1);
                listItems.Add(2);
                listItems.Add(3);
                listItems.Add(4);
                listItems.Add(5);
                listItems.Add(6);
                listItems.Add(7);
                listItems.Add(8);
                listItems.Add(9);
                listItems.Add(10);
                listItems.Add(11);
                listItems.Add(12);

                // The correct id is taken out of the pool first, so none of the three wrong
                // choices can equal it. Drawing with removal also keeps them distinct from each
                // other.
                listItems.Remove(currectFruitIndex[j]);
                for (int i = 0; i < 3; i++)
                {
                    currectFruitIndexCount = UnityEngine.Random.Range(0, listItems.Count);
                    nextItems.Add(listItems[currectFruitIndexCount]);
                    listItems.RemoveAt(currectFruitIndexCount);
                }
                subject_list.Add(nextItems);
            }

            for (int i = 0; i < subject_list.Count; i++)
            {
                for (int j = 0; j < subject_list[i].Count; j++)
                {
                    Debuger.Log(subject_list[i][j]);
                }
                Debuger.Log("//");
            }
        }

        /// <summary>
        /// 显示题目
        /// </summary>
        /// <param name="index"></param>
        private void ShowSubject(int index)
        {
            Debuger.Log("第" + index + "题");
            // Question numbers outside 1–3 fall back to 1, so subject_list is only read with a
            // valid row.
            if (index <= 0 || index >= 4)
            {
                index = 1;
            }
            //组件播放音效
            SingletonMono<SoundMgr>.Instance.PlayClip("T1L4In", false, 1);

            //归零
            currectIndex = 0;
            // Resets the slot list and puts the claw back on slot 1 before the new fruits are
            // placed.
            current_subject_list.Clear();
            locationIndex = 1;
            MoveClaw(locationIndex);

            List<int> currentItems = new List<int>();
            for (int i = 0; i < subject_list[index - 1].Count; i++)
            {
                currentItems.Add(subject_list[index - 1][i]);
            }



            current_location_new.Clear();
            int currentItemsCount = currentItems.Count;
            int currentRandomCount = 0;
            // Shuffles the four ids into current_location_new by repeatedly picking and removing a
            // random one, and notes the 1-based slot where the correct id lands. For example, row
            // [7,2,9,4]: picking 9 then 7 puts 9 in slot 1 and 7 in slot 2, so currectIndex
            // becomes 2.
            for (int i = 0; i < currentItemsCount; i++)
            {
                currentRandomCount = UnityEngine.Random.Range(0, currentItems.Count);

                // Index 0 of the row always holds the correct id, so comparing against it finds
                // the answer's slot.
                if (currentItems[currentRandomCount] == subject_list[index - 1][0])
                {
                    currectIndex = i + 1;
                }

                current_location_new.Add(currentItems[currentRandomCount]);
                currentItems.RemoveAt(currentRandomCount);
            }


           

            // Slot i gets a copy of the template for id current_location_new[i]. The copies are
            // added in slot order, so current_subject_list[i] always matches slot i + 1.
            for (int i = 0; i < current_location_new.Count; i++)
            {
                Transform current_subject_fruit = fruits_normal_list[current_location_new[i] - 1];

                Transform current_subject_fruit_prefab = GameObject.Instantiate(current_subject_fruit.gameObject).transform;
                current_subject_fruit_prefab.SetParent(fruits_locations_list[i]);
                current_subject_fruit_prefab.localPosition = Vector3.zero;
                current_subject_fruit_prefab.localScale = Vector3.one;

                current_subject_list.Add(current_subject_fruit_prefab);
            }

            // Plays each slot anchor's tween forward; ClearAllFruits later plays them backwards.
            for (int i = 0; i < fruits_locations_list.Count; i++)
            {
                fruits_locations_list[i].GetComponent<DOTweenAnimation>().DOPlayForward();
            }

            // 播放水果摆放动画
            for (int i = 0; i < current_subject_list.Count; i++)
            {
                // Each fruit's Spine playback speed is set to a random factor between 0.6 and 1.5,
                // so the four fruits do not animate in step.
                float scale_time = UnityEngine.Random.Range(0.6f, 1.5f);
                current_subject_list[i].GetComponentInChildren<SkeletonGraphic>().AnimationState.TimeScale = scale_time;
            }

            // 播放爆炸动画
            bomb_anim.transform.parent.GetComponent<Transform>().localScale = Vector3.one;
            // Restores the burst container's scale to one and replays the burst animation once for
            // the new question.
            bomb_anim.AnimationState.SetAnimation(0, AnimationName.animation, false);

            // 播放被问到的水果
            Transform fruit = fruits_normal_list[subject_list[index - 1][0] - 1];
            // The question fruit is a copy of the correct id's template under the question
            // container. Its reference goes into the field so ClearAllFruits can destroy it.
            current_subject_fruit = GameObject.Instantiate(fruit);
            current_subject_fruit.SetParent(subject_location);
            current_subject_fruit.localPosition = Vector3.zero;
            current_subject_fruit.localScale = Vector3.one;

            // 开启按键控制
            isKeyControl = true;
        }

        /// <summary>
        /// 滑块更新
        /// </summary>
        private void ClawSliderUpdate()
        {
            // Writes the tweened value to the slider every frame. The slider value is what moves
            // the claw handle, and with it the grabbed fruit and the wrong-answer fruits.
            claw_slider.value = claw_slider_value;
        }

        /// <summary>
        /// 结束等待
        /// </summary>
        private void EndWaiting()
        {
            // After the last question and a 1.5 s wait, the score is sent once and the flag is
            // cleared.
            if (isEndWaiting)
            {
                endWaitingTimer += Time.deltaTime;
                if (endWaitingTimer > endWaitingTime)
                {
                    Debuger.Log("1-4结束");
                    GameOverSendScore();

                    endWaitingTimer = 0;
                    isEndWaiting = false;
                }
            }
        }


        // Update is called once per frame
        void Update()
        {
            // While paused nothing runs, including the phase timers, so every phase waits for the
            // pause to end.
            if (GetPause())
            {
                return;
            }

            Singleton<StartTitleMgr>.Instance.ShowStartTitleUpdate();
            //题目介绍更新
            SingletonMono<IntroduceMgr>.Instance.IntroduceUpdate();

            // The intro manager's IsStart flag starts a question. It is cleared right away so
            // ShowSubject runs only once per request.
            if (SingletonMono<IntroduceMgr>.Instance.IsStart)
            {
                ShowSubject(mSubjectCount);
                SingletonMono<IntroduceMgr>.Instance.IsStart = false;
            }
            //爪子运动
            ClawKeyControl();
            // 爪子伸长
            StretchingClaw();
            // 爪子夹住
            ClampingClaw();
            // 爪子收缩中
            WithdrawingClaw();
            //显示错误结果中
            ShowingErrorFruit();
            // 回收错误水果中
            RecycleingFruit();
            // 胜利显示中
            ShowWin();
            // 等待阶段
            WinWaiting();
            // 滑块进度更新
            ClawSliderUpdate();

            // 结束等待
            EndWaiting();

            // Adds every unpaused frame's time to a counter the base panel keeps.
            timerCount += Time.deltaTime;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Debuger.Log("destroy:1-4");

            // Removes the ReferenceCollector component from this panel's object when the panel is
            // destroyed.
            ReferenceCollector rc = this.gameObject.GetComponent<ReferenceCollector>();
            if (null != rc)
            {
                GameObject.Destroy(rc);
            }
        }
    }
}
