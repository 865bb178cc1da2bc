/*
 * Runs a planet-hopping level: after a four-second title, GameStart builds a row of planets 790
 * units apart that step 180 up or down, plus optional black holes and stars per gap, and parks the
 * ship on the first planet. When the ship's animation completes, the planets start turning in
 * alternating directions and Enter or a click launches the ship along its current up axis.
 * PlanetCtrl calls TouchDown on landing, which slides the level so the new planet takes the old
 * one's place. Reaching the last planet wins and leaving the screen box loses; PK mode reports the
 * result, while daily task mode plays three levels in turn.
 */
using DG.Tweening;
using ETHotfix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;
using System;
using Solraro;

public class GamePrimaryT30L1 : GameBasePanel
{
    public Transform title;

    public GameObject level;
    public GameObject front;
    public GameObject[] planets;

    public GameObject blackHole;
    public GameObject[] stars;
    public GameObject starEffect;

    public GameObject bg;
    public GameObject spaceShip;
    public GameObject clearance;
    public GameObject gameover;
    public Transform touchEvent;
    public GameObject xingkong;

    private SkeletonGraphic shipSkeleton;
    private Rigidbody2D shipRig;

    /// <summary>
    /// Seconds the start title stays up before HideStartTitle builds the first level.
    /// </summary>
    private float mShowStartTitleTime = 4f;

    private GamePlayModeEnum currentMode;
    private int gameIndex;
    private PkResultTypeEnum pkResult;

    private float start_X = -370f;
    private float padding_X = 790f;
    /// <summary>
    /// Dividing an entry by the first one yields a route of +1 or -1, so each next planet sits 180
    /// units above or below the previous one.
    /// </summary>
    private float[] padding_Y = { 180, -180 };
    /// <summary>
    /// A black hole sits 360 units above or below the planet that starts its gap.
    /// </summary>
    private float[] blackHole_Y = { 360, -360 };
    private float force = 530f;
    /// <summary>
    /// Applied to the crossed gap's black hole effector at launch; a negative PointEffector2D
    /// magnitude pulls toward the effector.
    /// </summary>
    private float blackHolrForce = -20f;
    private float bgRotateTime = 0.7f;
    /// <summary>
    /// Planets per level for gameIndex 0 to 2; every level has one gap fewer than it has planets.
    /// </summary>
    private int[] levelCount = { 8, 10, 12 };
    /// <summary>
    /// Seconds per full planet turn; PK mode adds one second to each entry.
    /// </summary>
    private float[] levelRotateTime = { 7f, 6f, 6f };

    /// <summary>
    /// isGameStart is set when the ship animation completes and cleared on a win or a failure.
    /// isFly blocks input from launch until ResetShipState. isReversal ends the per-flight distance
    /// check, and isMoveBg stops one landing from sliding the view twice.
    /// </summary>
    private bool isGameStart;
    private bool isFly;
    private bool isReversal;
    private bool isMoveBg;

    /// <summary>
    /// For each gap, the route to the next planet and the black hole's side; None marks a gap with
    /// no black hole.
    /// </summary>
    public enum Direction
    {
        Up,
        Down,
        None
    }

    private int curPlanetsIndex;
    private Transform shipParent;
    private GameObject[] curPlanets;
    private GameObject[] curBlackHoles;
    private float[] route;
    /// <summary>
    /// [gap,0] holds the route to the next planet and [gap,1] the black hole side.
    /// </summary>
    private Direction[,] curStar;
    private GameObject[] curStarGo;
    /// <summary>
    /// One flag per gap for each level, with lengths matching levelCount minus one; a 1 places a
    /// black hole, and the first level has none.
    /// </summary>
    private int[][] blackHoleDisplay =
    {
        new int[7],
        new int[] {0, 1, 0, 1, 0, 1, 0, 1, 0},
        new int[] {0, 1, 1, 0, 1, 1, 0, 1, 0, 1, 1},
    };

    private void PKResult()
    {
        SingletonMono<PkQuestionMgr>.Instance.NextGame(pkResult);
    }

