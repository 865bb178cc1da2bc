/*
 * Runs a three-question Unity mini-game: the player steers a lift car to a column of a window grid
 * and raises it to a row, aiming for the window whose ask sound was played. Start finds the cars,
 * car positions, fire animations and window people under the "Game" node, and Update then drives
 * everything each frame. A question starts when IntroduceMgr.IsStart is set: SetSubject picks four
 * burning windows and the answer window, people flash in random windows for a few seconds, and
 * then the arrow keys move and lift the current car. Enter compares the chosen column and row with
 * the answer and starts a chain of timed stages, each a flag plus a timer ticked in Update. The
 * chain either reopens input for another try or drives the car out and moves on to the next
 * question, the Pk result or the final score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.SceneManagement;

namespace ETHotfix
{
    public class GamePrimaryT6L3 : GameBasePanel
    {
        #region 私有成员

        /// <summary>
        /// One-based question number, 1 to 3. It also picks the active car through
        /// cars[mSubjectCount - 1], so each question uses its own car. It reaches 4 after the last
        /// question, and WheelUpdate checks for that.
        /// </summary>
        private int mSubjectCount = 1;

        private List<Transform> cars = new List<Transform>();//车辆
        private Transform car_location_out;//车辆离开位置
        /// <summary>
        /// Target x positions for columns 1 to 3, indexed by column minus one.
        /// </summary>
        private List<Transform> car_locations = new List<Transform>();//车辆题目位置
        /// <summary>
        /// Answer window index, 1 to 9. SetSubject sets it and ChangeCurrectSelect turns it into a
        /// column and a row.
        /// </summary>
        private int currectSelect;//正确选择窗口
        private List<SkeletonGraphic> fires = new List<SkeletonGraphic>();//火焰
        private List<List<Animator>> persons = new List<List<Animator>>();//窗内人物
        /// <summary>
        /// One-based indices into fires for the four windows that burn during the current question.
        /// </summary>
        private List<int> fires_index = new List<int>();//火焰窗口位置
        /// <summary>
        /// Parallel to persons_random_window_list: entry i is a window index, and the matching
        /// entry is the person slot (1 to 4) shown in it.
        /// </summary>
        private List<int> persons_random_location = new List<int>();//窗内人随机窗口位置
        /// <summary>
        /// Person slot, 1 to 4, revealed in the answer window on success and used to build the
        /// car's "ren" animation name.
        /// </summary>
        private int persons_random_window = 1;//正确窗口
        private List<int> persons_random_window_list = new List<int>();//窗内人正确窗口列表(分别对应窗口随机位置)
        private Transform gameTrans;
        /// <summary>
        /// Indexed by currectSelect - 1, so its nine entries line up with window indices 1 to 9.
        /// </summary>
        private List<string> soundList = new List<string> { "T6L3Help5l", "T6L3Help5c", "T6L3Help5r", "T6L3Help4l", "T6L3Help4c", "T6L3Help4r", "T6L3Help3l", "T6L3Help3c", "T6L3Help3r" };
        private string askName;

        #endregion

        #region 输入波动变量
        /// <summary>
        /// Each stage below is a flag, a duration and an elapsed timer. Update ticks every stage;
        /// when a stage's time passes, it resets its own timer and flag and sets the flag of the
        /// next stage.
        /// </summary>
        private bool isInSubjectWaiting = false;
        private float inSubjectWaitingTime = 3f;
        private float inSubjectWaitingTimer = 0f;
        private bool isKeyControl = false;
        private bool isCurrect = false;
        /// <summary>
        /// Window index of a wrong answer, 1 to 12. It is set only on a wrong Enter and is read by
        /// the fire effect methods.
        /// </summary>
        private int userSelect = 0;
        /// <summary>
        /// Player's column, kept in 1 to 3, and row, kept in 2 to 5. ShowSubject resets them to 3
        /// and 2 before each question.
        /// </summary>
        private int userSelect_horizontal = 3;
        private int userSelect_vertical = 2;
        private int currectSelect_horizontal = 0;
        private int currectSelect_vertical = 0;

        private bool isCurrectEffectWaiting = false;
        private float currectEffectWaitingTime = 2f;
        private float currectEffectWaitingTimer = 0f;
        private bool isCurrectSoundWaiting = false;
        private float currectSoundWaitingTime = 1f;
        private float currectSoundWaitingTimer = 0f;
        private bool isCurrectDownWaiting = false;
        /// <summary>
        /// Overwritten in CurrectSoundWaiting before each use: 2 seconds for row 5 or higher,
        /// otherwise 1.5 seconds.
        /// </summary>
        private float currectDownWaitingTime = 1.5f;
        private float currectDownWaitingTimer = 0f;
        private bool isCurrectMoveOutWaiting = false;
        /// <summary>
        /// Overwritten in CurrectDownWaiting with the answer column, so the wait equals the length
        /// of the move-out tween.
        /// </summary>
        private float currectMoveOutWaitingTime = 1.5f;
        private float currectMoveOutWaitingTimer = 0f;
        private bool isErrorEffectWaiting = false;
        private float errorEffectWaitingTime = 1f;
        private float errorEffectWaitingTimer = 0f;
        private bool isErrorWaiting = false;
        private float errorWaitingTime = 1.5f;
        private float errorWaitingTimer = 0f;

        private bool isEndWaiting = false;
        private float endWaitingTime = 1.5f;
        private float endWaitingTimer = 0f;
        #endregion

        protected override void Start()
        {
            base.Start();
            // Init must come before the lookups below because it replaces the lists with new ones;
            // running it later would throw away the objects found here.
            Init();
            var _refer = transform.GetComponent<ReferenceCollector>();
            gameTrans = _refer.Get<GameObject>("Game").transform;
            for (int i = 0; i < 3; i++)
            {
                cars.Add(gameTrans.Find("car_" + (i + 1)).transform);
            }
            car_location_out = gameTrans.Find("car_location_out").transform;
            for (int i = 0; i < 3; i++)
            {
                car_locations.Add(gameTrans.Find("car_location_" + (i + 1)).transform);
            }
            // Fourteen fire animations, numbered 1 to 14 in the scene and stored at index number
            // minus one.
            for (int i = 0; i < 14; i++)
            {
                fires.Add(gameTrans.Find("fire/fire_spine_" + (i + 1)).GetComponent<SkeletonGraphic>());
            }
            // Nine windows with four person slots each. The Animator sits on a child "person"
            // node, and showing or hiding works by scaling that node's parent.
            for (int i = 0; i < 9; i++)
            {
                List<Animator> person = new List<Animator>();
                for (int j = 0; j < 4; j++)
                {
                    person.Add(gameTrans.Find("windows/window_" + (i + 1) + "/person_" + (j + 1) + "/person").GetComponent<Animator>());
                }
                persons.Add(person);
            }
            Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, _refer, 6, 3);
            SingletonMono<IntroduceMgr>.Instance.Init(6, 3);
            Singleton<StartTitleMgr>.Instance.PlayTitleAnim();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
        }

        private void Init()
        {
            // Resets question state and lists to their starting values. Start calls it before
            // filling the lists.
            mSubjectCount = 1;
            cars = new List<Transform>();
            car_location_out = null;
            car_locations = new List<Transform>();
            currectSelect = 0;
            fires = new List<SkeletonGraphic>();
            persons = new List<List<Animator>>();
            fires_index = new List<int>();
            persons_random_location = new List<int>();
            persons_random_window = 1;
            persons_random_window_list = new List<int>();
            gameTrans = null;
    }

        /// <summary>
        /// 卸载
        /// </summary>
        private void Unload()
        {
            // Sets the list fields to null rather than empty. It is called only on the two Pk exit
            // paths, just before PkQuestionMgr.NextGame takes over.
            mSubjectCount = 1;
            cars = null;
            car_location_out = null;
            car_locations = null;
            fires = null;
            persons = null;
            fires_index = null;
            persons_random_location = null;
            persons_random_window = 1;
            persons_random_window_list = null;
            currectSelect = 0;
            gameTrans = null;
        }

        private void ShowFireUI()
        {
            // Hides and stops all 14 fires first, so fires from the previous question don't stay
            // lit. Then it lights and loops only the chosen ones.
            for (int i = 0; i < fires.Count; i++)
            {
                fires[i].transform.localScale = Vector3.zero;
                fires[i].AnimationState.ClearTracks();
            }
            for (int i = 0; i < fires_index.Count; i++)
            {
                fires[fires_index[i] - 1].transform.localScale = Vector3.one;
                fires[fires_index[i] - 1].AnimationState.SetAnimation(0, "animation", true);
            }
        }

        private void ShowRandomPersonUI()
        {
            HideAllRandomPerson();
            // Entry i shows slot persons_random_window_list[i] in window
            // persons_random_location[i]. The window index is kept within 1 to 9 by SetSubject,
            // which removes 10 to 14 before picking.
            for (int i = 0; i < persons_random_location.Count; i++)
            {
                persons[persons_random_location[i] - 1][persons_random_window_list[i] - 1].transform.parent.localScale = Vector3.one;
                persons[persons_random_location[i] - 1][persons_random_window_list[i] - 1].SetBool("isPlay", true);
            }
        }

        private void HideAllRandomPerson()
        {
            // Scales each slot's parent to zero and clears the Animator's "isPlay" bool. It is
            // used at question start, after the 3-second preview, and before the success reveal.
            for (int i = 0; i < persons.Count; i++)
            {
                for (int j = 0; j < persons[i].Count; j++)
                {
                    persons[i][j].transform.parent.localScale = Vector3.zero;
                    persons[i][j].SetBool("isPlay", false);
                }
            }
        }

        /// <summary>
        /// 显示单个人物
        /// </summary>
        private void ShowOnePersonUI()
        {
            // Hides everything first, so only the answer window shows its person, in slot
            // persons_random_window.
            HideAllRandomPerson();
            persons[currectSelect - 1][persons_random_window - 1].transform.parent.localScale = Vector3.one;
            persons[currectSelect - 1][persons_random_window - 1].SetBool("isPlay", true);
        }

        /// <summary>
        /// 出题
        /// </summary>
        private void SetSubject()
        {
            // The three lists are cleared because each question adds new entries to them.
            fires_index.Clear();
            persons_random_location.Clear();
            persons_random_window_list.Clear();
            List<int> randomList = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 };
            int randomIndex = 0;
            //随机4个火焰窗位置
            for (int i = 0; i < 4; i++)
            {
                // Draw without replacement, so the four fire windows are distinct values from 1 to
                // 14.
                randomIndex = UnityEngine.Random.Range(0, randomList.Count);
                fires_index.Add(randomList[randomIndex]);
                randomList.RemoveAt(randomIndex);
            }
            //查找和剔除误差题目
            for (int i = 0; i < 5; i++)
            {
                // Removes windows 10 to 14 from what remains. Remove does nothing for values
                // already taken by fires, so the answer and the people come only from windows 1 to
                // 9 without fire, at least five of them.
                randomList.Remove(10 + i);
            }
            //根据剩余的随机位置取出人物正确位置
            randomIndex = UnityEngine.Random.Range(0, randomList.Count);
            // The answer is read but not removed from randomList, so the person draws below choose
            // from the same pool.
            currectSelect = randomList[randomIndex];
            ChangeCurrectSelect(currectSelect);
            Debuger.Log(currectSelect);
            //根据位置播放对应声音
            askName = soundList[currectSelect - 1];
            SingletonMono<SoundMgr>.Instance.PlayGameAskSound(askName);
            //随机4个人物位置
            for (int i = 0; i < 4; i++)
            {
                randomIndex = UnityEngine.Random.Range(0, randomList.Count);
                persons_random_location.Add(randomList[randomIndex]);
                randomList.RemoveAt(randomIndex);
            }
            //随机人物正确窗口
            persons_random_window = UnityEngine.Random.Range(1, 5);
            //随机窗内人物正确窗口
            for (int i = 0; i < 4; i++)
            {
                persons_random_window_list.Add(UnityEngine.Random.Range(1, 5));
            }
        }

        private void ChangeCurrectSelect(int index)
        {
            // Converts window index to grid position. Example: index 7 gives 7/3+1=3 and remainder
            // 1, so row 6-3=3 and column 1. Index 3 gives remainder 0, so the step back makes it 1
            // and 3, meaning row 5, column 3. Indices 1 to 3 therefore map to row 5, 4 to 6 to row
            // 4, and 7 to 9 to row 3.
            int vertimal = (index / 3) + 1;
            int horizontal = index % 3;
            if (horizontal == 0)
            {
                vertimal--;
                horizontal = 3;
            }
            currectSelect_vertical = (6 - vertimal);
            currectSelect_horizontal = horizontal;
        }

        private void ChangeToUserSelect(int vertical, int horizontal)
        {
            // Inverse of ChangeCurrectSelect, extended to row 2. Example: row 5, column 1 gives
            // (6-5-1)*3+1 = 1; row 2, column 3 gives 3*3+3 = 12. The result stays within the 14
            // fires.
            userSelect = ((6 - vertical - 1) * 3) + (horizontal);
        }

        /// <summary>
        /// 开始一题
        /// </summary>
        /// <param name="index"></param>
        private void ShowSubject(int index)
        {
            // The index is clamped only for the log message below; the active car comes from
            // mSubjectCount.
            if (index < 1)
                index = 1;
            if (index > 3)
                index = 3;
            Debuger.Log("第" + index + "题");
            // Starts the fire and car sound loops. CurrectMoveOutWaiting, ErrorWaiting (Pk) and
            // EndWaiting stop them by name.
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L3Fire", true, 0.5f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L3Car", true, 1f);
            userSelect_horizontal = 3;
            userSelect_vertical = 2;
            SetSubject();
            ShowFireUI();
            ShowRandomPersonUI();
            IdleCar();
            // Column is 3 at this point, so this drives the new car to the rightmost position over
            // 1 second, with the forward wheel animation.
            MoveLeftCar(userSelect_horizontal);
            isInSubjectWaiting = true;

        }

        /// <summary>
        /// Keeps input off for 3 seconds while the people are visible, then hides them and enables
        /// KeyControl.
        /// </summary>
        private void InSubjectWaiting()
        {
            if (isInSubjectWaiting)
            {
                inSubjectWaitingTimer += Time.deltaTime;
                if (inSubjectWaitingTimer > inSubjectWaitingTime)
                {
                    isKeyControl = true;
                    HideAllRandomPerson();
                    inSubjectWaitingTimer = 0f;
                    isInSubjectWaiting = false;
                }
            }
        }

        #region 用户输入
        
        private void KeyControl()
        {
            // Input is accepted only between the preview and an Enter press; the success and error
            // chains turn it back on or leave it off.
            if (!isKeyControl) return;
            if (UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelect_horizontal--;
                if (userSelect_horizontal < 1)
                {
                    userSelect_horizontal = 1;
                }
                MoveLeftCar(userSelect_horizontal);
            }
            if (UnityEngine.Input.GetKeyDown(KeyCode.RightArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelect_horizontal++;
                if (userSelect_horizontal > 3)
                {
                    userSelect_horizontal = 3;
                }
                MoveRightCar(userSelect_horizontal);
            }
            if (UnityEngine.Input.GetKeyDown(KeyCode.UpArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelect_vertical++;
                // Hitting the top or bottom row limit returns at once, which also skips the Enter
                // check for this frame, and no lift animation plays. Left and right limits instead
                // re-send the tween to the clamped column.
                if (userSelect_vertical > 5)
                {
                    userSelect_vertical = 5;
                    return;
                }
                UpCar(userSelect_vertical);
            }
            if (UnityEngine.Input.GetKeyDown(KeyCode.DownArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelect_vertical--;
                if (userSelect_vertical < 2)
                {
                    userSelect_vertical = 2;
                    return;
                }
                DownCar(userSelect_vertical);
            }
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                //判断是否正确选择
                if (userSelect_horizontal == currectSelect_horizontal && userSelect_vertical == currectSelect_vertical)
                {
                    isCurrect = true;
                    SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                    ShowOnePersonUI();
                    isCurrectEffectWaiting = true;
                    currectCount++;
                }
                else
                {
                    isCurrect = false;
                    SingletonMono<SoundMgr>.Instance.PlayEffectError();
                    // The wrong window index is computed before PlayFireEffect and HideFireEffect,
                    // which both read userSelect.
                    ChangeToUserSelect(userSelect_vertical, userSelect_horizontal);
                    PlayFireEffect();
                    isErrorEffectWaiting = true;
                    errorCount++;
                }
                isKeyControl = false;
            }
        }

        #endregion

        #region 音效显示波动
        /// <summary>
        /// Success chain: effect wait 2 s, then sound wait 1 s, then lowering wait 1.5 or 2 s, then
        /// move-out wait of 1 to 3 s depending on the column.
        /// </summary>
        private void CurrectEffectWaiting()
        {
            if (isCurrectEffectWaiting)
            {
                currectEffectWaitingTimer += Time.deltaTime;
                if (currectEffectWaitingTimer > currectEffectWaitingTime)
                {
                    SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                    HideAllRandomPerson();
                    PlayCarPerson();
                    isCurrectSoundWaiting = true;
                    currectEffectWaitingTimer = 0f;
                    isCurrectEffectWaiting = false;
                }
            }
        }

        private void CurrectSoundWaiting()
        {
            if (isCurrectSoundWaiting)
            {
                currectSoundWaitingTimer += Time.deltaTime;
                if (currectSoundWaitingTimer > currectSoundWaitingTime)
                {
                    DownCarOver(currectSelect_vertical);
                    isCurrectDownWaiting = true;
                    // Lowering from row 5 gets 2 seconds instead of 1.5 before the car moves out.
                    if (currectSelect_vertical >= 5)
                    {
                        currectDownWaitingTime = 2f;
                    }
                    else
                    {
                        currectDownWaitingTime = 1.5f;
                    }
                    currectSoundWaitingTimer = 0f;
                    isCurrectSoundWaiting = false;
                }
            }
        }

        private void CurrectDownWaiting()
        {
            if (isCurrectDownWaiting)
            {
                currectDownWaitingTimer += Time.deltaTime;
                if (currectDownWaitingTimer > currectDownWaitingTime)
                {
                    MoveOutCar();
                    // The move-out tween lasts currectSelect_horizontal seconds, so the matching
                    // wait is 1 s from column 1 and 3 s from column 3.
                    currectMoveOutWaitingTime = currectSelect_horizontal;
                    isCurrectMoveOutWaiting = true;
                    currectDownWaitingTimer = 0f;
                    isCurrectDownWaiting = false;
                }
            }
        }

        private void CurrectMoveOutWaiting()
        {
            if (isCurrectMoveOutWaiting)
            {
                currectMoveOutWaitingTimer += Time.deltaTime;
                if (currectMoveOutWaitingTimer > currectMoveOutWaitingTime)
                {
                    // In Pk mode one correct answer ends the game as a win, and the return skips
                    // the flag reset below.
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        Unload();
                        SingletonMono<SoundMgr>.Instance.StopClip("T6L3Fire");
                        SingletonMono<SoundMgr>.Instance.StopClip("T6L3Car");
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        Resources.UnloadUnusedAssets();
                        return;
                    }
                    // Otherwise it advances to the next question and car. Setting IsStart makes
                    // Update call ShowSubject on a later frame, and after question 3 the end wait
                    // runs instead.
                    mSubjectCount++;
                    if (mSubjectCount > 3)
                    {
                        isEndWaiting = true;
                    }
                    else
                    {
                        SingletonMono<IntroduceMgr>.Instance.IsStart = true;
                    }
                    currectMoveOutWaitingTimer = 0f;
                    isCurrectMoveOutWaiting = false;
                }
            }
        }

        /// <summary>
        /// Error chain: 1 s showing the wrong window's fire, then 1.5 s before a retry, or a Pk
        /// loss.
        /// </summary>
        private void ErrorEffectWaiting()
        {
            if (isErrorEffectWaiting)
            {
                errorEffectWaitingTimer += Time.deltaTime;
                if (errorEffectWaitingTimer > errorEffectWaitingTime)
                {
                    SingletonMono<SoundMgr>.Instance.PlaySoundError();
                    HideFireEffect();
                    isErrorWaiting = true;
                    errorEffectWaitingTimer = 0f;
                    isErrorEffectWaiting = false;
                }
            }
        }

        private void ErrorWaiting()
        {
            if (isErrorWaiting)
            {
                errorWaitingTimer += Time.deltaTime;
                if (errorWaitingTimer > errorWaitingTime)
                {
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        Unload();
                        SingletonMono<SoundMgr>.Instance.StopClip("T6L3Fire");
                        SingletonMono<SoundMgr>.Instance.StopClip("T6L3Car");
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        Resources.UnloadUnusedAssets();
                        return;
                    }
                    // Outside Pk mode it replays the same ask sound and reopens input; the car
                    // stays where the player left it.
                    SingletonMono<SoundMgr>.Instance.PlayGameAskSound(askName);
                    isKeyControl = true;
                    errorWaitingTimer = 0f;
                    isErrorWaiting = false;
                }
            }
        }
        #endregion

        #region 效果波动

        private void PlayCarPerson()
        {
            // Track 4 plays the person animation alongside the car's idle, lift and wheel tracks.
            cars[mSubjectCount - 1].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(4, "ren" + persons_random_window, true);
        }

        private void PlayFireEffect()
        {
            // Windows that already burn as part of the question keep their looping fire; any other
            // wrong window gets a single non-looping fire that HideFireEffect later removes.
            if (!fires_index.Contains(userSelect))
            {
                fires[userSelect - 1].transform.localScale = Vector3.one;
                fires[userSelect - 1].AnimationState.SetAnimation(0, "animation", false);
            }
        }

        private void HideFireEffect()
        {
            if (!fires_index.Contains(userSelect))
            {
                fires[userSelect - 1].transform.localScale = Vector3.zero;
                fires[userSelect - 1].AnimationState.ClearTracks();
            }
        }

        #endregion

        #region 动画控制

        private void MoveLeftCar(int index)
        {
            // Track 3 carries the wheel animation, which WheelUpdate clears once the car reaches
            // its column. The move-left and move-right variants differ only in the wheel animation
            // name.
            cars[mSubjectCount - 1].DOLocalMoveX(car_locations[index - 1].localPosition.x, 1f);
            cars[mSubjectCount - 1].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(3, "lunziqianjin", false);
        }

        private void MoveRightCar(int index)
        {
            cars[mSubjectCount - 1].DOLocalMoveX(car_locations[index - 1].localPosition.x, 1f);
            cars[mSubjectCount - 1].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(3, "lunzihoutui", false);
        }

        private void MoveOutCar()
        {
            // Duration is the answer column in seconds, so a car farther from the exit takes
            // longer.
            cars[mSubjectCount - 1].DOLocalMoveX(car_location_out.localPosition.x, currectSelect_horizontal);
            cars[mSubjectCount - 1].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(3, "lunziqianjin", false);
        }

        private void UpCar(int index)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L3Lift", false, 1f);
            // Track 1 carries the lift animations, named by the new row, such as "shang_3" when
            // moving up from row 2.
            cars[mSubjectCount - 1].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(1, "shang_" + index, false);
        }

        private void DownCar(int index)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L3Lift", false, 1f);
            cars[mSubjectCount - 1].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(1, "xia_" + index, false);
        }

        private void DownCarOver(int index)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L3Lift", false, 1f);
            // Plays the final lowering animation named by the answer row. It runs after success,
            // while input is disabled.
            cars[mSubjectCount - 1].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(1, "xiajiang" + index, false);
        }

        private void IdleCar()
        {
            // Looping idle animation on track 0, under the lift, wheel and person tracks.
            cars[mSubjectCount - 1].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "doudong", true);
        }

        #endregion

        private void WheelUpdate()
        {
            // Returns after the last question, since cars has only three entries.
            if (mSubjectCount > 3) return;
            // Clears the wheel track once the car is within 0.1 units of its column target,
            // stopping the wheel animation when the tween arrives.
            if (Mathf.Abs(car_locations[userSelect_horizontal - 1].localPosition.x - cars[mSubjectCount - 1].localPosition.x) <= 0.1f)
            {
                cars[mSubjectCount - 1].GetComponentInChildren<SkeletonGraphic>().AnimationState.ClearTrack(3);
            }
        }

        private void EndWaiting()
        {
            // Reached only outside Pk mode, after the third correct answer; it stops the loops and
            // reports the score after 1.5 seconds.
            if (isEndWaiting)
            {
                endWaitingTimer += Time.deltaTime;
                if (endWaitingTimer > endWaitingTime)
                {
                    Debuger.Log("6-3结束");
         
                    SingletonMono<SoundMgr>.Instance.StopClip("T6L3Fire");
                    SingletonMono<SoundMgr>.Instance.StopClip("T6L3Car");
                    GameOverSendScore();
                    endWaitingTimer = 0f;
                    isEndWaiting = false;
                }
            }
        }

        private void Update()
        {
            // While paused nothing advances, including timerCount and every stage timer.
            if (GetPause())
                return;
            Singleton<StartTitleMgr>.Instance.ShowStartTitleUpdate();
            SingletonMono<IntroduceMgr>.Instance.IntroduceUpdate();
            if (SingletonMono<IntroduceMgr>.Instance.IsStart)
            {
                // Starts the current question on the frame IntroduceMgr raises IsStart, then
                // clears it so the question starts only once.
                ShowSubject(mSubjectCount);
                SingletonMono<IntroduceMgr>.Instance.IsStart = false;
            }
            // Stage order within one frame: a stage that finishes can set the next stage's flag,
            // and that stage adds this same frame's deltaTime before its comparison.
            InSubjectWaiting();
            KeyControl();
            WheelUpdate();
            CurrectEffectWaiting();
            CurrectSoundWaiting();
            CurrectDownWaiting();
            CurrectMoveOutWaiting();
            ErrorEffectWaiting();
            ErrorWaiting();
            EndWaiting();
            timerCount += Time.deltaTime;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Debuger.Log("destroy:6-3");
            var _reference = gameObject.GetComponent<ReferenceCollector>();
            // Removes the ReferenceCollector from this object during destruction if one is
            // present.
            if (null != _reference) Destroy(_reference);
        }

    }
}
