/*
 * Runs a counting mini-game in which bags enter and leave a scene behind a screen, and the player
 * picks the number of bags left from three choices. Start shows the title, and HideStartTitle then
 * calls StartGame. In the demo, DemoAnimation and its steps play a fixed sequence. In play,
 * PlayGame, SetInputBei, SortBei, WaitSorting, SetOutputBei and RoundOver repeat for a set number
 * of rounds while curCount tracks the running total. The choices are then filled, Update reads
 * keys or clicks reach ConfirmSelect, and GoUpScreen, NumberSound, ShowResult and NextLevel chain
 * through timed Invoke calls before the level repeats or advances.
 */
using DG.Tweening;
using ETHotfix;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GamePrimaryT16L4 : GameBasePanel
{
    /// <summary>
    /// 背景
    /// </summary>
    public GameObject bgImage;
    /// <summary>
    /// 标题及场次
    /// </summary>
    public Transform title;
    /// <summary>
    /// 正确 错误图片
    /// </summary>
    public GameObject ox_spine;
    /// <summary>
    /// 选择时显示的手指
    /// </summary>
    public GameObject[] fingers;
    /// <summary>
    /// 选择项
    /// </summary>
    private GameObject[] curItem;
    /// <summary>
    /// 幻熊
    /// </summary>
    public GameObject huanxiong;
    /// <summary>
    /// 幻熊骨骼动画
    /// </summary>
    private SkeletonGraphic huanxiongSkeleton;
    /// <summary>
    /// 屏风
    /// </summary>
    public GameObject pingfeng;
    /// <summary>
    /// 屏风上下移tweener
    /// </summary>
    private DOTweenAnimation pingfengTweener;
    /// <summary>
    /// 幻熊平移tweener
    /// </summary>
    private Tweener huanxiongTweener;
    /// <summary>
    /// 存放当前所有背包
    /// </summary>
    public GameObject curBei;
    /// <summary>
    /// 输入的背包
    /// </summary>
    public GameObject inputBei;
    /// <summary>
    /// 输入背包的原位置
    /// </summary>
    private Vector3 inputBeiPos;
    /// <summary>
    /// 输入背包的tweener
    /// </summary>
    private DOTweenAnimation inputTweener;
    /// <summary>
    /// 输出的背包
    /// </summary>
    public GameObject outputBei;
    /// <summary>
    /// 输出背包的原位置
    /// </summary>
    private Vector3 outputBeiPos;
    /// <summary>
    /// 输出背包的tweener
    /// </summary>
    private DOTweenAnimation outputTweener;
    /// <summary>
    /// 教学的背包
    /// </summary>
    public GameObject demo;
    /// <summary>
    /// 教学背包
    /// </summary>
    private Transform[] demoBei;
    /// <summary>
    /// 数字材质
    /// </summary>
    public Sprite[] numbers;
    /// <summary>
    /// 选择结果
    /// </summary>
    public Transform selectNumber;

    /// <summary>
    /// 最小输入
    /// </summary>
    private int minInputCount = 2;
    /// <summary>
    /// 最小输出
    /// </summary>
    private int minOutputCount = 1;
    /// <summary>
    /// 最小消除个数
    /// </summary>
    private int minOutCount = 2;

    /// <summary>
    /// 教学输入和消除个数
    /// </summary>
    private int[,] demoCounter = new int[,]
    {
        {2, 1},
        {2, 1}
    };
    /// <summary>
    /// 实际输入和消除个数
    /// </summary>
    private int[,] playCounter = new int[,]
    {
        {3, 2},
        {4, 3},
        {4, 4},
    };
    /// <summary>
    /// 输入输出随机轮数
    /// </summary>
    private int[] inOutCount = new int[] { 2, 3, 4 };
    /// <summary>
    /// 教学输入输出轮数
    /// </summary>
    private int demoInOutCount = 2;
    /// <summary>
    /// 当前输入输出轮数
    /// </summary>
    private int curRound = 1;
    /// <summary>
    /// 选择结果
    /// </summary>
    int[] result = new int[3];

    /// <summary>
    /// 标题展示时间
    /// </summary>
    private float mShowStartTitleTime = 4f;
    /// <summary>
    /// 是教学吗，不是就是游戏
    /// </summary>
    bool isPlayDemo = true;
    /// <summary>
    /// 错误结果相对正确结果的偏移
    /// </summary>
    int[] randomResultRange = new int[] { -2, -1, 1, 2 };
    /// <summary>
    /// 不正确的结果集合
    /// </summary>
    List<int> randomResult = new List<int>();
    /// <summary>
    /// 获取的随机数
    /// </summary>
    int[] randomFakeNumber = new int[2];

    //是否显示选择手指
    private bool isShowFinger = false;
    /// <summary>
    /// 当前 个数
    /// </summary>
    private int curCount;
    /// <summary>
    /// 当前选择
    /// </summary>
    private int curItemIndex = 0;
    /// <summary>
    /// 当前输入几个
    /// </summary>
    private int inputCount;
    /// <summary>
    /// 游戏现在所有进行过程中的暂停状态
    /// </summary>
    private bool isPreviousPause = false;
    /// <summary>
    /// 正确结果
    /// </summary>
    private int answer;
    /// <summary>
    /// 当前游戏难度级别玩法 0,1,2
    /// </summary>
    private int gameIndex = 0;
    /// <summary>
    /// 当前游戏模式 pk 每日
    /// </summary>
    private GamePlayModeEnum currentMode;
    /// <summary>
    /// 当前游戏结果输赢
    /// </summary>
    private PkResultTypeEnum pkResult;

    protected override void Start()
    {
        base.Start();
        // Must run before the mode check below, because currentMode is only set here.
        GetGamePlayInfo();

        if (currentMode.Equals(GamePlayModeEnum.Pk))
        {
            isPlayDemo = false;
        }
        // curItem has to be filled before SetButtonClickEvent, which walks it.
        curItem = new GameObject[selectNumber.childCount];
        for (int i = 0; i < selectNumber.childCount; i++)
        {
            curItem[i] = selectNumber.GetChild(i).gameObject;
        }
        // 添加选择的点击事件
        SetButtonClickEvent();
        // 背包的DOTween动画
        inputTweener = inputBei.GetComponent<DOTweenAnimation>();
        inputBeiPos = inputBei.transform.position;
        outputTweener = outputBei.GetComponent<DOTweenAnimation>();
        outputBeiPos = outputBei.transform.position;
        // 幻熊的骨骼动画
        huanxiongSkeleton = huanxiong.GetComponent<SkeletonGraphic>();

        ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
        ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

        //设置标题
        Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, title, 16, 4);
        //标题动画
        PlayTitleAnim();
        // The level-name sound starts 0.5s in, and after mShowStartTitleTime (4s) HideStartTitle
        // hides the title and starts the game.
        Invoke("PlayerLevelNameSound", 0.5f);
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
        Invoke("HideStartTitle", mShowStartTitleTime);

        bgImage.GetComponent<Image>().material.shader = Shader.Find("UI/Default");
    }
    /// <summary>
    /// 获取游戏模式
    /// </summary>
    private void GetGamePlayInfo()
    {
        if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
        {
            Debuger.Log("PK模式");
            currentMode = GamePlayModeEnum.Pk;
            // The PK manager's game index is reduced by one to address the rows of playCounter and
            // inOutCount.
            gameIndex = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex() - 1;
        }
        else
        {
            Debuger.Log("每日任务模式");
            currentMode = GamePlayModeEnum.DayTask;
            gameIndex = 0;
        }
    }
    /// <summary>
    /// 关卡标题动画
    /// </summary>
    private void PlayTitleAnim()
    {
        // The scale is reset to one because HideStartTitle shrinks the title to zero.
        title.localScale = Vector3.one;
        DOTweenAnimation[] doTweenAnims = title.GetComponentsInChildren<DOTweenAnimation>();

        for (int i = 0; i < doTweenAnims.Length; i++)
        {
            doTweenAnims[i].DOPlayForward();
        }
    }
    /// <summary>
    /// 关卡标题音效
    /// </summary>
    private void PlayerLevelNameSound()
    {
        SingletonMono<SoundMgr>.Instance.PlayGameTitleSound(StageTypeEnum.Primary, 16, 4);
    }
    /// <summary>
    /// 隐藏标题
    /// </summary>
    private void HideStartTitle()
    {
        title.GetComponent<RectTransform>().localScale = Vector3.zero;
        StartGame();
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    private void StartGame()
    {
        // In the demo, the character enters and DownScreen follows 2.5s later. In play, the intro
        // clip plays and PlayGame starts after 4s. In both branches the screen tween below plays
        // forward.
        if (isPlayDemo)
        {
            huanxiong.transform.parent.GetComponent<DOTweenAnimation>().DOPlayForward();
            SingletonMono<SoundMgr>.Instance.PlayClip("T16L4HuanxiongEnter");
            huanxiongSkeleton.AnimationState.SetAnimation(0, "huidong", false);

            Invoke("DownScreen", 2.5f);
        }
        else
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T16L4Introduce");
            Invoke("PlayGame", 4f);
        }
        // Fetched on every StartGame, and GoUpScreen later plays the same tween backwards.
        pingfengTweener = pingfeng.GetComponent<DOTweenAnimation>();
        pingfengTweener.DOPlayForward();
        SingletonMono<SoundMgr>.Instance.PlayClip("T16L4ScreenIn");
    }
    /// <summary>
    /// 下屏风
    /// </summary>
    private void DownScreen()
    {
        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT16L4_1");
        // Two timers: the talk loop and PlayGame start after 0.5s, and the character leaves after
        // 10s while the demo bags are still moving.
        Invoke("HuanxiongOut", 10f);
        Invoke("PlayHuanxiongMoveOut", 0.5f);
    }
    /// <summary>
    /// 幻熊开始说话
    /// </summary>
    private void PlayHuanxiongMoveOut()
    {
        huanxiongSkeleton.AnimationState.SetAnimation(0, "shuohua", true);
        // In the demo, PlayGame only schedules DemoAnimation 1s later.
        PlayGame();
        Invoke("StopSpeak", 3f);
    }
    /// <summary>
    /// 幻熊停止说话
    /// </summary>
    private void StopSpeak()
    {
        huanxiongSkeleton.AnimationState.SetAnimation(0, "daiji", true);
        // Alternates talking (3s) and idle (2.5s) once, then leaves the talk loop running until
        // HuanxiongOut sets idle.
        Invoke("StartSpeak", 2.5f);
    }
    /// <summary>
    /// 幻熊开始说话
    /// </summary>
    private void StartSpeak()
    {
        huanxiongSkeleton.AnimationState.SetAnimation(0, "shuohua", true);
    }
    /// <summary>
    /// 幻熊退场
    /// </summary>
    private void HuanxiongOut()
    {
        huanxiongSkeleton.AnimationState.SetAnimation(0, "daiji", true);
        huanxiong.transform.parent.GetComponent<DOTweenAnimation>().DOPlayBackwards();
    }

    private void Update()
    {
        // On entering pause the shown finger is hidden and the frame ends, so no input is read. On
        // leaving pause, assigning CurItemIndex to itself runs the setter and shows the finger
        // again.
        if (GetPause() && !isPreviousPause)
        {
            isPreviousPause = true;
            if (isShowFinger)
                fingers[CurItemIndex].SetActive(false);
            return;
        }
        else if (!GetPause() && isPreviousPause)
        {
            isPreviousPause = false;
            if (isShowFinger)
                CurItemIndex = curItemIndex;
        }
        // Input and the choice timer run only while the choices are open, between ShowFingers and
        // ConfirmSelect.
        if (isShowFinger)
        {
            MoveFinger();
            ConfirmButton();
            TimerCount();
        }
    }
    /// <summary>
    /// 移动选择手指
    /// </summary>
    private void MoveFinger()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (CurItemIndex > 0)
            {
                // Moves left only onto an active item. From index 2, if item 1 is hidden it jumps
                // to 0.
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
                // Mirrors the left case: from index 0, a hidden item 1 is skipped and the finger
                // goes to index 2.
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
    /// 确认选择
    /// </summary>
    private void ConfirmButton()
    {
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            ConfirmSelect();
        }
    }
    /// <summary>
    /// 确认选择的数字
    /// </summary>
    private void ConfirmSelect()
    {
        SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT16L4_2");
        // Closing the choice first and disabling every EventTrigger stops further clicks or Enter
        // presses from calling this again while the result sequence runs.
        isShowFinger = false;
        fingers[CurItemIndex].SetActive(false);
        for (int i = 0; i < curItem.Length; i++)
        {
            curItem[i].GetComponent<EventTrigger>().enabled = false;
        }
        if (isPlayDemo)
        {
            // The demo answer sits at index 1, because DemoResult puts 2 there. A wrong pick in
            // the demo shows the error mark and reopens the choices after 2s without lifting the
            // screen.
            if (CurItemIndex.Equals(1))
            {
                GoUpScreen();
            }
            else
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                Invoke("ShowFingers", 2f);
            }
        }
        else
        {
            GoUpScreen();
        }
    }

    /// <summary>
    /// 开始播放输入动画
    /// </summary>
    private void PlayGame()
    {
        if (isPlayDemo)
        {
            Invoke("DemoAnimation", 1f);
        }
        else
        {
            // Random.Range with ints excludes the upper bound, so adding one makes the table value
            // reachable. For example, gameIndex 0 gives 2 or 3 bags.
            SetInputBei(Random.Range(minInputCount, playCounter[gameIndex, 0] + 1));
        }
    }
    /// <summary>
    /// 放教学动画
    /// </summary>
    private void DemoAnimation()
    {
        // Swaps the two screen children for the demo, and SelectNumberAnimationComplete swaps them
        // back when play begins.
        demo.SetActive(true);
        pingfeng.transform.GetChild(0).gameObject.SetActive(false);
        pingfeng.transform.GetChild(1).gameObject.SetActive(true);
        demoBei = new Transform[demo.transform.childCount];
        for (int i = 0; i < demo.transform.childCount; i++)
        {
            demoBei[i] = demo.transform.GetChild(i);
        }
        // The demo is a fixed script of four steps, each 2.5s apart. Two bags come in, one leaves,
        // two more come in, then two leave, which leaves one of the four demo bags.
        demoBei[0].transform.DOLocalMoveX(-60, 2f);
        demoBei[1].transform.DOLocalMoveX(62, 2f);
        SingletonMono<SoundMgr>.Instance.PlayClip("T16L4BeiIn");
        Invoke("DemoStepTwo", 2.5f);
    }
    private void DemoStepTwo()
    {
        demoBei[0].transform.DOLocalMoveX(-774, 2f);
        demoBei[1].transform.DOLocalMoveX(0, 0.5f);
        SingletonMono<SoundMgr>.Instance.PlayClip("T16L4BeiOut");
        Invoke("DemoStepThree", 2.5f);
    }
    private void DemoStepThree()
    {
        demoBei[1].transform.DOLocalMoveX(-115, 0.5f);
        demoBei[2].transform.DOLocalMoveX(4, 2f);
        demoBei[3].transform.DOLocalMoveX(127, 2f);
        SingletonMono<SoundMgr>.Instance.PlayClip("T16L4BeiIn");
        Invoke("DemoStepFour", 2.5f);
    }
    private void DemoStepFour()
    {
        demoBei[1].transform.DOLocalMoveX(-774, 2f);
        demoBei[2].transform.DOLocalMoveX(-60, 0.5f);
        demoBei[3].transform.DOLocalMoveX(62, 0.5f);
        SingletonMono<SoundMgr>.Instance.PlayClip("T16L4BeiOut");
        Invoke("DemoResult", 2.5f);
    }
    private void DemoResult()
    {
        // The demo always offers 1, 2 and 3 with 2 as the answer, so the correct choice is at
        // index 1.
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = i + 1;
        }
        answer = 2;
        SetResultNumber(result);
    }
    /// <summary>
    /// 设置输入背包
    /// </summary>
    /// <param name="count"></param>
    private void SetInputBei(int count)
    {
        // curCount accumulates across rounds. inputCount keeps this round's count for SortBei,
        // which counts it down to zero.
        curCount += count;
        inputCount = count;
        for (int i = 0; i < count; i++)
        {
            inputBei.transform.GetChild(i).gameObject.SetActive(true);
        }
        // DORestart replays the input tween from its start for each round.
        inputTweener.DORestart();
        SingletonMono<SoundMgr>.Instance.PlayClip("T16L4BeiIn");
    }
    /// <summary>
    /// 当背包输入后，将当前背包顺序排序
    /// </summary>
    public void SortBei()
    {
        // Hides the bags that moved in, then turns on the first inputCount inactive slots in
        // curBei. That keeps the shown bags equal to curCount, assuming curBei has enough free
        // slots.
        for (int i = 0; i < inputCount; i++)
        {
            inputBei.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < curBei.transform.childCount; i++)
        {
            if (!curBei.transform.GetChild(i).gameObject.activeSelf)
            {
                curBei.transform.GetChild(i).gameObject.SetActive(true);
                inputCount--;
                if (inputCount.Equals(0))
                {
                    break;
                }
            }
        }
        WaitSorting();
    }
    /// <summary>
    /// 等待排列好
    /// </summary>
    private void WaitSorting()
    {
        // The removal upper bound is the table value plus one, but never more than curCount plus
        // one, so no more bags leave than are shown. For example, gameIndex 1 has a table value of
        // 3, giving 4, but with curCount at 2 it becomes 3, so count is 1 or 2.
        int maxOutputCount = playCounter[gameIndex, 1] + 1;

        if (curCount < playCounter[gameIndex, 1] + 1)
        {
            maxOutputCount = curCount + 1;
        }
        int count;
        // The hardest level removes at least minOutCount (2) bags, and the others at least
        // minOutputCount (1).
        if (gameIndex == 2)
        {
            count = Random.Range(minOutCount, maxOutputCount);
        }
        else
        {
            count = Random.Range(minOutputCount, maxOutputCount);
        }
        SetOutputBei(count);
    }
    /// <summary>
    /// 设置输出背包并清理当前的
    /// </summary>
    /// <param name="count"></param>
    private void SetOutputBei(int count)
    {
        curCount -= count;
        int tempCount = count;
        // Hides count active bags scanning from the last child backwards, so the bags shown stay
        // at the front of curBei.
        for (int i = curBei.transform.childCount - 1; i >= 0; i--)
        {
            if (curBei.transform.GetChild(i).gameObject.activeSelf)
            {
                curBei.transform.GetChild(i).gameObject.SetActive(false);
                tempCount--;
                if (tempCount.Equals(0))
                {
                    break;
                }
            }
        }
        for (int i = 0; i < count; i++)
        {
            outputBei.transform.GetChild(i).gameObject.SetActive(true);
        }
        outputTweener.DORestart();
        SingletonMono<SoundMgr>.Instance.PlayClip("T16L4BeiOut");
    }
    /// <summary>
    /// 回合结束
    /// </summary>
    public void RoundOver()
    {
        // Clears the output bags that left, then either starts another round or ends the set. For
        // example, with gameIndex 1 the third call takes the else branch.
        for (int i = 0; i < outputBei.transform.childCount; i++)
        {
            outputBei.transform.GetChild(i).gameObject.SetActive(false);
        }
        if (curRound < inOutCount[gameIndex])
        {
            curRound++;
            PlayGame();
        }
        else
        {
            curRound = 1;
            // The remaining total becomes the answer, and curCount is reset for the next set.
            answer = curCount;
            curCount = 0;
            SetRandomNumber();
        }
    }
    /// <summary>
    /// 设置随机数字
    /// </summary>
    private void SetRandomNumber()
    {
        // Picks a random slot for the answer. The other two slots get distinct numbers that are 1
        // or 2 away from it and lie within the numbers sprite range. For example, answer 0 leaves
        // candidates 1 and 2, so those two fill the other slots in random order.
        int rightPoint = Random.Range(0, result.Length);
        result[rightPoint] = answer;

        randomResult.Clear();
        for (int i = 0; i < randomResultRange.Length; i++)
        {
            int number = answer + randomResultRange[i];
            if (number >= 0 && number < numbers.Length)
            {
                randomResult.Add(number);
            }
        }
        randomFakeNumber[0] = randomResult[Random.Range(0, randomResult.Count)];
        // Draws again until the second wrong number differs from the first.
        do
        {
            randomFakeNumber[1] = randomResult[Random.Range(0, randomResult.Count)];
        }
        while (randomFakeNumber[1].Equals(randomFakeNumber[0]));

        int tempCnt = 0;
        for (int i = 0; i < result.Length; i++)
        {
            if (!rightPoint.Equals(i))
            {
                result[i] = randomFakeNumber[tempCnt];
                tempCnt++;
            }
        }

        SetResultNumber(result);
    }
    /// <summary>
    /// 设置结果数字
    /// </summary>
    private void SetResultNumber(int[] result)
    {
        selectNumber.gameObject.SetActive(true);
        for (int i = 0; i < curItem.Length; i++)
        {
            // Each value indexes numbers directly, so result values have to be valid sprite
            // indices.
            curItem[i].transform.GetChild(0).GetComponent<Image>().sprite = numbers[result[i]];
            curItem[i].transform.GetChild(0).GetComponent<Image>().SetNativeSize();
        }
        if (!isPlayDemo)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT16L4_2");
        }
        // Opens the choice at item 0 and enables clicking.
        ShowFingers();
    }
    /// <summary>
    /// 添加选择项点击事件
    /// </summary>
    private void SetButtonClickEvent()
    {
        for (int i = 0; i < curItem.Length; i++)
        {
            SetEvent(curItem[i].transform);
        }
    }
    /// <summary>
    /// 给选择项添加点击事件
    /// </summary>
    private void SetEvent(Transform buttonTransfrom)
    {
        EventTrigger triggerEventDouble = buttonTransfrom.gameObject.GetComponent<EventTrigger>();

        if (triggerEventDouble == null)
            triggerEventDouble = buttonTransfrom.gameObject.AddComponent<EventTrigger>();

        // Replacing the list means a repeated call leaves one click entry rather than adding more.
        triggerEventDouble.triggers = new List<EventTrigger.Entry>();

        EventTrigger.Entry entryDouble = new EventTrigger.Entry();

        entryDouble.eventID = EventTriggerType.PointerClick;
        entryDouble.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> callbackEntryDouble = new UnityEngine.Events.UnityAction<BaseEventData>((arg0) =>
        {
            // The item's GameObject name is parsed as its index, so each child of selectNumber
            // must be named with its position number.
            CurItemIndex = int.Parse(buttonTransfrom.name);
            ConfirmSelect();
        });

        entryDouble.callback.AddListener(callbackEntryDouble);
        triggerEventDouble.triggers.Add(entryDouble);

        // Clicks stay off until ShowFingers enables the triggers.
        triggerEventDouble.enabled = false;
    }
    /// <summary>
    /// 上屏风
    /// </summary>
    private void GoUpScreen()
    {
        pingfengTweener.DOPlayBackwards();
        SingletonMono<SoundMgr>.Instance.PlayClip("T16L4ScreenOut");
        // Lifting the screen, saying the chosen number 1s later, then showing the result 1s after
        // that keeps the reveal in order.
        Invoke("NumberSound", 1f);
    }
    private void NumberSound()
    {
        // The clip name ends with the chosen number, so a clip must exist for each value that can
        // be shown.
        string sound = "T16L4Number" + result[CurItemIndex];
        SingletonMono<SoundMgr>.Instance.PlayClip(sound);
        Invoke("ShowResult", 1f);
    }
    /// <summary>
    /// 结果表现
    /// </summary>
    private void ShowResult()
    {
        // Compares the chosen value, not the slot, with answer. The demo returns before updating
        // currectCount or pkResult, so only play is scored.
        if (result[CurItemIndex].Equals(answer))
        {
            ox_spine.GetComponent<Animator>().Play("dui");
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);
            Invoke("NextLevel", 3f);

            if (isPlayDemo)
                return;
            currectCount++;
            pkResult = PkResultTypeEnum.Win;
        }
        else
        {
            ox_spine.GetComponent<Animator>().Play("cuo");
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
            // In play a wrong answer ends the level after 2s with a loss. In the demo the choices
            // reopen after 1s instead.
            if (isPlayDemo)
            {
                Invoke("WrongAnswerAniComplete", 1f);
            }
            else
            {
                errorCount++;
                pkResult = PkResultTypeEnum.Lose;
                Invoke("NextLevel", 2f);
            }
        }
    }
    /// <summary>
    /// 错误之后继续
    /// </summary>
    private void WrongAnswerAniComplete()
    {
        ShowFingers();
    }
    /// <summary>
    /// 通关与否
    /// </summary>
    private void NextLevel()
    {
        // PK mode hands the result to PkQuestionMgr. Other modes either clear the scene and
        // restart through SelectNumberAnimationComplete, or call GameOverSendScore after a win on
        // the last row of playCounter.
        if (!currentMode.Equals(GamePlayModeEnum.Pk))
        {
            if (isPlayDemo)
            {
                for (int i = 0; i < demoBei.Length; i++)
                {
                    demoBei[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                }
                SingletonMono<SoundMgr>.Instance.PlayClip("T16L4BeiExit");
            }
            // Restarts unless the finished level is the last one and was won. A loss on any level,
            // the last included, replays that level.
            if (gameIndex < playCounter.GetLength(0) - 1 || pkResult.Equals(PkResultTypeEnum.Lose))
            {
                for (int i = 0; i < curBei.transform.childCount; i++)
                {
                    if (curBei.transform.GetChild(i).gameObject.activeSelf)
                    {
                        curBei.transform.GetChild(i).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                    }
                }
                SingletonMono<SoundMgr>.Instance.PlayClip("T16L4BeiExit");
                for (int i = 0; i < curItem.Length; i++)
                {
                    // The items shrink over 0.3s, and SelectNumberAnimationComplete runs after 1s
                    // to reset them.
                    curItem[i].transform.DOScale(new Vector3(0.01f,0.01f,0.01f), 0.3f);
                }
                Invoke("SelectNumberAnimationComplete", 1f);
            }
            else if (gameIndex == playCounter.GetLength(0) - 1)
            {
                Debug.Log("通关");
                GameOverSendScore();
            }
        }
        else
        {
            SingletonMono<PkQuestionMgr>.Instance.NextGame(pkResult);
        }
    }
    /// <summary>
    /// 将动画状态值重置
    /// </summary>
    public void SelectNumberAnimationComplete()
    {
        // After the demo, play starts at the same gameIndex. After a win gameIndex goes up by one,
        // and after a loss it stays, so the same level is played again.
        if (isPlayDemo)
        {
            isPlayDemo = !isPlayDemo;
            pingfeng.transform.GetChild(0).gameObject.SetActive(true);
            pingfeng.transform.GetChild(1).gameObject.SetActive(false);
        }
        else if (pkResult.Equals(PkResultTypeEnum.Win))
        {
            gameIndex++;
        }
        selectNumber.gameObject.SetActive(false);
        for (int i = 0; i < curItem.Length; i++)
        {
            curItem[i].transform.localScale = Vector3.one;
        }
        for (int i = 0; i < curBei.transform.childCount; i++)
        {
            if (curBei.transform.GetChild(i).gameObject.activeSelf)
            {
                // The setup pose is restored and the tracks cleared before hiding, so the next
                // time a bag is shown it does not resume the vanish animation.
                curBei.transform.GetChild(i).GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
                curBei.transform.GetChild(i).GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
                curBei.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        // Starts the next set with the screen coming down again, which in play means the intro
        // clip and PlayGame after 4s.
        StartGame();
    }
    /// <summary>
    /// 显示选择手指
    /// </summary>
    private void ShowFingers()
    {
        isShowFinger = true;
        // Going through the setter hides whatever finger and highlight the previous index left.
        CurItemIndex = 0;
        for (int i = 0; i < curItem.Length; i++)
        {
            curItem[i].GetComponent<EventTrigger>().enabled = true;
        }
    }
    public int CurItemIndex
    {
        set
        {
            // The old index is reset before the new value is stored. During a pause the new index
            // is recorded without showing a finger, and Update re-applies it on resume.
            fingers[curItemIndex].SetActive(false);
            curItem[curItemIndex].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            curItemIndex = value;
            if (isPause)
                return;
            fingers[curItemIndex].SetActive(true);
            fingers[curItemIndex].GetComponent<Animator>().SetBool("isPlay", true);
            // The selected item is scaled to 1.1, and the setter resets it to 1 when the selection
            // moves.
            curItem[curItemIndex].GetComponent<RectTransform>().localScale = new Vector3(1.1f, 1.1f, 1f);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectSelect);
        }
        get
        {
            return curItemIndex;
        }
    }
    private void TimerCount()
    {
        // Adds frame time only while the choices are open, because Update calls this only when
        // isShowFinger is true.
        timerCount += Time.deltaTime;
    }
}