    protected override void Start()
    {
        base.Start();

        Init();
        GetGamePlayInfo();

        Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, title, 30, 1);
        PlayTitleAnim();
        Invoke("PlayerLevelNameSound", 0.5f);

        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
        Invoke("HideStartTitle", mShowStartTitleTime);
    }

    private void Init()
    {
        xingkong.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended");
        shipRig = spaceShip.GetComponent<Rigidbody2D>();
        shipParent = spaceShip.transform.parent;
        shipSkeleton = spaceShip.GetComponent<SkeletonGraphic>();

        SetEvent(touchEvent);
    }

    private void GetGamePlayInfo()
    {
        // PK mode adds a second to every rotation time and takes the level from PkQuestionMgr,
        // treating its index as one-based; daily task mode starts at the first level.
        if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
        {
            Debuger.Log("PK模式");
            currentMode = GamePlayModeEnum.Pk;
            for (int i = 0; i < levelRotateTime.Length; i++)
            {
                levelRotateTime[i]++;
            }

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
        var objs = title.GetComponentsInChildren<DOTweenAnimation>();
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].DOPlayForward();
        }
    }

    private void PlayerLevelNameSound()
    {
        SingletonMono<SoundMgr>.Instance.PlayGameTitleSound(StageTypeEnum.Primary, 30, 1);
    }

    private void HideStartTitle()
    {
        title.GetComponent<RectTransform>().localScale = Vector3.zero;
        GameStart();
    }

    void Update()
    {
        // Launch input is read only while the ship sits on a planet; the flight checks run every
        // frame while it flies.
        if (!GetPause() && isGameStart && !isFly)
        {
            ConfirmButton();
        }

        if (isFly)
        {
            FlyOutDisplay();
            if (!isReversal)
            {
                CheckDistance();
            }
        }

        if (!GetPause() && isGameStart)
        {
            TimerCount();
        }
    }

    /// <summary>
    /// 确认键
    /// </summary>
    private void ConfirmButton()
    {
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            LaunchSpaceShip();
        }
    }

    /// <summary>
    /// 检测检测
    /// </summary>
    private void CheckDistance()
    {
        // curPlanetsIndex was advanced at launch, so this measures the distance to the destination
        // planet, in world units.
        if (Vector3.Distance(spaceShip.transform.position, curPlanets[curPlanetsIndex].transform.position) <= 3.5f)
        {
            isReversal = true;
            // Flips the ship 180 degrees about z in 0.03 seconds; setting isReversal keeps this to
            // one flip per flight.
            spaceShip.transform.DOLocalRotate(new Vector3(0, 0, spaceShip.transform.localEulerAngles.z + 180), 0.03f).Play();
        }
    }

    /// <summary>
    /// 飞出效果
    /// </summary>
    private void FlyOutDisplay()
    {

        // Leaving the ±700 by ±410 box in the ship's parent space ends the attempt. Physics and
        // flags stop, and clearing isGameStart halts input and the timer. Two seconds later, PK
        // reports a loss, while daily task mode replays the same level through PlayEffect because
        // gameIndex is unchanged.
        if (spaceShip.transform.localPosition.x > 700 || spaceShip.transform.localPosition.x < -700 ||
            spaceShip.transform.localPosition.y > 410 || spaceShip.transform.localPosition.y < -410)
        {
            errorCount++;
            isReversal = true;
            isFly = false;
            isMoveBg = false;
            shipRig.velocity = Vector2.zero;
            spaceShip.transform.SetParent(shipParent);
            spaceShip.SetActive(false);
            isGameStart = false;
            gameover.SetActive(true);
            gameover.GetComponent<DOTweenAnimation>().DOPlay();
            SingletonMono<SoundMgr>.Instance.StopClip("T30L1BlackHole");
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
            SingletonMono<SoundMgr>.Instance.PlayClip("T30L1FailLevel", false);
            if (currentMode == GamePlayModeEnum.Pk)
            {
                pkResult = PkResultTypeEnum.Lose;
                Invoke("PKResult", 2f);
            }
            else
            {
                Invoke("PlayEffect", 2f);
            }
        }
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    private void GameStart()
    {
        // Order matters: black holes read planet heights and curStar, stars need both curStar
        // columns, and the ship subscribes to the animation that starts the rotation tweens
        // created just before it.
        isFly = false;
        spaceShip.transform.GetChild(0).gameObject.SetActive(false);
        clearance.SetActive(false);
        gameover.SetActive(false);
        InitPlanets();
        InitBlackHole();
        InitStars();
        SetPlanetsRotation();
        InitSpaceShip();
    }

    /// <summary>
    /// 初始化行星
    /// </summary>
    private void InitPlanets()
    {
        // The ship is returned to its parent first, so destroying the old planets, one of which
        // may hold it, leaves the ship intact.
        spaceShip.transform.SetParent(shipParent);
        curPlanetsIndex = 0;
        if (curPlanets != null && curPlanets.Length > 0)
        {
            DestroyPlanets();
        }
        curPlanets = new GameObject[levelCount[gameIndex]];
        route = null;
        route = new float[levelCount[gameIndex] - 1];
        curStar = null;
        curStar = new Direction[levelCount[gameIndex] - 1, 2];
        if (curStarGo != null && curStarGo.Length > 0)
        {
            DestroyStar();
        }
        curStarGo = null;
        curStarGo = new GameObject[levelCount[gameIndex] - 1];
        // Resetting the level undoes the slides MovePlanetAndBg made during the previous attempt.
        level.transform.localPosition = Vector3.zero;
        int randIndex = UnityEngine.Random.Range(0, planets.Length);
        curPlanets[0] = Instantiate(planets[randIndex], level.transform);
        curPlanets[0].transform.localPosition = new Vector3(start_X, 0, 0);
        for (int i = 1; i < curPlanets.Length; i++)
        {
            randIndex = UnityEngine.Random.Range(0, planets.Length);
            curPlanets[i] = Instantiate(planets[randIndex], level.transform);
            // Route +1 puts planet 1 at (420,180) when planet 0 is at (-370,0).
            route[i - 1] = padding_Y[UnityEngine.Random.Range(0, 2)] / padding_Y[0];
            curPlanets[i].transform.localPosition =
                new Vector3(curPlanets[i - 1].transform.localPosition.x + padding_X,
                curPlanets[i - 1].transform.localPosition.y + route[i - 1] * padding_Y[0], 0);

            if (route[i - 1] > 0)
            {
                curStar[i - 1, 0] = Direction.Up;
            }
            else
            {
                curStar[i - 1, 0] = Direction.Down;
            }
        }
    }

    private void InitBlackHole()
    {
        if (curBlackHoles != null)
        {
            for (int i = 0; i < curBlackHoles.Length; i++)
            {
                Destroy(curBlackHoles[i]);
            }
            curBlackHoles = null;
        }
        // Gaps without a black hole keep a null entry, and later code checks for null before using
        // one.
        curBlackHoles = new GameObject[levelCount[gameIndex] - 1];
        for (int i = 0; i < blackHoleDisplay[gameIndex].Length; i++)
        {
            if (blackHoleDisplay[gameIndex][i] == 1)
            {
                curBlackHoles[i] = Instantiate(blackHole, level.transform);
                float randPos_Y = blackHole_Y[UnityEngine.Random.Range(0, blackHole_Y.Length)];
                // padding_X * i equals planet i's x plus 370, which places the hole inside the
                // gap; z is -200.
                curBlackHoles[i].transform.localPosition = new Vector3(padding_X * i, curPlanets[i].transform.localPosition.y + randPos_Y, -200);
                curBlackHoles[i].GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
                for (int j = 0; j < curBlackHoles[i].transform.childCount; j++)
                {
                    if (curBlackHoles[i].transform.GetChild(j).GetComponent<ParticleSystem>() != null)
                    {
                        curBlackHoles[i].transform.GetChild(j).GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
                    }
                }
                if (randPos_Y > 0)
                {
                    curStar[i, 1] = Direction.Up;
                }
                else
                {
                    curStar[i, 1] = Direction.Down;
                }
                // Only the first gap's black hole is activated here; TouchDown activates each
                // later one when its starting planet is reached.
                if (i == 0)
                {
                    curBlackHoles[i].SetActive(true);
                }
            }
            else
            {
                curStar[i, 1] = Direction.None;
            }
        }
    }

    private void InitStars()
    {
        for (int i = 0; i < levelCount[gameIndex] - 1; i++)
        {
            if (curStar[i, 1] != Direction.None)
            {
                int index = 0;
                // Prefab choice: hole up with route up gives 0, hole up with route down gives 1,
                // hole down with route up gives 2, and hole down with route down gives 3.
                if (curStar[i, 1] == Direction.Up)
                {
                    if (curStar[i, 0] == Direction.Up)
                    {
                        index = 0;
                    }
                    else
                    {
                        index = 1;
                    }
                }
                else if (curStar[i, 1] == Direction.Down)
                {
                    if (curStar[i, 0] == Direction.Up)
                    {
                        index = 2;
                    }
                    else
                    {
                        index = 3;
                    }
                }
                curStarGo[i] = Instantiate(stars[index], level.transform);
                // Sits at the same x as the gap's black hole, at planet i's height.
                curStarGo[i].transform.localPosition = new Vector3(-start_X + curPlanets[i].transform.localPosition.x, curPlanets[i].transform.localPosition.y, 0);
                if (i == 0)
                {
                    curStarGo[i].SetActive(true);
                }
            }
        }
    }

    private void DestroyStar()
    {
        for (int i = 0; i < curStarGo.Length; i++)
        {
            if (curStarGo[i] != null)
            {
                Destroy(curStarGo[i]);
            }
        }
    }
    /// <summary>
    /// 摧毁行星
    /// </summary>
    private void DestroyPlanets()
    {
        for (int i = 0; i < curPlanets.Length; i++)
        {
            Destroy(curPlanets[i]);
        }
        curPlanets = null;
    }

    /// <summary>
    /// 设置行星旋转
    /// </summary>
    private void SetPlanetsRotation()
    {
        Vector3 rotation = new Vector3(0, 0, -360);
        for (int i = 0; i < curPlanets.Length; i++)
        {
            // Negating before use gives planet 0 a +360 turn, planet 1 a -360 turn, and so on,
            // alternating.
            rotation *= -1;
            // Each tween loops forever but starts paused; PlanetsStartRotation plays it.
            curPlanets[i].transform.DOLocalRotate(rotation, levelRotateTime[gameIndex], RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).SetLoops(-1).Pause();
        }
    }

    private void PlanetsStartRotation(Spine.TrackEntry trackEntry)
    {
        // Unsubscribing itself means only the first completion after InitSpaceShip starts the
        // planets and enables input.
        shipSkeleton.AnimationState.Complete -= PlanetsStartRotation;
        for (int i = 0; i < curPlanets.Length; i++)
        {
            curPlanets[i].transform.DOPlayForward();
        }
        isGameStart = true;
    }


    /// <summary>
    /// 初始化飞船位置
    /// </summary>
    private void InitSpaceShip()
    {
        // The ship is set on planet 0's top edge, collider radius plus half the ship's box height
        // above x = start_X, then parented so it turns with the planet.
        spaceShip.transform.localPosition = new Vector3(start_X,
            curPlanets[0].GetComponent<CircleCollider2D>().radius + spaceShip.GetComponent<BoxCollider2D>().size.y / 2, 0);
        spaceShip.transform.SetParent(curPlanets[0].transform);
        spaceShip.SetActive(true);
        shipSkeleton.AnimationState.Complete += PlanetsStartRotation;
        shipSkeleton.AnimationState.SetAnimation(0, "shanshuo", false);

        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT30L1", false);
    }

    /// <summary>
    /// 飞船发射
    /// </summary>
    private void LaunchSpaceShip()
    {
        // The current planet's effector is zeroed and the ship unparented before the impulse;
        // nothing here restores that effector.
        curPlanets[curPlanetsIndex].GetComponentInChildren<PointEffector2D>().forceMagnitude = 0;
        spaceShip.transform.SetParent(shipParent);
        // The impulse of 530 follows the ship's up axis, so the launch direction depends on how
        // far the planet has turned when input arrives.
        shipRig.AddForce(spaceShip.transform.up * force);
        isFly = true;
        isReversal = false;
        isMoveBg = false;

        if (curBlackHoles[curPlanetsIndex] != null)
        {
            curBlackHoles[curPlanetsIndex].GetComponentInChildren<PointEffector2D>().forceMagnitude = blackHolrForce;
        }
        // From here on, curPlanetsIndex names the destination planet, and the gap just entered is
        // curPlanetsIndex - 1.
        curPlanetsIndex++;

        SingletonMono<SoundMgr>.Instance.PlayClip("T30L1SpaceShipJump", false);
    }

    /// <summary>
    /// 落地
    /// </summary>
    public void TouchDown()
    {
        // Called by PlanetCtrl on each Player collision with a planet. It switches off the crossed
        // gap's pull, reveals the next gap's black hole and star with a looping sound if that gap
        // has one, and on the first landing after a launch counts a correct jump and slides the
        // view.
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L1SpaceShipLanding", false);
        if (curPlanetsIndex != 0 && curBlackHoles[curPlanetsIndex - 1] != null)
        {
            curBlackHoles[curPlanetsIndex - 1].GetComponentInChildren<PointEffector2D>().forceMagnitude = 0;
        }
        // Skipped on the last planet, which has no following gap.
        if (curPlanetsIndex != curBlackHoles.Length && curBlackHoles[curPlanetsIndex] != null)
        {
            curBlackHoles[curPlanetsIndex].SetActive(true);
            curStarGo[curPlanetsIndex].SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T30L1BlackHole", true);
        }
        // isMoveBg keeps repeat collisions during one landing from counting or sliding twice; an
        // index of 0 means no launch has happened yet.
        if (curPlanetsIndex != 0 && !isMoveBg)
        {
            currectCount++;
            MovePlanetAndBg();
        }
    }

    /// <summary>
    /// 行星和背景板移动
    /// </summary>
    private void MovePlanetAndBg()
    {
        isMoveBg = true;
        Vector3 levelPos = level.transform.localPosition;
        // The level slides left 790 and vertically by the opposite of the route's 180, so the
        // landed planet takes the previous one's spot: with route +1, planet 1 moves from
        // (420,180) to (-370,0). The background turns 90 degrees in the route's direction.
        level.transform.DOLocalMove(levelPos + new Vector3(-padding_X, -route[curPlanetsIndex - 1] * padding_Y[0], 0), bgRotateTime, false).SetEase(Ease.Linear);
        bg.transform.DOLocalRotate(bg.transform.localEulerAngles + new Vector3(0, 0, 90 * route[curPlanetsIndex - 1]), bgRotateTime, RotateMode.Fast).SetEase(Ease.Linear);

        // Waits for the 0.7-second slide plus 0.1 second before re-enabling input.
        Invoke("ResetShipState", bgRotateTime + 0.1f);
    }

    /// <summary>
    /// 重置太空船状态
    /// </summary>
    private void ResetShipState()
    {
        isFly = false;
        // Hides the crossed gap's black hole and star, and stops the loop sound unless the next
        // gap also has a black hole.
        if (curBlackHoles[curPlanetsIndex - 1] != null)
        {
            curBlackHoles[curPlanetsIndex - 1].SetActive(false);
            curStarGo[curPlanetsIndex - 1].SetActive(false);

            if (curPlanetsIndex >= curBlackHoles.Length)
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T30L1BlackHole");
            }
            else if (curBlackHoles[curPlanetsIndex] == null)
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T30L1BlackHole");
            }
        }

        // Landing on the last planet wins the level. PK mode reports the win after two seconds;
        // daily task mode goes through all three levels before GameOverSendScore.
        if (curPlanetsIndex == levelCount[gameIndex] - 1)
        {
            isGameStart = false;
            clearance.SetActive(true);
            clearance.GetComponent<DOTweenAnimation>().DOPlay();
            spaceShip.transform.GetChild(0).gameObject.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T30L1RobotSound", false);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
            SingletonMono<SoundMgr>.Instance.PlayClip("T30L1PassLevel", false);
            if (currentMode == GamePlayModeEnum.Pk)
            {
                pkResult = PkResultTypeEnum.Win;
                Invoke("PKResult", 2f);
            }
            else
            {
                if (gameIndex == levelCount.Length - 1)
                {
                    Invoke("GameOverSendScore", 2f);
                }
                else
                {
                    gameIndex++;
                    Invoke("PlayEffect", 2f);
                }
            }
        }
    }



    /// <summary>
    /// 事件绑定
    /// </summary>
    /// <param name="buttonTransfrom"></param>
    private void SetEvent(Transform buttonTransfrom)
    {
        EventTrigger eventTrigger = buttonTransfrom.gameObject.GetComponent<EventTrigger>();
        if (eventTrigger == null)
        {
            eventTrigger = buttonTransfrom.gameObject.AddComponent<EventTrigger>();
        }
        // Replaces any existing trigger entries with a single click entry, guarded the same way as
        // the keyboard path in Update.
        eventTrigger.triggers = new List<EventTrigger.Entry>();
        EventTrigger.Entry enterEvent = new EventTrigger.Entry();
        enterEvent.eventID = EventTriggerType.PointerClick;
        enterEvent.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> callBackEnter = (BaseEventData arg0) =>
        {
            if (!GetPause() && isGameStart && !isFly)
            {
                LaunchSpaceShip();
            }
        };
        enterEvent.callback.AddListener(callBackEnter);
        eventTrigger.triggers.Add(enterEvent);
    }

    /// <summary>
    /// 演出
    /// </summary>
    public void PlayEffect()
    {
        // GameStart runs 0.1 second later and rebuilds the level while the overlay is shown.
        Invoke("GameStart", 0.1f);
        SingletonMono<SoundMgr>.Instance.PlayClip("T30L1Transition", false);
        front.SetActive(true);
        Material material = front.GetComponent<Image>().material;
        material.shader = Shader.Find("UI/qipan");
        material.SetVector("_offset", new Vector4(-1090, -10000, 0, 0));

        Image bgIamge = front.GetComponent<Image>();
        front.GetComponent<Animator>().Play("play");
        // The overlay becomes transparent after 1.2 seconds and is hidden after 3.
        DelayDo(() =>
        {
            bgIamge.color = new Color(bgIamge.color.r, bgIamge.color.g, bgIamge.color.b, 0);
        }, 1.2f);
        DelayDo(() =>
        {
            front.SetActive(false);
        }, 3);
    }

    #region 截图
    public void CaputureScreen(Action<Texture2D> onComplete)
    {
        // Only one callback is stored, so a second call before the frame ends makes both captures
        // report to the newer callback.
        this.onComplete = onComplete;
        StartCoroutine(caputureScreen());
    }

    private Action<Texture2D> onComplete;
    IEnumerator caputureScreen()
    {
        // Reading pixels after the frame ends captures the fully rendered frame.
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        onComplete(texture);
    }
    #endregion

    DelayPlayer DelayDo(Action action, float v)
    {
        // Adds a new DelayPlayer component on every call.
        DelayPlayer m = gameObject.AddComponent<DelayPlayer>();
        return m.DelayDo(action, v);
    }

    #region 计时器
    private void TimerCount()
    {
        // Accumulates only while the game has started and is not paused.
        timerCount += Time.deltaTime;
    }
    #endregion

}
