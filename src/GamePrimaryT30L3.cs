/*
 * Runs a card-matching round in which a plane is closed in on by enemy ships and the player must
 * clear every pair before the nearest enemy gets too close. After the start title, GameStart
 * resets state and flies the plane in. The tween's completion spawns the enemies, FixedUpdate
 * carries them to their starting ring, and then the cards are dealt, lasered in and revealed, and
 * input opens while the enemies begin to advance. Update handles pause edges and keyboard input,
 * and CheckCard, CheckResult, CorrectAni and FillEnergy form a timed chain that resolves each pair
 * of flipped cards. gameIndex, selectIndex and the counters are shared by every step, and the
 * steps are chained with Invoke by method name, so renaming any invoked method silently breaks the
 * sequence.
 */
using DG.Tweening;
using ETHotfix;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Debug = Debuger;

public class GamePrimaryT30L3 : GameBasePanel
{
    public Transform title;
    public GameObject finger;
    public Transform plane;
    public Transform energy;
    public Transform cardParent;
    public Transform enemyParent;
    public GameObject[] enemy;
    public GameObject[] card;
    public GameObject laser;
    public GameObject clearance;
    public GameObject gameover;
    public DOTweenAnimation redScreen;
    public DOTweenAnimation timeOver;
    /// <summary>
    /// Seconds the start title stays up before HideStartTitle starts the first round.
    /// </summary>
    float mShowStartTitleTime = 4;

    #region 参数
    int gameIndex;                                                       //每日任务类型
    /// <summary>
    /// widthSize, heightSize and curCardCount are indexed by gameIndex, and width times height
    /// equals the card count (3x2=6, 4x2=8, 5x2=10); MoveFinger relies on slot index = row * width
    /// + column.
    /// </summary>
    int[] widthSize = new int[] { 3, 4, 5 };                             //卡牌宽度
    int[] heightSize = new int[] { 2, 2, 2 };                            //卡牌高度
    int curItemIndex;                                                    //当前指针指向
    /// <summary>
    /// Grid indices of the cards flipped this turn; CheckCard refuses an index already stored here,
    /// so the same card cannot fill both entries.
    /// </summary>
    int[] selectIndex = new int[2] { -1, -1 };                           //选中的卡牌的2个索引 初始为-1
    int[] curCardCount = new int[] { 6, 8, 10 };
    GamePlayModeEnum currentMode;                                        //Pk模式还是每日任务模式 
    GameObject[] curCard;                                               //当前卡牌
    /// <summary>
    /// Pair id of each slot, with every id appearing exactly twice; it also selects the prefab from
    /// card, so card needs at least curCardCount / 2 entries.
    /// </summary>
    int[] curCardNumber;                                                 //生成的卡牌索引
    /// <summary>
    /// Pause state seen on the previous frame, so Update reacts only on the frames where pause
    /// starts or ends.
    /// </summary>
    bool isPreviousPause = false;
    bool isShowFinger;
    bool isEnemyMove;
    bool isEnemyStartFly;
    /// <summary>
    /// Set by the inner scan in MoveFinger to break out of the outer loop as well, and cleared
    /// immediately after, so it is false between key presses.
    /// </summary>
    bool isCatchPos;//是否找到了卡片
    bool isRedColor;//战斗机是否变红
    /// <summary>
    /// Counts the cards flipped this turn and doubles as the write position in selectIndex, so it
    /// must be 0 or 1 whenever CheckCard stores an index.
    /// </summary>
    int checkCardCount;//翻开了几张牌
    /// <summary>
    /// Counts CheckResult calls; each flip invokes one, and only the second of a turn compares the
    /// pair.
    /// </summary>
    int checkResultCount;//检查次数
    /// <summary>
    /// Number of pairs matched this round; it also picks the next energy slot to fill.
    /// </summary>
    int energyCount;//总共获取的能量
    Vector3 planeStartPos = new Vector3(0, -520, 0);
    Vector3 planeStopPos = new Vector3(0, -221, 0);
    /// <summary>
    /// Ten enemies per round; InitEnemy reads positions[i] for each, so enemyParent needs at least
    /// ten spawn points.
    /// </summary>
    GameObject[] curEnemy = new GameObject[10];
    /// <summary>
    /// enemySpeed is in local units per second during the slow approach; enemyStopDis is how far
    /// from the plane the nearest enemy should be when the fast opening flight ends.
    /// </summary>
    float enemySpeed = 12;
    float enemyStopDis = 570;
    /// <summary>
    /// Chosen so the nearest enemy covers the gap down to enemyStopDis in enemyStartFlyTime: a
    /// nearest spawn 900 units away gives (900 - 570) / 1 = 330 units per second.
    /// </summary>
    float enemyStartSpeed;
    float enemyStartFlyCurTime;
    float enemyStartFlyTime = 1;
    /// <summary>
    /// Index of the enemy whose spawn point is closest to the plane; it is the only enemy
    /// EnemyMoveMent checks against the warning and failure distances.
    /// </summary>
    int minDistanceIndex;
    Spine.Unity.SkeletonGraphic planeSkeleton;
    /// <summary>
    /// Looping red flash on the shield, started by EnemyMoveMent and killed in ResetData so it does
    /// not carry into the next round.
    /// </summary>
    Tweener shieldTween;
    LaserLines laserLines;

