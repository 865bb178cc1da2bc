/*
 * Runs an arithmetic shooting round: up to three numbers are shown as a sum, enemies spread across
 * a background that scrolls horizontally between 0 and -1280 carry distinct candidate totals, and
 * the player moves a crosshair with the arrow keys or a mouse drag and fires at the enemy whose
 * label equals the sum. Start shows the title, and HideStartTitle then calls GameStart, which runs
 * ResetData, InitHP, InitQuestion, InitEnemy and SetRandomResult in that order: the answer comes
 * from InitQuestion's numbers, and the labels go onto the enemies that InitEnemy placed. Hits come
 * back through the public CheckResult. A correct hit blasts the enemy and moves to the next
 * question, while a wrong one opens a shield and launches a missile that costs one of three HP;
 * ten seconds without a shot also draws a missile from the nearest enemy. The third correct answer
 * wins the stage: day-task mode advances through three stages, and PK mode reports the win or loss
 * to PkQuestionMgr.
 */
using DG.Tweening;
using ETHotfix;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solraro;

/// <summary>
/// Pause state, the isTips flag, the currectCount, errorCount and timerCount counters, and
/// GameOverSendScore are used here without being declared, so they come from GameBasePanel.
/// </summary>
public class GamePrimaryT30L2 : GameBasePanel
{
    public Transform title;
    public GameObject front;
    public GameObject hp;
    public GameObject[] enemy;
    public Transform enemyParent;
    public Transform bg;
    public Transform aim;
    public Sprite[] numberSp;
    /// <summary>
    /// The three digit images of the sum, in order; their parent is the number row and its parent
    /// is the question panel that is shown and hidden.
    /// </summary>
    public GameObject[] numbers;
    /// <summary>
    /// All children but the last show the answer digits; the last child is visible only while the
    /// answer is still pending.
    /// </summary>
    public Transform answer;
    public GameObject bullet;
    public Transform poolParent;
    public Transform bulletPos;
    public Transform missile;
    public GameObject missileEffect;
    public GameObject plane;
    public GameObject redScreen;
    /// <summary>
    /// The point the missiles fly to and hit; enemy distance for the idle attack is also measured
    /// to it.
    /// </summary>
    public Transform missileTarget;
    public GameObject clearance;
    public GameObject gameover;
    public GameObject left;
    public GameObject right;

    /// <summary>
    /// Pk or DayTask, set once in GetGamePlayInfo; it decides what happens after a win or a loss.
    /// </summary>
    private GamePlayModeEnum currentMode;
    /// <summary>
    /// Stage index 0..2, which selects numberRange, questionPosX and the answer span; in day-task
    /// mode it advances after each win.
    /// </summary>
    private int gameIndex; 
    private float mShowStartTitleTime = 4f;
    private int curHP;
    /// <summary>
    /// Seconds an arrow key must be held before the aim switches from slowSpeed to fastSpeed.
    /// </summary>
    private float longClickTime = 1f;
    private float fastSpeed = 8.5f;
    private float slowSpeed = 4f;
    private float curClickTime;
    private float curSpeed;
    /// <summary>
    /// A press held this long (or moved further than mouseAllowMoveDis pixels) becomes a background
    /// drag instead of a tap shot.
    /// </summary>
    private float moveBGMouseTime = 0.2f;
    private float mouseAllowMoveDis = 30f;
    private float curMouseClickTime;
    private int questionCount;
    /// <summary>
    /// Cooldown in seconds between shots, counted by CheckShootingTime.
    /// </summary>
    private float shootingIntervalTime = 1.3f;
    private float curShootingTime;
    private int missileIndex;
    /// <summary>
    /// Local units the missile moves per FixedUpdate step; MoveTowards is not scaled by time here.
    /// </summary>
    private float missileSpeed = 12f;
    /// <summary>
    /// Seconds without a shot before the correct enemy is highlighted, provided isTips is set.
    /// </summary>
    private float hintTime = 15f;
    /// <summary>
    /// Seconds without a shot before the nearest enemy fires a missile.
    /// </summary>
    private float attackTime = 10f;
    private float curHintTime;
    private float curAttackTime;
    public bool isGameStart;
    /// <summary>
    /// True when the cooldown has elapsed; it is cleared on each shot.
    /// </summary>
    private bool isShoot = true;
    private bool isShootMissile;
    private bool isHint;
    private bool isLongTouch;
    [HideInInspector]
    public bool isStartQuestion;
    private int startPadding = 100;
    private int enemySizeMin = 5;
    private int enemySizeMax = 8;
    [HideInInspector]
    public int enemyPosX = -500;
    [HideInInspector]
    public int enemyXPadding = 280;
    [HideInInspector]
    public int enemyYMax = 185;
    [HideInInspector]
    public int enemyYMin = -70;
    /// <summary>
    /// The aim is clamped vertically to aimYMin..aimYMax; aimX is how far from the view centre it
    /// may go horizontally before the background scrolls.
    /// </summary>
    private int aimYMax = 154;
    private int aimYMin = -80;
    private int aimX = 570;
    private SkeletonGraphic planeSkeleton;
    /// <summary>
    /// Holds the endless red flash started on game over, so ResetData can kill it.
    /// </summary>
    private Tweener redScreenAni;
    private static int enemyCountMax = 8;
    private static int enemyCountMin = 6;
    /// <summary>
    /// Fixed slots, one per horizontal column; a null entry is an empty column or a destroyed
    /// enemy. Slot indices are what EnemyCtrl.Index and CheckResult use.
    /// </summary>
    private GameObject[] curEnemy = new GameObject[enemyCountMax];
    private int curEnemyCount;
    /// <summary>
    /// Largest operand value for each stage; SetRandomResult also derives the top of the label
    /// range from it.
    /// </summary>
    private int[] numberRange = { 9, 6, 9 };
    private int[] curNumber = new int[3];
    private int curAnswer;
    /// <summary>
    /// After SetRandomResult, this is the curEnemy slot of the enemy carrying the correct total,
    /// which the hint animation and nothing else reads.
    /// </summary>
    private int enemyAnswerIndex;
    private Vector3 mouseSavePos;
    private Vector3 bgSavePos;
    private Vector3 aimSavePos;
    /// <summary>
    /// X offset of the number row for each stage; stage 0 shifts it left because the first number
    /// is hidden there.
    /// </summary>
    private float[] questionPosX = { -73f, 0f, 0f };
    private List<GameObject> activeBullet = new List<GameObject>();
    private List<GameObject> bulletPool = new List<GameObject>();
    /// <summary>
    /// Set just before PKResult is invoked, so it carries the outcome to PkQuestionMgr.
    /// </summary>
    private PkResultTypeEnum pkResult;
    private Action<Texture2D> onComplete;

