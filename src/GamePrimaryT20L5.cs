/*
 * Runs a three-level arithmetic racing game: a question of three numbers joined by plus or minus
 * is shown, three boxes carrying the answer and two near-miss values scroll toward a car, and the
 * player moves the car between three lanes with arrow keys or vertical swipes. Timed Invoke calls
 * chain the stages from title to car entry, ground scroll, question, box launch, hit check and
 * result, and gameIndex picks each level's ranges and timings. Three correct hits clear a level
 * and two wrong hits end the game. PK mode reports a win or loss after one level, while the daily
 * task climbs through all three levels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using ETHotfix;
using Solraro;

public class GamePrimaryT20L5 : GameBasePanel
{
    #region Public Veriable
    public Transform title;

    public GameObject front;
    public GameObject car;
    private SkeletonGraphic carSkeleton;
    public GameObject question;
    private DOTweenAnimation questionAni;
    private Text questionText;
    public GameObject bg;
    public Transform hp;
    public Transform[] bombBox;
    public GameObject clearance;
    public GameObject gameover;
    public GameObject slidePanel;
    #endregion

    #region Script Veriable
    /// <summary>
    /// Seconds the title stays up before HideStartTitle starts play.
    /// </summary>
    private float mShowStartTitleTime = 4.0f;

    private GamePlayModeEnum currentMode;

    /// <summary>
    /// Lane the car is in: 0 top, 1 middle, 2 bottom. It is written through CurItemIndex so the car
    /// tweens to match.
    /// </summary>
    private int curItemIndex = 1;
    private int rowCount = 3;
    /// <summary>
    /// Slots 0 to 2 are the shown operands in order, and slot 3 is the answer.
    /// </summary>
    private int[] number = new int[4];
    /// <summary>
    /// Answer bounds per level, indexed by gameIndex. With the +1 in SetQuestion, answers run 1 to
    /// 6 on level 0, 3 to 8 on level 1 and 5 to 10 on level 2.
    /// </summary>
    private int[] answerMaxRange = new int[3] { 6, 8, 10 };
    private int[] answerMinRange = new int[3] { 1, 3, 5 };
    private enum Simbol { Plus, Minus }
    /// <summary>
    /// Per-level upper bound for a drawn operand such as number[2].
    /// </summary>
    private int[] numberMax = new int[3] { 6, 9, 9 };
    private int numberMin = 1;
    private Simbol[] answerSimbol = new Simbol[2];
    /// <summary>
    /// Value shown on each of the three boxes, in the same order as bombBox.
    /// </summary>
    private int[] result = new int[3];
    private System.Collections.Generic.List<int> randomResult = new System.Collections.Generic.List<int>();
    /// <summary>
    /// Offsets from the answer tried as wrong choices; only results from 0 up to just below the
    /// level's answer maximum are kept.
    /// </summary>
    private int[] randomResultRange = new int[4] { -2, -1, 1, 2 };
    private int[] randomFakeNumber = new int[2];
    private bool isFirstQuestion = true;
    #region Game Setting
    private float bgExitPos = -1280;
    private float bombBoxExitPos = -1920;
    private Vector3 startPos = new Vector3(-847, 0, 0);
    private float stopPos = -377;
    private float exitPos = 822;
    /// <summary>
    /// Vertical gap between lanes in local units.
    /// </summary>
    private float carMoveDistance = 246;
    private float carMoveTime = 0.2f;
    /// <summary>
    /// World-space x gap between the first box and the car at which lane changes lock.
    /// </summary>
    private float dontMoveDistance = 4.0f;
    /// <summary>
    /// Smaller x gap at which the car counts as hitting the boxes.
    /// </summary>
    private float hitBoxDistance = 2;
    /// <summary>
    /// Lives; also picks the car animation suffix through 3 - carHP.
    /// </summary>
    private int carHP = 2;
    //Game Setting
    private float[] useTime = new float[3] { 5, 4, 3 };
    /// <summary>
    /// Seconds, per level, between showing a question and launching the boxes.
    /// </summary>
    private float[] waitTime = new float[3] { 3, 4, 5 };
    /// <summary>
    /// Seconds, per level, after a hit before the next step runs.
    /// </summary>
    private float[] useStartTime = new float[3] { 1.5f, 1.2f, 0.9f};
    /// <summary>
    /// Kept alive with autoKill off so they can be paused, played and restarted repeatedly.
    /// </summary>
    private Tweener bgTween;
    private Tweener boxTween;

    private SlideContent slideControl;
    #endregion

    private Action<Texture2D> onComplete;

    /// <summary>
    /// Current level, 0 to 2; it indexes every per-level array above.
    /// </summary>
    private int gameIndex;
    /// <summary>
    /// True while the player may change lanes; Update moves the car and checks distance only while
    /// it is set.
    /// </summary>
    private bool isShowFinger;
    /// <summary>
    /// Set once the boxes reach the car, so CheckResult runs only once per launch.
    /// </summary>
    private bool isHitBox;
    private bool isCarMove;
    /// <summary>
    /// Last seen pause state, so Update acts only on the frame the pause state changes.
    /// </summary>
    private bool isPreviousPause;

    /// <summary>
    /// Correct answers in the current level; three clear it.
    /// </summary>
    private int questionIndex;
    private PkResultTypeEnum pkResult;
    #endregion

    protected override void Start()
    {
        // Order matters: GetGamePlayInfo sets gameIndex before any level-indexed array is read,
        // and InitSkeleton fills the cached components before HideStartTitle fires after
        // mShowStartTitleTime.
        base.Start();
        GetGamePlayInfo();
        StartTitleMgr.Instance.Init(StageTypeEnum.Primary, title, 20, 5);
        PlayTitleAnim();
        Invoke("PlayerLevelNameSound", 0.5f);
        SoundMgr.Instance.PlayClip(SoundEnum.gameBgm);
        Invoke("HideStartTitle", mShowStartTitleTime);
        RegisterGetPauseEvent(PauseGame);
        InitSkeleton();
    }

    /// <summary>
    /// 初始化骨骼动画
    /// </summary>
    private void InitSkeleton()
    {
        carSkeleton = car.GetComponent<SkeletonGraphic>();
        questionText = question.GetComponentInChildren<Text>();
        questionAni = question.GetComponent<DOTweenAnimation>();

        // Creates slideControl, which ShowFingers and Update call later; swipes stay disabled
        // until the ground starts moving.
        SlideMoveCar();
    }

    /// <summary>
    /// 判断是Pk出题还是每日出题
    /// </summary>
    private void GetGamePlayInfo()
    {
        if (GamePlayModeEnum.Pk.Equals(DataMgr.Instance.GamePlayMode))
        {
            // start this game's Pk
            Debuger.Log("PK模式");
            currentMode = GamePlayModeEnum.Pk;
            // Converted to zero-based. It must land in 0 to 2 because it indexes the three-entry
            // per-level arrays.
            gameIndex = PkQuestionMgr.Instance.GetPkGameIndex() - 1;
        }
        else
        {
            // start this game's task
            Debuger.Log("每日任务模式");
            currentMode = GamePlayModeEnum.DayTask;
            // The daily task always starts at the first level and climbs through
            // CheckNextQuestion.
            gameIndex = 0;
        }
    }

    /// <summary>
    /// 关卡的标题出现动效
    /// </summary>
    private void PlayTitleAnim()
    {
        title.localScale = Vector3.one;
        DOTweenAnimation[] anim = title.GetComponentsInChildren<DOTweenAnimation>();
        for (int i = 0; i < anim.Length; ++i)
        {
            anim[i].DOPlayForward();
        }
    }

    /// <summary>
    /// 播放语音控制
    /// </summary>
    private void PlayerLevelNameSound()
    {
        SoundMgr.Instance.PlayGameTitleSound(StageTypeEnum.Primary, 20, 5);
    }

    /// <summary>
    /// 关卡标题界面退出动画
    /// </summary>
    private void HideStartTitle()
    {
        // Scaling to zero hides the title without deactivating it.
        title.GetComponent<RectTransform>().localScale = Vector3.zero;
        GameStart();
    }

    /// <summary>
    /// 游戏开始方法，重置游戏并让赛车入场
    /// </summary>
    private void GameStart()
    {
        ResetGame();
        // In PK or on the first level the car enters at once; later levels, reached through
        // PlayEffect, bring the car in one second after the reset.
        if (currentMode == GamePlayModeEnum.Pk || gameIndex == 0)
        {
            StartCarMove();
        }
        else
        {
            Invoke("StartCarMove", 1);
        }            
    }

    /// <summary>
    /// 重置游戏状态
    /// </summary>
    private void ResetGame()
    {
        // ResetGame serves both the first start and every level restart, so it restores both lives
        // and all life icons, hides the end panels and returns car, ground and boxes to their
        // start positions.
        carHP = 2;
        clearance.SetActive(false);
        gameover.SetActive(false);
        question.SetActive(false);
        hp.gameObject.SetActive(true);
        for(int i=0;i<hp.childCount;i++)
        {
            hp.GetChild(i).gameObject.SetActive(true);
        }
        car.transform.localPosition = startPos;
        bg.transform.localPosition = Vector3.zero;
        // The previous box tween is paused before a new one replaces it on the same parent.
        if(boxTween != null)
        {
            boxTween.Pause();
        }
        bombBox[0].parent.localPosition = Vector3.zero;
        // Boxes move from x 0 to -1920 over 1.5 times the level's ground duration, for example 7.5
        // s on level 0. The tween stays paused until BombBoxDisplay restarts it for each question.
        boxTween = bombBox[0].parent.DOLocalMoveX(bombBoxExitPos, useTime[gameIndex] * 1.5f).SetEase(Ease.Linear).Pause().SetAutoKill(false);
    }

    /// <summary>
    /// 赛车开始移动
    /// </summary>
    private void StartCarMove()
    {
        // At full health carHP is 2, which gives the animation che1; after one miss it gives che2.
        carSkeleton.AnimationState.SetAnimation(0, "che" + (3 - carHP).ToString(), true);
        car.transform.DOLocalMoveX(stopPos, 1f).Play();
        isCarMove = true;
        CancelInvoke("CarMoveSound");
        // Repeats the engine sound every 7 s; cancelling first avoids a second repeating timer.
        InvokeRepeating("CarMoveSound", 0, 7);
        // Ground scrolling starts when the 1 s entry tween ends.
        Invoke("GroundStartMove", 1);
    }

    /// <summary>
    /// 赛车移动播放音效
    /// </summary>
    private void CarMoveSound()
    {
        if(isCarMove)
        {
            SoundMgr.Instance.StopClip("T20L5CarMove");
            SoundMgr.Instance.PlayClip("T20L5CarMove");
        }
    }

    /// <summary>
    /// 地面开始移动动画
    /// </summary>
    private void GroundStartMove()
    {
        // Scrolls the ground to x -1280 in the level's useTime of 5, 4 or 3 s. BGMoveComplete
        // snaps it back to 0 and restarts it, so it loops until paused.
        bgTween = bg.transform.DOLocalMoveX(bgExitPos, useTime[gameIndex]).SetEase(Ease.Linear).Pause().SetAutoKill(false).OnComplete(BGMoveComplete);
        bgTween.Restart();
        ShowFingers();
        // The first question appears one second after lane changes are enabled.
        Invoke("ShowQuestion", 1);
    }

    /// <summary>
    /// 地面移动动画确认
    /// </summary>
    private void BGMoveComplete()
    {
        bg.transform.localPosition = Vector3.zero;
        bgTween.Restart();
    }

    /// <summary>
    /// 进入下一题，开启滑动并出题
    /// </summary>
    private void EnterNextQuestion()
    {
        // Lane changes are turned on again for each new question, because CheckDistance turned
        // them off as the boxes approached.
        isShowFinger = true;
        slideControl.SetCanSlide(isShowFinger);
        //Change To Next Level
        ShowQuestion();
    }

    /// <summary>
    /// 读入题目，出现题目
    /// </summary>
    private void ShowQuestion()
    {
        // Shows again the last child of each box, which CheckResult hides on the struck box.
        for (int i = 0; i < bombBox.Length; ++i)
        {
           bombBox[i].GetChild(bombBox[CurItemIndex].childCount - 1).gameObject.SetActive(true);
        }
        SetQuestion();
        question.SetActive(true);
        questionAni.DORestart();
        SoundMgr.Instance.PlayClip("T20L5Question");
        // The introduction voice plays only on a level's first question; CheckNextQuestion sets
        // the flag again when a level is cleared.
        if (isFirstQuestion == true)
        {
            SoundMgr.Instance.PlayClip("PrimaryIntroduceT20L5");
            isFirstQuestion = false;
        }
        // Boxes launch after the level's wait of 3, 4 or 5 s.
        Invoke("BombBoxDisplay", waitTime[gameIndex]);
    }

    /// <summary>
    /// 设置三个数运算的题目并输出
    /// </summary>
    private void SetQuestion()
    {
        // Picks the answer number[3] and the last operand number[2] first, then chooses both signs
        // and derives number[0] and number[1] so that number[0] op0 number[1] op1 number[2] equals
        // number[3].
        number[3] = UnityEngine.Random.Range(answerMinRange[gameIndex], answerMaxRange[gameIndex] + 1);
        number[2] = UnityEngine.Random.Range(numberMin, numberMax[gameIndex] + 1);
        // If number[2] exceeds the answer, only subtracting it keeps the first two terms positive.
        // If number[2] plus the answer exceeds twice the operand maximum, subtracting would need
        // the first two terms to total more than two operands can, so adding is forced.
        if (number[2] > number[3])
        {
            answerSimbol[1] = Simbol.Minus;
        }
        else if(number[2] + number[3] > numberMax[gameIndex] * 2)
        {
            answerSimbol[1] = Simbol.Plus;
        }
        else
        {
            answerSimbol[1] = (Simbol)UnityEngine.Random.Range(0, 2);
        }

        if (answerSimbol[1] == Simbol.Plus)
        {
            // Here the first two terms must make answer minus number[2]. Zero can only be reached
            // by subtracting, and more than max minus min can only be reached by adding.
            if (number[2] == number[3])
            {
                answerSimbol[0] = Simbol.Minus;
            }
            else if(number[3] - number[2] > numberMax[gameIndex] - numberMin)
            {
                answerSimbol[0] = Simbol.Plus;
            }
            else
            {
                answerSimbol[0] = (Simbol)UnityEngine.Random.Range(0, 2);
            }

            // Example on level 0: answer 5, number[2] 2, both signs plus. number[0] is drawn from
            // 1 or 2 because the upper bound is exclusive; say 2. Then number[1] = 5 - 2 - 2 = 1,
            // shown as 2+1+2=?.
            if (answerSimbol[0] == Simbol.Plus)
            {
                if (number[3] - number[2] > numberMax[gameIndex])
                {
                    number[0] = UnityEngine.Random.Range(number[3] - number[2] - numberMax[gameIndex], numberMax[gameIndex]);
                }
                else
                {
                    number[0] = UnityEngine.Random.Range(numberMin, number[3] - number[2]);
                }
                number[1] = number[3] - number[0] - number[2];
            }
            else
            {
                // Subtraction case: number[0] must exceed answer minus number[2], so that
                // number[1] = number[0] + number[2] - answer stays at least 1.
                number[0] = UnityEngine.Random.Range(number[3] - number[2] + 1, numberMax[gameIndex] + 1);
                number[1] = number[0] + number[2] - number[3];
            }
        }
        else
        {
            // With op1 Minus the first two terms must make number[2] plus the answer. Once that
            // reaches the operand maximum, a subtraction would need number[0] above the maximum,
            // so op0 is forced to plus.
            if (number[2] + number[3] > numberMax[gameIndex] - 1)
            {
                answerSimbol[0] = Simbol.Plus;
                if (number[2] + number[3] == numberMax[gameIndex])
                {
                    number[0] = UnityEngine.Random.Range(numberMin, numberMax[gameIndex]);
                }
                else
                {
                    number[0] = UnityEngine.Random.Range(number[2] + number[3] - numberMax[gameIndex], numberMax[gameIndex] + 1);
                }
                number[1] = number[2] + number[3] - number[0];
            }
            else
            {
                answerSimbol[0] = (Simbol)UnityEngine.Random.Range(0, 2);
                if (answerSimbol[0] == Simbol.Plus)
                {
                    number[0] = UnityEngine.Random.Range(numberMin, number[2] + number[3]);
                    number[1] = number[2] + number[3] - number[0];
                }
                else
                {
                    // number[1] stays small enough that number[0] = number[1] + number[2] + answer
                    // does not pass the operand maximum.
                    number[1] = UnityEngine.Random.Range(numberMin, numberMax[gameIndex] - number[2] - number[3] + 1);
                    number[0] = number[1] + number[2] + number[3];
                }
            }
        }

        // Builds the text from slots 0 to 2 only, placing a sign after the first two, for example
        // 2+1+2=?. CheckResult later replaces the ? with the answer.
        questionText.text = string.Empty;
        for (int i = 0; i < number.Length - 1; ++i)
        {
            questionText.text += number[i];
            if (i < answerSimbol.Length)
            {
                if (answerSimbol[i] == Simbol.Plus)
                {
                    questionText.text += "+";
                }
                else
                {
                    questionText.text += "-";
                }
            }
        }
        questionText.text += "=?";
    }

    /// <summary>
    /// 输出正确答案并随机输出其他错误答案至已构建的炸弹箱中
    /// </summary>
    private void BombBoxDisplay()
    {
        // Cleared so Update's hit check runs again for this launch.
        isHitBox = false;

        SetRandomNumber();
        boxTween.Pause();
        // The box row returns to local x 0, and the kept tween restarts from its beginning.
        bombBox[0].parent.localPosition = Vector3.zero;
        boxTween.Restart();
    }

    /// <summary>
    /// 设置数字
    /// </summary>
    private void SetRandomNumber()
    {
        // The correct answer goes in a random box and the other two get distinct wrong values.
        // Example on level 0 with answer 5: the offsets give 3, 4, 6 and 7; 6 and 7 are not below
        // 6, so the wrong values are 3 and 4 in some order.
        int randomBoxIndex = UnityEngine.Random.Range(0, bombBox.Length);
        result[randomBoxIndex] = number[3];
        randomResult.Clear();
        //在一定数据范围内随机选取两个随机数
        for (int i = 0; i < randomResultRange.Length; ++i)
        {
            int addResult = number[3] + randomResultRange[i];
            if (addResult >= 0 && addResult < answerMaxRange[gameIndex])
            {
                randomResult.Add(addResult);
            }
        }
        randomFakeNumber[0] = randomResult[UnityEngine.Random.Range(0, randomResult.Count)];
        // Draws again until the second wrong value differs from the first.
        do
        {
            randomFakeNumber[1] = randomResult[UnityEngine.Random.Range(0, randomResult.Count)];
        } while (randomFakeNumber[1].Equals(randomFakeNumber[0]));

        //随机数赋值
        int resultIndex = 0;
        // Boxes other than the answer box are filled in index order from the two wrong values.
        for (int i = 0; i < result.Length; ++i)
        {
            if (!randomBoxIndex.Equals(i))
            {
                result[i] = randomFakeNumber[resultIndex];
                resultIndex++;
            }
        }

        //输出至炸弹箱
        for (int i = 0; i < bombBox.Length; ++i)
        {
            // Every child except the last is reset to its setup pose with its tracks cleared,
            // which undoes the explosion CheckResult played on the previous question.
            for (int j = 0; j < bombBox[i].childCount - 1; j++)
            {
                bombBox[i].GetChild(j).GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
                bombBox[i].GetChild(j).GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
            }
            bombBox[i].GetComponentInChildren<Text>().text = result[i].ToString();
            bombBox[i].GetChild(bombBox[i].childCount - 1).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 显示手指方法
    /// </summary>
    private void ShowFingers()
    {
        // Also snaps the car to the middle lane (1) at the start of each level.
        isShowFinger = true;
        slideControl.SetCanSlide(isShowFinger);
        CurItemIndex = 1;
    }

    /// <summary>
    /// 暂停状态控制
    /// </summary>
    /// <param name="isPause">是否暂停</param>
    private void PauseGame(bool isPause)
    {
        if (isPause)
        {
            // A zero timeScale freezes Invoke delays and scaled-time movement until play resumes.
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }

    private void Update()
    {
        // Pause entry, handled once: stops the engine sound and locks swipes, then skips the rest
        // of the frame.
        if (GetPause() && !isPreviousPause)
        {
            isPreviousPause = true;
            if (isCarMove)
            {
                CancelInvoke("CarMoveSound");
                SoundMgr.Instance.StopClip("T20L5CarMove");
            }
            if(isShowFinger)
            {
                slideControl.SetCanSlide(!isShowFinger);
            }
            return;
        }
        else if (!GetPause() && isPreviousPause)
        {
            // Resume, handled once: restarts the engine sound and, if lane changes were allowed,
            // unlocks swipes again.
            isPreviousPause = false;
            if (isCarMove)
            {
                InvokeRepeating("CarMoveSound", 0, 7);
            }
            if (isShowFinger)
            {
                slideControl.SetCanSlide(isShowFinger);
                CurItemIndex = curItemIndex;
            }
        }
        // While lane changes are allowed, the car follows input and the lock distance is watched.
        // Once they are locked, each frame checks for the hit until it happens.
        if (isShowFinger && !GetPause())
        {
            MoveCar();
            TimerCount();
            CheckDistance();
        }
        else
        {
            if (!isHitBox)
            {
                CheckHitBox();
            }
        }
    }

    /// <summary>
    /// 实时检测按键输入并根据按键移动赛车
    /// </summary>
    private void MoveCar()
    {
        // The keyboard mirrors the swipes: up moves toward lane 0 and down toward lane 2, kept
        // within the three lanes.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (CurItemIndex > 0)
            {
                CurItemIndex--;
            }
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            if(CurItemIndex < rowCount - 1)
            {
                CurItemIndex++;
            }
        }
    }

    /// <summary>
    /// 滑动控制赛车移动
    /// </summary>
    private void SlideMoveCar()
    {
        // Swipe callbacks change lanes with the same limits as MoveCar; swipes stay off until
        // ShowFingers enables them.
        slideControl = slidePanel.AddSlideEvent();
        slideControl.EndSlideUp(() =>
        {
            if (CurItemIndex > 0)
            {
                CurItemIndex--;
            }
        }).EndSlideDown(() =>
        {
            if (CurItemIndex < rowCount - 1)
            {
                CurItemIndex++;
            }
        });
        slideControl.SetCanSlide(false);
    }

    /// <summary>
    /// 当赛车与炸弹间距小于设定值时隐藏手指动画
    /// </summary>
    private void CheckDistance()
    {
        // Compares the world x of the first box with the car's. At or below dontMoveDistance the
        // lane is frozen, which fixes the box the car will hit.
        if (bombBox[0].GetChild(0).position.x - car.transform.position.x <= dontMoveDistance)
        {
            if (!isHitBox)
            {
                isShowFinger = false;
                slideControl.SetCanSlide(isShowFinger);
            }
        }
    }

    /// <summary>
    /// 当赛车已经撞上炸弹之后进入答案校验阶段
    /// </summary>
    private void CheckHitBox()
    {
        // Runs only after lane changes lock, since Update calls it only then; isHitBox then stops
        // it from repeating.
        if (bombBox[0].GetChild(0).position.x - car.transform.position.x <= hitBoxDistance)
        {
            isHitBox = true;
            CheckResult();
        }
    }

    /// <summary>
    /// 答案结果检验
    /// </summary>
    private void CheckResult()
    {
        //hide finger
        bombBox[CurItemIndex].GetChild(bombBox[CurItemIndex].childCount - 1).gameObject.SetActive(false);

        //check result
        if (result[CurItemIndex] == number[3])
        {
            // Correct: the struck box plays its explosion, the ? in the question becomes the
            // answer, and the next step follows after useStartTime of 1.5, 1.2 or 0.9 s.
            currectCount++;
            SoundMgr.Instance.PlayClip("T20L5Bomb1");
            for (int i = 0; i < bombBox[CurItemIndex].childCount - 1; ++i)
            {
                bombBox[CurItemIndex].GetChild(i).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhayaoxiang1", false);
            }

            questionText.text = questionText.text.Replace("?", number[3].ToString());
            questionIndex++;

            SoundMgr.Instance.PlayClip(SoundEnum.effectCurrect);
            SoundMgr.Instance.PlayClip(SoundEnum.soundCurrect);

            Invoke("CheckNextQuestion", useStartTime[gameIndex]);
        }
        else
        {
            // Wrong: the car shakes, loses a life and stops its sound, and both ground and boxes
            // pause until CheckGameOver decides.
            errorCount++;
            SoundMgr.Instance.PlayClip("T20L5Bomb2");
            for (int i = 0; i < bombBox[CurItemIndex].childCount - 1; ++i)
            {
                bombBox[CurItemIndex].GetChild(i).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhayaoxiang2", false);
            }
            // Uses carHP before the decrement, so the first miss plays zhendong1 and the second
            // zhendong2.
            carSkeleton.AnimationState.SetAnimation(0, "zhendong" + (3 - carHP).ToString(), false);
            SoundMgr.Instance.StopClip("T20L5CarMove");
            isCarMove = false;
            CancelInvoke("CarMoveSound");
            carHP--;
            // After the decrement carHP equals the index of the lost life icon: child 1 on the
            // first miss, child 0 on the second.
            hp.GetChild(carHP).GetComponent<Animator>().SetTrigger("carHPAni");
            Invoke("HideCarHP", 0.75f);

            boxTween.Pause();
            bgTween.Pause();

            SoundMgr.Instance.PlayClip(SoundEnum.soundError);

            Invoke("CheckGameOver", useStartTime[gameIndex]);
        }
    }

    /// <summary>
    /// 检查是否还有题目或游戏是否应当结束
    /// </summary>
    private void CheckNextQuestion()
    {
        // Three correct answers clear the level: the car drives off, and play moves on to PK
        // reporting, to the final score after the third daily level, or to PlayEffect for the next
        // level.
        if (questionIndex == 3)
        {
            questionIndex = 0;
            isFirstQuestion = true;
            bgTween.Pause();
            clearance.SetActive(true);
            clearance.GetComponent<DOTweenAnimation>().DOPlay();
            SoundMgr.Instance.PlayClip(SoundEnum.effectCurrect);
            SoundMgr.Instance.PlayClip("T20L5PassLevel");
            car.transform.DOLocalMoveX(exitPos, 2f).SetEase(Ease.Linear).Play();
            if (currentMode == GamePlayModeEnum.Pk)
            {
                pkResult = PkResultTypeEnum.Win;
                Invoke("PKResult", 2f);
            }
            else
            {
                if (gameIndex == 2)
                {
                    Invoke("GameOverSendScore", 2);
                }
                else
                {
                    // Raising gameIndex before PlayEffect means the following GameStart and
                    // ResetGame use the next level's timings.
                    gameIndex++;
                    Invoke("PlayEffect", 2f);
                }
            }
        }
        else
        {
            NextQuetionSetting();
        }
    }

    /// <summary>
    /// 下一题的设置
    /// </summary>
    private void NextQuetionSetting()
    {
        question.SetActive(false);
        EnterNextQuestion();
    }

    /// <summary>
    /// 检查游戏是否应该结束
    /// </summary>
    private void CheckGameOver()
    {
        // With no lives left the game ends. Otherwise movement resumes with the damaged car
        // animation, and a new question follows after 1.5 s without adding to the correct count.
        if (carHP == 0)
        {
            questionIndex = 0;
            gameover.SetActive(true);
            gameover.GetComponent<DOTweenAnimation>().DOPlay();
            SoundMgr.Instance.PlayClip(SoundEnum.effectError);
            SoundMgr.Instance.PlayClip("T20L5FailLevel");
            if (currentMode == GamePlayModeEnum.Pk)
            {
                pkResult = PkResultTypeEnum.Lose;
                Invoke("PKResult", 2f);
            }
            else
            {
                // In the daily task a loss replays the current level through PlayEffect, because
                // gameIndex is unchanged and ResetGame restores the lives.
                Invoke("PlayEffect", 2f);
            }
        }
        else
        {
            carSkeleton.AnimationState.SetAnimation(0, "che" + (3 - carHP).ToString(), true);
            isCarMove = true;
            InvokeRepeating("CarMoveSound", 0, 7);
            bgTween.Play();
            boxTween.Play();
            Invoke("CheckNextQuestion", 1.5f);
        }
    }

    /// <summary>
    /// 隐藏剩余生命提示
    /// </summary>
    public void HideCarHP()
    {
        // Hides the lost life icon and resets its color to opaque white, so it shows fully when
        // ResetGame turns it back on.
        hp.GetChild(carHP).gameObject.SetActive(false);
        hp.GetChild(carHP).GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// 如果是PK则结束
    /// </summary>
    private void PKResult()
    {
        PkQuestionMgr.Instance.NextGame(pkResult);
    }

    /// <summary>
    /// 计时器
    /// </summary>
    private void TimerCount()
    {
        // Adds up scaled time only while lane changes are allowed.
        timerCount += Time.deltaTime;
    }

    /// <summary>
    /// 当前赛车选项
    /// </summary>
    public int CurItemIndex
    {
        get { return curItemIndex; }
        set
        {
            // Setting the same lane does nothing. While paused, the lane is stored but the car is
            // not moved.
            if (value == curItemIndex)
            {
                return;
            }
            curItemIndex = value;
            if (isPause)
            {
                return;
            }
            // Lane 0 sits at y 246, lane 1 at 0 and lane 2 at -246, each reached in 0.2 s.
            car.transform.DOLocalMoveY(carMoveDistance * (1 - curItemIndex), carMoveTime).SetEase(Ease.Linear).Play();
            SoundMgr.Instance.PlayClip("T20L5CarUpDown");
        }
    }

    /// <summary>
    /// 通关播放背景关卡效果
    /// </summary>
    public void PlayEffect()
    {
        // Stops the car and schedules GameStart after 0.1 s, which resets the level behind the
        // transition overlay.
        SoundMgr.Instance.StopClip("T20L5CarMove");
        isCarMove = false;
        CancelInvoke("CarMoveSound");
        Invoke("GameStart", 0.1f);

        front.SetActive(true);
        Material tamp = front.GetComponent<Image>().material;
        // Switches the overlay's material to a named shader and sets its offset. DelayDo then
        // hides the image with zero alpha at 1.2 s and deactivates the overlay at 3 s.
        tamp.shader = Shader.Find("UI/qipan");
        tamp.SetVector("_offset", new Vector4(-1090f, -10000f, 0, 0));
        Image img = front.GetComponent<Image>();
        front.GetComponent<Animator>().Play("play");
        DelayDo(() => {
            img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
        }, 1.2f);
        DelayDo(() => {
            front.SetActive(false);
        }, 3);
    }

    /// <summary>
    /// 截本次背景图片
    /// </summary>
    /// <param name="onComplete"></param>
    public void CaputureScreen(Action<Texture2D> onComplete)
    {
        this.onComplete = onComplete;
        StartCoroutine(caputureScreen());
    }

    private System.Collections.IEnumerator caputureScreen()
    {
        // Waiting for the end of the frame lets rendering finish before ReadPixels copies the full
        // screen into an RGB24 texture.
        yield return new WaitForEndOfFrame();

        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        // The callback stored by CaputureScreen receives the texture.
        onComplete(texture);
    }

    /// <summary>
    /// 延时操作函数
    /// </summary>
    /// <param name="action">需要延迟的操作</param>
    /// <param name="v">延迟时间</param>
    /// <returns></returns>
    private DelayPlayer DelayDo(Action action, float v)
    {
        //自家定义的延迟器
        DelayPlayer dp = gameObject.AddComponent<DelayPlayer>();
        // Each call adds a new DelayPlayer component to this object and returns what its DelayDo
        // returns.
        return dp.DelayDo(action, v);
    }
}