    PkResultTypeEnum pkResult;

    #endregion
    /// <summary>
    /// Setting this moves the pointer finger; while paused the index is only stored, and Update
    /// reassigns it on unpause to redraw the finger.
    /// </summary>
    public int CurItemIndex
    {
        set
        {
            finger.SetActive(false);
            curItemIndex = value;
            if (isPause)
            {
                return;
            }
            // The finger's parent is placed on the slot of the active layout, offset by (40, -40)
            // from the slot's position.
            finger.transform.parent.localPosition = cardParent.GetChild(gameIndex).GetChild(curItemIndex).localPosition + new Vector3(40, -40, 0);
            finger.SetActive(true);
            finger.GetComponent<Animator>().SetBool("isPlay", true);
            // The select sound plays on every assignment, including when the same index is
            // reassigned only to refresh the finger.
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectSelect);
        }
        get
        {
            return curItemIndex;
        }
    }

    protected override void Start()
    {

        base.Start();


        // Init must run first because PlaneEnter and BlastPlane use planeSkeleton; GetGamePlayInfo
        // must run before any code that reads gameIndex.
        Init();
        GetGamePlayInfo();
        Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, title, 30, 3);
        PlayTitleAnim();
        Invoke("PlayerLevelNameSound", 0.5f);
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
        // HideStartTitle leads into GameStart, so gameplay begins only after the title has been
        // shown for mShowStartTitleTime seconds.
        Invoke("HideStartTitle", mShowStartTitleTime);
    }


    void Init()
    {
        planeSkeleton = plane.GetComponent<Spine.Unity.SkeletonGraphic>();
    }
    /// <summary>
    /// 获取每日任务类型
    /// </summary>
    void GetGamePlayInfo()
    {
        if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
        {
            Debug.Log("PK模式");
            currentMode = GamePlayModeEnum.Pk;
            // The PK manager reports a 1-based game number, and subtracting 1 makes it index the
            // size arrays and the child layouts.
            gameIndex = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex() - 1;

        }
        else
        {
            Debug.Log("每日任务模式");
            currentMode = GamePlayModeEnum.DayTask;
            // Daily task mode always starts at the smallest layout and moves up through NextLevel.
            gameIndex = 0;

        }


    }
    /// <summary>
    /// 播放标题特效
    /// </summary>
    void PlayTitleAnim()
    {
        title.localScale = Vector3.one;
        DOTweenAnimation[] dOTweenAnimations = title.GetComponentsInChildren<DOTweenAnimation>();
        for (int i = 0; i < dOTweenAnimations.Length; i++)
        {
            dOTweenAnimations[i].DOPlayForward();
        }
    }
    void PlayerLevelNameSound()
    {
        SingletonMono<SoundMgr>.Instance.PlayGameTitleSound(StageTypeEnum.Primary, 30, 3);
    }
    void HideStartTitle()
    {
        // The title is hidden by scaling it to zero, not by deactivating it, and PlayTitleAnim
        // restores the scale to one.
        title.GetComponent<RectTransform>().localScale = Vector3.zero;
        GameStart();
    }
    void GameStart()
    {
        ResetData();
        PlaneEnter();
    }
    /// <summary>
    /// Puts the shared round state back to its start values; it runs at the start of every round,
    /// including retries after a failure and the next daily level.
    /// </summary>
    void ResetData()
    {
        clearance.SetActive(false);
        gameover.SetActive(false);
        //清除爆炸效果
        plane.GetChild(0).gameObject.SetActive(false);
        plane.Find("MagicSwordHitYellow").gameObject.SetActive(false);
        isEnemyMove = false;
        isShowFinger = false;
        isRedColor = false;
        energyCount = 0;
        checkCardCount = 0;
        checkResultCount = 0;
        if (shieldTween != null)
        {
            shieldTween.Kill(true);
            shieldTween = null;
        }
        for (int i = 0; i < selectIndex.Length; i++)
        {
            selectIndex[i] = -1;
        }
        // Hides every card layout; ShowCard later activates only the one for gameIndex.
        for (int i = 0; i < cardParent.childCount; i++)
        {
            cardParent.GetChild(i).gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 进入战斗机
    /// </summary>
    void PlaneEnter()
    {
        planeSkeleton.AnimationState.SetAnimation(0, "daiji", true);
        plane.localPosition = planeStartPos;
        // PlaneEnterComplete runs when this one-second linear flight ends, so enemies only appear
        // once the plane has arrived.
        plane.DOLocalMove(planeStopPos, 1).SetEase(Ease.Linear).SetAutoKill(true).OnComplete(PlaneEnterComplete).Play();
        plane.Find("shield").gameObject.SetActive(false);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L3PlaneEnter");
    }
    void PlaneEnterComplete()
    {
        //战斗机变绿
        plane.Find("shield").gameObject.SetActive(true);
        plane.Find("shield").GetComponent<Spine.Unity.SkeletonGraphic>().color = new Color(1, 1, 1, 1);
        SingletonMono<SoundMgr>.Instance.StopClip("T30L3PlaneEnter");
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L3Shield");

        //隐藏所有能量
        for (int j = 0; j < energy.GetChild(gameIndex).childCount; j++)
        {
            energy.GetChild(gameIndex).GetChild(j).GetChild(0).gameObject.SetActive(false);
        }
        energy.GetChild(gameIndex).gameObject.SetActive(true);
        InitEnemy();
    }
    //生成10个敌机
    /// <summary>
    /// 初始化敌机
    /// </summary>
    void InitEnemy()
    {
        Transform[] positions = new Transform[enemyParent.childCount];
        for (int i = 0; i < positions.Length; i++)
        {
            positions[i] = enemyParent.GetChild(i);
        }

        Transform temp = null;
        int index = 0;
        // Partial Fisher–Yates-style shuffle: each of the first curEnemy.Length positions is
        // swapped with a random one from the whole array, so the enemies land on a random subset
        // of spawn points.
        for (int i = 0; i < curEnemy.Length; i++)
        {

            index = Random.Range(0, positions.Length);
            temp = positions[i];
            positions[i] = positions[index];
            positions[index] = temp;
        }
        float angle = 0;
        float oldDistance = 0;
        float distance = 0;
        for (int i = 0; i < curEnemy.Length; i++)
        {
            // Each enemy is parented to its spawn point, so its own localPosition is its offset
            // from that point, and movement code adds the parent's position back when it measures
            // distance.
            curEnemy[i] = Instantiate(enemy[Random.Range(0, enemy.Length)], positions[i]);
            curEnemy[i].transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            for (int j = 0; j < curEnemy[i].transform.GetChild(0).GetChild(0).childCount; j++)
            {
                curEnemy[i].transform.GetChild(0).GetChild(0).GetChild(j).GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            }
            angle = Angle_360(curEnemy[i].transform.parent.localPosition, plane.localPosition);
            // Child 0, which holds the visuals, is turned to the angle from the spawn point to the
            // plane, offset by -90 degrees.
            curEnemy[i].transform.GetChild(0).localEulerAngles = new Vector3(0, 0, angle - 90);
            // oldDistance == 0 marks that no nearest distance has been recorded yet, so the first
            // enemy seeds the minimum and later enemies replace it only when they are strictly
            // closer.
            if (oldDistance == 0)
            {
                minDistanceIndex = 0;
                oldDistance = Vector2.Distance(curEnemy[i].transform.parent.localPosition, plane.localPosition);
            }
            else
            {
                distance = Vector2.Distance(curEnemy[i].transform.parent.localPosition, plane.localPosition);
                if (oldDistance > distance)
                {
                    oldDistance = distance;
                    minDistanceIndex = i;
                }
            }


        }
        enemyStartSpeed = (oldDistance - enemyStopDis) / enemyStartFlyTime;
        isEnemyStartFly = true;

    }
    /// <summary>
    /// Returns the direction from 'from' to 'to' in degrees, in the range -180 to 180, measured
    /// from the positive x axis.
    /// </summary>
    public float Angle_360(Vector3 from, Vector3 to)
    {
        //三角函数求的角
        //from为一个坐标  一般是原点(0.0)  to是目的点
        float x = to.x - from.x;
        float y = to.y - from.y;
        float tan = Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(y, 2));

        //三角函数公式求的角度
        float cos = x / tan;
        float rad = Mathf.Acos(cos);
        // 180 / (PI / rad) equals rad * 180 / PI. Example: from (0,0) to (0,-1) gives cos 0, rad
        // PI/2 and 90 degrees, and the negative y flips it to -90.
        float angle = 180 / (Mathf.PI / rad);

        //角度更根据象限修改
        if (y < 0)
        {
            angle = -angle;
        }
        else if ((y == 0) && (x < 0))
        {
            angle = 180;
        }

        return angle;
    }
    /// <summary>
    /// 敌机开始飞行
    /// </summary>
    void EnemyStartFly()
    {
        for (int i = 0; i < curEnemy.Length; i++)
        {
            curEnemy[i].transform.localPosition = curEnemy[i].transform.localPosition + (plane.localPosition - curEnemy[i].transform.parent.localPosition).normalized * Time.deltaTime * enemyStartSpeed;
        }
        enemyStartFlyCurTime += Time.deltaTime;
        // After enemyStartFlyTime seconds the fast flight stops; InitCard must run before
        // PlaneShootLaser because the lasers target the new cards.
        if (enemyStartFlyCurTime >= enemyStartFlyTime)
        {
            isEnemyStartFly = false;
            enemyStartFlyCurTime = 0;
            InitCard();
            PlaneShootLaser();
        }

    }
    /// <summary>
    /// 初始化卡牌
    /// </summary>
    void InitCard()
    {
        curCard = new GameObject[curCardCount[gameIndex]];
        curCardNumber = new int[curCardCount[gameIndex]];
        // Lays out the ids in pairs before shuffling: 6 cards give [0,0,1,1,2,2].
        for (int i = 0; i < curCardNumber.Length / 2; i++)
        {
            curCardNumber[i * 2] = i;
            curCardNumber[i * 2 + 1] = i;
        }
        int num = 0;
        int temp;
        for (int i = 0; i < curCardNumber.Length; i++)
        {
            // Each slot swaps with a random slot anywhere in the array, so the pairs end up
            // scattered over the grid.
            num = Random.Range(0, curCardNumber.Length);
            temp = curCardNumber[i];
            curCardNumber[i] = curCardNumber[num];
            curCardNumber[num] = temp;
        }
        for (int i = 0; i < curCard.Length; i++)
        {
            // The card becomes child 0 of slot i; MoveFinger treats an active child 0 as a card
            // still on the board.
            curCard[i] = Instantiate(card[curCardNumber[i]], cardParent.GetChild(gameIndex).GetChild(i));
            curCard[i].transform.localPosition = Vector3.zero;
            SetEvent(curCard[i].transform);
        }


    }
    /// <summary>
    /// 战斗机出发射子弹
    /// </summary>
    void PlaneShootLaser()
    {
        GameObject[] arr = new GameObject[curCard.Length];
        float delay = 0;
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i] = Instantiate(laser, plane.parent);
            // Every laser reports a delay, and only the last one is kept to time ShowCard.
            delay = arr[i].GetComponent<LaserLines>().Play(plane.gameObject, curCard[i]);
        }
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L3CreateCardLaser", false, 1);
        Invoke("ShowCard", delay);
    }
    void ShowCard()
    {
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L3CreateCard", false, 1);
        cardParent.GetChild(gameIndex).gameObject.SetActive(true);
        for (int i = 0; i < curCard.Length; i++)
        {
            curCard[i].GetComponent<DOTweenAnimation>().DOPlay();
        }
        // The finger and the enemy advance both start one second after the cards appear, so the
        // countdown and input begin together.
        Invoke("ShowFingers", 1);
        Invoke("EnemyStartMove", 1);
        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT30L3");
    }
    /// <summary>
    /// 显示指针并开启点击
    /// </summary>
    void ShowFingers()
    {
        isShowFinger = true;
        // Sets the finger on slot 0 first, because SetClick and MoveFinger work from the current
        // index.
        CurItemIndex = 0;
        SetClick(true);
    }
    /// <summary>
    /// 敌机开始行动
    /// </summary>
    void EnemyStartMove()
    {
        isEnemyMove = true;

    }
    /// <summary>
    /// 敌机移动 如果敌机碰到战斗机则回到起点
    /// </summary>
    void EnemyMoveMent()
    {
        for (int i = 0; i < curEnemy.Length; i++)
        {
            // Same straight-line motion as EnemyStartFly, but at the slow enemySpeed.
            curEnemy[i].transform.localPosition = curEnemy[i].transform.localPosition + (plane.localPosition - curEnemy[i].transform.parent.localPosition).normalized * Time.deltaTime * enemySpeed;
        }
        // Only the nearest enemy's distance is checked. It starts near enemyStopDis (570), so at
        // 12 units per second the warning at 210 comes after about (570 - 210) / 12 = 30 seconds
        // and failure at 150 about 5 seconds later.
        float distance = Vector2.Distance(plane.localPosition, curEnemy[minDistanceIndex].transform.localPosition + curEnemy[minDistanceIndex].transform.parent.localPosition);
        // The warning fires once per round because isRedColor stays true; on that frame the else
        // branch is skipped, so failure is checked from the next frame on.
        if (!isRedColor && distance <= 210)
        {
            isRedColor = true;
            shieldTween = plane.Find("shield").GetComponent<Spine.Unity.SkeletonGraphic>().DOColor(new Color(1, 0, 0, 1), 0.2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).Play();
            Invoke("PlayAlert", 2);
        }
        else if (distance <= 150)
        {
            // Stopping movement and input here keeps this branch from running again while the
            // failure sequence plays.
            isEnemyMove = false;
            isShowFinger = false;
            finger.SetActive(false);
            SetClick(false);
            TimeOver();
        }


    }
    void PlayAlert()
    {
        // The looping alert starts only if enemies are still advancing two seconds after the
        // warning, so a round already won or lost does not start it.
        if (isEnemyMove)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T30L3Alert", true, 1);
        }
    }
    //Time Over
    void TimeOver()
    {
        timeOver.gameObject.SetActive(true);
        timeOver.DORestart();
        redScreen.gameObject.SetActive(true);
        redScreen.DORestart();
        // The plane explodes 1.2 seconds after the time-over banner and red screen start.
        Invoke("BlastPlane", 1.2f);
    }
    /// <summary>
    /// 战斗机爆炸
    /// </summary>
    void BlastPlane()
    {
        timeOver.gameObject.SetActive(false);
        planeSkeleton.AnimationState.SetAnimation(0, "baozha", false);
        plane.GetChild(0).gameObject.SetActive(true);
        plane.Find("shield").gameObject.SetActive(false);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L3Blast");
        // FailedLevel follows one second after the explosion starts.
        Invoke("FailedLevel", 1);
    }
    /// <summary>
    /// 游戏失败
    /// </summary>
    void FailedLevel()
    {
        plane.localPosition = planeStartPos;
        // Hides every energy layout, not just the current one, before the round is retried or
        // handed back to PK.
        for (int i = 0; i < energy.childCount; i++)
        {
            energy.GetChild(i).gameObject.SetActive(false);
        }
        redScreen.DOPause();
        redScreen.gameObject.SetActive(false);
        SingletonMono<SoundMgr>.Instance.StopClip("T30L3Alert");
        // Matched cards are only deactivated, so the null check skips slots whose objects have
        // already been destroyed.
        for (int i = 0; i < curCard.Length; i++)
        {
            if (curCard[i] != null)
            {
                Destroy(curCard[i]);
            }
        }
        for (int i = 0; i < curEnemy.Length; i++)
        {
            Destroy(curEnemy[i]);
        }

        SingletonMono<SoundMgr>.Instance.PlayClip("T30L3FailLevel");
        gameover.SetActive(true);
        gameover.GetComponent<DOTweenAnimation>().DORestart();
        // errorCount is inherited from GameBasePanel and counts failed rounds.
        errorCount++;
        if (currentMode == GamePlayModeEnum.Pk)
        {
            pkResult = PkResultTypeEnum.Lose;
            Invoke("PKResult", 2);
        }
        else
        {

            // Daily task mode retries the same layout, because gameIndex is left unchanged.
            Invoke("GameStart", 2);
        }
    }

    private void Update()
    {
        // On the frame pause starts, clicks are disabled and the finger is hidden; on the frame it
        // ends, reassigning CurItemIndex redraws the finger before clicks are enabled again.
        if (GetPause() && !isPreviousPause)
        {
            isPreviousPause = true;
            if (isShowFinger == true)
            {
                SetClick(false);
                finger.SetActive(false);
            }
        }
        else if (!GetPause() && isPreviousPause == true)
        {
            isPreviousPause = false;
            if (isShowFinger == true)
            {
                CurItemIndex = curItemIndex;
                SetClick(true);
            }
        }
        // Keyboard input and the play timer run only while the finger is shown, that is, while the
        // player may pick cards.
        if (isShowFinger == true && GetPause() == false)
        {
            MoveFinger();
            ConfirmButton();
            TimerCount();
        }
    }
    //使用固定的时间处理物理运动
    private void FixedUpdate()
    {
        if (!GetPause() && isEnemyStartFly)
        {
            EnemyStartFly();
        }
        if (!GetPause() && isEnemyMove)
        {
            EnemyMoveMent();
        }
    }
    //箭头移动函数
    void MoveFinger()
    {
        int less = 0;
        if (Input.GetKeyDown(KeyCode.LeftArrow)) //左按钮
        {
            // less is the current column; there is nothing to the left of column 0.
            less = curItemIndex % widthSize[gameIndex];//求余数 判断当前索引在多少行里
            if (less > 0)
            {
                // Scans the current row first (j = 0), then the rows above by increasing distance,
                // then the rows below, with add shifting the index by whole rows.
                for (int j = 0; j < heightSize[gameIndex]; j++)
                {
                    int add = 0;
                    if (curItemIndex / widthSize[gameIndex] - j >= 0)
                    {

                        add = -widthSize[gameIndex] * j;

                    }
                    else
                    {
                        add = widthSize[gameIndex] * (j - curItemIndex / widthSize[gameIndex]);

                    }
                    // Columns are tried nearest first. For example, 4x2 at index 6 (row 1, column
                    // 2) checks 5 and 4, then 1 and 0 in the row above.
                    for (int i = 1; i <= less; i++)
                    {

                        if (cardParent.GetChild(gameIndex).GetChild((curItemIndex - i + add)).GetChild(0).gameObject.activeSelf)
                        {
                            CurItemIndex = curItemIndex - i + add;

                            isCatchPos = true;
                            break;
                        }

                    }
                    if (isCatchPos)
                    {
                        isCatchPos = false;
                        break;
                    }
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow)) //右按钮
        {
            less = curItemIndex % widthSize[gameIndex];//求余数 判断当前索引在多少行里
            // Nothing to the right of the last column; the inner loop then tries columns less + 1
            // up to width - 1, nearest first.
            if (less < widthSize[gameIndex] - 1)
            {
                for (int j = 0; j < heightSize[gameIndex]; j++)
                {
                    int add = 0;
                    if (curItemIndex / widthSize[gameIndex] - j >= 0)
                    {
                        add = -widthSize[gameIndex] * j;

                    }
                    else
                    {
                        add = widthSize[gameIndex] * (j - curItemIndex / widthSize[gameIndex]);

                    }
                    for (int i = 1; i < (widthSize[gameIndex] - less); i++)
                    {

                        if (cardParent.GetChild(gameIndex).GetChild((curItemIndex + i + add)).GetChild(0).gameObject.activeSelf)
                        {

                            CurItemIndex = curItemIndex + i + add;
                            isCatchPos = true;
                            break;
                        }

                    }
                    if (isCatchPos)
                    {
                        isCatchPos = false;
                        break;
                    }
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))//上按钮
        {
            // less is the current row; rows above are tried nearest first.
            less = curItemIndex / widthSize[gameIndex];//求当前索引行数
            if (less > 0)
            {
                for (int i = 1; i <= less; i++)
                {

                    //从索引的位置向上遍历 有卡片就选择 遍历到对应索引列停止
                    for (int j = 0; j < widthSize[gameIndex]; j++)
                    {
                        // In each row the scan tries the same column first, then the columns to
                        // its left, then the columns to its right. For example, 5x2 at index 7
                        // (row 1, column 2) checks 2, 1, 0, 3, 4.
                        if (j <= curItemIndex % widthSize[gameIndex])
                        {
                            if (cardParent.GetChild(gameIndex).GetChild((curItemIndex - i * widthSize[gameIndex] - j)).GetChild(0).gameObject.activeSelf)
                            {
                                CurItemIndex = curItemIndex - i * widthSize[gameIndex] - j;
                                isCatchPos = true;
                                break;
                            }
                        }
                        else
                        {
                            if (cardParent.GetChild(gameIndex).GetChild((curItemIndex - i * widthSize[gameIndex] + j - curItemIndex % widthSize[gameIndex])).GetChild(0).gameObject.activeSelf)
                            {
                                CurItemIndex = curItemIndex - i * widthSize[gameIndex] + j - curItemIndex % widthSize[gameIndex];
                                isCatchPos = true;
                                break;
                            }
                        }
                    }
                    if (isCatchPos)
                    {
                        isCatchPos = false;
                        break;
                    }
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))//下按钮
        {
            // Mirror of the up case for the rows below; for example, 5x2 at index 2 checks 7, 6,
            // 5, 8, 9.
            less = curItemIndex / widthSize[gameIndex];
            if (less < heightSize[gameIndex] - 1)
            {
                for (int i = 1; i < (heightSize[gameIndex] - less); i++)
                {
                    //从索引的位置向下遍历 有卡片就选择 遍历到对应索引列停止
                    for (int j = 0; j < widthSize[gameIndex]; j++)
                    {
                        if (j <= curItemIndex % widthSize[gameIndex])
                        {
                            if (cardParent.GetChild(gameIndex).GetChild((curItemIndex + i * widthSize[gameIndex] - j)).GetChild(0).gameObject.activeSelf)
                            {
                                CurItemIndex = curItemIndex + i * widthSize[gameIndex] - j;
                                isCatchPos = true;
                                break;
                            }
                        }
                        else
                        {
                            if (cardParent.GetChild(gameIndex).GetChild((curItemIndex + i * widthSize[gameIndex] + j - curItemIndex % widthSize[gameIndex])).GetChild(0).gameObject.activeSelf)
                            {
                                CurItemIndex = curItemIndex + i * widthSize[gameIndex] + j - curItemIndex % widthSize[gameIndex];
                                isCatchPos = true;
                                break;
                            }
                        }
                    }
                    if (isCatchPos)
                    {
                        isCatchPos = false;
                        break;
                    }
                }
            }
        }


    }
    //确认按钮
    void ConfirmButton()
    {
        // The inherited input manager's Enter and the keypad Enter both confirm.
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            CheckCard();
        }
    }
    /// <summary>
    /// 检查卡牌
    /// </summary>
    void CheckCard()
    {
        //选择未翻开的卡牌
        if (CurItemIndex != selectIndex[0] && CurItemIndex != selectIndex[1])
        {
            selectIndex[checkCardCount] = CurItemIndex;
            checkCardCount++;
            // After the second card, input closes until CheckResult or FillEnergy opens it again.
            if (checkCardCount == 2)
            {
                isShowFinger = false;
                finger.SetActive(false);
                SetClick(false);
            }
            if (checkCardCount == 2)
            {
                // With one pair left, only two cards remain on the board, so the second pick
                // completes the last pair and the enemies are stopped at once.
                if (energyCount == curCardCount[gameIndex] / 2 - 1)
                {
                    isEnemyMove = false;
                }
            }

            // The flip plays at double speed, and each flip schedules its own CheckResult 0.8
            // seconds later.
            curCard[CurItemIndex].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "fanpai1", false).TimeScale = 2f;
            SingletonMono<SoundMgr>.Instance.PlayClip("T30L3CheckCard");
            Invoke("CheckResult", 0.8f);
        }


    }
    void CheckResult()
    {
        checkResultCount++;
        // Only the second call of a turn compares the cards, by pair id, and resets both counters
        // so the next turn starts clean.
        if (checkResultCount == 2)
        {
            checkCardCount = 0;
            checkResultCount = 0;
            if (curCardNumber[selectIndex[0]] == curCardNumber[selectIndex[1]])
            {
                // currectCount is inherited from GameBasePanel and counts matched pairs.
                currectCount++;
                CorrectAni();
            }
            else
            {
                for (int i = 0; i < selectIndex.Length; i++)
                {
                    curCard[selectIndex[i]].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "fanpai2", false).TimeScale = 2f;
                    // Clearing the selection after a miss lets those two cards be chosen again.
                    selectIndex[i] = -1;
                }
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                // Input comes back only if the enemies are still advancing; otherwise the round
                // has already ended.
                if (isEnemyMove)
                {
                    isShowFinger = true;
                    CurItemIndex = curItemIndex; SetClick(true);
                }
            }

        }
    }
    //牌是对的 播放缩小动画飞向能量条
    void CorrectAni()
    {
        for (int i = 0; i < selectIndex.Length; i++)
        {
            curCard[selectIndex[i]].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
            // Each matched card flies for one second toward the energy slot numbered energyCount;
            // subtracting its slot's localPosition turns the target into the card's own local
            // space.
            curCard[selectIndex[i]].transform.DOLocalMove(energy.GetChild(gameIndex).GetChild(energyCount).localPosition - curCard[selectIndex[i]].transform.parent.localPosition, 1f).SetAutoKill(true).Play();
        }
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L3CardFly");
        //隐藏牌 亮能量条
        Invoke("FillEnergy", 1f);

    }
    //填充能量 播放激活音效 
    void FillEnergy()
    {
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
        for (int i = 0; i < selectIndex.Length; i++)
        {
            curCard[selectIndex[i]].SetActive(false);
        }
        energy.GetChild(gameIndex).GetChild(energyCount).GetChild(0).gameObject.SetActive(true);
        energyCount++;
        // All pairs matched: the shield drops, the enemies explode after 0.66 seconds and the
        // round ends after 1.8 seconds.
        if (energyCount == curCardCount[gameIndex] / 2)
        {
            //顺便把护盾消除
            plane.Find("shield").gameObject.SetActive(false);
            plane.Find("MagicSwordHitYellow").gameObject.SetActive(true);
            SingletonMono<SoundMgr>.Instance.StopClip("T30L3Alert");
            Invoke("EnemyBlast", 0.66f);
            Invoke("NextLevel", 1.8f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T30L3Laser");
        }
        else
        {

            if (isEnemyMove)
            {
                // Moves the finger to the next remaining card after the last one picked, wrapping
                // to the start. With 6 cards at index 4 it checks 5, then 0, 1, 2 and so on.
                for (int i = 1; i < curCardCount[gameIndex]; i++)
                {
                    if ((curItemIndex + i) < curCardCount[gameIndex])
                    {
                        if (curCard[CurItemIndex + i].activeSelf)
                        {
                            isShowFinger = true;
                            CurItemIndex += i; SetClick(true);
                            break;
                        }
                    }
                    else
                    {
                        if (curCard[CurItemIndex + i - curCardCount[gameIndex]].activeSelf)
                        {
                            isShowFinger = true;
                            CurItemIndex = CurItemIndex + i - curCardCount[gameIndex]; SetClick(true);
                            break;
                        }
                    }


                }

            }


        }
    }
    /// <summary>
    /// 敌机爆炸
    /// </summary>
    void EnemyBlast()
    {
        for (int i = 0; i < curEnemy.Length; i++)
        {
            curEnemy[i].transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "baozha", false);
            curEnemy[i].transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            // The one-second delay on Destroy lets the explosion animation play before the enemy
            // is removed.
            Destroy(curEnemy[i], 1f);
        }
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L3EnemyBlast");
    }
    //进入下一关
    void NextLevel()
    {
        planeSkeleton.AnimationState.SetAnimation(0, "daiji", true);
        //闯关成功动画
        clearance.SetActive(true);
        clearance.GetComponent<DOTweenAnimation>().DORestart();
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L3PassLevel");

        if (currentMode == GamePlayModeEnum.Pk)
        {
            pkResult = PkResultTypeEnum.Win;
            Invoke("PKResult", 2);
        }
        else
        {
            // Index 2 is the largest layout, so daily task mode ends there and sends the score;
            // otherwise it moves to the next larger layout.
            if (gameIndex == 2)
            {
                //最后一个游戏
                Invoke("GameOverSendScore", 2f);
            }
            else
            {

                gameIndex++;
                for (int i = 0; i < energy.childCount; i++)
                {

                    energy.GetChild(i).gameObject.SetActive(false);
                }
                plane.localPosition = planeStartPos;
                Invoke("GameStart", 2);
            }
        }


    }
    //触发器设置
    void SetEvent(Transform buttonTransfrom)
    {
        EventTrigger trigger = buttonTransfrom.gameObject.GetComponent<EventTrigger>();
        if (trigger == null)
            trigger = buttonTransfrom.gameObject.AddComponent<EventTrigger>();

        // Replacing the trigger list keeps exactly one click entry even if the prefab already had
        // triggers.
        trigger.triggers = new List<EventTrigger.Entry>();

        EventTrigger.Entry clickEntry = new EventTrigger.Entry();
        clickEntry.eventID = EventTriggerType.PointerClick;
        clickEntry.callback = new EventTrigger.TriggerEvent();
        UnityAction<BaseEventData> click = new UnityAction<BaseEventData>((BaseEventData arg0) =>
        {
            // The slot's name is parsed as its grid index, so each slot under a layout must be
            // named with its own index, or int.Parse throws.
            CurItemIndex = int.Parse(buttonTransfrom.parent.name);
            CheckCard();
        });
        clickEntry.callback.AddListener(click);

        trigger.triggers.Add(clickEntry);
        // Clicks stay off until SetClick enables them, once the cards are shown.
        trigger.enabled = false;
    }
    //设置点击是否生效
    void SetClick(bool isTrigger)
    {
        // gameIndex above 2 has no layout, so the call returns without touching the cards.
        if (gameIndex > 2)
        {
            return;
        }
        for (int i = 0; i < curCard.Length; i++)
        {
            curCard[i].GetComponent<EventTrigger>().enabled = isTrigger;
        }
    }
    void PKResult()
    {
        SingletonMono<PkQuestionMgr>.Instance.NextGame(pkResult);
    }
    void TimerCount()
    {
        // timerCount is inherited from GameBasePanel and grows only while the player can act, so
        // pauses and animations are not counted.
        timerCount += Time.deltaTime;
    }
}