    /// <summary>
    /// Prepares components and the mode first, then plays the title; the game itself starts only
    /// when HideStartTitle fires after mShowStartTitleTime seconds.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        Init();
        GetGamePlayInfo();
        Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, title, 30, 2);
        PlayTitleAnim();

        Invoke("PlayerLevelNameSound", 0.8f);
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
        Invoke("HideStartTitle", mShowStartTitleTime);
    }

    private void Init()
    {

        planeSkeleton = plane.GetComponent<SkeletonGraphic>();
        // Assigns the particle shader by name at runtime so the missile impact effect renders with
        // alpha blending.
        missileEffect.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended");
    }

    private void GetGamePlayInfo()
    {
        // In PK mode the stage comes from PkQuestionMgr and is turned to zero-based; in day-task
        // mode play starts at stage 0.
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

    private void PlayTitleAnim()
    {
        title.localScale = Vector3.one;
        DOTweenAnimation[] doTweens = title.GetComponentsInChildren<DOTweenAnimation>();
        for (int i = 0; i < doTweens.Length; i++)
        {
            doTweens[i].DOPlayForward();
        }
    }

    private void PlayerLevelNameSound()
    {
        SingletonMono<SoundMgr>.Instance.PlayGameTitleSound(StageTypeEnum.Primary, 30, 2);
    }

    private void HideStartTitle()
    {
        // Hiding the title by zero scale and then starting play is the only route from the intro
        // into GameStart.
        title.GetComponent<RectTransform>().localScale = Vector3.zero;
        GameStart();
    }

    void Update()
    {
        // Input, timers and shooting run only while playing and not paused.
        if (isGameStart && !GetPause())
        {
            CheckShootingTime();
            CheckWaitTime();
            ConfirmButton();
            TimerCount();
            TouchControl();
        }

        // Key-release handling runs even while paused, so a key released during a pause still
        // resets the long-press timer.
        if (isGameStart)
        {
            StopMoveMent();
        }
    }

    /// <summary>
    /// Aim, missile and edge hints move on the physics step; Time.deltaTime used by the aim code
    /// returns the fixed step here.
    /// </summary>
    void FixedUpdate()
    {
        if (isGameStart && !GetPause())
        {
            AimMoveMent();
            MoveMentMissile();
            MoveHintImg();
        }
    }

    private void ConfirmButton()
    {
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter) ||
            Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // Both gates must be open: the cooldown has elapsed and no earlier shot is still
            // awaiting its result. The hint and attack timers restart with each shot.
            if (isShoot && isStartQuestion)
            {
                isShoot = false;
                isStartQuestion = false;
                curShootingTime = 0;
                curHintTime = 0;
                curAttackTime = 0;
                Shooting();
            }
        }
    }

    private void CheckWaitTime()
    {
        // The hint plays at most once per question, because isHint is cleared only in
        // InitQuestion.
        if (!isHint && isTips)
        {
            curHintTime += Time.deltaTime;
            if (curHintTime >= hintTime)
            {
                curHintTime = 0;
                isHint = true;

                DOTweenAnimation doTween = curEnemy[enemyAnswerIndex].GetComponentInChildren<DOTweenAnimation>();
                doTween.DORestart(false);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundTips);
            }
        }

        // This timer runs even while a shot or missile is in flight and is reset only by firing or
        // by reaching attackTime. Clearing isStartQuestion blocks firing until the missile lands.
        curAttackTime += Time.deltaTime;
        if (curAttackTime >= attackTime)
        {
            curAttackTime = 0;
            isStartQuestion = false;
            MinDistanceEnemyAttack();
        }
    }

    private void CheckShootingTime()
    {
        if (!isShoot)
        {
            curShootingTime += Time.deltaTime;
            if (curShootingTime >= shootingIntervalTime)
            {
                isShoot = true;
            }
        }
    }

    /// <summary>
    /// Picks the non-null slot whose enemy is closest to missileTarget. A null current pick is
    /// replaced by the next slot, so with slots [null, A, null, B] the index moves to 1, skips 2
    /// and then compares A with B.
    /// </summary>
    private void MinDistanceEnemyAttack()
    {
        int index = 0;
        for (int i = 1; i < curEnemy.Length; i++)
        {
            if (curEnemy[index] != null)
            {
                if (curEnemy[i] != null)
                {
                    // Vector2.Distance drops z, so the comparison is made in the screen plane
                    // using world positions.
                    if (Vector2.Distance(curEnemy[index].transform.position, missileTarget.position) >
                        Vector2.Distance(curEnemy[i].transform.position, missileTarget.position))
                    {
                        index = i;
                    }
                }
            }
            else
            {
                index = i;
            }
        }
        missileIndex = index;
        ShootMissile();
    }

    /// <summary>
    /// The bullet is aimed at the crosshair's local position, with z pushed to -300 to match the
    /// depth of the bullet layer.
    /// </summary>
    private void Shooting()
    {
        Vector3 target = aim.transform.localPosition;
        GameObject bulletGo = GetPoolObject();
        bulletGo.GetComponent<BulletCtrl>().Target = new Vector3(target.x, target.y, -300f);
    }

    /// <summary>
    /// Once the round has ended (isGameStart false), any hit just blasts the enemy; the final
    /// volley after a win relies on this.
    /// </summary>
    public void CheckResult(int index)
    {
        if (isGameStart)
        {
            // The enemy's label text is parsed back to an int, so labels must stay plain integers
            // as SetRandomResult writes them.
            if (curAnswer == int.Parse(curEnemy[index].GetComponentInChildren<Text>().text))
            {
                CorrectResult(index);
            }
            else
            {
                WrongResult(index);
            }
        }
        else
        {
            EnemyBlast(index);
        }
    }

    private void EnemyBlast(int index)
    {
        // The slot is nulled only when the child skeleton's explosion animation completes, so the
        // enemy object stays in curEnemy for the length of that animation.
        curEnemy[index].GetComponent<EnemyCtrl>().IsDeath = true;
        curEnemy[index].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baozha", false);
        // The completion handler is attached before the child animation starts, so its first
        // completion destroys the enemy and frees its slot.
        curEnemy[index].transform.GetChild(1).GetComponent<SkeletonGraphic>().AnimationState.Complete += (arg0) =>
        {
            Destroy(curEnemy[index]);
            curEnemy[index] = null;
        };
        curEnemy[index].transform.GetChild(1).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baozha", false);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L2Blast", false, 1);
    }

    private void CorrectResult(int index)
    {
        EnemyBlast(index);
        curEnemyCount--;
        currectCount++;
        // Two-digit totals are split into tens and ones sprites; for example, 14 shows numberSp[1]
        // and then numberSp[4].
        if (curAnswer > 9)
        {
            answer.GetChild(0).GetComponent<Image>().sprite = Instantiate(numberSp[curAnswer / 10]);
            answer.GetChild(0).gameObject.SetActive(true);
            answer.GetChild(0).GetComponent<Image>().SetNativeSize();

            answer.GetChild(1).GetComponent<Image>().sprite = Instantiate(numberSp[curAnswer % 10]);
            answer.GetChild(1).gameObject.SetActive(true);
            answer.GetChild(1).GetComponent<Image>().SetNativeSize();
        }
        else
        {
            answer.GetChild(0).GetComponent<Image>().sprite = Instantiate(numberSp[curAnswer]);
            answer.GetChild(0).gameObject.SetActive(true);
            answer.GetChild(0).GetComponent<Image>().SetNativeSize();
        }
        answer.GetChild(answer.childCount - 1).gameObject.SetActive(false);
        // questionCount is raised in InitQuestion, so the third correct answer ends the stage and
        // the earlier ones lead on to the next question.
        if (questionCount != 3)
        {
            Invoke(nameof(HideQuestion), 1.5f);
        }
        else
        {
            // Stopping play first routes the following volley's hits through CheckResult's
            // blast-only branch.
            isGameStart = false;
            Vector3 target = Vector3.zero;
            GameObject bulletGo = null;
            for (int i = 0; i < curEnemy.Length; i++)
            {
                if (curEnemy[i] != null)
                {
                    if (index != i)
                    {
                        target = curEnemy[i].transform.localPosition;
                        // These volley bullets are created fresh rather than taken from the pool,
                        // one for each surviving enemy except the one just hit.
                        bulletGo = Instantiate(bullet, poolParent);
                        bulletGo.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
                        for (int j = 0; j < bulletGo.transform.childCount; j++)
                        {
                            bulletGo.transform.GetChild(j).GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
                        }
                        bulletGo.transform.localPosition = bulletPos.transform.localPosition + new Vector3(0, -190, 0);
                        bulletGo.SetActive(true);
                        bulletGo.GetComponent<BulletCtrl>().Target = new Vector3(target.x, target.y, -300f);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T30L2LaserSphere", false, 1);
                    }
                }
            }
            Invoke(nameof(GameWin), 2f);
        }
    }

    /// <summary>
    /// Hides the question panel, then builds the next question half a second later; the enemies
    /// stay where they are between questions.
    /// </summary>
    private void HideQuestion()
    {
        numbers[0].transform.parent.parent.gameObject.SetActive(false);
        Invoke(nameof(ChangeQuestion), 0.5f);
    }

    private void GameWin()
    {
        clearance.SetActive(true);
        clearance.GetComponent<DOTweenAnimation>().DOPlay();
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L2PassLevel", false, 1);
        if (currentMode == GamePlayModeEnum.Pk)
        {
            pkResult = PkResultTypeEnum.Win;
            Invoke(nameof(PKResult), 2f);
        }
        else
        {
            // Day-task mode plays stages 0, 1 and 2; after the last one the score is sent,
            // otherwise the next stage starts through the transition effect.
            if (gameIndex == 2)
            {
                Invoke(nameof(GameOverSendScore), 2f);
            }
            else
            {
                gameIndex++;
                Invoke(nameof(PlayEffect), 2f);
            }
        }
    }

    /// <summary>
    /// Only the numbers and labels change here; the enemies placed by InitEnemy are reused, minus
    /// those destroyed.
    /// </summary>
    private void ChangeQuestion()
    {
        InitQuestion();
        SetRandomResult();
    }

    private void WrongResult(int index)
    {
        errorCount++;
        // The missile comes from the enemy that was wrongly hit, launched half a second after its
        // shield opens.
        missileIndex = index;
        curEnemy[missileIndex].GetComponent<EnemyCtrl>().OpenShield();
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L2Shield", false, 1);
        Invoke(nameof(ShootMissile), 0.5f);
    }

    private void MoveMentMissile()
    {
        if (isShootMissile)
        {
            missile.transform.localPosition = Vector2.MoveTowards(missile.transform.localPosition, missileTarget.localPosition, missileSpeed);
            // Within 3 units the missile snaps onto the target and counts as a hit, so a full step
            // of missileSpeed cannot carry it past.
            if (Vector2.Distance(missile.transform.localPosition, missileTarget.localPosition) <= 3)
            {
                missile.localPosition = missileTarget.localPosition;
                isShootMissile = false;
                missile.gameObject.SetActive(false);
                missileEffect.SetActive(true);
                planeSkeleton.AnimationState.SetAnimation(0, "doudong", false);
                MinusHP();
                Invoke("HideMissileEffect", 1f);
            }
        }
    }

    /// <summary>
    /// The missile starts at the chosen enemy's world position and is rotated to face
    /// missileTarget, with 90 degrees added to the computed angle.
    /// </summary>
    private void ShootMissile()
    {
        missile.gameObject.SetActive(true);
        missile.position = curEnemy[missileIndex].transform.position;
        float angle = Angle_360(missile.localPosition, missileTarget.localPosition);
        missile.localEulerAngles = new Vector3(0, 0, angle + 90);
        isShootMissile = true;
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L2Missile", false, 1);
    }

    /// <summary>
    /// Returns the direction from one point to the other in degrees, in the range -180..180, taken
    /// from acos of the x component and signed by y. For example, from (0,0) to (0,-10) gives x/d =
    /// 0, acos = π/2, which is 90 degrees, negated to -90 because y &lt; 0.
    /// </summary>
    public float Angle_360(Vector3 from, Vector3 to)
    {
        float x = to.x - from.x;
        float y = to.y - from.y;

        float d = Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(y, 2));
        float cosA = x / d;
        float angle = Mathf.Acos(cosA);

        // 180 / (π / angle) equals angle * 180 / π, the radian-to-degree conversion.
        float pai = (180 / (Mathf.PI / angle));

        if (y < 0)
        {
            pai = -pai;
        }
        else if (y == 0 && x < 0)
        {
            pai = 180;
        }
        return pai;
    }

    private void HideMissileEffect()
    {
        missileEffect.SetActive(false);
    }

    /// <summary>
    /// Every missile hit reopens shooting and removes one HP icon; with three icons, curHP going
    /// from 3 to 2 hides child 2.
    /// </summary>
    private void MinusHP()
    {
        isStartQuestion = true;
        curHP--;
        hp.transform.GetChild(curHP).gameObject.SetActive(false);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L2Alert", false, 1);
        if (curHP == 0)
        {
            isGameStart = false;
            // On the final hit the red flash loops endlessly and is stored so the next ResetData
            // can stop it; ordinary hits flash with four yoyo loops and kill themselves.
            redScreenAni = redScreen.GetComponent<Image>().DOColor(new Color32(255, 0, 0, 70), 0.2f).SetLoops(-1, LoopType.Yoyo)
                .SetEase(Ease.OutQuad).Play();
            gameover.SetActive(true);
            gameover.GetComponent<DOTweenAnimation>().DOPlay();
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
            SingletonMono<SoundMgr>.Instance.PlayClip("T30L2FailLevel", false, 1);
            if (currentMode == GamePlayModeEnum.Pk)
            {
                pkResult = PkResultTypeEnum.Lose;
                Invoke(nameof(PKResult), 2f);
            }
            else
            {
                // A day-task loss replays the same stage, since gameIndex is not changed on this
                // path.
                Invoke(nameof(PlayEffect), 2f);
            }
        }
        else
        {
            redScreen.GetComponent<Image>().DOColor(new Color32(255, 0, 0, 70), 0.2f).SetLoops(4, LoopType.Yoyo)
                    .SetEase(Ease.OutQuad).SetAutoKill(true).Play();
        }
    }

    private void AimMoveMent()
    {
        // A fresh press of any arrow key restarts the long-press timer, so each new press starts
        // slow.
        if (Input.GetKeyDown(KeyCode.UpArrow) ||
            Input.GetKeyDown(KeyCode.DownArrow) ||
            Input.GetKeyDown(KeyCode.RightArrow) ||
            Input.GetKeyDown(KeyCode.LeftArrow))
        {
            curClickTime = 0;
        }
        // Only one direction applies per step, in the priority up, down, right, left.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            CheckLongClick(Vector2.up);

        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            CheckLongClick(Vector2.down);
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            CheckLongClick(Vector2.right);
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            CheckLongClick(Vector2.left);
        }
    }

    private void CheckLongClick(Vector3 dir)
    {
        if (curClickTime < longClickTime)
        {
            curClickTime += Time.deltaTime;
            curSpeed = slowSpeed;
        }
        else
        {
            curSpeed = fastSpeed;
        }

        // The position before the move is kept so the clamps can restore its other axis.
        Vector3 savePos = aim.localPosition;
        aim.transform.Translate(dir * curSpeed * Time.deltaTime);
        #region 范围检测
        if (dir == Vector3.up)
        {
            if (aim.localPosition.y > aimYMax)
            {
                aim.localPosition = new Vector3(savePos.x, aimYMax, 0);
            }
        }
        else if (dir == Vector3.down)
        {
            if (aim.localPosition.y < aimYMin)
            {
                aim.localPosition = new Vector3(savePos.x, aimYMin, 0);
            }
        }
        else if (dir == Vector3.right)
        {
            // aim.x + bg.x is the aim's offset from the view centre. Past aimX, the background
            // scrolls the opposite way and the bullet origin follows the aim.
            if (aim.localPosition.x + bg.localPosition.x > aimX)
            {
                bg.Translate(-dir * curSpeed * Time.deltaTime);
                bulletPos.Translate(dir * curSpeed * Time.deltaTime);
                // At the right limit the background is pinned at -1280 and the aim at 1280 + aimX
                // = 1850, so further presses hold it at the edge.
                if (bg.localPosition.x < -1280)
                {
                    bg.localPosition = new Vector3(-1280, 0, 0);
                    bulletPos.localPosition = new Vector3(1280, bulletPos.localPosition.y, bulletPos.localPosition.z);
                    aim.localPosition = new Vector3(1280 + aimX, savePos.y, 0);
                }
            }
        }
        else if (dir == Vector3.left)
        {
            // Mirror of the right-hand case: the view scrolls back once aim.x + bg.x goes below
            // -aimX, and at bg x 0 the aim is pinned at -570.
            if (-bg.localPosition.x - aim.localPosition.x > aimX)
            {
                bg.Translate(-dir * curSpeed * Time.deltaTime);
                bulletPos.Translate(dir * curSpeed * Time.deltaTime);
                if (bg.localPosition.x > 0)
                {
                    bg.localPosition = Vector3.zero;
                    bulletPos.localPosition = new Vector3(0, bulletPos.localPosition.y, bulletPos.localPosition.z);
                    aim.localPosition = new Vector3(-aimX, savePos.y, 0);
                }
            }
        }
        #endregion
    }

    private void StopMoveMent()
    {
        if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow) ||
           Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow))
        {
            curClickTime = 0;
        }
    }

    /// <summary>
    /// A press becomes a drag after moveBGMouseTime seconds or after moving more than
    /// mouseAllowMoveDis pixels; only a short, still press fires on release.
    /// </summary>
    private void TouchControl()
    {
        if (Input.GetMouseButtonDown(0))
        {
            curMouseClickTime = 0;
            isLongTouch = false;
            mouseSavePos = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            if (!isLongTouch && curMouseClickTime < moveBGMouseTime)
            {
                curMouseClickTime += Time.deltaTime;
                if (curMouseClickTime >= moveBGMouseTime)
                {
                    isLongTouch = true;
                    mouseSavePos = Input.mousePosition;
                    bgSavePos = bg.localPosition;
                    aimSavePos = aim.localPosition;
                }
            }
            // Movement alone can start a drag before the hold time elapses; the positions are
            // re-sampled at that moment so the drag starts without a jump.
            if(!isLongTouch && Vector2.Distance(Input.mousePosition, mouseSavePos) > mouseAllowMoveDis)
            {
                isLongTouch = true;
                mouseSavePos = Input.mousePosition;
                bgSavePos = bg.localPosition;
                aimSavePos = aim.localPosition;
            }

            if (isLongTouch)
            {
                // Only x is dragged. The background is clamped to 0..-1280, and the aim is shifted
                // by the opposite of the background's change so it keeps its place on screen.
                bg.localPosition = bgSavePos + new Vector3(Input.mousePosition.x - mouseSavePos.x, 0, 0);
                if (bg.localPosition.x > 0)
                {
                    bg.localPosition = Vector3.zero;
                }
                else if (bg.localPosition.x < -1280)
                {
                    bg.localPosition = new Vector3(-1280f, 0, 0);
                }
                aim.localPosition = bgSavePos - bg.localPosition + aimSavePos;
                bulletPos.localPosition = -bg.localPosition - new Vector3(0, 0, 300);
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (isShoot && isStartQuestion && curMouseClickTime < moveBGMouseTime && !isLongTouch)
            {
                isShoot = false;
                isStartQuestion = false;
                curShootingTime = 0;
                curHintTime = 0;
                curAttackTime = 0;
                // Shifts the pixel position so (640, 360) becomes the origin, then removes the
                // background scroll. For example, a tap at (1000, 500) with bg x at -400 targets
                // (760, 140).
                Vector3 pos = Input.mousePosition - new Vector3(640, 360, 0) - bg.localPosition;
                GameObject bulletGo = GetPoolObject();
                bulletGo.GetComponent<BulletCtrl>().Target = new Vector3(pos.x, pos.y, -300f);
            }
        }
    }

    /// <summary>
    /// Exact comparisons work here because every scroll clamp assigns exactly 0 or -1280.
    /// </summary>
    private void MoveHintImg()
    {
        if (bg.localPosition.x == 0)
        {
            left.SetActive(false);
        }
        else
        {
            if (!left.activeSelf)
            {
                left.SetActive(true);
            }
        }

        if (bg.localPosition.x == -1280)
        {
            right.SetActive(false);
        }
        else
        {
            if (!right.activeSelf)
            {
                right.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The order matters: InitQuestion must set the numbers before SetRandomResult sums them, and
    /// InitEnemy must fill curEnemy before labels are assigned.
    /// </summary>
    private void GameStart()
    {
        ResetData();
        InitHP();
        InitQuestion();
        InitEnemy();
        SetRandomResult();
        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT30L2", false, 1);
    }

    private void ResetData()
    {
        isGameStart = true;
        isShoot = true;
        clearance.SetActive(false);
        gameover.SetActive(false);
        left.SetActive(false);
        right.SetActive(true);
        curHintTime = 0;
        curAttackTime = 0;
        // Starting the shot timer at the interval means the first shot needs no wait.
        curShootingTime = shootingIntervalTime;
        questionCount = 0;
        aim.gameObject.SetActive(true);
        bg.localPosition = Vector3.zero;
        bulletPos.localPosition = new Vector3(0, 0, -300);
        aim.localPosition = Vector3.zero;


        if (redScreenAni != null)
        {
            // Completing the tween before killing it and then setting the colour to transparent
            // removes the game-over red tint.
            redScreenAni.Kill(true);
            redScreenAni = null;
            redScreen.GetComponent<Image>().color = new Color(0, 0, 0, 0f);
        }
    }

    private void InitHP()
    {
        hp.SetActive(true);
        for (int i = 0; i < hp.transform.childCount; i++)
        {
            hp.transform.GetChild(i).gameObject.SetActive(true);
        }
        // HP is always reset to 3, so the hp object needs at least three child icons.
        curHP = 3;
    }

    private void InitQuestion()
    {
        isHint = false;
        isStartQuestion = true;
        numbers[0].transform.parent.parent.gameObject.SetActive(true);
        DOTweenAnimation question = numbers[0].transform.parent.parent.GetComponent<DOTweenAnimation>();
        question.DORestart(false);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L2QuestionPop", false, 1);
        questionCount++;
        for (int i = 0; i < curNumber.Length; i++)
        {
            // In stage 0 the first operand is fixed at 0 and hidden, giving a two-number sum; the
            // other operands are drawn from 1 to numberRange[gameIndex] inclusive.
            if (gameIndex == 0 && i == 0)
            {
                curNumber[i] = 0;
            }
            else
            {
                curNumber[i] = UnityEngine.Random.Range(1, numberRange[gameIndex] + 1);
            }
            // Each digit image takes a fresh copy of the sprite indexed by the number.
            numbers[i].GetComponent<Image>().sprite = Instantiate(numberSp[curNumber[i]]);
            numbers[i].GetComponent<Image>().SetNativeSize();
        }

        answer.gameObject.SetActive(true);
        answer.GetChild(answer.childCount - 1).gameObject.SetActive(true);
        for (int i = 0; i < answer.childCount - 1; i++)
        {
            answer.GetChild(i).gameObject.SetActive(false);
        }

        numbers[0].transform.parent.localPosition = new Vector3(questionPosX[gameIndex], 0, 0);
        if (gameIndex == 0)
        {
            numbers[0].transform.parent.GetChild(0).gameObject.SetActive(false);
            numbers[0].gameObject.SetActive(false);
        }
        else
        {
            numbers[0].transform.parent.GetChild(0).gameObject.SetActive(true);
            numbers[0].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Destroys any enemies left over, then places 6 to 8 of them in the 8 column slots.
    /// </summary>
    private void InitEnemy()
    {
        for (int i = 0; i < curEnemy.Length; i++)
        {
            if (curEnemy[i] != null)
            {
                Destroy(curEnemy[i]);
            }
            curEnemy[i] = null;
        }
        curEnemyCount = UnityEngine.Random.Range(enemyCountMin, enemyCountMax + 1);
        int[] random = new int[enemyCountMax];
        // The first curEnemyCount flags are set to 1 and then shuffled, which decides which
        // columns hold an enemy.
        for (int i = 0; i < curEnemyCount; i++)
        {
            random[i] = 1;
        }
        //随机算法
        for (int i = 0; i < random.Length; i++)
        {
            int rand = UnityEngine.Random.Range(0, random.Length);
            int p = random[i];
            random[i] = random[rand];
            random[rand] = p;
        }
        for (int i = 0; i < random.Length; i++)
        {
            if (random[i] == 1)
            {
                // The integer Random.Range excludes its upper bound; for example, slot 0 gets x
                // from -400 up to -321, and slot 7 from 1560 up to 1739.
                int x = UnityEngine.Random.Range(enemyPosX + i * enemyXPadding + startPadding, enemyPosX + (i + 1) * enemyXPadding - startPadding);
                int y = UnityEngine.Random.Range(enemyYMin, enemyYMax);
                // Scale is 0.5, 0.6, 0.7 or 0.8.
                float size = UnityEngine.Random.Range(enemySizeMin, enemySizeMax + 1) * 0.1f;
                curEnemy[i] = Instantiate(enemy[UnityEngine.Random.Range(0, enemy.Length)], enemyParent);
                curEnemy[i].transform.localPosition = new Vector3(x, y);
                curEnemy[i].transform.localScale = Vector3.one * size;
                curEnemy[i].GetComponent<EnemyCtrl>().Index = i;
            }

        }
    }

    private void SetRandomResult()
    {
        curAnswer = 0;
        // Starts at the first operand and moves to the next one whenever an operand is smaller
        // than the one after it. For {0, 5, 3} this gives 5, so every label is above 5.
        int eachtMax = curNumber[0];
        for (int i = 0; i < curNumber.Length; i++)
        {
            curAnswer += curNumber[i];
            if (i != curNumber.Length - 1)
            {
                if (curNumber[i] < curNumber[i + 1])
                {
                    eachtMax = curNumber[i + 1];
                }
            }
        }
        int answerMax = 0;
        if (gameIndex == 0)
        {
            // The top label is the operand range times the operand count; in stage 0 that is 9*2 =
            // 18, giving candidates 6..18 for the example above.
            answerMax = numberRange[gameIndex] * 2;
        }
        else
        {
            answerMax = numberRange[gameIndex] * 3;
        }
        // The candidates are consecutive distinct integers, so no two enemies share a label. With
        // the shown ranges the array always holds at least 9 values, enough for up to 8 enemies.
        int[] random = new int[answerMax - eachtMax];
        for (int i = 0; i < random.Length; i++)
        {
            random[i] = eachtMax + i + 1;
        }
        //随机算法
        for (int i = 0; i < curEnemyCount; i++)
        {
            int rand = UnityEngine.Random.Range(0, random.Length);
            int p = random[i];
            random[i] = random[rand];
            random[rand] = p;
        }
        enemyAnswerIndex = 0;
        for (int i = 0; i < random.Length; i++)
        {
            if (random[i] == curAnswer)
            {
                enemyAnswerIndex = i;
                break;
            }
        }
        // If the correct total landed beyond the shown positions, it is written over a random
        // shown position. The value occurs only once in the array, so it still appears exactly
        // once.
        if (enemyAnswerIndex > curEnemyCount - 1)
        {
            enemyAnswerIndex = UnityEngine.Random.Range(0, curEnemyCount);
            random[enemyAnswerIndex] = curAnswer;
        }

        // Converts the answer's position among live enemies into its curEnemy slot by counting
        // non-null slots in order.
        int enemyIndex = 0;
        for (int i = 0; i < curEnemy.Length; i++)
        {
            if (curEnemy[i] != null)
            {
                if (enemyAnswerIndex == enemyIndex)
                {
                    enemyAnswerIndex = i;
                    break;
                }
                enemyIndex++;
            }
        }
        enemyIndex = 0;
        // Labels go to live enemies in slot order, matching the positions used just above.
        for (int i = 0; i < curEnemy.Length; i++)
        {
            if (curEnemy[i] != null)
            {
                curEnemy[i].GetComponentInChildren<Text>().text = random[enemyIndex].ToString();
                enemyIndex++;
            }
        }
    }

    /// <summary>
    /// Reuses a parked bullet when one is available; new ones get the additive particle shader on
    /// themselves and every child. Either way the bullet starts 190 units below bulletPos and is
    /// activated.
    /// </summary>
    private GameObject GetPoolObject()
    {
        GameObject bulletGo = null;
        if (bulletPool.Count == 0)
        {
            bulletGo = Instantiate(bullet, poolParent);
            bulletGo.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            for (int i = 0; i < bulletGo.transform.childCount; i++)
            {
                bulletGo.transform.GetChild(i).GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            }
        }
        else
        {
            bulletGo = bulletPool[0];
            bulletPool.RemoveAt(0);
        }
        bulletGo.transform.localPosition = bulletPos.transform.localPosition + new Vector3(0, -190, 0);
        bulletGo.SetActive(true);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L2LaserSphere", false, 1);
        return bulletGo;
    }

    /// <summary>
    /// Parks a bullet for reuse by GetPoolObject and hides it.
    /// </summary>
    public void SavePoolObject(GameObject bulletGo)
    {
        bulletPool.Add(bulletGo);
        bulletGo.SetActive(false);
    }

    /// <summary>
    /// Starts the next GameStart after 0.1 s while the transition overlay plays; the overlay is
    /// made transparent at 1.2 s and deactivated at 3 s.
    /// </summary>
    public void PlayEffect()
    {
        Invoke("GameStart", 0.1f);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L2Transition", false, 1);
        front.SetActive(true);
        Material material = front.GetComponent<Image>().material;
        material.shader = Shader.Find("UI/qipan");
        material.SetVector("_offset", new Vector4(-1090, -10000, 0, 0));
        Image frontImage = front.GetComponent<Image>();
        front.GetComponent<Animator>().Play("play");
        DelayDo(delegate ()
        {
            frontImage.color = new Color(frontImage.color.r, frontImage.color.g, frontImage.color.b, 0);
        }, 1.2f);
        DelayDo(delegate ()
        {
            front.SetActive(false);
        }, 3f);
    }

    public void CaputureScreen(Action<Texture2D> onComplete)
    {
        this.onComplete = onComplete;
        StartCoroutine(caputureScreen());
    }

    /// <summary>
    /// Waits for the end of the frame so ReadPixels captures the fully rendered screen, then hands
    /// the new RGB24 texture to the stored callback.
    /// </summary>
    IEnumerator caputureScreen()
    {
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        onComplete(texture);
    }

    /// <summary>
    /// Each call adds a new DelayPlayer component to this object and passes the action and delay to
    /// it.
    /// </summary>
    private DelayPlayer DelayDo(Action action, float v)
    {
        DelayPlayer player = gameObject.AddComponent<DelayPlayer>();
        return player.DelayDo(action, v);
    }

    private void PKResult()
    {
        SingletonMono<PkQuestionMgr>.Instance.NextGame(pkResult);
    }

    private void TimerCount()
    {
        // Counts only unpaused play time, because Update calls this only inside the started and
        // not-paused branch.
        timerCount += Time.deltaTime;
    }
}
