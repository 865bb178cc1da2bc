/*
 * Runs a ring puzzle of up to three rounds. Star prefabs are shuffled into ring slots, a plane
 * appears on a random slot, and one to three flags appear on other slots. The player turns a
 * diagonal in 45-degree steps and confirms to teleport the plane to the slot mirrored across the
 * diagonal. Start begins a chain of timed Invoke calls that ends in StartControl enabling input,
 * and Update feeds key and button input into dirQue for CheckRotate and the rotation tween to
 * drain. Each confirm runs StartPortal, HidePortal, ShowPortal, PlanePortal and CheckResult in
 * timed order; a wrong jump ends a PK game or sends the plane back to originPos.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ETHotfix;
using LitJson;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = System.Random;

public class GamePrimaryT30L5 : GameBasePanel
{
    public Transform title;
    public GameObject ox_spine;
    public GameObject caidai;
    public GameObject ring;
    public Transform starParent;
    public GameObject[] stars;
    public Transform flagParent;

    public GameObject portal;
    public GameObject diagonal;
    public GameObject plane;

    public GameObject btn;
    
    /// <summary>
    /// Number of flags to collect in each round, indexed by gameIndex, so gameIndex must stay
    /// within 0..2.
    /// </summary>
    private int[] flagCount = new int[] { 1, 2, 3 };
    /// <summary>
    /// Mirror pairs for the diagonal at rest: each pair sums to 7, so slot p maps to 7 - p, for
    /// example slot 2 to slot 5.
    /// </summary>
    private int[,] moveIndex = new int[,] {{7, 0}, {6, 1}, {5, 2}, {4, 3}};
    /// <summary>
    /// Local offsets applied after the plane, portal or a flag is reparented under a star slot.
    /// </summary>
    private Vector3 planePos = new Vector3(3, 61, 0);
    private Vector3 portalPos = new Vector3(-1, 59, -300);
    private Vector3 flagPos = new Vector3(26, 67.5f, 0);

    private int gameIndex;
    private GamePlayModeEnum currentMode;
    private bool isGameStart;
    private bool isRotate;
    private bool isCorrect;
    private bool isBack;

    private int curPos;
    private int portalIndex; //传送门位置
    private int curTargetPos; //目标点位置
    /// <summary>
    /// Rotation step count of the diagonal, kept in 0..starIndex.Length-1 by PosCalculation.
    /// </summary>
    private int curDiagonalPos; //斜线状态
    private int portalCount;
    private int originPos; //错误时返回原位置

    private int[] curFlagIndex;
    private float mShowStartTitleTime = 4f;
    /// <summary>
    /// Degrees turned per queued rotation step.
    /// </summary>
    private float rotateValue = 45f;
    
    private int[] starIndex;
    private Transform[] flags;
    private GameObject[] curStar;
    private SkeletonGraphic planeSkeleton, ringSkeleton, diagonalSkeleton;

    /// <summary>
    /// Pending input: 1 for Left, -1 for Right or the rotation button, 0 for confirm; consumed in
    /// FIFO order so fast presses are not lost.
    /// </summary>
    private Queue<int> dirQue = new Queue<int>();
    private PkResultTypeEnum pkResult;

    protected override void Start()
    {
        base.Start();
        Init();
        GetGamePlayInfo();
        Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, this.title, 30, 5);
        PlayTitleAnim();
        Invoke(nameof(PlayerLevelNameSound), 0.5f);

        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);

        Invoke(nameof(HideStartTitle), mShowStartTitleTime);

    }

    /// <summary>
    /// Caches skeleton components and flag transforms once, because the flags are later reparented
    /// under star slots and could no longer be found through flagParent.
    /// </summary>
    private void Init()
    {
        caidai.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended");
        ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
        ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
        planeSkeleton = plane.GetComponent<SkeletonGraphic>();
        diagonalSkeleton = diagonal.GetComponent<SkeletonGraphic>();
        ringSkeleton = ring.GetComponent<SkeletonGraphic>();
        starIndex = new int[stars.Length];
        flags = new Transform[flagParent.childCount];
        for (int i = 0; i < flags.Length; i++)
        {
            flags[i] = flagParent.GetChild(i);
        }
    }

    private void GetGamePlayInfo()
    {
        // A PK game plays only the round chosen by PkQuestionMgr (its index is converted to
        // 0-based); a daily task starts at round 0 and advances through all three.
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

     void PlayTitleAnim()
     {
         title.localScale = Vector3.one;
         DOTweenAnimation[] tdts = title.GetComponentsInChildren<DOTweenAnimation>();
         for (int i = 0; i < tdts.Length; i++)
         {
             tdts[i].DOPlayForward();
         }
     }

     void PlayerLevelNameSound()
     {
         SingletonMono<SoundMgr>.Instance.PlayGameTitleSound(StageTypeEnum.Primary, 30, 5);
     }
    
    /// <summary>
    /// Hides the title after mShowStartTitleTime seconds, then starts the first round half a second
    /// later.
    /// </summary>
    void HideStartTitle()
    {
        title.GetComponent<RectTransform>().localScale = Vector3.zero;
        Invoke(nameof(GameStart), 0.5f);
    }

    /// <summary>
    /// Each round resets state, lays out a new star arrangement, then places the plane and flags
    /// two seconds later once the entrance animations have played.
    /// </summary>
    void GameStart()
    {
        ResetData();
        InitStars();
        ShowStars();
        Invoke(nameof(RandomPlane), 2f);
    }
    
    /// <summary>
    /// Input stays blocked (isGameStart false) until StartControl runs; curFlagIndex is resized
    /// here because each round needs a different number of flags.
    /// </summary>
    void ResetData()
    {
        isGameStart = false;
        isBack = false;
        portalCount = 0;
        curDiagonalPos = 0;
        // Pulls the portal off the star slot it was last parented to before the star clones are
        // rebuilt.
        portal.transform.SetParent(gameObject.transform.GetChild(0));
        curFlagIndex = new int[flagCount[gameIndex]];
        
        diagonal.transform.localEulerAngles = Vector3.zero;
        // Puts the ring back in its setup pose so its entrance animation starts cleanly on later
        // rounds.
        if (ringSkeleton.Skeleton != null)
        {
            ringSkeleton.Skeleton.SetToSetupPose();
            ringSkeleton.AnimationState.ClearTracks();
        }
        ring.SetActive(false);

        if(SingletonMono<GlobalConfig>.Instance.isMobilePlatform) btn.SetActive(true);
        for (int i = 0; i < starParent.childCount; i++)
        {
            if (starParent.GetChild(i).childCount>0)
            {
                Destroy(curStar[i]);
            }
        }
    }
    
    /// <summary>
    /// Builds a random permutation of prefab indices by swapping each entry with a randomly chosen
    /// one, then places one clone per slot, so slot i shows stars[starIndex[i]]. The prefab count
    /// and the slot count are expected to match.
    /// </summary>
    void InitStars()
    {
        for (int i = 0; i < starIndex.Length; i++)
        {
            starIndex[i] = i;
        }
        
        int temp = 0;
        for (int i = 0; i < starIndex.Length; i++)
        {
            temp = UnityEngine.Random.Range(0, starIndex.Length);
            int j = starIndex[i];
            starIndex[i] = starIndex[temp];
            starIndex[temp] = j;
        }

        curStar = new GameObject[starIndex.Length];
        for (int i = 0; i < starIndex.Length; i++)
        {
            curStar[i] = Instantiate(stars[starIndex[i]], starParent.GetChild(i));
            curStar[i].transform.localPosition = Vector3.zero;
            curStar[i].SetActive(true);
        }
    }

    void ShowStars()
    {
        for (int i = 0; i < starParent.childCount; i++)
        {
            curStar[i].SetActive(true);
            curStar[i].GetComponentsInChildren<DOTweenAnimation>()[0].DORestart();
        }
        
        ring.SetActive(true);
        // Restores full opacity because NextLevel fades the ring to transparent.
        ringSkeleton.color = new Color(1, 1, 1, 1);
        ringSkeleton.AnimationState.SetAnimation(0, "ruchang", false);
        Invoke(nameof(PlayShowRing), 1f);
        
        diagonal.SetActive(true);
        diagonalSkeleton.AnimationState.SetAnimation(0, "ruchang", false);
    }

    void PlayShowRing()
    {
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L5ShowRing");
    }

    /// <summary>
    /// Places the plane on a random slot, then picks flag slots from the other slots in shuffled
    /// order.
    /// </summary>
    void RandomPlane()
    {
        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT30L5");
        
        curPos = UnityEngine.Random.Range(0, starIndex.Length);
        plane.transform.SetParent(starParent.GetChild(curPos));
        plane.transform.localPosition = planePos;
        plane.SetActive(true);
        planeSkeleton.timeScale = 1;
        planeSkeleton.AnimationState.SetAnimation(0, "ruchang", false);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L5ShowPlane");

        int[] tempIndex = new int[starIndex.Length - 1];
        int index = 0;
        for (int i = 0; i < starIndex.Length; i++)
        {
            if (i != curPos)
            {
                tempIndex[index] = i;
                index++;
            }
        }
        
        int temp = 0;
        for (int i = 0; i < tempIndex.Length; i++)
        {
            temp = UnityEngine.Random.Range(0, tempIndex.Length);
            int j = tempIndex[i];
            tempIndex[i] = tempIndex[temp];
            tempIndex[temp] = j;
        }

        // Even flag indexes take slots of the opposite parity to the start slot and odd ones take
        // slots of the same parity. Flag i is the (i/2 + 1)-th match of its parity, so with three
        // flags: first opposite, first same, second opposite. With eight slots a jump from p lands
        // on 7 - p + 2d (mod 8), which always has the opposite parity to p, so alternating parity
        // keeps each flag reachable in one jump from the previous one.
        int curFlag = 0, curFlag2 = 0;
        for (int i = 0; i < flagCount[gameIndex]; i++)
        {
            for (int j = 0; j < tempIndex.Length; j++)
            {
                if (i % 2 == 0)
                {
                    if (curPos % 2 != tempIndex[j] % 2)
                    {
                        curFlag++;
                        // curFlag and curFlag2 restart at zero after each pick, so this counts
                        // matches only within the current flag's search.
                        if ((i / 2) == (curFlag - 1))
                        {
                            curFlagIndex[i] = tempIndex[j];
                            curFlag = 0;
                            break;
                        }
                    }
                }
                else
                {
                    if (curPos % 2 == tempIndex[j] % 2)
                    {
                        curFlag2++;
                        if ((i / 2) == (curFlag2 - 1))
                        {
                            curFlagIndex[i] = tempIndex[j];
                            curFlag2 = 0;
                            break;
                        }
                    }
                }
            }
        }
        
        for (int i = 0; i < flagCount[gameIndex]; i++)
        {
            flags[i].SetParent(starParent.GetChild(curFlagIndex[i]));
            flags[i].transform.localPosition = flagPos;
            flags[i].gameObject.SetActive(true);
            flags[i].GetComponent<DOTweenAnimation>().DORestart();
        }

        // Input opens one second after the plane and flags appear.
        Invoke(nameof(StartControl), 1f);
    }

    void StartControl()
    {
        isGameStart = true;
    }
    
    #region 输入

    /// <summary>
    /// All per-frame input and the timer run only during player control and while not paused.
    /// </summary>
    private void Update()
    {
        if (isGameStart && !GetPause())
        {
            PressArrowKey();
            CheckRotate();
            ConfirmButton();
            TimerCount();
        }
    }

    public void OnClickOkButton()
    {
        if (isGameStart && !GetPause())
        {
            dirQue.Enqueue(0);
        }
    }
    
    public void OnClickRotationButton()
    {
        if (isGameStart && !GetPause())
        {
            dirQue.Enqueue(-1);
        }
    }
    #endregion
    
    private void PressArrowKey()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            dirQue.Enqueue(-1);
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            dirQue.Enqueue(1);
        }
    }

    /// <summary>
    /// Starts one rotation only when no tween is running; later rotations are chained by the
    /// tween's OnComplete. A queued 0 confirms the jump: input is blocked, the queue is emptied,
    /// and the start slot is saved in originPos for a possible return.
    /// </summary>
    private void CheckRotate()
    {
        if (!isRotate && dirQue.Count>0 )
        {
            if (dirQue.Peek() != 0)
            {
                // The step count moves opposite to the queued value, so Right (-1) increases
                // curDiagonalPos by one while the sprite turns -45 degrees.
                curDiagonalPos = PosCalculation(curDiagonalPos, -dirQue.Peek());
                RotateDiagonal(dirQue.Dequeue());
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT30L5");
                isGameStart = false;
                dirQue.Dequeue();
                dirQue.Clear();
                originPos = curPos;
                StartPortal();
                Invoke(nameof(HidePortal), 1.5f);
            }
        }
    }

    /// <summary>
    /// Opens a portal on the current slot and plays the plane's vanish animation at double speed.
    /// </summary>
    void StartPortal()
    {
        portal.transform.SetParent(starParent.GetChild(curPos));
        portal.transform.localPosition = portalPos;
        portal.SetActive(true);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L5Portal");
        planeSkeleton.timeScale = 2;
        planeSkeleton.AnimationState.SetAnimation(0, "xiaoshi", false);
    }

    void RotateDiagonal(int dir)
    {
        isRotate = true;
        
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L5Rotation");
        // Rotates relative to the diagonal's current angle. On completion it keeps chaining while
        // the next queued item is a rotation; it stops at a confirm so CheckRotate handles that
        // confirm on a later frame.
        diagonal.transform.DORotate(diagonalSkeleton.transform.localEulerAngles + new Vector3(0, 0, dir * rotateValue), 0.2f,RotateMode.Fast)
            .SetEase(Ease.Linear)
            .SetAutoKill()
            .Play().OnComplete(() =>
            {
                if (dirQue.Count > 0 && dirQue.Peek() != 0)
                {
                    curDiagonalPos = PosCalculation(curDiagonalPos, -dirQue.Peek());
                    RotateDiagonal(dirQue.Dequeue());
                }
                else
                {
                    isRotate = false;
                }
            });
    }

    private void ConfirmButton()
    {
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            dirQue.Enqueue(0);
        }
    }

    /// <summary>
    /// Runs 1.5 seconds after the plane vanishes. A normal jump computes the mirror slot; a return
    /// trip targets originPos.
    /// </summary>
    void HidePortal()
    {
        plane.SetActive(false);
        portal.SetActive(false);
        if (!isBack)
        {
            GetPortalPos();
        }
        else
        {
            portalIndex = originPos;
        }
        ShowPortal();
    }

    /// <summary>
    /// Only steps modulo half the ring matter because the diagonal is symmetric. It shifts curPos
    /// back by those steps, looks up the mirror partner, and shifts the partner forward again. For
    /// example, with eight slots, d=1 and curPos 2: 2-1=1, partner 6, then 6+1=7.
    /// </summary>
    void GetPortalPos()
    {
        int tempDiagonal = curDiagonalPos % (starIndex.Length/2);
        for (int i = 0; i < moveIndex.GetLength(0); i++)
        {
            if (moveIndex[i, 0] == PosCalculation(curPos, -tempDiagonal))
            {
                portalIndex = PosCalculation(moveIndex[i, 1] , tempDiagonal);
                break;
            }
            if (moveIndex[i, 1] == PosCalculation(curPos, -tempDiagonal))
            {
                portalIndex = PosCalculation(moveIndex[i, 0], tempDiagonal);
                break;
            }
        }
    }

    /// <summary>
    /// Only the flag at index portalCount counts, so flags must be collected in order; a matching
    /// flag is hidden at once, before the plane arrives.
    /// </summary>
    void ShowPortal()
    {
        if (curFlagIndex[portalCount] == portalIndex)
        {
            flags[portalCount].gameObject.SetActive(false);
            isCorrect = true;
        }
        else
        {
            isCorrect = false;
        }

        portal.transform.SetParent(starParent.GetChild(portalIndex));
        portal.transform.localPosition = portalPos;
        portal.SetActive(true);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L5Portal");
        Invoke(nameof(PlanePortal), 0.5f);
    }

    /// <summary>
    /// Moves the plane to the target and makes it the new curPos. A return trip ends here and gives
    /// control back; a normal jump is judged half a second later.
    /// </summary>
    void PlanePortal()
    {
        plane.transform.SetParent(starParent.GetChild(portalIndex));
        plane.transform.localPosition = planePos;
        plane.SetActive(true);
        planeSkeleton.AnimationState.SetAnimation(0, "ruchang", false);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L5ShowPlane");
        curPos = portalIndex;
        
        if (!isBack)
        {
            Invoke(nameof(CheckResult), 0.5f);
        }
        else
        {
            portal.SetActive(false);
            isBack = false;
            isGameStart = true;
        }
    }

    void CheckResult()
    {
        portal.SetActive(false);

        if (isCorrect)
        {
            Invoke(nameof(CorrectAni), 1f);
        }
        else
        {
            WrongAni();
        }
    }

    /// <summary>
    /// When every flag of the round is collected, the round is won. In a daily task, round index 2
    /// finishes the game and earlier rounds advance gameIndex and rebuild. Otherwise the player
    /// continues from the new slot.
    /// </summary>
    void CorrectAni()
    {
        currectCount++;
        portalCount++;
        if (portalCount == flagCount[gameIndex])
        {
            btn.SetActive(false);
            ox_spine.GetComponent<Animator>().Play("dui");
            SingletonMono<SoundMgr>.Instance.PlayClip("T30L5Win");
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
            SingletonMono<SoundMgr>.Instance.PlayClip("T30L5PassLevel");
            caidai.SetActive(true);
            if (currentMode == GamePlayModeEnum.Pk)
            {
                pkResult = PkResultTypeEnum.Win;
                Invoke(nameof(PKResult), 2f);
            }
            else
            {
                if (gameIndex == 2)
                {
                    Invoke("GameOverSendScore", 2f);
                }
                else
                {
                    gameIndex++;
                    Invoke(nameof(NextLevel), 2f);
                }
            }
        }
        else
        {
            isGameStart = true;
        }
    }

    /// <summary>
    /// In PK a wrong jump loses at once; in a daily task the plane is sent back to originPos, and
    /// the flag progress in portalCount is kept.
    /// </summary>
    void WrongAni()
    {
        errorCount++;
        ox_spine.GetComponent<Animator>().Play("cuo");
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
        
        if (currentMode == GamePlayModeEnum.Pk)
        {
            pkResult = PkResultTypeEnum.Lose;
            Invoke(nameof(PKResult), 1.5f);
        }
        else
        {
            isBack = true;
            Invoke(nameof(BackOrgPos), 1.5f);
        }
    }

    void BackOrgPos()
    {
        StartPortal();
        Invoke(nameof(HidePortal), 1.5f);
    }

    /// <summary>
    /// Clears the finished round: fades the ring, plays the star tweens backwards with no delay,
    /// and returns the flags to flagParent before GameStart rebuilds the next round.
    /// </summary>
    void NextLevel()
    {
        caidai.SetActive(false);
        ringSkeleton.DOColor(new Color(1, 1, 1, 0), 1).SetEase(Ease.Linear).SetAutoKill().Play();
        planeSkeleton.AnimationState.SetAnimation(0, "xiaoshi", false);
        diagonal.SetActive(false);
        for (int i = 0; i < starParent.childCount; i++)
        {
            if (starParent.GetChild(i).childCount>0)
            {
                curStar[i].GetComponents<DOTweenAnimation>()[0].delay = 0f;
                curStar[i].GetComponents<DOTweenAnimation>()[0].DOPlayBackwards();
            }
        }
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L5HideStar");
        for (int i = 0; i < flags.Length; i++)
        {
            flags[i].transform.SetParent(flagParent);
        }
        Invoke(nameof(GameStart), 1.5f);
    }
    
    /// <summary>
    /// Adds beCalcu to curIndex and wraps the result once around the ring, so beCalcu must lie
    /// within ±starIndex.Length. With eight slots, (7, 1) gives 0 and (0, -1) gives 7.
    /// </summary>
    private int PosCalculation(int curIndex, int beCalcu)
    {
        int index = 0;
        if (curIndex + beCalcu < 0)
        {
            index = curIndex + beCalcu + starIndex.Length;
        }
        else if (curIndex + beCalcu > starIndex.Length - 1)
        {
            index = curIndex + beCalcu - starIndex.Length;
        }
        else
        {
            curIndex += beCalcu;
            index = curIndex;
        }

        return index;
    }
    
    void PKResult()
    {
        SingletonMono<PkQuestionMgr>.Instance.NextGame(pkResult);
    }

    /// <summary>
    /// Accumulates play time only while control is active and the game is not paused.
    /// </summary>
    private void TimerCount()
    {
        timerCount += Time.deltaTime;
    }
}
