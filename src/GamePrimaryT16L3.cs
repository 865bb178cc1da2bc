/*
 * Runs a three-column ring-moving puzzle panel. After the title animation it may play a demo
 * narrated by the huanxiong character, then loads a level's rings onto the first column. The
 * player picks a column with the arrow keys and Enter, or by clicking. The first press lifts the
 * top ring and a later press lowers it onto a chosen column, and the level is won when the last
 * column holds every ring. Timed Invoke calls chain the stages: Start, HideStartTitle, optionally
 * PlayDemo, DemoOver and PlayTipSound, then PlayScreenAni, StartGame and ShowFingers, after which
 * Update drives input. The columns are Stacks of ring indices, and curGetIndex holds the lifted
 * ring or None.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;
using ETHotfix;

/// <summary>
/// errorCount, currectCount, timerCount, isPause and GetPause are not declared here and come from
/// GameBasePanel.
/// </summary>
public class GamePrimaryT16L3 : GameBasePanel
{
    #region Field

    /// <summary>
    /// 标题
    /// </summary>
    public Transform title;

    /// <summary>
    /// 对错图片
    /// </summary>
    public GameObject ox_spine;

    /// <summary>
    /// 手指
    /// </summary>
    public GameObject[] fingers;

    /// <summary>
    /// 幻熊
    /// </summary>
    public GameObject huanxiong;

    /// <summary>
    /// 幻熊动画
    /// </summary>
    SkeletonGraphic huanxiongSkeleton;

    /// <summary>
    /// 幻熊tween
    /// </summary>
    DOTweenAnimation huanxiongTweener;

    /// <summary>
    /// 屏幕动画
    /// </summary>
    public GameObject screen;

    /// <summary>
    /// 演示动画
    /// </summary>
    public SkeletonGraphic yanshi;

    /// <summary>
    /// 题目索引
    /// </summary>
    int gameIndex = 0;

    /// <summary>
    /// 当前所在物品的索引
    /// </summary>
    int curItemIndex = 0;

    /// <summary>
    /// 当前物品
    /// </summary>
    public GameObject[] curItem;

    /// <summary>
    /// 点击按钮
    /// </summary>
    public GameObject clickButton;

    /// <summary>
    /// 题目面板
    /// </summary>
    public GameObject[] levelPanel;

    /// <summary>
    /// 环结合
    /// </summary>
    GameObject[] rings;

    /// <summary>
    /// 是否显示手指
    /// </summary>
    bool isShowFinger;

    /// <summary>
    /// 游戏模式
    /// </summary>
    private GamePlayModeEnum currentMode;

    #endregion

    #region 自定义字段

    /// <summary>
    /// 是否演示
    /// </summary>
    bool isPlayDemo = true;

    /// <summary>
    /// 播放游戏提示音
    /// </summary>
    float mShowStartTitleTime = 4;

    /// <summary>
    /// 柱子集合
    /// </summary>
    Stack[] columns = new Stack[3];

    /// <summary>
    /// 为空的索引
    /// </summary>
    readonly int None = -1;

    /// <summary>
    /// 当前已获,却还不能放下的环
    /// </summary>
    private int curGetIndex;

    /// <summary>
    /// 上升的y轴
    /// </summary>
    private float moveUpY = 137;

    /// <summary>
    /// 上升的时间
    /// </summary>
    private float moveUpTime = 0.4f;

    /// <summary>
    /// 横向移动的长度
    /// </summary>
    private float moveX = 238;

    /// <summary>
    /// 横向移动的时间
    /// </summary>
    private float moveTime = 0.2f;

    /// <summary>
    /// 需要下降的y轴
    /// </summary>
    private float moveDownYStart = -120;

    /// <summary>
    /// 下降的间距
    /// </summary>
    float moveDownSpacing = 36;

    /// <summary>
    /// 下降的时间
    /// </summary>
    private float moveDownTime = 0.4f;

    /// <summary>
    ///放下环的索引
    /// </summary>
    int moveDownIndex;

    /// <summary>
    ///当前柱子的环数
    /// </summary>
    int curRingCountIndex;

    /// <summary>
    ///记录最近选中上升的柱子
    /// </summary>
    int saveMoveUpIndex;

    /// <summary>
    ///之前是否是暂停状态
    /// </summary>
    private bool isPreviousPause;

    #endregion
    protected override void Start()
    {
        base.Start();
        //创建栈
        for (int i = 0; i < columns.Length; i++)
        {
            // Each column is a non-generic Stack holding boxed ints, so every Pop and Peek later
            // needs an (int) cast.
            columns[i] = new Stack();
        }
        //ox_spine对错按钮的图片设置为屏幕遮罩
        ox_spine.transform.Find("dui").GetComponent<UnityEngine.UI.Image>().material.shader = Shader.Find("UI/drawDui");
        ox_spine.transform.Find("cuo").GetComponent<UnityEngine.UI.Image>().material.shader = Shader.Find("UI/drawCuo");
        // Must run before the PK check below, because it is what sets currentMode.
        GetGamePlayInfo();
        // Click listeners are registered now but stay disabled until ShowFingers enables them.
        SetButtonClickEvent();
        if (currentMode.Equals(GamePlayModeEnum.Pk))
        {
            isPlayDemo = false;
        }
        Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, title, 16, 4);
        PlayTitleAnim();
        // Invoke looks the method up by its string name, so renaming PlayerLevelNameSound or any
        // other Invoke target breaks the call without a compile error.
        Invoke("PlayerLevelNameSound", 0.5f);
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
        //等待开始游戏提示音播放完，开始游戏
        Invoke("HideStartTitle", mShowStartTitleTime);

    }

    /// <summary>
    /// 隐藏游戏标题图片
    /// </summary>
    private void HideStartTitle()
    {
        //把游戏标题的大小设置为0，把它藏起来
        title.GetComponent<RectTransform>().localScale = Vector3.zero;
        // In PK mode isPlayDemo is false, so the demo is skipped and the screen animation starts
        // at once.
        if (isPlayDemo)
        {
            huanxiongTweener = huanxiong.transform.parent.GetComponent<DOTweenAnimation>();
            // PlayDemo is attached to the OnComplete of the DOTweenAnimation on huanxiong's
            // parent, so the demo starts only once that forward tween finishes.
            huanxiongTweener.tween.OnComplete(PlayDemo);
            huanxiongTweener.DOPlayForward();
        }
        else
        {
            PlayScreenAni();
        }
    }

    /// <summary>
    /// 播放示范
    /// </summary>
    private void PlayDemo()
    {
        huanxiongSkeleton = huanxiong.GetComponent<SkeletonGraphic>();
        // The looping "shuohua" animation plays during the intro clip and is replaced by "daiji"
        // 16 seconds later in HuanxiongOutScreen.
        huanxiongSkeleton.AnimationState.SetAnimation(0, "shuohua", true);
        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT16L3_1", false, 1f);
        Invoke("HuanxiongOutScreen", 16f);
        yanshi.gameObject.SetActive(true);
        // Since "yanshi" does not loop, its Complete event fires once the demo finishes and hands
        // control to DemoOver.
        yanshi.AnimationState.Complete += DemoOver;
        yanshi.AnimationState.SetAnimation(0, "yanshi", false);
        // The wrong-mark animation is timed to appear 4.5 seconds into the demo.
        Invoke("PlayXEffect", 4.5f);
    }
    /// <summary>
    /// 播放错误动画
    /// </summary>
    private void PlayXEffect()
    {
        ox_spine.GetComponent<Animator>().Play("cuo");
    }
    /// <summary>
    /// 幻熊切换为待机动画
    /// </summary>
    private void HuanxiongOutScreen()
    {
        huanxiongSkeleton.AnimationState.SetAnimation(0, "daiji", true);
    }
    /// <summary>
    /// 演示结束
    /// </summary>
    /// <param name="trackEntry"></param>
    private void DemoOver(Spine.TrackEntry trackEntry)
    {
        // Reverses the tween that brought huanxiong on screen.
        huanxiongTweener.DOPlayBackwards();
        SingletonMono<SoundMgr>.Instance.PlayClip("T16L3HuanxiongOut", false, 1f);
        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT16L3_3", false, 1f);
        // From here the chain is DemoOver, then PlayTipSound after 3 s, PlayScreenAni after 4 s
        // more, StartGame after 1 s more and ShowFingers after 4 s more.
        Invoke("PlayTipSound", 3f);
    }

    /// <summary>
    /// 播放提示音播放完毕后，游戏画面放大显示
    /// </summary>
    private void PlayTipSound()
    {
        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT16L3_2", false, 1f);
        Invoke("PlayScreenAni", 4f);
    }

    /// <summary>
    /// 播放游戏屏幕动画
    /// </summary>
    private void PlayScreenAni()
    {
        yanshi.gameObject.SetActive(false);
        //播放音效
        SingletonMono<SoundMgr>.Instance.PlayClip("T16L3TitleIn", false, 1f);
        // Every DOTweenAnimation on the screen object is played forward together.
        DOTweenAnimation[] tweenAnimations = screen.GetComponents<DOTweenAnimation>();
        for (int i = 0; i < tweenAnimations.Length; i++)
        {
            tweenAnimations[i].DOPlayForward();
        }
        //保证动画播放完毕，再开始游戏
        Invoke("StartGame", 1f);
    }

    /// <summary>
    /// 获取游戏信息
    /// </summary>
    private void GetGamePlayInfo()
    {
        //判断模式
        if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
        {
            Debuger.Log("PK模式");
            currentMode = GamePlayModeEnum.Pk;
            // The PK manager's index is reduced by one before it is used to index levelPanel, so
            // PK index 1 selects levelPanel[0].
            gameIndex = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex() - 1;
        }
        else
        {
            Debuger.Log("每日任务模式");
            currentMode = GamePlayModeEnum.DayTask;
            // Daily-task mode always starts at level 0, and NextLevel advances it.
            gameIndex = 0;
        }
    }

    /// <summary>
    /// 播放标题声音
    /// </summary>
    private void PlayerLevelNameSound()
    {
        SingletonMono<SoundMgr>.Instance.PlayGameTitleSound(StageTypeEnum.Primary, 16, 3);
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    private void PlayTitleAnim()
    {
        // Scale is restored to one because HideStartTitle hides the title by scaling it to zero.
        title.localScale = Vector3.one;
        DOTweenAnimation[] tweenAnimations = title.GetComponentsInChildren<DOTweenAnimation>();
        for (int i = 0; i < tweenAnimations.Length; i++)
        {
            tweenAnimations[i].DOPlayForward();
        }
    }

    private void Update()
    {
        // While paused the finger is hidden. On the first unpaused frame CurItemIndex is assigned
        // to itself so that the setter shows the finger again.
        if (GetPause())
        {
            isPreviousPause = true;
            fingers[CurItemIndex].SetActive(false);
            return;
        }
        else
        {
            if (isPreviousPause)
            {
                isPreviousPause = false;
                CurItemIndex = curItemIndex;
            }
        }

        // Keyboard input and the timer run only between ShowFingers and a level win, both of which
        // set isShowFinger.
        if (isShowFinger)
        {
            MoveFinger();
            ConfirmButton();
            TimerCount();
        }
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    private void StartGame()
    {
        // Every child of the level panel is a ring, and child i becomes ring i.
        levelPanel[gameIndex].SetActive(true);
        rings = null;
        rings = new GameObject[levelPanel[gameIndex].transform.childCount];
        for (int i = 0; i < levelPanel[gameIndex].transform.childCount; i++)
        {
            rings[i] = levelPanel[gameIndex].transform.GetChild(i).gameObject;
        }
        //防止柱子上有残留的环
        for (int i = 0; i < columns.Length; i++)
        {
            columns[i].Clear();
        }
        //传环到第一个柱子
        for (int i = rings.Length - 1; i >= 0; i--)
        {
            // Indices are pushed from highest to lowest, so ring 0 ends on top. With 3 rings the
            // stack reads 0, 1, 2 from top to bottom.
            columns[0].Push(i);
        }
        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT16L3_4", false, 1f);
        // None (-1) marks that no ring is currently lifted.
        curGetIndex = None;
        // Input stays disabled for 4 s while the level instruction clip plays.
        Invoke("ShowFingers", 4f);
    }

    /// <summary>
    /// A press with nothing lifted pops the top ring of a non-empty column; on an empty column it
    /// does nothing. A press while holding a ring places it or rejects it. Pressing the column it
    /// came from puts it straight back down, because the ring below it always has a higher index.
    /// The win check runs after every press.
    /// </summary>
    private void RingOperation()
    {
        //判断当前是否有拿取状态
        if (curGetIndex.Equals(None))
        {
            //判断当前柱子上还有没有环
            if (columns[CurItemIndex].Count > 0)
            {
                //记录上升的柱子，为之后下降时使用
                saveMoveUpIndex = CurItemIndex;
                //保存栈中最上层的编号，并移除
                curGetIndex = (int)columns[CurItemIndex].Pop();
                PlayMoveUpAni(curGetIndex);
            }
        }
        else
        {
            //判断拿出的环要比之前的环小才能放下，（编号小的环比编号大的环尺寸大）
            if (columns[CurItemIndex].Count > 0)
            {
                // Example: holding ring 1 over a column whose top is 2 gives 1 < 2, so it is
                // placed. Over a top of 0 it is rejected.
                if (curGetIndex < (int)columns[CurItemIndex].Peek())
                {
                    MoveDownOperation();
                }
                else
                {
                    //播出错动画，提示不符合环放置的规则
                    rings[curGetIndex].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                    // After a rejection the ring stays lifted and errorCount counts the rejected
                    // drop.
                    SingletonMono<SoundMgr>.Instance.PlayClip("T16L3AO", false, 1f);
                    errorCount++;
                }
            }
            else
            {
                // An empty column accepts any lifted ring.
                MoveDownOperation();
            }
        }
        //判断是否通关
        if (IsClearance())
        {
            isShowFinger = false;
            fingers[CurItemIndex].SetActive(false);
            // Clicks are disabled here, and clearing isShowFinger stops keyboard input, so no
            // moves happen during the win sequence.
            for (int i = 0; i < clickButton.transform.childCount; i++)
            {
                clickButton.transform.GetChild(i).GetComponent<EventTrigger>().enabled = false;
            }
            Invoke("GameWin", 0.8f);
        }

    }

    /// <summary>
    /// 判断是否通关，如果第三个柱子中的环数量等于环总量说明通关了
    /// </summary>
    /// <returns></returns>
    private bool IsClearance()
    {
        // Only the last column is checked: the level is won when it holds as many rings as the
        // panel has children.
        if (columns[columns.Length - 1].Count.Equals(rings.Length))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 放下拿起物体的操作
    /// </summary>
    private void MoveDownOperation()
    {
        //先将要拿起的物体赋值到当前指针位置的栈中
        columns[CurItemIndex].Push(curGetIndex);
        //拿起状态，编号设置为-1
        curGetIndex = None;

        // Peek returns the ring just pushed, and Count - 1 is its slot height, which sets its
        // landing y.
        PlayMoveAni((int)columns[CurItemIndex].Peek(), columns[CurItemIndex].Count - 1);
    }

    private void PlayMoveUpAni(int index)
    {
        SingletonMono<SoundMgr>.Instance.PlayClip("T16L3BallMoveUp", false, 1f);
        // Every lifted ring rises to the same local y of 137, whatever its column.
        rings[index].transform.DOLocalMoveY(moveUpY, moveUpTime);
    }

    private void PlayMoveAni(int index, int curRingCount)
    {
        curRingCountIndex = curRingCount;
        moveDownIndex = index;
        // If the target column is the one the ring was lifted from, there is no sideways move and
        // it is only lowered.
        if (saveMoveUpIndex.Equals(CurItemIndex))
        {
            PlayMoveDownAni();
            return;
        }
        //两坐标相减的结果，决定要向左边还是右边移动。负数向左，正数向右。 同时用这个距离求时间长度（正数）
        int distance = CurItemIndex - saveMoveUpIndex;
        SingletonMono<SoundMgr>.Instance.PlayClip("T16L3BallMove", false, 1f);
        // Example: lifted from column 0 and dropped on column 2 gives distance 2. The ring shifts
        // 476 units right over 0.4 s, then PlayMoveDownAni runs.
        rings[index].transform.DOLocalMoveX(rings[index].transform.localPosition.x + (distance * moveX), moveTime * Mathf.Abs(distance)).OnComplete(PlayMoveDownAni);
    }

    private void PlayMoveDownAni()
    {
        SingletonMono<SoundMgr>.Instance.PlayClip("T16L3BallMoveDown", false, 1f);
        // The landing y is -120 + 36 × slot, so slot 0 lands at -120 and slot 2 at -48. The values
        // are read from fields because the OnComplete callback takes no arguments.
        rings[moveDownIndex].transform.DOLocalMoveY(moveDownYStart + (curRingCountIndex * moveDownSpacing), moveDownTime);
    }

    /// <summary>
    /// 确认按钮是否被点击了
    /// </summary>
    private void ConfirmButton()
    {
        // Enter is accepted from InputMgr, and keypad Enter directly from Unity input.
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            RingOperation();
        }
    }

    private void GameWin()
    {
        // currectCount goes up once per cleared level.
        currectCount++;
        //播放对动画与音效
        ox_spine.GetComponent<Animator>().Play("dui");
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);
        Invoke("NextLevel", 3f);
    }

    /// <summary>
    /// 进入下一关
    /// </summary>
    private void NextLevel()
    {
        if (!currentMode.Equals(GamePlayModeEnum.Pk))
        {
            // In daily-task mode levels 0, 1 and 2 are played in turn. After level 2 the score is
            // sent only if it is the last panel.
            if (gameIndex < 2)
            {
                //清除旧关卡页面
                levelPanel[gameIndex].SetActive(false);
                // StartGame reloads the rings from the new panel and clears all three columns.
                gameIndex++;
                Invoke("StartGame", 1f);
            }
            else if (gameIndex == levelPanel.Length - 1)
            {
                Debug.Log("通关");
                GameOverSendScore();
            }
        }
        else
        {
            // In PK mode a single win is reported to the PK manager.
            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
        }

    }

    #region 添加必要组件

    private void SetButtonClickEvent()
    {
        for (int i = 0; i < clickButton.transform.childCount; i++)
        {
            SetEvent(clickButton.transform.GetChild(i));
        }
    }

    private void SetEvent(Transform buttonTransfrom)
    {
        //如果按钮身上添加过事件监听，就获取
        EventTrigger eventTrigger = buttonTransfrom.gameObject.GetComponent<EventTrigger>();
        //为没有添加过的按钮添加事件监听
        if (eventTrigger == null)
        {
            // Buttons without an EventTrigger get one added.
            eventTrigger = buttonTransfrom.gameObject.AddComponent<EventTrigger>();
        }
        //重新初始化事件监听列表，然后添加点击监听
        eventTrigger.triggers = new List<EventTrigger.Entry>();
        EventTrigger.Entry clickEntry = new EventTrigger.Entry();
        clickEntry.eventID = EventTriggerType.PointerClick;
        clickEntry.callback = new EventTrigger.TriggerEvent();
        UnityAction<BaseEventData> clickListen = new UnityAction<BaseEventData>((arg0) =>
        {
            // The button's name must parse as a column index from 0 to 2, or int.Parse throws.
            CurItemIndex = int.Parse(buttonTransfrom.name);
            RingOperation();
        });
        clickEntry.callback.AddListener(clickListen);
        eventTrigger.triggers.Add(clickEntry);
        //刚开始先关闭事件监听，防止出题过程中按下按钮
        eventTrigger.enabled = false;
    }

    #endregion

    /// <summary>
    /// 按下上下左右键后执行的过程
    /// </summary>
    private void MoveFinger()
    {
        // Left moves one column, but from column 2 it jumps to 0 when curItem[1] is inactive.
        // Right mirrors this, jumping from 0 to 2.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (CurItemIndex > 0)
            {
                if (curItem[CurItemIndex - 1].activeSelf)
                {
                    CurItemIndex--;
                }
                else if (CurItemIndex == 2)
                {
                    CurItemIndex -= 2;
                }
            }


        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (CurItemIndex < fingers.Length - 1)
            {
                if (curItem[CurItemIndex + 1].activeSelf)
                {
                    CurItemIndex++;
                }
                else if (CurItemIndex == 0)
                {
                    CurItemIndex += 2;
                }
            }

        }
    }

    /// <summary>
    /// 显示手指提示
    /// </summary>
    private void ShowFingers()
    {
        isShowFinger = true;
        // Setting the index through the property hides the old finger and shows column 0's finger.
        CurItemIndex = 0;
        for (int i = 0; i < clickButton.transform.childCount; i++)
        {
            clickButton.transform.GetChild(i).GetComponent<EventTrigger>().enabled = true;
        }
    }

    private void TimerCount()
    {
        // Time is added only in frames that are neither paused nor past the win.
        timerCount += Time.deltaTime;
    }
    /// <summary>
    /// Keyboard moves, clicks, resume and ShowFingers all set the selected column through this
    /// property, so the finger display stays in step.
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
            curItemIndex = value;
            // While paused the index is still stored but no finger is shown. Update's resume
            // branch shows it later.
            if (isPause)
            {
                return;
            }
            fingers[curItemIndex].SetActive(true);
            fingers[curItemIndex].GetComponent<Animator>().SetBool("isPlay", true);
            //播放手指音效
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectSelect);
        }
    }


}
