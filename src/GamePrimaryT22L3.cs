/*
 * Runs a three-round arithmetic puzzle in which the player puts plus or minus signs into the two
 * operator slots of number[0] ? number[1] ? number[2] = number[3], shown on a row of boxes whose
 * even children hold the numbers. Each stage is chained through Invoke delays. The title hides,
 * the car drives in and the background scrolls, SetQuestion builds a solvable equation, BoxEntry
 * reveals the boxes one by one, and after five seconds Update polls the arrow and Enter keys or
 * mouse drags. A right answer raises the bridge and drives the car on to the next round, or to
 * GameOverSendScore once gameIndex reaches answerRange.Length, while a wrong one drops the placed
 * signs and reopens answering. In Pk mode the single round's win or loss goes to
 * PkQuestionMgr.NextGame instead.
 */
using DG.Tweening;
using ETHotfix;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class GamePrimaryT22L3 : GameBasePanel
{
    /// <summary>
    /// Plus must stay 0 and Minus 1, because values are cast from Random.Range(0, 2) and from the
    /// keyboard selection index, which therefore has to follow the order of the operator board
    /// children.
    /// </summary>
    private enum Simbol
    {
        Plus, // 加号
        Minus // 减号
    }

    #region Object
    // 标题栏
    public Transform title;

    // 正负框
    public GameObject ox_spine;

    // 键盘光标
    public GameObject[] fingers;

    // 盒子
    public Transform box;

    // 操作符板栏
    public Transform simbolBoard;

    // 鼠标光标
    public Transform cursor;

    // 巨石
    public GameObject stone;

    // 背景
    public GameObject bg;

    // 彩带
    public GameObject caidai;

    // 调用数值类型异震动组件
    private DOTweenAnimation shakeCamera;

    // 桥
    public GameObject qiao;

    // 小车
    public GameObject car;

    // 小车spine组件
    private SkeletonGraphic carSkeleton;
    #endregion

    // 当前模式
    private GamePlayModeEnum currentMode;

    // 桥当前的位置
    private float qiaoPos = 306.7f;

    // 背景当前的位置
    private float bgPos = -1319f;

    // 第一次小车停止的位置
    private float carStopPos = -498f;

    // 每次小车停止的时间
    private float stopTime = 0.6f;

    // 最后小车停止的位置
    private float carOutPos = 830f;

    // 背景和小车的运动时长
    private float allTime = 3f;

    // 展示开始标题动画时间
    private float mShowStartTitleTime = 4f;

    // 设置回答数值的取值范围
    private int[] answerRange = new int[3] { 5, 10, 15 };

    // 数值最大值
    private int[] numberMax = new int[3] { 10, 15, 20 };

    // 数值最小值
    private int numberMin = 1;

    // 游戏进行的索引
    private int gameIndex;

    // 光标当前指向盒子的索引
    private int cursorIndex;

    // 当前选中图像的索引
    private int curItemIndex;

    // 当前选中运算符
    private Simbol[] curSimbol = new Simbol[2];

    // 当前正确的运算符
    private Simbol[] answerSimbol = new Simbol[2];

    // 开始显示键盘光标
    private bool isShowFinger;

    // 盒子里所有数字
    private int[] number = new int[4];

    // 是否拿起操作符
    public bool isTakeUpSimbol;

    // 拿起的操作符
    private GameObject curTakeUpSimbol;

    // 操作符偏移量
    private Vector3 offset;

    // 上一次游戏是否处于暂停
    private bool isPreviousPause;

    // 是否是换图操作
    private bool isChange;

    // pk结果
    private PkResultTypeEnum pkResult;

    // 盒子的索引
    private int boxIndex;

    /// <summary>
    /// Order matters here: GetGamePlayInfo must set currentMode before the Pk check below reads it,
    /// and HideStartTitle, which starts the car sequence, runs after mShowStartTitleTime (4 s).
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // 初始化spine动画
        InitSpineAnimation();

        // 获取游戏初始化数据
        GetGamePlayInfo();

        #region 判断是否为永久pk模式 如果为需改变一些数值
        // 如果是Pk就改变一些地方
        if (currentMode == GamePlayModeEnum.Pk)
            qiao.transform.localPosition = Vector3.zero;
        #endregion
        
        // 初始化标题
        Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, title, 22, 3);

        // 播放标题栏动画
        PlayTitleAnim();

        // 播报标题音效
        Invoke(nameof(PlayerLevelNameSound), 0.5f);

        // 播放背景音乐
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);

        // 隐藏标题栏
        Invoke(nameof(HideStartTitle), mShowStartTitleTime);
    }

    /// <summary>
    /// 初始化spine动画
    /// </summary>
    private void InitSpineAnimation()
    {
        // Shaders are looked up by name and put on the existing materials of the ribbon renderer
        // and of the dui and cuo images, which ox_spine's Animator later plays as feedback.
        caidai.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended");
        // carSkeleton switches between the looping 'qidong' animation while the car moves and
        // 'daiji' while it waits.
        carSkeleton = car.GetComponent<SkeletonGraphic>();

        // 这个方法用来震动摄像头的 就是电梯里摇起来的那种
        shakeCamera = GetComponent<DOTweenAnimation>();

        #region 设置ox spine shader
        ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
        ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
        #endregion
    }

    /// <summary>
    /// 获取游戏初始化数据
    /// </summary>
    private void GetGamePlayInfo()
    {
        if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
        {
            Debuger.Log("PK模式");
            currentMode = GamePlayModeEnum.Pk;
            // Shifted down by one to index the three-entry answerRange and numberMax arrays, so
            // the returned value must lie between 1 and 3.
            gameIndex = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex() - 1;
        }
        else
        {
            Debuger.Log("每日任务模式");
            currentMode = GamePlayModeEnum.DayTask;
            // Daily task mode starts at round 0 and plays every round in turn.
            gameIndex = 0;
        }
    }

    /// <summary>
    /// 播放标题栏的动画
    /// </summary>
    private void PlayTitleAnim()
    {
        title.localScale = Vector3.one;

        // 找到这个title底下所有拥有dotweenAnimation组件的
        var array = title.GetComponentsInChildren<DOTweenAnimation>();
        // 执行正放动画
        for (int i = 0; i < array.Length; i++)
        {
            // Every tween under the title plays forward; HideStartTitle later collapses the title
            // by scaling it to zero rather than deactivating it.
            array[i].DOPlayForward();
        }
    }

    /// <summary>
    /// 播报关卡名称
    /// </summary>
    private void PlayerLevelNameSound()
    {
        SingletonMono<SoundMgr>.Instance.PlayGameTitleSound(StageTypeEnum.Primary, 22, 3);
    }

    /// <summary>
    /// 隐藏开始标题
    /// </summary>
    private void HideStartTitle()
    {
        // Two paths follow: Pk waits stopTime (0.6 s) for the car to reach carStopPos and starts
        // the round directly, and every other mode scrolls the background first in MoveBackground.
        title.GetComponent<RectTransform>().localScale = Vector3.zero;

        carSkeleton.AnimationState.SetAnimation(0, "qidong", true);
        car.transform.DOLocalMoveX(carStopPos, stopTime).SetEase(Ease.Linear).Play();
        SingletonMono<SoundMgr>.Instance.PlayClip("T22L3CarMove", false, 1);

        // 如果是Pk
        if (currentMode == GamePlayModeEnum.Pk)
        {
            qiao.transform.localPosition = Vector3.zero;
            // 因为pk模式下没有背景移动过程 所以直接开始游戏 停止时间就是小车开始移动的时间
            Invoke(nameof(GameStart), stopTime);
        }
        else
        {
            Invoke(nameof(MoveBackground), stopTime);
        }
    }

    /// <summary>
    /// 根据小车的停止的位置 来开始关卡
    /// 移动背景
    /// </summary>
    private void MoveBackground()
    {
        // The background scrolls to bgPos over allTime (3 s), and GameStart is scheduled 0.1 s
        // after that, so the scroll has finished before GameStart snaps bg back to zero.
        bg.transform.DOLocalMoveX(bgPos, allTime).SetEase(Ease.Linear).Play();

        // 让背景移动一段后再开始进入游戏
        Invoke(nameof(GameStart), allTime + 0.1F);
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    private void GameStart()
    {
        // Reached after each drive; gameIndex equal to answerRange.Length (3) means MoveCarOut has
        // already counted the last round, so the score is sent instead of a new question being
        // built.
        SingletonMono<SoundMgr>.Instance.StopClip("T22L3CarMove");

        // 判断当前关卡是否是最后一关 播放结束动画是小车没有想游戏关卡一样向左进出
        if (gameIndex == answerRange.Length)
        {
            carSkeleton.AnimationState.SetAnimation(0, "daiji", true);
            caidai.SetActive(false);
            GameOverSendScore();
        }
        else
        {
            // 设置桥的位置
            qiao.transform.localPosition = Vector3.zero;
            // Snapping bg and the raised bridge back to zero makes the scrolled scene look like a
            // fresh stretch for the next round.
            bg.transform.localPosition = Vector3.zero;

            // 设置小车动画
            carSkeleton.AnimationState.SetAnimation(0, "daiji", true);

            // 开始设置问题
            Invoke(nameof(SetQuestion), stopTime);
        }
    }

    /// <summary>
    /// 设置问题
    /// </summary>
    private void SetQuestion()
    {
        carSkeleton.AnimationState.SetAnimation(0, "daiji", true);
        // 设置盒子里的数值
        number[3] = Random.Range(1, answerRange[gameIndex] + 1);
        // Unity's int Random.Range excludes its upper bound, so number[3] (the result) is drawn
        // from 1..answerRange and number[2] from numberMin..numberMax for the round, which in
        // round 0 means 1..5 and 1..10.
        number[2] = Random.Range(numberMin, numberMax[gameIndex] + 1);

        // 如果number[2]大于number[3 ]那么answerSimbol[1]只能是减号
        if (number[2] > number[3])
        {
            // The second sign can only be plus if number[0] op number[1] equals number[3] -
            // number[2], and that is negative here, so minus is forced.
            answerSimbol[1] = Simbol.Minus;
        }
        else
        {
            answerSimbol[1] = (Simbol)Random.Range(0, 2);
        }

        // 第二个运算符是加号时
        if (answerSimbol[1] == Simbol.Plus)
        {
            // 如果num相等 那么answerSimbol[0]只能是减号
            if (number[2] == number[3])
            {
                // With equal numbers the first part must come to zero, so the first sign is minus;
                // the minus branch below then draws number[0] from 1..numberMax and copies it into
                // number[1].
                answerSimbol[0] = Simbol.Minus;
            }
            else
            {
                answerSimbol[0] = (Simbol)Random.Range(0, 2);
            }

            // 第一个运算符是加号
            if (answerSimbol[0] == Simbol.Plus)
            {
                // Plus-plus: number[0] + number[1] = number[3] - number[2], and the exclusive
                // bound keeps number[0] below that gap so number[1] is at least 1. Example:
                // number[3]=5 and number[2]=2 give number[0] in 1..2; with 2, number[1]=1 and
                // 2+1+2=5.
                number[0] = Random.Range(numberMin, number[3] - number[2]);
                number[1] = number[3] - number[0] - number[2];
            }
            // 第一个运算符是减号
            else
            {
                // Minus-plus: number[0] - number[1] = number[3] - number[2], so number[0] starts
                // one above that gap to keep number[1] positive and stays within numberMax.
                // Example: number[3]=5, number[2]=2 and number[0]=7 give number[1]=4, and 7-4+2=5.
                number[0] = Random.Range(number[3] - number[2] + 1, numberMax[gameIndex] + 1);
                number[1] = number[0] + number[2] - number[3];
            }
        }
        else
        {
            // 当num[2]+num[3]大于numberMax -1时 就只能时加号
            if (number[2] + number[3] > numberMax[gameIndex] - 1)
            {
                // A leading minus would need number[0] = number[1] + number[2] + number[3], which
                // is above numberMax here, so the first sign is forced to plus and number[0] +
                // number[1] = number[2] + number[3].
                answerSimbol[0] = Simbol.Plus;

                if (number[2] + number[3] == numberMax[gameIndex])
                {
                    // When the sum is exactly numberMax, drawing number[0] from 1..max-1 leaves
                    // number[1] = max - number[0] also in 1..max-1.
                    number[0] = Random.Range(numberMin, numberMax[gameIndex]);
                }
                else
                {
                    // When the sum is above numberMax, the lower bound sum - max keeps number[1] =
                    // sum - number[0] no larger than numberMax. Example in round 0: number[2]=8
                    // and number[3]=5 give number[0] in 3..10; with 6, number[1]=7, and 6+7-8=5.
                    number[0] = Random.Range(number[2] + number[3] - numberMax[gameIndex], numberMax[gameIndex] + 1);
                }
                number[1] = number[2] + number[3] - number[0];
            }
            else
            {
                // Below numberMax both first signs give valid numbers, so the sign is chosen at
                // random.
                answerSimbol[0] = (Simbol)Random.Range(0, 2);

                // 第一个运算符是加号
                if (answerSimbol[0] == Simbol.Plus)
                {
                    // Plus-minus: number[0] is drawn from 1..sum-1 so number[1] = sum - number[0]
                    // stays at least 1.
                    number[0] = Random.Range(numberMin, number[2] + number[3]);
                    number[1] = number[2] + number[3] - number[0];
                }
                // 第一个运算符是减号
                else
                {
                    // Minus-minus: number[0] = number[1] + number[2] + number[3], so number[1] is
                    // capped at numberMax - number[2] - number[3] to keep number[0] within
                    // numberMax. Example in round 0: number[2]=3 and number[3]=4 give number[1] in
                    // 1..3; with 2, number[0]=9, and 9-2-3=4.
                    number[1] = Random.Range(numberMin, numberMax[gameIndex] - number[2] - number[3] + 1);
                    number[0] = number[1] + number[2] + number[3];
                }
            }
        }
        // One BoxEntry is scheduled per box child, 0.25 s apart; the calls share the boxIndex
        // counter instead of receiving an index.
        for (int i = 0; i < box.childCount; i++)
        {
            Invoke(nameof(BoxEntry), 0.25F * i);
        }
    }

    /// <summary>
    /// 框入场
    /// </summary>
    private void BoxEntry()
    {
        // Each call writes the content of the box activated by the previous call and then
        // activates the next box, so text appears one step after its box; only even children are
        // numbers, child 2k showing number[k].
        if (boxIndex != 0)
        {
            // 当前盒子的boxIndex - 1位置显示内容
            box.GetChild(boxIndex - 1).GetChild(0).gameObject.SetActive(true);

            // 只有数值会显示
            if ((boxIndex - 1) % 2 == 0)
            {
                // 改变数值
                box.GetChild(boxIndex - 1).GetChild(0).GetComponent<Text>().text = number[(boxIndex - 1) / 2].ToString();
                // 数值字体大小不同
                if (number[(boxIndex - 1) / 2] > 9)
                {
                    // Numbers above 9 get font size 60 instead of 70 so that two digits fit.
                    box.GetChild(boxIndex - 1).GetChild(0).GetComponent<Text>().fontSize = 60;
                }
                else
                {
                    box.GetChild(boxIndex - 1).GetChild(0).GetComponent<Text>().fontSize = 70;
                }
            }
        }

        // 当前盒子的boxIndex位置激活
        box.GetChild(boxIndex).gameObject.SetActive(true);
        box.GetChild(boxIndex).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
        SingletonMono<SoundMgr>.Instance.PlayClip("T22L3BoxEnter", false, 1);

        // boxIndex是最后一个盒子
        if (boxIndex == box.childCount - 1)
        {
            // index重新置0
            boxIndex = 0;

            // 盒子全部出现后完成入场
            BoxEntryComplete();
        }
        else
        {
            // After the last box the counter is reset to 0 so the next round's BoxEntry calls
            // start again from child 0.
            boxIndex++;
        }
    }

    /// <summary>
    /// 入场动画完成 开始播报提示音效并播放操作符版动画
    /// </summary>
    private void BoxEntryComplete()
    {
        // Fills the last box, which BoxEntry activates but never writes; with seven children, for
        // example, it shows number[(7-1)/2] = number[3].
        box.GetChild(box.childCount - 1).GetChild(0).gameObject.SetActive(true);
        box.GetChild(box.childCount - 1).GetChild(0).GetComponent<Text>().text = number[(box.childCount - 1) / 2].ToString();

        // 数值字体大小不同
        if (number[(box.childCount - 1) / 2] > 9)
        {
            box.GetChild(box.childCount - 1).GetChild(0).GetComponent<Text>().fontSize = 60;
        }
        else
        {
            box.GetChild(box.childCount - 1).GetChild(0).GetComponent<Text>().fontSize = 70;
        }

        for (int i = 0; i < simbolBoard.childCount; i++)
        {
            // Each operator board drops in with its forward tween and loops its 'tiban' and '+-'
            // animations; the CurItemIndex setter freezes the highlighted one.
            simbolBoard.GetChild(i).GetComponent<DOTweenAnimation>().DOPlayForward();
            simbolBoard.GetChild(i).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiban", true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T22L3SimbolBoardDown", false, 1);
            simbolBoard.GetChild(i).GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "+-", true);
        }

        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L3", false, 1f);

        // Answering, and with it input polling in Update, begins only after a fixed 5 s delay.
        Invoke(nameof(StartAnswering), 5);
    }

    #region 操作符入场 玩家操作相关 ：点击图片
    /// <summary>
    /// + - 操作符入场
    /// </summary>
    private void StartAnswering()
    {
        // The cursor children mark the operator slot the keyboard is filling, indexed by
        // cursorIndex (0 or 1).
        cursor.GetChild(cursorIndex).gameObject.SetActive(true);

        ShowFingers();
    }

    /// <summary>
    /// 显示键盘光标
    /// </summary>
    private void ShowFingers()
    {
        // isShowFinger gates every input handler in Update; setting CurItemIndex to 0 highlights
        // the first board, which maps to plus.
        isShowFinger = true;
        CurItemIndex = 0;
    }

    /// <summary>
    /// 每帧执行操作检测
    /// </summary>
    private void Update()
    {
        #region 游戏暂停时键盘光标停止 感叹号停止等等
        // Acts only on pause transitions: entering pause hides the visible finger, and leaving it
        // assigns CurItemIndex to itself so that the setter shows the finger and highlight again.
        if (GetPause() && !isPreviousPause)
        {
            isPreviousPause = true;

            if (isShowFinger)
            {
                fingers[CurItemIndex].SetActive(false);
            }
        }
        else if (!GetPause() && isPreviousPause)
        {
            isPreviousPause = false;

            if (isShowFinger)
            {
                CurItemIndex = curItemIndex;
            }
        }
        #endregion

        // Input handling and the timer run only while an answer is being taken and the game is not
        // paused.
        if (isShowFinger && !GetPause())
        {
            MoveFinger();
            ConfirmButton();
            TimerCount();
            TakeUpSimbol();
            MoveSimbol();
            PutDownSimbol();
        }
    }

    /// <summary>
    /// 拿起操作符
    /// </summary>
    private void TakeUpSimbol()
    {
        // 当鼠标左键按下时
        if (Input.GetMouseButtonDown(0))
        {
            // 发射射线
            RaycastHit2D _hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, Mathf.Infinity);

            // Only colliders tagged Player can be picked up; a clone under this panel is dragged
            // instead of the board piece, and '(Clone)' is stripped so that InsertSimbol can read
            // '+' from its name.
            if (_hit.collider != null && _hit.collider.tag == "Player")
            {
                isTakeUpSimbol = true;
                curTakeUpSimbol = Instantiate(_hit.collider.gameObject, transform);
                curTakeUpSimbol.name = curTakeUpSimbol.name.Replace("(Clone)", string.Empty);
                curTakeUpSimbol.transform.position = _hit.collider.transform.position;
                Vector3 worldPoint = new Vector3();

                // 获取鼠标世界坐标
                worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // z is zeroed so the dragged piece stays in the 2D plane.
                worldPoint.z = 0;
                // offset keeps the grab point under the mouse, so the piece does not jump to the
                // cursor.
                offset = curTakeUpSimbol.transform.position - worldPoint;
            }
        }
    }

    /// <summary>
    /// 物体根据鼠标移动
    /// </summary>
    private void MoveSimbol()
    {
        if (isTakeUpSimbol)
        {
            Vector3 worldPoint = new Vector3();

            // 获取鼠标世界坐标
            worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            worldPoint.z = 0;
            curTakeUpSimbol.transform.position = offset + worldPoint;
        }
    }

    /// <summary>
    /// 放下操作符
    /// </summary>
    private void PutDownSimbol()
    {
        if (Input.GetMouseButtonUp(0) && isTakeUpSimbol)
        {
            // 鼠标抬起时 停止操作
            isTakeUpSimbol = false;

            // A drop within 0.5 world units of slot child 1 or 3 puts the sign into the first or
            // second slot; a drop anywhere else discards the clone.
            if (Vector3.Distance(curTakeUpSimbol.transform.position, box.GetChild(1).position) < 0.5f)
            {
                InsertSimbol(0);
            }
            else if (Vector3.Distance(curTakeUpSimbol.transform.position, box.GetChild(3).position) < 0.5f)
            {
                InsertSimbol(1);
            }
            else
            {
                Destroy(curTakeUpSimbol);
            }
            // Clearing the reference ends the drag; a kept clone has already been reparented by
            // InsertSimbol.
            curTakeUpSimbol = null;
        }
    }

    /// <summary>
    /// 将movepoint点击的操作符和放入的地方进行交换
    /// </summary>
    private void InsertSimbol(int index)
    {
        // A slot keeps its placeholder as child 0 and a placed sign as child 1, so an earlier sign
        // is destroyed and the new one replaces it.
        if (box.GetChild(index * 2 + 1).childCount > 1)
        {
            Destroy(box.GetChild(index * 2 + 1).GetChild(1).gameObject);
        }

        // The name decides the sign: '+' is plus and any other name counts as minus.
        if (curTakeUpSimbol.name == "+")
        {
            curSimbol[index] = Simbol.Plus;
        }
        else
        {
            curSimbol[index] = Simbol.Minus;
        }
        box.GetChild(index * 2 + 1).GetChild(0).gameObject.SetActive(false);

        curTakeUpSimbol.transform.SetParent(box.GetChild(index * 2 + 1));
        curTakeUpSimbol.transform.localPosition = new Vector3(-1.5f, -4, 0);
        curTakeUpSimbol.transform.localScale = Vector3.one * 0.7f;
        // Removing the collider stops TakeUpSimbol from picking up a sign that already sits in a
        // slot.
        Destroy(curTakeUpSimbol.GetComponent<BoxCollider2D>());

        // 如果两个box都生成元素死后就会检测答案
        if (box.GetChild(1).childCount > 1 && box.GetChild(3).childCount > 1)
        {
            // The answer is checked only once both slots hold a placed sign.
            CheckAnswer();
        }
    }

    /// <summary>
    /// 移动手指 
    /// </summary>
    private void MoveFinger()
    {
        // The left and right arrows move the highlight within 0..fingers.Length-1, and the setter
        // handles the visual switch.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (CurItemIndex > 0)
            {
                CurItemIndex--;
            }
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) && CurItemIndex < fingers.Length - 1)
        {
            CurItemIndex++;
        }
    }

    /// <summary>
    /// 确认操作方法
    /// </summary>
    private void ConfirmButton()
    {
        // Enter (through InputMgr) or keypad Enter commits the highlighted sign to the slot at
        // cursorIndex, relying on the board order matching the Simbol values.
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            curSimbol[cursorIndex] = (Simbol)CurItemIndex;
            // Input is switched off during the 1 s flight, so another Enter has no effect until
            // SimbolMoveComplete reopens it.
            isShowFinger = false;
            fingers[CurItemIndex].SetActive(false);

            // 生成物体 隐藏操作物体
            var simbol = Instantiate(simbolBoard.GetChild(CurItemIndex).GetChild(0).gameObject);
            // The flying copy loses its collider so it cannot be dragged, and it lands at the same
            // local spot and 0.7 scale that InsertSimbol uses.
            Destroy(simbol.GetComponent<BoxCollider2D>());
            simbol.transform.position = simbolBoard.GetChild(CurItemIndex).GetChild(0).position;
            simbol.transform.SetParent(box.GetChild(cursorIndex * 2 + 1));
            simbol.transform.localScale = Vector3.one;
            simbol.transform.DOLocalMove(new Vector3(-1.5f, -4, 0), 1).PlayForward();
            simbol.transform.DOScale(0.7f, 1).PlayForward();
            SingletonMono<SoundMgr>.Instance.PlayClip("T22L3SimbolMove", false, 1);

            // Matches the 1 s duration of the move and scale tweens.
            Invoke(nameof(SimbolMoveComplete), 1);
        }
    }

    /// <summary>
    /// 计算盒子是否是两个 如果是 改为第二种输入 如果不是 就设置答案
    /// </summary>
    private void SimbolMoveComplete()
    {
        // Hides this slot's cursor and placeholder; after slot 0 the input moves on to slot 1, and
        // after slot 1 the boards are reset and the answer is checked.
        cursor.GetChild(cursorIndex).gameObject.SetActive(false);
        box.GetChild(cursorIndex * 2 + 1).GetChild(0).gameObject.SetActive(false);
        if (cursorIndex != 1)
        {
            cursorIndex++;
            cursor.GetChild(cursorIndex).gameObject.SetActive(true);
            ShowFingers();
        }
        else
        {
            // 操作符版归正
            for (int i = 0; i < simbolBoard.childCount; i++)
            {
                // Resetting to the setup pose and clearing the tracks stops the looping board
                // animations.
                simbolBoard.GetChild(i).GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
                simbolBoard.GetChild(i).GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
                simbolBoard.GetChild(i).GetChild(0).GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
                simbolBoard.GetChild(i).GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
            }

            CheckAnswer();
        }
    }

    /// <summary>
    /// 检测玩家操作的运算符是否满足条件
    /// </summary>
    private void CheckAnswer()
    {
        // Input is switched off for the feedback, and cursorIndex is reset to 0 at the end so that
        // a retry starts at the first slot.
        isShowFinger = false;
        fingers[CurItemIndex].SetActive(false);

        if (curSimbol[0] == answerSimbol[0] && curSimbol[1] == answerSimbol[1])
        {
            AnswerCorrect();
        }
        else if (number[1] == number[2] && curSimbol[0] == answerSimbol[1] && curSimbol[1] == answerSimbol[0])
        {
            // A swapped pair is also right when number[1] equals number[2], because both orders
            // give the same value, for example 7 - 3 + 3 and 7 + 3 - 3 both equal 7.
            AnswerCorrect();
        }
        else
        {
            ox_spine.GetComponent<Animator>().Play("cuo");

            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
            SingletonMono<SoundMgr>.Instance.PlayClip("T22L3Error", false, 1);

            // 永久模式做一些简单的处理
            if (!currentMode.Equals(GamePlayModeEnum.Pk))
            {
                // Outside Pk a mistake is counted and the same equation is retried after the drop
                // animations; in Pk it ends the round as a loss.
                errorCount++;

                Invoke(nameof(PlayWrongAni), 1.5f);
            }
            else
            {
                pkResult = PkResultTypeEnum.Lose;
                Invoke(nameof(PKResult), 1.5f);
            }
        }
        cursorIndex = 0;
    }

    /// <summary>
    /// 回答正确做一些简单处理
    /// </summary>
    private void AnswerCorrect()
    {
        // A correct answer is counted and the cursors are hidden; then either the Pk win is
        // reported or the bridge sequence starts, each after 2.5 s.
        currectCount++;

        ox_spine.GetComponent<Animator>().Play("dui");
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);

        for (int i = 0; i < cursor.childCount; i++)
        {
            cursor.GetChild(i).gameObject.SetActive(false);
        }

        if (currentMode == GamePlayModeEnum.Pk)
        {
            pkResult = PkResultTypeEnum.Win;
            Invoke(nameof(PKResult), 2.5f);
        }
        else
        {
            Invoke(nameof(PlayCorrectAni), 2.5f);
        }
    }

    /// <summary>
    /// 正确的动画
    /// </summary>
    private void PlayCorrectAni()
    {
        // Clears the row for the next round: the number texts are emptied, the signs placed in
        // slots 1 and 3 are destroyed with their placeholders shown again, and every box is hidden
        // so BoxEntry can bring it back.
        for (int i = 0; i < box.childCount; i++)
        {
            if (i % 2 == 0)
            {
                box.GetChild(i).GetChild(0).GetComponent<Text>().text = string.Empty;
            }
            // 当小于4 并且是操作符的时候 就是运算符
            else if (i < 4 && i % 2 == 1)
            {
                Destroy(box.GetChild(i).GetChild(1).gameObject);
                box.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
            box.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < simbolBoard.childCount; i++)
        {
            simbolBoard.GetChild(i).GetComponent<DOTweenAnimation>().DOPlayBackwards();
            SingletonMono<SoundMgr>.Instance.PlayClip("T22L3SimbolBoardUp", false, 1);
        }

        // The bridge rises to qiaoPos over 1.5 s, and MoveCarOut waits the same time.
        qiao.transform.DOLocalMoveY(qiaoPos, 1.5f).Play();
        SingletonMono<SoundMgr>.Instance.PlayClip("T22L3QiaoUp", false, 1);

        Invoke(nameof(MoveCarOut), 1.5f);
    }

    /// <summary>
    /// 错误的动画
    /// </summary>
    private void PlayWrongAni()
    {
        // Camera shake and the falling stone play first; the left sign falls now, DropBox drops
        // the right one 1.5 s later, and ResetGame follows 1.5 s after that.
        shakeCamera.DOPlay();
        stone.SetActive(true);
        SingletonMono<SoundMgr>.Instance.PlayClip("T22L3Stone", false, 1);

        // 掉落左侧的盒子 克隆一个盒子 隐藏字 直接播放掉落动画，动画播放完成后自动删除
        GameObject boxClone = Instantiate(box.GetChild(1).gameObject, transform);
        // The clone of slot 1 plays the fall while the real slot gets its placeholder back and
        // loses its sign; the clone's copy of the sign is hidden, and its name without '(Clone)'
        // picks the 'diaoluo' animation.
        boxClone.transform.GetChild(boxClone.transform.childCount - 1).gameObject.SetActive(false);
        box.GetChild(1).GetChild(0).gameObject.SetActive(true);
        Destroy(box.GetChild(1).GetChild(box.GetChild(1).childCount - 1).gameObject);
        // The clone destroys itself once its fall animation completes.
        boxClone.GetComponent<SkeletonGraphic>().AnimationState.Complete += delegate
        {
            Destroy(boxClone);
        };
        boxClone.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "diaoluo" + boxClone.transform.GetChild(boxClone.transform.childCount - 1).name.Replace("(Clone)", string.Empty), false);

        Invoke(nameof(DropBox), 1.5f);
    }

    /// <summary>
    /// 掉落盒子2回到初始位置
    /// </summary>
    private void DropBox()
    {
        // 掉落右侧的盒子 克隆一个盒子 隐藏字 直接播放掉落动画，动画播放完成后自动删除
        GameObject boxClone = Instantiate(box.GetChild(3).gameObject, transform);
        // Same steps as the left slot, for slot child 3.
        boxClone.transform.GetChild(boxClone.transform.childCount - 1).gameObject.SetActive(false);
        box.GetChild(3).GetChild(0).gameObject.SetActive(true);
        Destroy(box.GetChild(3).GetChild(box.GetChild(3).childCount - 1).gameObject);
        boxClone.GetComponent<SkeletonGraphic>().AnimationState.Complete += delegate
        {
            Destroy(boxClone);
        };
        boxClone.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "diaoluo" + boxClone.transform.GetChild(boxClone.transform.childCount - 1).name.Replace("(Clone)", string.Empty), false);

        Invoke(nameof(ResetGame), 1.5f);
    }

    /// <summary>
    /// 重新初始化关卡 停止震动 隐藏巨石 重新开始作答
    /// </summary>
    private void ResetGame()
    {
        // Pauses the shake tween, hides the stone and reopens input at slot 0 with the same
        // numbers.
        shakeCamera.DOPause();
        stone.SetActive(false);
        StartAnswering();
    }

    /// <summary>
    /// 小车出去
    /// </summary>
    private void MoveCarOut()
    {
        // 播放动画
        carSkeleton.AnimationState.SetAnimation(0, "qidong", true);
        SingletonMono<SoundMgr>.Instance.PlayClip("T22L3CarMove", false, 1);

        // After the last round outside Pk, ribbons show and the car drives off to carOutPos; every
        // other round scrolls the background as MoveBackground does.
        if (gameIndex == answerRange.Length - 1 && !currentMode.Equals(GamePlayModeEnum.Pk))
        {
            caidai.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T22L3Win", false, 1);
            car.transform.DOLocalMoveX(carOutPos, allTime).SetEase(Ease.Linear).Play();
        }
        else
        {
            bg.transform.DOLocalMoveX(bgPos, allTime).SetEase(Ease.Linear).Play();
        }

        // 关卡进度增加
        gameIndex++;

        // gameIndex has already been incremented, so after the last round GameStart sees 3 and
        // ends the game.
        Invoke(nameof(GameStart), allTime + 0.1F);
    }

    private void PKResult()
    {
        // Passes this round's result, set in CheckAnswer or AnswerCorrect, to PkQuestionMgr.
        SingletonMono<PkQuestionMgr>.Instance.NextGame(pkResult);
    }

    /// <summary>
    /// 设置当前选中的将要操作的答案
    /// </summary>
    public int CurItemIndex
    {
        get
        {
            return curItemIndex;
        }
        set
        {
            // 隐藏之前显示
            fingers[curItemIndex].SetActive(false);
            // The previous selection's looping animations are restored even when value is the same
            // index, which the resume branch in Update relies on.
            simbolBoard.GetChild(curItemIndex).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiban", true);
            simbolBoard.GetChild(curItemIndex).GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "+-", true);

            curItemIndex = value;

            // While paused only the index changes; the finger and highlight wait for the resume
            // branch in Update.
            if (isPause)
                return;
            // 显示当前值
            fingers[curItemIndex].SetActive(true);
            fingers[curItemIndex].GetComponent<Animator>().SetBool("isPlay", true);
            // The highlighted board is frozen in its setup pose while the others keep looping,
            // which marks the selection.
            simbolBoard.GetChild(curItemIndex).GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
            simbolBoard.GetChild(curItemIndex).GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
            simbolBoard.GetChild(curItemIndex).GetChild(0).GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
            simbolBoard.GetChild(curItemIndex).GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();

            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectSelect);
        }
    }

    /// <summary>
    /// 计时器
    /// </summary>
    private void TimerCount()
    {
        // Time adds up only while input is active and the game is not paused.
        timerCount += Time.deltaTime;
    }
    #endregion
}
