/*
 * Runs a three-level grid puzzle panel. Each level lays out a grid of stars and links neighbours
 * with line segments. A Maze search draws a path through the grid, and the path stars are painted
 * with a repeating cycle of textures. The player steers a ship from the first star to the last by
 * picking adjacent stars whose texture continues the cycle. Control runs Start → ShowTitle →
 * NextGame → StartGameN → (delayed) AfterGameInit; clicks and arrow/Enter keys then feed
 * OnChoiceGame1, which advances, rejects or backtracks the route, and reaching the last star calls
 * OnAnswerCorrect, which calls NextGame again. Most delayed steps go through SDelayPlayer, which
 * only Update ticks, and only while not paused. In PK mode one level chosen by the PK round is
 * played and its result goes to PkQuestionMgr; otherwise levels 1 to 3 run in order and then the
 * score is sent.
 */
using System;
using System.Collections.Generic;
using Solraro;
using UnityEngine;
using UnityEngine.UI;
 
using Spine.Unity;
using DG.Tweening;
using Debug = UnityEngine.Debug;

using System.Diagnostics;

namespace ETHotfix
{
/// <summary>
/// Builds on GameBasePanel's Start, OnDestroy and pause registration. It reads and updates fields
/// it does not declare itself, such as isPause, isTips, errorCount, currectCount and timerCount.
/// </summary>
public class GamePrimaryT26L5 : GameBasePanel
{

    public GameObject title;
    
    public GameObject gameContent;
    /// <summary>
    /// The only cursor object: HightLightTarget always moves this one, and Update hides it while
    /// paused and shows it again on resume.
    /// </summary>
    public GameObject cursor1;

    public GameObject ox_spine;
    public GameObject particleArea;
    /// <summary>
    /// Public, but Start replaces it with a fresh tracker. Its queued actions run only when Update
    /// passes it deltaTime, so they stall while paused, and OnDestroy stops whatever is still
    /// pending.
    /// </summary>
    public STimeStateTracker SDelayPlayer;


    /// <summary>
    /// A theme's Choices and Unchoices lists are paired by index. StartGameN swaps both with the
    /// same random index, so entry k of each must show the same item, and the Unchoices list must
    /// be at least as long as the Choices list, whose count bounds that index. The swaps reorder
    /// these inspector lists in place.
    /// </summary>
    public List<Texture2D> theme1Unchoices;
    public List<Texture2D> theme1Choices;

    public List<Texture2D> theme2Unchoices;
    public List<Texture2D> theme2Choices;

    public List<Texture2D> theme3Unchoices;

    public List<Texture2D> theme3Choices;



    /// <summary>
    /// Stars are stored row by row: the star at column x and row y sits at index y * width + x.
    /// Each list therefore needs width * height entries (20, 24 and 35 for the three levels), and
    /// once StartGameN renames them, a star's name is its index.
    /// </summary>
    public List<GameObject> theme1Stars;

    public List<GameObject> theme2Stars;

    public List<GameObject> theme3Stars;


    private Canvas canvas;

    /// <summary>
    /// Clip names handed to SoundMgr for the game name, the spoken introduction and the entry sound
    /// of selectable objects.
    /// </summary>
    private string gamePrimaryNameString = "GamePrimaryNameT26L5";
    private string gameIntroduceString = "PrimaryIntroduceT26L5";
    private string choiceObjectString = "T7L4ChoiceItem";

    Stopwatch stopwatch = new Stopwatch();

    /// <summary>
    /// Seconds of idle waiting before Update fires DoTipContent once; PauseTip, ReTip and NextGame
    /// restart the count.
    /// </summary>
    float tipMaxTime = 10f;


    /// <summary>
    /// Kept in a field so the same delegate is registered in Start. It freezes or resumes game time
    /// by setting Time.timeScale to 0 or 1.
    /// </summary>
    Action<bool> onpauseEvent;

   
    /// <summary>
    /// Current level, 1 to 3. Outside PK mode NextGame increments it and a value of 4 ends the
    /// game; in PK mode it is set straight from pkRound.
    /// </summary>
    private int gameLayer;

    /// <summary>
    /// Replaced by an empty dictionary on every NextGame.
    /// </summary>
    Dictionary<GameObject, GameObject> remapCursor = null;

    /// <summary>
    /// PKResult holds the outcome of the single PK level and is read by the second NextGame call.
    /// ReAnswer makes the next NextGame replay the current level through RestartGame instead of
    /// advancing.
    /// </summary>
    bool PKResult;
    bool ReAnswer;

    /// <summary>
    /// tip enables the idle-tip timer, doTip marks that the tip already fired for the current wait,
    /// and tipCurrentTime is the seconds waited so far.
    /// </summary>
    bool tip;
    bool doTip;
    float tipCurrentTime;

    /// <summary>
    /// Set the first time NextGame runs in PK mode, so the second call reports the result instead
    /// of starting another level.
    /// </summary>
    bool playedPK;

    /// <summary>
    /// While true, clicks are ignored and Update returns right after ticking delays; Start sets it
    /// to false.
    /// </summary>
    bool isPrologue;
    bool playPrologue = true;

    /// <summary>
    /// currentChoiceTarget is the star under the cursor and the one Enter submits. currentCursor is
    /// the cursor on show, or null after HideAllCursor, which makes Update skip its pause handling.
    /// </summary>
    GameObject currentChoiceTarget;
    GameObject currentCursor;

    /// <summary>
    /// While isReIntroduce is true, Update replays introduceString every 10 seconds of game time;
    /// each level start turns it off.
    /// </summary>
    bool isReIntroduce;
    float reIntroduceTime;
    bool isGameStart;
    string introduceString = string.Empty;

    /// <summary>
    /// Gate for clicks and keyboard input. It is cleared while the ship moves or an error plays,
    /// and set again when that finishes.
    /// </summary>
    bool canChoice;


    /// <summary>
    /// Plays the spoken introduction once; like the other sound helpers here, it does nothing when
    /// SoundMgr.Instance is null.
    /// </summary>
    public void PlaySoundDetal()
    {
        if (SoundMgr.Instance != null)
        {
            SoundMgr.Instance.PlayClip(gameIntroduceString, false);
        }
    }

    public void playSoundChoiceObjectEnter()
    {
        Debug.Log("播放可选物体入场的声音");
        if (SoundMgr.Instance != null)
        {
            SoundMgr.Instance.PlayClip(choiceObjectString, false);
        }
    }

    public void StopSoundDetal()
    {
        if (SoundMgr.Instance != null)
        {
            SoundMgr.Instance.StopClip(gameIntroduceString);
        }
    }

    /// <summary>
    /// Walks up from the parent to the nearest ancestor that has a Canvas, then caches it so later
    /// calls skip the walk. The loop stops only when it finds a Canvas, so the panel must sit under
    /// one.
    /// </summary>
    private Canvas getCanvas()
    {
        if (canvas == null)
        {
            Transform tran = gameObject.transform.parent;
            while (true)
            {
                if (tran.GetComponent<Canvas>() != null)
                {
                    break;
                }
                tran = tran.transform.parent;
            }
            canvas = tran.GetComponent<Canvas>();
            return canvas;
        }
        else
        {
            return canvas;
        }
    }

    /// <summary>
    /// Sizes a RectTransform to the whole screen in canvas units: pixel size divided by the canvas
    /// scale factor. For example, 1920×1080 at scaleFactor 2 gives 960×540.
    /// </summary>
    private void FullScreenTarget(GameObject g)
    {
        RectTransform rect = g.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
    }


    /// <summary>
    /// Order matters here. The tracker must exist before ShowTitle queues the title delay, and the
    /// pause callback is registered before base.Start runs. IsPKMode fills pkRound before NextGame
    /// reads it four seconds later.
    /// </summary>
    protected override void Start()
    {
        SDelayPlayer = new STimeStateTracker();
        // Only logs: setup continues even if the MaskArea2 component is missing.
        if (particleArea.GetComponent<MaskArea2>() == null)
        {
            UnityEngine.Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
        }
        // Gives the dui and cuo images under ox_spine their named shaders; OnAnswerCorrect and
        // OnAnswerError play those two animations.
        ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
        ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

        onpauseEvent = (ispause) =>
        {
            if (ispause)
            {
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;
            }
        };
        RegisterGetPauseEvent(onpauseEvent);

        base.Start();

        isPrologue = false;

        InitLayerChecks();

        isPKModel = IsPKMode();
        ShowTitle();
    }

    /// <summary>
    /// 将重投影的骨骼动画变为正常的
    /// </summary>
    private void SetDefaultShader(GameObject g)
    {
        // Puts the standard Spine premultiplied-alpha shader back on the object's SkeletonGraphic
        // material.
        g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
    }
    //开局

    public void ShowTitle()
    {
        // Shows the title, starts looping background music at volume 0.48 and speaks the game
        // name. After 4 seconds (3 + 1) the title gives way to the game content and NextGame
        // enters the first level.
        title.SetActive(true);

        if (SoundMgr.Instance != null)
        {
            //首先播放BGM
            SoundMgr.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
        }

        //游戏名字
        if (SoundMgr.Instance != null)
        {
            SoundMgr.Instance.PlayClip(gamePrimaryNameString, false);
        }

        SDelayPlayer.DelayDo(() =>
        {
            title.SetActive(false);

            gameContent.SetActive(true);

            InitAllGameStates();

            NextGame();

        }, 3f + 1f);

        //4s 后开始游戏
    }

    public void InitAllGameStates()
    {
    }

    /// <summary>
    /// Central step between levels. It resets the idle tip if it was running, then replays the
    /// current level when the last answer was wrong (ReAnswer). Otherwise, in PK mode the first
    /// call starts the level matching pkRound and the second reports Win or Lose; outside PK mode
    /// the next gameLayer starts, and after level 3 the score is sent.
    /// </summary>
    public void NextGame()
    {
        isGameStart = true;
        remapCursor = new Dictionary<GameObject, GameObject>();
        if (tip)
        {
            tipCurrentTime = 0f;
            doTip = false;
        }
        if (ReAnswer)
        {
            RestartGame();
            return;
        }

        if (isPKModel)
        {

            // pkRound 1 and 2 map to levels 1 and 2; any other value plays level 3. Each branch
            // also restarts the idle-tip timer.
            if (playedPK == false)
            {
                playedPK = true;
                if (pkRound == 1)
                {
                    PauseTip();
                    ReTip();
                    gameLayer = 1;
                    StartGame1();
                }
                else if (pkRound == 2)
                {
                    PauseTip();
                    ReTip();
                    gameLayer = 2;
                    StartGame2();
                }
                else
                {
                    PauseTip();
                    ReTip();
                    gameLayer = 3;
                    StartGame3();

                }
            }
            else
            {
                // Second PK call, made after the level has ended: the stored result goes to
                // PkQuestionMgr and no new board is built here.
                if (PKResult)
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                }
                else
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                }
            }
        }
        else
        {
            // Starting from 0, the first call plays level 1, the second level 2 and the third
            // level 3; the fourth call sees 4 and sends the score.
            gameLayer++;
            if (gameLayer == 1)
            {
                PauseTip();
                StartGame1();
            }
            else if (gameLayer == 2)
            {
                PauseTip();
                StartGame2();
            }
            else if (gameLayer == 3)
            {
                PauseTip();
                StartGame3();
            }
            else
            {
                GameOverSendScore();
            }
        }
    }

    /// <summary>
    /// Replays the current level without rebuilding it. It speaks the introduction again, reopens
    /// input and restarts the tip timer, then AfterGameInit with continueGame true puts the cursor
    /// back on currentChoiceTarget.
    /// </summary>
    public void RestartGame()
    {
        PlaySoundDetal();
        ReAnswer = false;
        SetCanChoice();
        PauseTip();
        ReTip();
        AfterGameInit(gameLayer, true);
    }

    /// <summary>
    /// Moves the cursor onto a star, records that star as currentChoiceTarget and starts the
    /// cursor's Animator. With playEffectChoice true the confirm sound plays first.
    /// </summary>
    public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
    {
        if (playEffectChoice)
        {
            SoundMgr.Instance.PlayEffectConfirm();
        }

        currentCursor = cursor1;
        currentCursor.transform.position = defaultTarget.transform.position;

        // The cursor is first snapped to the star's world position and then shifted by (100, -80)
        // in its parent's local space, so it sits beside the star rather than over it.
        currentCursor.transform.localPosition += new Vector3(100, - 80); ;

        currentChoiceTarget = defaultTarget;
        currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
    }

    public void DoGameProgress()
    {

    }

    /// <summary>
    /// Finishes a level start or a restart. It points keyboard selection (lastCheck, currentLayer)
    /// and the cursor at the first star for a fresh start, or at currentChoiceTarget for a
    /// continue. For a level number other than 1 to 3 the cursor is left where it is, but input is
    /// opened anyway.
    /// </summary>
    public void AfterGameInit(int gameLayer, bool continueGame = false)
    {
        DoGameProgress();
        ReTip();
        if (gameLayer == 1)
        {
            if (continueGame == false)
            {
                SetDefaultInputObject(toShowList[0]);
                HightLightTarget(toShowList[0], false);
            }
            else
            {
                SetDefaultInputObject(currentChoiceTarget);
                HightLightTarget(currentChoiceTarget, false);
            }


        }
        else if (gameLayer == 2)
        {
            if (continueGame == false)
            {
                SetDefaultInputObject(toShowList[0]);
                HightLightTarget(toShowList[0], false);
            }
            else
            {
                SetDefaultInputObject(currentChoiceTarget);
                HightLightTarget(currentChoiceTarget, false);
            }
        }
        else if (gameLayer == 3)
        {
            if (continueGame == false)
            {
                SetDefaultInputObject(toShowList[0]);
                HightLightTarget(toShowList[0], false);
            }
            else
            {
                SetDefaultInputObject(currentChoiceTarget);
                HightLightTarget(currentChoiceTarget, false);
            }
        }
        SetCanChoice();
    }

    /// <summary>
    /// Selectable stars. StartGameN fills it with themeStars in order, so index 0 is the start star
    /// and the last entry is where the flag stands.
    /// </summary>
    List<GameObject> toShowList;

    /// <summary>
    /// Shuffles the objects and swaps their places. Each round draws a random remaining item, so
    /// the caller's list ends empty; the shuffled objects then take the original positions in
    /// order. For example, A, B, C at p0, p1, p2 drawn as C, A, B leaves C at p0, A at p1 and B at
    /// p2.
    /// </summary>
    public void InitRandomList(List<GameObject> gameObjects)
    {

        List<Vector3> positions = new List<Vector3>();
        foreach (var item in gameObjects)
        {
            positions.Add(item.transform.position);
        }
       toShowList = new List<GameObject>();
       int times = gameObjects.Count;
       // j counts the items still left, so Range(0, j + 1), whose upper bound is exclusive for
       // ints, always picks an index inside the shrinking list.
       for (int i = 0, j = times - 1; i < times; i++, j--)
       {
           int randomIndex = UnityEngine.Random.Range(0, j + 1);
           toShowList.Add(gameObjects[randomIndex]);
           gameObjects.RemoveAt(randomIndex);
       }

        for (int i = 0; i < positions.Count; i++)
        {
            toShowList[i].transform.position = positions[i];
        }
    }



    #region 第一层游戏

    /// <summary>
    /// Template cloned for every link between neighbouring stars. Clones are parented beside it,
    /// and each needs a child named liang, which is switched on while the route crosses that link.
    /// </summary>
    public Transform presetLine;
    List<Transform> tempLines;

    /// <summary>
    /// True for stars on the current route; the start star begins as true.
    /// </summary>
    Dictionary<GameObject, bool> starVisitStates;

    /// <summary>
    /// The route from the start star to the ship's current star, in order; each consecutive pair
    /// has its line lit.
    /// </summary>
    List<GameObject> moveRotes;

    /// <summary>
    /// For the current level, the first N textures taken from the theme's Unchoices list (front,
    /// the normal look) and Choices list (back, the highlight look), where N is 3, or 4 in level 3.
    /// A star's ID is an index into these two lists.
    /// </summary>
    public List<Texture2D> byTexturesSortFront;
    public List<Texture2D> byTexturesSortBack;

    public List<Image> game1SortImages;
    public List<Image> game2SortImages;
    public List<Image> game3SortImages;

    /// <summary>
    /// Grid size of the current level, used by every index ↔ (x, y) conversion: x = index % width,
    /// y = index / width.
    /// </summary>
    int width;
    int height;

    /// <summary>
    /// Path cells filled by the maze search; their order decides how the ID cycle is painted along
    /// the path.
    /// </summary>
    List<Cell> stacks = new List<Cell>();

    /// <summary>
    /// Last rotation given to the ship. Vector3.one never equals a real direction, so the first
    /// move of each level always rotates.
    /// </summary>
    Vector3 lastDir = Vector3.one;

    /// <summary>
    /// Wires the star's xingqiu child as a button. A click is dropped while paused, while input is
    /// closed or during a prologue. Otherwise it plays the select sound, moves keyboard selection
    /// and the cursor onto the star, closes input, and after 0.2 s submits the star to
    /// OnChoiceGame1.
    /// </summary>
    public void AddClickEvent(GameObject g)
    {
        g.transform.Find("xingqiu").gameObject.AddClickEvent().OnClick(() =>
        {

            bool dontClick = false;
            if (isPause == true)
            {
                dontClick = true;
            }
            if (canChoice == false)
            {
                dontClick = true;
            }
            if (dontClick)
            {
                return;
            }

            if (isPrologue == true)
            {
                return;
            }

            SoundMgr.Instance.PlayEffectSelect();

            // lastCheck follows the click, so later arrow keys are measured from the clicked star.
            lastCheck = g;
            currentChoiceTarget = g;

            HightLightTarget(g);
            SetCannotChoice();

            SDelayPlayer.DelayDo(() =>
            {
                OnChoiceGame1(g);
            }, 0.2f);

        });
    }

    private void prologue()
    {
    }


    #endregion
    #region 第二层游戏


    /// <summary>
    /// Builds level 1 on a 5×4 grid with a 0-1-2 texture cycle. It shows this level's title and
    /// panel, animates the stars in, creates the link lines, runs the maze search and assigns
    /// textures and IDs. After 3 s it sets up selection, route, ship, flag and click handlers.
    /// </summary>
    public void StartGame1()
    {

        ti1.SetActive(true);
        ti2.SetActive(false);
        ti3.SetActive(false);

        tiban1.SetActive(true);
        tiban2.SetActive(false);
        tiban3.SetActive(false);


        // The panel starts at y = -455 and, after 2 s, slides to y = -270 over 1 s with its moving
        // sound.
        tiban.transform.localPosition = new Vector3(0f, -455f, 0f);

        SDelayPlayer.DelayDo(() =>
        {

        SoundMgr.Instance.PlayClip("T26L5TimukuangYidong", false);
        tiban.transform.DOLocalMove(new Vector3(0f, -270f, 0f), 1f);
        }, 2f);

        // currentChoiceID is the ID the ship stands on. The start star counts as 0, so the first
        // step must reach ID 1.
        currentChoiceID = 0;
        maxChoiceID = 2;
        lastDir = Vector3.one;


        themeStars = theme1Stars;

        List<Image> sortImages = game1SortImages;

        width = 5;
        height = 4;
        Maze maze = new Maze(width, height);

        // The arguments are the corner cells (0, 0) and (4, 3), the grid positions of the first
        // and the last star.
        maze.BeginSearchMaze(0, 0, 4, 3);
        stacks = new List<Cell>();

        SoundMgr.Instance.PlayClip("T26L1FadeIn",false);

        // Each star is renamed to its index, which the line-map keys depend on. Each also enables
        // its BoneFollowerGraphic and starts its entry animation 0.1 s after the previous star, so
        // star 19 starts at 1.9 s.
        for (int i = 0; i < themeStars.Count; i++)
        {
            int c = i;
            themeStars[i].name = i.ToString();
            // c copies i so that each delayed lambda keeps its own index.
            SDelayPlayer.DelayDo(() =>
            {

                GameObject prefab = themeStars[c];

                prefab.SetActive(true);

                prefab.transform.Find("xingqiu").GetComponent<BoneFollowerGraphic>().enabled = true;
                prefab.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }, i * 0.1f);
        }


        starsLineMap = new Dictionary<string, GameObject>();

        tempLines = new List<Transform>();

        // Creates one line per pair of grid neighbours and stores it under both "a b" and "b a",
        // so lookups work in either travel direction. A 5×4 grid gets 16 horizontal and 15
        // vertical lines.
        for (int i = 0;  i < themeStars.Count - 1; i++)
        {
            int j = i + 1;
            // When j % width is 0, star i ends a row and has no right neighbour. With width 5, for
            // example, star 4 is not linked to star 5.
            if (j % width != 0)
            {
                Vector3 center = (themeStars[i].transform.position + themeStars[i + 1].transform.position) * 0.5f;

                GameObject lineObjcet = Instantiate(presetLine.gameObject, presetLine.transform.parent);
                tempLines.Add(lineObjcet.transform);
                lineObjcet.transform.position = center;
                lineObjcet.name = i.ToString() + " " + (i + 1);
                starsLineMap.Add(themeStars[i].name + " " + themeStars[i + 1].name, lineObjcet);
                starsLineMap.Add(themeStars[i + 1].name + " " + themeStars[i].name, lineObjcet);
            }

            // Star i + width is the same column one row on; its line is turned 90 degrees.
            int n = i + width;
            if (n < themeStars.Count)
            {
                Vector3 center = (themeStars[i].transform.position + themeStars[n].transform.position) * 0.5f;

                GameObject lineObjcet = Instantiate(presetLine.gameObject, presetLine.gameObject.transform.parent);
                tempLines.Add(lineObjcet.transform);
                lineObjcet.transform.position = center;
                lineObjcet.transform.eulerAngles = new Vector3(0f, 0f, 90f);
                lineObjcet.name = i.ToString() + " " + n;
                starsLineMap.Add(themeStars[i].name + " " + themeStars[n].name, lineObjcet);
                starsLineMap.Add(themeStars[n].name + " " + themeStars[i].name, lineObjcet);
            }


        }


        // Calls NextSearch until it reports end. stacks is passed by ref and holds the path cells
        // afterwards.
        while (true)
        {
            bool end = false;
            Cell cell;

            maze.NextSearch(ref end, out cell, ref stacks);

            if (end)
            {

                break;
            }
        }

        byTexturesSortFront = new List<Texture2D>();
        byTexturesSortBack = new List<Texture2D>();
        List<Texture2D> byTexturesChoices = theme1Choices;
        List<Texture2D> uByTexturesChoices = theme1Unchoices;

        // Partial shuffle: each of the first three slots swaps with a random slot. Both lists use
        // the same index, so every Choices texture stays paired with its Unchoices texture.
        for (int i = 0; i < 3; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, byTexturesChoices.Count);

            Texture2D o1 = byTexturesChoices[randomIndex];
            byTexturesChoices[randomIndex] = byTexturesChoices[i];
            byTexturesChoices[i] = o1;

            Texture2D o2 = uByTexturesChoices[randomIndex];
            uByTexturesChoices[randomIndex] = uByTexturesChoices[i];
            uByTexturesChoices[i] = o2;
        }

        byTexturesSortFront.Add(uByTexturesChoices[0]);
        byTexturesSortFront.Add(uByTexturesChoices[1]);
        byTexturesSortFront.Add(uByTexturesChoices[2]);

        byTexturesSortBack.Add(byTexturesChoices[0]);
        byTexturesSortBack.Add(byTexturesChoices[1]);
        byTexturesSortBack.Add(byTexturesChoices[2]);

        // Maps each star to its ID, the index of its texture pair in byTexturesSortFront and
        // byTexturesSortBack.
        starIDMap = new Dictionary<GameObject, int>();


        //初始化没有排序的
        foreach (var item in themeStars)
        {

            // Every star first gets a random ID, so stars off the path still look like possible
            // steps; the loop below then overwrites the path stars.
            int randomIndex = UnityEngine.Random.Range(0, byTexturesSortFront.Count);

            Texture2D frontTexture = byTexturesSortFront[randomIndex];

            Texture2D backTexture = byTexturesSortBack[randomIndex];

            Image imag_hide = item.transform.Find("xingqiu").GetComponent<Image>();
            imag_hide.sprite = Sprite.Create(frontTexture, new Rect(0, 0, frontTexture.width, frontTexture.height), new Vector2(0.5f, 0.5f));
            Image imag = item.transform.Find("xingqiu_liang").GetComponent<Image>();
            imag.sprite = Sprite.Create(backTexture, new Rect(0, 0, backTexture.width, backTexture.height), new Vector2(0.5f, 0.5f));

            imag_hide.SetNativeSize();
            imag.SetNativeSize();

            item.transform.Find("xingqiu_liang").gameObject.SetActive(false);

            starIDMap.Add(item, randomIndex);
        }

        // Paints the path cells in stacks order with IDs 0, 1, 2, 0, 1, 2, …; seven cells, for
        // example, get 0,1,2,0,1,2,0. Together with NextChoiceID this is the sequence the player
        // has to follow.
        int forIndex = 0;
        for (int i = 0; i < stacks.Count; i++)
        {
            Cell current = stacks[i];

            // Cell (x, y) maps to list index y * width + x; for example, (2, 1) at width 5 is star
            // 7.
            GameObject star = themeStars[current.y * width + current.x];

            Texture2D frontTexture = byTexturesSortFront[forIndex];
            Texture2D backTexture = byTexturesSortBack[forIndex];

            Image imag_hide = star.transform.Find("xingqiu").GetComponent<Image>();
            imag_hide.sprite = Sprite.Create(frontTexture, new Rect(0, 0, frontTexture.width, frontTexture.height), new Vector2(0.5f, 0.5f));

            imag_hide.SetNativeSize();

            Image imag = star.transform.Find("xingqiu_liang").GetComponent<Image>();
            imag.sprite = Sprite.Create(backTexture, new Rect(0, 0, backTexture.width, backTexture.height), new Vector2(0.5f, 0.5f));

            imag.SetNativeSize();

            starIDMap[star] = forIndex;

            // Wraps back to 0 after the last texture, for example after ID 2 when there are three.
            forIndex++;

            //每个选择物体必须数量限制为三个
            if (forIndex == byTexturesSortFront.Count)
            {
                forIndex = 0;
            }
        }


        // The reference images show the front textures in ID order, so sortImages may hold at most
        // as many images as there are front textures.
        for (int i = 0; i < sortImages.Count; i++)
        {
            Texture2D texture = byTexturesSortFront[i];

            sortImages[i].sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sortImages[i].SetNativeSize();
        }


        // Stops the periodic re-introduction and any tip, then speaks the introduction. Input is
        // opened only after the 3 s delay.
        isReIntroduce = false;
        PauseTip();
        PlaySoundDetal();
        float delay = 3f;

        SDelayPlayer.DelayDo(() =>
        {

            // Rebuilds selection layer 1 from scratch with all stars of this level, dropping
            // entries left from an earlier level.
            InitLayerChecks();

            //加入可选择的物体
                toShowList = new List<GameObject>();
                toShowList.AddRange(themeStars.ToArray());

                List<GameObject> targets = new List<GameObject>();
                targets.AddRange(themeStars.ToArray());

                AddCheckTargets(targets, 1);

                starVisitStates = new Dictionary<GameObject, bool>();
                foreach (var item in toShowList)
                {
                    starVisitStates.Add(item, false);
                }
                // The start star is marked visited and becomes the first route entry. The ship is
                // placed on it with no rotation, and its neighbours are highlighted.
                starVisitStates [toShowList[0]] = true;

                moveRotes = new List<GameObject>();

                moveRotes.Add(toShowList[0]);

                //初始化飞船位置
                feichuan.transform.position = toShowList[0].transform.position;
                feichuan.transform.eulerAngles = new Vector3(0f, 0f, 0f);

                //高亮起始的前后左右飞船


                HightLightRound(toShowList[0]);

                //初始化红旗位置
                hongqi.transform.position = toShowList[toShowList.Count - 1].transform.position;
                //偏移x自动

                hongqi.transform.localPosition += new Vector3(50, 0, 0);
                //其他飞机设置动画为漂浮 daiji idle
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                hongqi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                OtherEx.Clear();


                //每一个物体添加点击事件
                foreach (var item in toShowList)
                {
                    AddClickEvent(item);
                }

                // Puts the cursor on toShowList[0], the start star, and opens input.
                AfterGameInit(1, false);

            }, delay);



    }

    #endregion
    #region 第三层游戏


    /// <summary>
    /// Same steps as StartGame1 on a 6×4 grid (24 stars), searching from (0, 0) to (5, 3) with the
    /// 0-1-2 cycle.
    /// </summary>
    public void StartGame2()
    {
        ti1.SetActive(false);
        ti2.SetActive(true);
        ti3.SetActive(false);

        tiban1.SetActive(false);
        tiban2.SetActive(true);
        tiban3.SetActive(false);


        tiban.transform.localPosition = new Vector3(0f, -455f, 0f);

        SDelayPlayer.DelayDo(() =>
        {

        SoundMgr.Instance.PlayClip("T26L5TimukuangYidong", false);
        tiban.transform.DOLocalMove(new Vector3(0f, -270f, 0f), 1f);
        }, 2f);

        currentChoiceID = 0;
        maxChoiceID = 2;
        lastDir = Vector3.one;


        themeStars = theme2Stars;

        List<Image> sortImages = game2SortImages;

        width = 6;
        height = 4;
        Maze maze = new Maze(width, height);

        maze.BeginSearchMaze(0, 0, 5, 3);
        stacks = new List<Cell>();


        SoundMgr.Instance.PlayClip("T26L1FadeIn",false);

        for (int i = 0; i < themeStars.Count; i++)
        {
            int c = i;
            themeStars[i].name = i.ToString();
            SDelayPlayer.DelayDo(() =>
            {

                GameObject prefab = themeStars[c];

                prefab.SetActive(true);

                prefab.transform.Find("xingqiu").GetComponent<BoneFollowerGraphic>().enabled = true;
                prefab.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }, i * 0.1f);
        }


        starsLineMap = new Dictionary<string, GameObject>();

        tempLines = new List<Transform>();

        for (int i = 0; i < themeStars.Count - 1; i++)
        {
            int j = i + 1;
            if (j % width != 0)
            {
                Vector3 center = (themeStars[i].transform.position + themeStars[i + 1].transform.position) * 0.5f;

                GameObject lineObjcet = Instantiate(presetLine.gameObject, presetLine.transform.parent);
                tempLines.Add(lineObjcet.transform);
                lineObjcet.transform.position = center;
                lineObjcet.name = i.ToString() + " " + (i + 1);
                starsLineMap.Add(themeStars[i].name + " " + themeStars[i + 1].name, lineObjcet);
                starsLineMap.Add(themeStars[i + 1].name + " " + themeStars[i].name, lineObjcet);
            }

            int n = i + width;
            if (n < themeStars.Count)
            {
                Vector3 center = (themeStars[i].transform.position + themeStars[n].transform.position) * 0.5f;

                GameObject lineObjcet = Instantiate(presetLine.gameObject, presetLine.gameObject.transform.parent);
                tempLines.Add(lineObjcet.transform);
                lineObjcet.transform.position = center;
                lineObjcet.transform.eulerAngles = new Vector3(0f, 0f, 90f);
                lineObjcet.name = i.ToString() + " " + n;
                starsLineMap.Add(themeStars[i].name + " " + themeStars[n].name, lineObjcet);
                starsLineMap.Add(themeStars[n].name + " " + themeStars[i].name, lineObjcet);
            }


        }


        while (true)
        {
            bool end = false;
            Cell cell;

            maze.NextSearch(ref end, out cell, ref stacks);

            if (end)
            {

                break;
            }
        }


        byTexturesSortFront = new List<Texture2D>();
        byTexturesSortBack = new List<Texture2D>();
        List<Texture2D> byTexturesChoices = theme2Choices;
        List<Texture2D> uByTexturesChoices = theme2Unchoices;

        for (int i = 0; i < 3; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, byTexturesChoices.Count);

            Texture2D o1 = byTexturesChoices[randomIndex];
            byTexturesChoices[randomIndex] = byTexturesChoices[i];
            byTexturesChoices[i] = o1;

            Texture2D o2 = uByTexturesChoices[randomIndex];
            uByTexturesChoices[randomIndex] = uByTexturesChoices[i];
            uByTexturesChoices[i] = o2;
        }

        byTexturesSortFront.Add(uByTexturesChoices[0]);
        byTexturesSortFront.Add(uByTexturesChoices[1]);
        byTexturesSortFront.Add(uByTexturesChoices[2]);

        byTexturesSortBack.Add(byTexturesChoices[0]);
        byTexturesSortBack.Add(byTexturesChoices[1]);
        byTexturesSortBack.Add(byTexturesChoices[2]);

        starIDMap = new Dictionary<GameObject, int>();


        //初始化没有排序的
        foreach (var item in themeStars)
        {

            int randomIndex = UnityEngine.Random.Range(0, byTexturesSortFront.Count);

            Texture2D frontTexture = byTexturesSortFront[randomIndex];

            Texture2D backTexture = byTexturesSortBack[randomIndex];

            Image imag_hide = item.transform.Find("xingqiu").GetComponent<Image>();
            imag_hide.sprite = Sprite.Create(frontTexture, new Rect(0, 0, frontTexture.width, frontTexture.height), new Vector2(0.5f, 0.5f));

            Image imag = item.transform.Find("xingqiu_liang").GetComponent<Image>();
            imag.sprite = Sprite.Create(backTexture, new Rect(0, 0, backTexture.width, backTexture.height), new Vector2(0.5f, 0.5f));

            imag_hide.SetNativeSize();
            imag.SetNativeSize();

            //初始化可选择的物体的亮图片
            item.transform.Find("xingqiu_liang").gameObject.SetActive(false);

            starIDMap.Add(item, randomIndex);
        }

        int forIndex = 0;
        
        for (int i = 0; i < stacks.Count; i++)
        {
            Cell current = stacks[i];

            GameObject star = themeStars[current.y * width + current.x];

            Texture2D frontTexture = byTexturesSortFront[forIndex];
            Texture2D backTexture = byTexturesSortBack[forIndex];

            //替换老图片
            Image imag_hide = star.transform.Find("xingqiu").GetComponent<Image>();
            imag_hide.sprite = Sprite.Create(frontTexture, new Rect(0, 0, frontTexture.width, frontTexture.height), new Vector2(0.5f, 0.5f));

            imag_hide.SetNativeSize();

            Image imag = star.transform.Find("xingqiu_liang").GetComponent<Image>();
            imag.sprite = Sprite.Create(backTexture, new Rect(0, 0, backTexture.width, backTexture.height), new Vector2(0.5f, 0.5f));

            imag.SetNativeSize();

            starIDMap[star] = forIndex;

            forIndex++;
            if (forIndex == byTexturesSortFront.Count)
            {
                forIndex = 0;
            }
        }

        for (int i = 0; i < sortImages.Count; i++)
        {
            Texture2D texture = byTexturesSortFront[i];

            sortImages[i].sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
           sortImages[i].SetNativeSize();
        }

        isReIntroduce = false;
        PauseTip();
        PlaySoundDetal();
        float delay = 3f;

        SDelayPlayer.DelayDo(() => {

            InitLayerChecks();

            //加入可选择的物体
            
                toShowList = new List<GameObject>();
                toShowList.AddRange(themeStars.ToArray());

                List<GameObject> targets = new List<GameObject>();
                targets.AddRange(themeStars.ToArray());

                AddCheckTargets(targets, 1);

                starVisitStates = new Dictionary<GameObject, bool>();
                foreach (var item in toShowList)
                {
                    starVisitStates.Add(item, false);
                }
                starVisitStates[toShowList[0]] = true;

                moveRotes = new List<GameObject>();
                moveRotes.Add(toShowList[0]);

                //初始化飞船位置
                feichuan.transform.position = toShowList[0].transform.position;
                feichuan.transform.eulerAngles = new Vector3(0f, 0f, 0f);

                //高亮起始的前后左右飞船


                HightLightRound(toShowList[0]);

                //初始化红旗位置
                hongqi.transform.position = toShowList[toShowList.Count - 1].transform.position;
                //偏移x自动

                hongqi.transform.localPosition += new Vector3(50, 0, 0);
                //其他飞机设置动画为漂浮 daiji idle
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                hongqi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                OtherEx.Clear();


                //每一个物体添加点击事件
                foreach (var item in toShowList)
                {
                    AddClickEvent(item);
                }

                AfterGameInit(2, false);

            }, delay);       

    }


    #endregion
    #region 第四层游戏

    /// <summary>
    /// Same flow on a 7×5 grid (35 stars), searching from (0, 0) to (6, 4). It uses four texture
    /// pairs and maxChoiceID 3, so the cycle runs 0-1-2-3.
    /// </summary>
    public void StartGame3()
    {

        ti1.SetActive(false);
        ti2.SetActive(false);
        ti3.SetActive(true);

        tiban1.SetActive(false);
        tiban2.SetActive(false);
        tiban3.SetActive(true);


        tiban.transform.localPosition = new Vector3(0f, -455f, 0f);

        SoundMgr.Instance.PlayClip("T26L1FadeIn", false);

        SDelayPlayer.DelayDo(() =>
        {
            tiban.transform.DOLocalMove(new Vector3(0f, -270f, 0f), 1f);
        }, 2f);

        currentChoiceID = 0;
        // Four IDs: NextChoiceID wraps after 3.
        maxChoiceID = 3;
        lastDir = Vector3.one;


        themeStars = theme3Stars;

        List<Image> sortImages = game3SortImages;

        width = 7;
        height = 5;
        Maze maze = new Maze(width, height);

        maze.BeginSearchMaze(0, 0, 6, 4);
        stacks = new List<Cell>();


        SoundMgr.Instance.PlayClip("T26L1FadeIn", false);

        for (int i = 0; i < themeStars.Count; i++)
        {
            int c = i;
            themeStars[i].name = i.ToString();
            SDelayPlayer.DelayDo(() =>
            {

                GameObject prefab = themeStars[c];

                prefab.SetActive(true);

                prefab.transform.Find("xingqiu").GetComponent<BoneFollowerGraphic>().enabled = true;
                prefab.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }, i * 0.1f);
        }


        starsLineMap = new Dictionary<string, GameObject>();

        tempLines = new List<Transform>();

        for (int i = 0; i < themeStars.Count - 1; i++)
        {
            int j = i + 1;
            if (j % width != 0)
            {
                Vector3 center = (themeStars[i].transform.position + themeStars[i + 1].transform.position) * 0.5f;

                GameObject lineObjcet = Instantiate(presetLine.gameObject, presetLine.transform.parent);
                tempLines.Add(lineObjcet.transform);
                lineObjcet.transform.position = center;
                lineObjcet.name = i.ToString() + " " + (i + 1);
                starsLineMap.Add(themeStars[i].name + " " + themeStars[i + 1].name, lineObjcet);
                starsLineMap.Add(themeStars[i + 1].name + " " + themeStars[i].name, lineObjcet);
            }

            int n = i + width;
            if (n < themeStars.Count)
            {
                Vector3 center = (themeStars[i].transform.position + themeStars[n].transform.position) * 0.5f;

                GameObject lineObjcet = Instantiate(presetLine.gameObject, presetLine.gameObject.transform.parent);
                tempLines.Add(lineObjcet.transform);
                lineObjcet.transform.position = center;
                lineObjcet.transform.eulerAngles = new Vector3(0f, 0f, 90f);
                lineObjcet.name = i.ToString() + " " + n;
                starsLineMap.Add(themeStars[i].name + " " + themeStars[n].name, lineObjcet);
                starsLineMap.Add(themeStars[n].name + " " + themeStars[i].name, lineObjcet);
            }


        }

        while (true)
        {
            bool end = false;
            Cell cell;

            maze.NextSearch(ref end, out cell, ref stacks);

            if (end)
            {

                break;
            }
        }

        byTexturesSortFront = new List<Texture2D>();
        byTexturesSortBack = new List<Texture2D>();
        List<Texture2D> byTexturesChoices = theme3Choices;
        List<Texture2D> uByTexturesChoices = theme3Unchoices;

        for (int i = 0; i < 3; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, byTexturesChoices.Count);

            Texture2D o1 = byTexturesChoices[randomIndex];
            byTexturesChoices[randomIndex] = byTexturesChoices[i];
            byTexturesChoices[i] = o1;

            Texture2D o2 = uByTexturesChoices[randomIndex];
            uByTexturesChoices[randomIndex] = uByTexturesChoices[i];
            uByTexturesChoices[i] = o2;
        }

        // Takes four texture pairs, so each theme-3 list needs at least four textures.
        byTexturesSortFront.Add(uByTexturesChoices[0]);
        byTexturesSortFront.Add(uByTexturesChoices[1]);
        byTexturesSortFront.Add(uByTexturesChoices[2]);
        byTexturesSortFront.Add(uByTexturesChoices[3]);

        byTexturesSortBack.Add(byTexturesChoices[0]);
        byTexturesSortBack.Add(byTexturesChoices[1]);
        byTexturesSortBack.Add(byTexturesChoices[2]);
        byTexturesSortBack.Add(byTexturesChoices[3]);


        starIDMap = new Dictionary<GameObject, int>();


        //初始化没有排序的
        foreach (var item in themeStars)
        {

            int randomIndex = UnityEngine.Random.Range(0, byTexturesSortFront.Count);

            Texture2D frontTexture = byTexturesSortFront[randomIndex];

            Texture2D backTexture = byTexturesSortBack[randomIndex];

            Image imag_hide = item.transform.Find("xingqiu").GetComponent<Image>();
            imag_hide.sprite = Sprite.Create(frontTexture, new Rect(0, 0, frontTexture.width, frontTexture.height), new Vector2(0.5f, 0.5f));

            Image imag = item.transform.Find("xingqiu_liang").GetComponent<Image>();
            imag.sprite = Sprite.Create(backTexture, new Rect(0, 0, backTexture.width, backTexture.height), new Vector2(0.5f, 0.5f));

            imag_hide.SetNativeSize();
            imag.SetNativeSize();
            item.transform.Find("xingqiu_liang").gameObject.SetActive(false);



            starIDMap.Add(item, randomIndex);
        }

        int forIndex = 0;
        for (int i = 0; i < stacks.Count; i++)
        {
            Cell current = stacks[i];

            GameObject star = themeStars[current.y * width + current.x];

            Texture2D frontTexture = byTexturesSortFront[forIndex];
            Texture2D backTexture = byTexturesSortBack[forIndex];

            Image imag_hide = star.transform.Find("xingqiu").GetComponent<Image>();
            imag_hide.sprite = Sprite.Create(frontTexture, new Rect(0, 0, frontTexture.width, frontTexture.height), new Vector2(0.5f, 0.5f));

            imag_hide.SetNativeSize();

            Image imag = star.transform.Find("xingqiu_liang").GetComponent<Image>();
            imag.sprite = Sprite.Create(backTexture, new Rect(0, 0, backTexture.width, backTexture.height), new Vector2(0.5f, 0.5f));

            imag.SetNativeSize();

            starIDMap[star] = forIndex;

            forIndex++;
            if (forIndex == byTexturesSortFront.Count)
            {
                forIndex = 0;
            }
        }


        for (int i = 0; i < sortImages.Count; i++)
        {
            Texture2D texture = byTexturesSortFront[i];

            sortImages[i].sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sortImages[i].SetNativeSize();
        }


        isReIntroduce = false;
        PauseTip();
        PlaySoundDetal();
        float delay = 3f;

        SDelayPlayer.DelayDo(() => {

            InitLayerChecks();

            //加入可选择的物体
            
                toShowList = new List<GameObject>();

                toShowList.AddRange(themeStars.ToArray());

                List<GameObject> targets = new List<GameObject>();
                targets.AddRange(themeStars.ToArray());

                AddCheckTargets(targets, 1);

                starVisitStates = new Dictionary<GameObject, bool>();
                foreach (var item in toShowList)
                {
                    starVisitStates.Add(item, false);
                }
                starVisitStates[toShowList[0]] = true;

                moveRotes = new List<GameObject>();
                moveRotes.Add(toShowList[0]);

                //初始化飞船位置
                feichuan.transform.position = toShowList[0].transform.position;
                feichuan.transform.eulerAngles = new Vector3(0f, 0f, 0f);

                //高亮起始的前后左右飞船


                HightLightRound(toShowList[0]);

                //初始化红旗位置
                hongqi.transform.position = toShowList[toShowList.Count - 1].transform.position;
                //偏移x自动

                hongqi.transform.localPosition += new Vector3(50, 0, 0);
                //其他飞机设置动画为漂浮 daiji idle
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                hongqi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                OtherEx.Clear();


                //每一个物体添加点击事件
                foreach (var item in toShowList)
                {
                    AddClickEvent(item);
                }

                AfterGameInit(2, false);



            }, delay);
    }
    #endregion


    /// <summary>
    /// Per-frame driver. While paused it hides the cursor and returns before ticking SDelayPlayer,
    /// so every queued delay and every timer below halts. On resume the cursor is shown again and
    /// its animation restarted.
    /// </summary>
    void Update()
    {
        if (GetPause())
        {
            if (currentCursor != null)
            {
                if (currentCursor.activeSelf == true)
                {
                    currentCursor.SetActive(false);
                }
            }
            return;
        }
        else
        {
            if (currentCursor != null)
            {
                if (currentCursor.activeSelf == false)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }
        }

        SDelayPlayer.Update(Time.deltaTime);


        if (isPrologue == true)
        {
            return;
        }

        // Game time and the re-introduction count advance only once the first level has started.
        if (isGameStart)
        {
            timerCount = timerCount + Time.deltaTime;
            if (isReIntroduce)
            {
                reIntroduceTime = reIntroduceTime + Time.deltaTime;
                // Subtracting 10 instead of zeroing keeps the overshoot: 10.3 leaves 0.3 toward
                // the next period.
                if (reIntroduceTime > 10)
                {
                    reIntroduceTime = reIntroduceTime - 10f;
                    SoundMgr.Instance.PlayClip(introduceString, false);
                }
            }
        }



        // Arrow keys pressed in the same frame are summed. Up + Right gives (1, 1, 0), which
        // GetNextInputObject normalizes to a 45-degree direction; opposite keys cancel to zero and
        // select nothing.
        if (canChoice)
        {
            Vector3 inputDir = Vector3.zero;
            if (Input.GetKeyDown(KeyCode.UpArrow))
                inputDir += Vector3.up;
            if (Input.GetKeyDown(KeyCode.DownArrow))
                inputDir += Vector3.down;
            if (Input.GetKeyDown(KeyCode.RightArrow))
                inputDir += Vector3.right;
            if (Input.GetKeyDown(KeyCode.LeftArrow))
                inputDir += Vector3.left;

            if (inputDir != Vector3.zero)
            {
                GameObject nextInput = GetNextInputObject(inputDir);
                currentChoiceTarget = nextInput;
                SoundMgr.Instance.PlayEffectSelect();
                HightLightTarget(nextInput);
            }

            // Enter submits the highlighted star at once, without the 0.2 s delay a click uses.
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                PauseTip();
                OnChoiceGame1(currentChoiceTarget);
            }
        }

        // The idle tip fires once per wait, after tipMaxTime seconds, and only while isTips is on.
        if (tip)
        {
            if (doTip == false)
            {
                tipCurrentTime = tipCurrentTime + Time.deltaTime;

                if (isTips)
                {
                    if (tipCurrentTime >= tipMaxTime)
                    {
                        doTip = true;
                        DoTipContent();
                    }
                }
            }
        }


    }


    /// <summary>
    /// Turns the idle tip off and clears its progress; ReTip restarts it from zero.
    /// </summary>
    public void PauseTip()
    {
        tip = false;
        doTip = false;
        tipCurrentTime = 0;
        StopTipContent();
    }

    public void ReTip()
    {
        tipCurrentTime = 0;
        doTip = false;
        tip = true;
    }

    /// <summary>
    /// currentChoiceID is the ID the ship has reached; maxChoiceID is the largest ID in the current
    /// cycle.
    /// </summary>
    int currentChoiceID;
    int maxChoiceID = 2;

    //0  1  2 -> 0
    public int NextChoiceID()
    {
        // Returns the ID the next step must have, without storing it: with maxChoiceID 2 it maps
        // 0→1, 1→2 and 2→0.
        int next = currentChoiceID + 1;
        if (next > maxChoiceID)
        {
            next = 0;
        }
        return next;
    }

    /// <summary>
    /// Flies the ship along rotes, ordered from the current star back to the target, one neighbour
    /// pair per step, then runs callBack. maxMoveBackIndex is the last starting index of a pair: 4
    /// stars give steps 0→1, 1→2, 2→3 and a maximum of 2. With a single entry there is nothing to
    /// fly, and callBack runs at once.
    /// </summary>
    public void MoveBack(List<GameObject> rotes, Action callBack)
    {
        movebackRotes = rotes;
        moveBackCallback = callBack;
        maxMoveBackIndex = movebackRotes.Count - 2;

        if (movebackRotes.Count > 1)
        {
            MoveBoard(0);
        }
        else
        {
            moveBackCallback();
        }
    }

    int maxMoveBackIndex;
    private List<GameObject> movebackRotes;
    private Action moveBackCallback;

    /// <summary>
    /// Moves the ship from rotes[index] to rotes[index + 1]. Each step starts from the previous
    /// tween's completion callback, so the steps run one after another.
    /// </summary>
    public void MoveBoard(int index)
    {

            GameObject from = movebackRotes[index],
                toStar = movebackRotes[index + 1];

            // Works out the grid direction from the two list indexes as column change xd and row
            // change yd. The Z angle is -90 for +x, 90 for -x, -180 for +y and 0 for -y; a row
            // change overrides a column change.
            int fromStarIndex = themeStars.IndexOf(from);
            int fromStarX = fromStarIndex % width,
                fromStarY = fromStarIndex / width;

            int toStarIndex = themeStars.IndexOf(toStar);
            int toStarX = toStarIndex % width,
                toStarY = toStarIndex / width;

            int xd = toStarX - fromStarX,
                yd = toStarY - fromStarY;

            Vector3 dir = Vector3.zero;

            if (xd == 1)
            {
                dir = new Vector3(0f, 0f, -90f);
            }
            else if (xd == -1)
            {
                dir = new Vector3(0f, 0f, 90f);
            }

            if (yd == 1)
            {
                dir = new Vector3(0f, 0f, -180f);
            }
            else if (yd == -1)
            {
                dir = new Vector3(0f, 0f, 0f);
            }

                // The ship rotates (0.3 s) only when the direction changes; the move itself takes
                // 0.5 s, with the flight sound playing during it.
                if (dir != lastDir)
                {
                    lastDir = dir;
                    feichuan.transform.DORotate(dir, 0.3f).OnComplete(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T26L5FeichuanZuoyouYidong", false);
                feichuan.transform.DOMove(toStar.transform.position, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    SingletonMono<SoundMgr>.Instance.StopClip("T26L5FeichuanZuoyouYidong");

                    // index is the captured parameter, so incrementing it inside the callback
                    // advances this chain.
                    index++;

                    if (index <= maxMoveBackIndex)
                    {
                        MoveBoard(index);
                    }
                    else
                    {
                        moveBackCallback();
                    }

            });

            });
                }
                else
                {
                    SoundMgr.Instance.PlayClip("T26L5FeichuanZuoyouYidong", false);
                    feichuan.transform.DOMove(toStar.transform.position, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.StopClip("T26L5FeichuanZuoyouYidong");
                    index++;

                    if (index <= maxMoveBackIndex)
                    {
                        MoveBoard(index);
                    }
                    else
                    {
                        moveBackCallback();
                    }

                });


            }



    }

    /// <summary>
    /// Line object for each neighbour pair, keyed by "nameA nameB" in both orders.
    /// </summary>
    Dictionary<string, GameObject> starsLineMap;

    /// <summary>
    /// Star → ID, rebuilt by every StartGameN.
    /// </summary>
    Dictionary<GameObject, int> starIDMap;

    /// <summary>
    /// The current level's star list; IndexOf on it gives a star's grid index.
    /// </summary>
    List<GameObject> themeStars;

    /// <summary>
    /// Handles a chosen star. For an unvisited star, the move is accepted only if the star is one
    /// grid step away and its ID equals NextChoiceID; the ship then flies there, the line lights
    /// up, and reaching the last star completes the level. Any other unvisited pick plays an error.
    /// For a visited star, the ship flies back along the route to it and everything after it is
    /// undone.
    /// </summary>
    public void OnChoiceGame1(GameObject currentChoiceTarget)
    {

        // Clears the previous neighbour highlights. HightLightRound lights the new set once the
        // move, the error pause or the backtrack is done.
        foreach (var item in lastLightingStars)
        {
            item.SetActive(false);
        }

        if (starVisitStates[currentChoiceTarget] == false)
        {
            int lastStarIndex = themeStars.IndexOf(moveRotes[moveRotes.Count - 1]);

            int lastStarX = lastStarIndex % width,
                lastStarY = lastStarIndex / width;

            int currentStarIndex = themeStars.IndexOf(currentChoiceTarget);

            int currentStarX = currentStarIndex % width;
            int currentStarY = currentStarIndex / width;

            int xd = currentStarX - lastStarX;
            int yd = currentStarY - lastStarY;

            // Manhattan distance between grid cells: 1 means a direct left, right, up or down
            // neighbour. At width 5, stars 6 (1,1) and 7 (2,1) give 1, while stars 6 and 12 (2,2)
            // give 2.
            int distance = Mathf.Abs(currentStarX - lastStarX) + Mathf.Abs(currentStarY - lastStarY);

                //判定正确
                if (distance == 1 && starIDMap[currentChoiceTarget] == NextChoiceID())
                {
                    SetCannotChoice();
                    // State is committed before the flight starts, so the callbacks below read the
                    // new last two route entries.
                    starVisitStates[currentChoiceTarget] = true;
                    moveRotes.Add(currentChoiceTarget);
                    currentChoiceID = NextChoiceID();
                    Vector3 dir = Vector3.zero;

           if (xd == 1)
           {
               dir = new Vector3(0f, 0f, -90f);
           }
           else if (xd == -1)
           {
               dir = new Vector3(0f, 0f, 90f);
           }

           if (yd == 1)
           {
               dir = new Vector3(0f, 0f, -180f);
           }
           else if (yd == -1)
           {
               dir = new Vector3(0f, 0f, 0f);
           }

                    // Same direction rule and rotate-only-on-change behaviour as MoveBoard.
                    if (dir != lastDir)
                    {
                        lastDir = dir;
                        feichuan.transform.DORotate(dir, 0.3f).OnComplete(() =>
               {
                   SingletonMono<SoundMgr>.Instance.PlayClip("T26L5FeichuanZuoyouYidong", false);
                   feichuan.transform.DOMove(currentChoiceTarget.transform.position, 0.5f).OnComplete(() =>
                   {
                       SingletonMono<SoundMgr>.Instance.StopClip("T26L5FeichuanZuoyouYidong");

                       GameObject beforeStar = moveRotes[moveRotes.Count - 2];
                       GameObject currentStar = moveRotes[moveRotes.Count - 1];


                       GameObject line = GetLineBetweenTwoStars(beforeStar, currentStar);

                       //连接图片
                       line.transform.Find("liang").gameObject.SetActive(true);

                       // The last list index is the finishing star, where the flag stands.
                       if (themeStars.IndexOf(currentChoiceTarget) == themeStars.Count - 1)
                       {
                           OnAnswerCorrect();
                       }
                       else
                       {
                    //高亮当前的小飞机的上下左右旗帜，方便点击事件
                    HightLightRound(currentChoiceTarget);
                           SetCanChoice();
                       }
               });
           });
                    }
                    else
                    {
                   SoundMgr.Instance.PlayClip("T26L5FeichuanZuoyouYidong", false);
                   feichuan.transform.DOMove(currentChoiceTarget.transform.position, 0.5f).OnComplete(() =>
                   {
                       SingletonMono<SoundMgr>.Instance.StopClip("T26L5FeichuanZuoyouYidong");


                       GameObject beforeStar = moveRotes[moveRotes.Count - 2];
                       GameObject currentStar = moveRotes[moveRotes.Count - 1];


                       GameObject line = GetLineBetweenTwoStars(beforeStar, currentStar);
                           //连接图片
                           line.transform.Find("liang").gameObject.SetActive(true);

                       if (themeStars.IndexOf(currentChoiceTarget) == themeStars.Count - 1)
                       {
                           OnAnswerCorrect();
                       }
                       else
                       {
                    //高亮当前的小飞机的上下左右旗帜，方便点击事件
                    HightLightRound(currentChoiceTarget);
                           SetCanChoice();
                       }
                   });
               }
            }
                else
                {
                    // A wrong pick counts in errorCount. After 1 s the ship returns to idle and
                    // the highlights around its current star come back.
                    feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                    SoundMgr.Instance.PlayEffectError();
                    errorCount++;
                    SDelayPlayer.DelayDo(() =>
                    {
                        feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                        HightLightRound(moveRotes[moveRotes.Count - 1]);

                        SetCanChoice();
                    }, 1f);

                }
        }
        else
        {
            // backIndex is the chosen star's place on the route. rotes lists the route from its
            // end down to that star: a route of 5 with backIndex 1 gives entries 4, 3, 2, 1.
            int backIndex = moveRotes.IndexOf(currentChoiceTarget);

            List<GameObject> rotes = new List<GameObject>();

            for (int i = moveRotes.Count - 1; i >= backIndex; i--)
            {
                rotes.Add(moveRotes[i]);
            }

            MoveBack(rotes, () =>
            {
                // Unmarks every star from backIndex to the end and switches off each line between
                // them; the star at backIndex is marked visited again just after.
                for (int i = backIndex; i < moveRotes.Count - 1; i++)
                {
                    starVisitStates[moveRotes[i]] = false;
                    starVisitStates[moveRotes[i + 1]] = false;


                    GameObject lineObject = GetLineBetweenTwoStars(moveRotes[i], moveRotes[i + 1]);
                    lineObject.transform.Find("liang").gameObject.SetActive(false);
                }

                starVisitStates[moveRotes[backIndex]] = true;

                // i-- then i++ leaves i at backIndex + 1, so each pass removes that slot until the
                // route ends at the chosen star.
                for (int i = backIndex + 1; i < moveRotes.Count; i--, i++)
                {
                    moveRotes.RemoveAt(i);
                }


                // Snaps the ship onto the chosen star once the flight has ended.
                feichuan.transform.position = currentChoiceTarget.transform.position;

                // Rebuilds currentChoiceID by stepping the cycle once per move left on the route.
                // With maxChoiceID 2, a route of 2 stars gives 1 and a route of 4 gives 0.
                currentChoiceID = 0;
                for (int i = 0; i < moveRotes.Count - 1; i++)
                {
                    currentChoiceID = NextChoiceID();
                }

                HightLightRound(moveRotes[moveRotes.Count - 1]);

                SetCanChoice();
            });
        }
    }


    /// <summary>
    /// Highlight objects (xingqiu_liang children) lit by the last HightLightRound, kept so
    /// OnChoiceGame1 can switch them off.
    /// </summary>
    List<GameObject> lastLightingStars;

    /// <summary>
    /// Lights the highlight child of each grid neighbour of star and records it. Row neighbours are
    /// index ± width and column neighbours index ± 1. Each is lit only when its row stays in
    /// 0..height-1 or its column in 0..width-1, so a star at a row's end never lights the first
    /// star of the next row. At width 5, star 4 (4,0) lights only 9 and 3.
    /// </summary>
    public void HightLightRound(GameObject star)
    {
        lastLightingStars = new List<GameObject>();

        int starIndex = themeStars.IndexOf(star);

        int starX = starIndex % width;
        int starY = starIndex / width;

        int upStarX = starX,
            upStarY = starY + 1;

        //up
        int upStarIndex = upStarY * width + upStarX;
        
        // The index is computed before the check but used only inside it, so an out-of-grid row is
        // never read.
        if (upStarY >= 0 && upStarY < height)
        {
            GameObject upStar = themeStars[upStarIndex];

            GameObject upStarPresetLight = upStar.transform.Find("xingqiu_liang").gameObject;
            upStarPresetLight.SetActive(true);
            lastLightingStars.Add(upStarPresetLight);
        }
        

        int downStarX = starX,
            downStarY = starY - 1;

        //down
        int downStarIndex = downStarY * width + downStarX;

        if (downStarY >= 0 && downStarY < height)
        {


            GameObject downStar = themeStars[downStarIndex];

            GameObject downStarPresetLight = downStar.transform.Find("xingqiu_liang").gameObject;
            downStarPresetLight.SetActive(true);
            lastLightingStars.Add(downStarPresetLight);

        }

        int rightStarX = starX + 1,
            rightStarY = starY;

        //right
        int rightStarIndex = rightStarX + rightStarY * width;

        if (rightStarX >= 0 && rightStarX < width)
        {

            GameObject rightStar = themeStars[rightStarIndex];

            GameObject rightStarPresetLight = rightStar.transform.Find("xingqiu_liang").gameObject;
            rightStarPresetLight.SetActive(true);
            lastLightingStars.Add(rightStarPresetLight);
        }


        int leftStarX = starX - 1,
            leftStarY = starY;

        //left
        int leftStarIndex = leftStarX + leftStarY * width;

        if (leftStarX >= 0 && leftStarX < width)
        {

            GameObject leftStar = themeStars[leftStarIndex];

            GameObject leftStarPresetLight = leftStar.transform.Find("xingqiu_liang").gameObject;
            leftStarPresetLight.SetActive(true);
            lastLightingStars.Add(leftStarPresetLight);
        }
    }

    /// <summary>
    /// Only neighbour pairs are keys, so asking for two stars that are not grid neighbours makes
    /// the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public GameObject GetLineBetweenTwoStars(GameObject g1, GameObject g2)
    {
        GameObject lineObject = starsLineMap[g1.name + " " + g2.name];
        return lineObject;
    }

    /// <summary>
    /// OnChoiceGame2 and OnChoiceGame3 only close input; clicks and Enter in every level submit
    /// through OnChoiceGame1.
    /// </summary>
    public void OnChoiceGame2(GameObject currentChoiceTarget)
    {
        SetCannotChoice();
    }

    public void OnChoiceGame3(GameObject currentChoiceTarget)
    {
        SetCannotChoice();
    }

    /// <summary>
    /// Hides the cursor and clears currentCursor, which also stops Update from bringing it back
    /// after a pause.
    /// </summary>
    public void HideAllCursor()
    {
        cursor1.SetActive(false);
        currentCursor = null;
    }


    /// <summary>
    /// Level won. It stops the introduction, hides the cursor and records the result: PKResult in
    /// PK mode, otherwise currectCount and no replay. Then, on a timeline, it plays the correct
    /// sound and the dui animation at 1 s, the transition at 2.5 s when another level follows
    /// outside PK mode, and calls NextGame at 3.5 s.
    /// </summary>
    public void OnAnswerCorrect()
    {

        isReIntroduce = false;
        reIntroduceTime = 0f;

        //答对
        StopSoundDetal();

        HideAllCursor();

        if (isPKModel)
        {
            PKResult = true;
        }
        else
        {
            currectCount++;
            ReAnswer = false;
        }

        float delay = 1f;

        SDelayPlayer.DelayDo(() =>
        {
            SoundMgr.Instance.PlayCorrect();


            DoAndDelayShowGameObject(ox_spine, () =>
           {
               ox_spine.GetComponent<Animator>().Play("dui");
           });

        }, delay);

        float delay2 = 1.5f;

        SDelayPlayer.DelayDo(() =>
        {
            // No fade-out after level 3 or in PK mode, since in both cases NextGame sends the
            // score or reports the result instead of building a new board.
            if (gameLayer + 1 <= 3)
            {
                if (isPKModel == false)
                {
                    DoGameFadeOut();
                }
            }

            float delay3 = 1f;

            SDelayPlayer.DelayDo(() =>
           {
               NextGame();
           }, delay3);
        }, delay + delay2);
    }

    /// <summary>
    /// Clears the finished board before the next level. It plays the transition sound and effect,
    /// drops the panel back to y = -455 and hides the titles. It then parks the ship and flag at x
    /// = float.MaxValue, far outside the view, and destroys the link lines, which the next
    /// StartGameN creates again.
    /// </summary>
    public void DoGameFadeOut()
    {
        SoundMgr.Instance.PlayClip("T26L5Zhuanchang", false);

        PlayEffect();


        tiban.transform.localPosition = new Vector3(0f, -455f, 0f);

        ti1.SetActive(false);
        ti2.SetActive(false);
        ti3.SetActive(false);

        feichuan.transform.position = new Vector3(float.MaxValue, 0f, 0f);
        hongqi.transform.position = new Vector3(float.MaxValue, 0f, 0f);

        foreach (var item in starsLineMap.Values)
        {
            Destroy(item);
        }
    }

    /// <summary>
    /// Marks a failed level. In PK mode the loss is stored for NextGame to report; otherwise
    /// errorCount rises and ReAnswer makes NextGame replay the level. The error sound and cuo
    /// animation play, and NextGame follows after 1 s, or 2 s in PK mode.
    /// </summary>
    public void OnAnswerError()
    {
        StopSoundDetal();

        if (isPKModel)
        {
            PKResult = false;
        }
        else
        {
            errorCount++;
            ReAnswer = true;
        }

        SoundMgr.Instance.PlayError();

            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });

        float delay = 1f;
        if (isPKModel)
        {
            delay = 2.0f;
        }


        SDelayPlayer.DelayDo(() =>
        {
            NextGame();
        }, delay);

    }

    #region 提示

    /// <summary>
    /// Both tip hooks only write a log line.
    /// </summary>
    private void DoTipContent()
    {
        Debug.Log("do tip content");



    }

    private void StopTipContent()
    {
        Debug.Log("stop tip content");

    }
    #endregion


    /// <summary>
    /// The only two writers of canChoice.
    /// </summary>
    public void SetCanChoice()
    {
        canChoice = true;
    }
    public void SetCannotChoice()
    {
        canChoice = false;
    }


    /// <summary>
    /// Resets a Spine object to its setup pose and clears its tracks; skipped when the skeleton is
    /// not built yet.
    /// </summary>
    private void SetDefaultSpineAnimation(GameObject g)
    {
        SkeletonGraphic spine = g.GetComponent<SkeletonGraphic>();

        if (spine.Skeleton != null)
        {
            spine.Skeleton.SetToSetupPose();
            spine.AnimationState.ClearTracks();
        }
    }

    #region PK

    bool isPKModel;

    int pkRound;

    /// <summary>
    /// Reports PK mode from DataMgr's play mode. Review, both DayTask modes, any unlisted mode and
    /// a missing DataMgr give false. In PK mode it also stores the round index in pkRound, which
    /// NextGame uses to choose the level.
    /// </summary>
    private bool IsPKMode()
    {
            if (DataMgr.Instance == null)
            {
                return false;
            }

            switch (DataMgr.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Review:
                case GamePlayModeEnum.DayTask:
                case GamePlayModeEnum.DayTaskRestart:
                    return false;

                case GamePlayModeEnum.Pk:
                    pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;
            }

            return false;
    }

    #endregion

    
    #region 动画/text求差
    /// <summary>
    /// The first local position seen for each object, so repeated calls pass the original position
    /// even after the object has moved.
    /// </summary>
    Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

    private void DoAndDelayShowGameObject(GameObject g, Action action)
    {
        if (doAndDelayShowGameObjectDictionary == null)
        {
            doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
        }

        if (doAndDelayShowGameObjectDictionary.ContainsKey(g) == false)
        {
            doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
        }

        // Adds a new DelayPlayer component to g on every call.
        g.AddComponent<DelayPlayer>().DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g] ,action);

        
    }
    /// <summary>
    /// Same kind of call without the stored position.
    /// </summary>
    private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
    {
        g.AddComponent<DelayPlayer>().DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
    }

    /// <summary>
    /// Delay helper that runs through a DelayPlayer component added to this panel rather than
    /// through SDelayPlayer; PlayEffect uses it.
    /// </summary>
    private DelayPlayer DelayDo(Action action, float v)
    {
        return gameObject.AddComponent<DelayPlayer>().DelayDo(action, v);
    }


    #endregion

    /// <summary>
    /// DOTween.KillAll stops every active tween, including those started elsewhere. OtherEx is
    /// cleared, the pause callback is removed and pending SDelayPlayer actions are stopped.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

       DOTween.KillAll();

        OtherEx.Clear();

        UnRegisterGetPauseEvent();

        SDelayPlayer.StopAllState();
    }


    #region 选择游戏机制

    /// <summary>
    /// Keyboard selection targets grouped by layer number; every level puts all of its stars in
    /// layer 1.
    /// </summary>
    Dictionary<int, List<GameObject>> inputLayerChecks;

    /// <summary>
    /// The target the keyboard selection sits on; arrow directions are measured from it.
    /// </summary>
    GameObject lastCheck;

    /// <summary>
    /// Stays -1 until SetDefaultInputObject finds a layer; looking up layer -1 before then throws.
    /// </summary>
    int currentLayer = -1;

    /// <summary>
    /// Half-angle, in degrees, of the cone of directions GetNextInputObject accepts.
    /// </summary>
    float angleOfCheck = 60f;

    /// <summary>
    /// Discards every layer; later AddCheckTarget calls create them anew.
    /// </summary>
    private void InitLayerChecks()
    {
        inputLayerChecks = new Dictionary<int, List<GameObject>>();
    }

    private void AddCheckTargets(List<GameObject> gameObjects, int layer)
    {
        foreach (var item in gameObjects)
        {
            AddCheckTarget(item, layer);
        }
    }

    /// <summary>
    /// Creates the layer list on first use and ignores duplicates, so adding a star twice keeps a
    /// single entry.
    /// </summary>
    private void AddCheckTarget(GameObject gameObject, int layer)
    {
        if (inputLayerChecks.ContainsKey(layer) == false)
        {
            inputLayerChecks.Add(layer, new List<GameObject>());
        }

        var layerChecks = inputLayerChecks[layer];
        
        if (layerChecks.Contains(gameObject) == false)
        {
            inputLayerChecks[layer].Add(gameObject);

        }
    }

    /// <summary>
    /// Removes the object only from the first layer found to hold it.
    /// </summary>
    private void RemoveCheckTarget(GameObject gameObject)
    {
        foreach (var layer in inputLayerChecks.Keys)
        {
            if (inputLayerChecks [layer].Contains(gameObject))
            {
                inputLayerChecks [layer].Remove(gameObject);
                break;
            }

        }
    }


    /// <summary>
    /// Sum of the absolute components; ChebyshevDistance is the largest absolute component. For (3,
    /// -4, 0) they give 7 and 4.
    /// </summary>
    float ManhatunDistance(Vector3 dir)
    {
        return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
    }

    float ChebyshevDistance(Vector3 dir)
    {
        return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
    }

    /// <summary>
    /// Picks the extreme target of a layer along one axis: largest x for right, smallest x for
    /// left, smallest y for up and largest y for down. Any other direction returns null. Ties keep
    /// the earlier entry, and the layer must hold at least one object.
    /// </summary>
    GameObject GetFarestObject(Vector3 dir, int layerID = 1)
    {

        List<GameObject> gameObjects = inputLayerChecks[layerID];
        if (dir == Vector3.right)
        {
            float maxX = gameObjects[0].transform.position.x;
            GameObject find = gameObjects[0];
            for (int i = 0; i < gameObjects.Count; i++)
            {
                float tempX = gameObjects[i].transform.position.x;
                if (tempX > maxX)
                {
                    maxX = tempX;
                    find = gameObjects[i];
                }
            }
            return find;
        }
        else if (dir == Vector3.left)
        {
            float minX = gameObjects[0].transform.position.x;
            GameObject find = gameObjects[0];
            for (int i = 0; i < gameObjects.Count; i++)
            {
                float tempX = gameObjects[i].transform.position.x;
                if (tempX < minX)
                {
                    minX = tempX;
                    find = gameObjects[i];
                }
            }
            return find;
        }
        else if (dir == Vector3.up)
        {
            float minY = gameObjects[0].transform.position.y;
            GameObject find = gameObjects[0];
            for (int i = 0; i < gameObjects.Count; i++)
            {
                float tempY = gameObjects[i].transform.position.y;
                if (tempY < minY)
                {
                    minY = tempY;
                    find = gameObjects[i];
                }
            }
            return find;
        }
        else if (dir == Vector3.down)
        {
            float maxY = gameObjects[0].transform.position.y;
            GameObject find = gameObjects[0];
            for (int i = 0; i < gameObjects.Count; i++)
            {
                float tempY = gameObjects[i].transform.position.y;
                if (tempY > maxY)
                {
                    maxY = tempY;
                    find = gameObjects[i];
                }
            }
            return find;
        }
        return null;
    }

    /// <summary>
    /// Finds the target in currentLayer closest to lastCheck by Chebyshev distance, skipping
    /// lastCheck itself; a layer with one entry yields null.
    /// </summary>
    private GameObject GetNearestCheckTarget(GameObject gameObject)
    {
        List<GameObject> currentLayerChecks = inputLayerChecks[currentLayer];

        float distance = float.MaxValue;

        GameObject find = null;

        if (currentLayerChecks.Count == 1)
        {
            find = null;
        }
        else
        {
            foreach (var check in currentLayerChecks)
            {
                if (check != lastCheck)
                {
                    Vector3 dir = check.transform.position - lastCheck.transform.position;
                    float tempDistance = ChebyshevDistance(dir);
                    if (tempDistance < distance)
                    {
                        distance = tempDistance;
                        find = check;
                    }
                }
            }
        }



        return find;
    }

    //切换layers抵达下一个
    private void SetDefaultInputObject(GameObject g)
    {
        // lastCheck and currentLayer change only if some layer holds g; currentChoiceTarget is set
        // either way.
        foreach (var layer in inputLayerChecks.Keys)
        {
            if (inputLayerChecks [layer].Contains(g))
            {
                lastCheck = g;
                currentLayer = layer;
                break;
            }
        }

        currentChoiceTarget = g;
    }

    /// <summary>
    /// Moves selection to the nearest other target, highlights it and removes the passed object
    /// from its layer. With no other target, nothing is removed and null is returned.
    /// </summary>
    private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
    {
        currentChoiceTarget = GetNearestCheckTarget(gameObject);
        if (currentChoiceTarget != null)
        {
            lastCheck = currentChoiceTarget;

            //target亮起来
            HightLightTarget(lastCheck);


            RemoveCheckTarget(gameObject);
        }

        return currentChoiceTarget;
    }


    /// <summary>
    /// Nearest layer-1 target to center by squared distance; center itself is returned if it
    /// belongs to the layer.
    /// </summary>
    private GameObject GetNearestInputObject(GameObject center)
    {
        Vector3 pos = center.transform.position;

        float minDistance = float.MaxValue;

        GameObject find = null;
        List<GameObject> left1Choice = inputLayerChecks[1];

        foreach (var item in left1Choice)
        {
            float tempDistance = Vector3.SqrMagnitude(pos - item.transform.position);

            if (tempDistance < minDistance)
            {
                minDistance = tempDistance;
                find = item;
            }
        }

        return find;
    }

    /// <summary>
    /// Picks the nearest target inside a 60-degree cone around the pressed direction, measured from
    /// lastCheck. Cos 60° is 0.5, so a target passes when the dot product of the two unit vectors
    /// exceeds 0.5. Pressing right, an offset of (100, 50) gives 0.894 and passes, while (50, 100)
    /// gives 0.447 and fails. With no match, lastCheck stays and is returned.
    /// </summary>
    private GameObject GetNextInputObject(Vector3 inputDirection)
    {
        inputDirection = Vector3.Normalize(inputDirection);

        List<GameObject> currentLayerChecks = inputLayerChecks[currentLayer];

        float cmpalph = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);

        // 判断距离的大小
        float minDis = float.MaxValue;
        GameObject find = null;
        foreach (var check in currentLayerChecks)
        {
            if (check != lastCheck)
            {
                //两个点得到单位
                Vector3 dir = check.transform.position - lastCheck.transform.position;
                Vector3 dis = Vector3.Normalize(dir);
                // 判断角度的大小
                float angle = Vector3.Dot(dis, inputDirection);
                // 首先确保在 cos(angleOfCheck) 范围内
                if (angle > cmpalph)
                {
                    // Squared length orders candidates the same way as length and needs no square
                    // root.
                    float sqrDis = Vector3.SqrMagnitude(dir);
                    if (sqrDis < minDis)
                    {
                        minDis = sqrDis;
                        find = check;
                    }
                }
            }

        }

        if (find != null)
        {
            lastCheck = find;
        }

        return lastCheck;
    }    

    #endregion

    #region Convenient functions

    private void HideGameObjects(List<GameObject> gameObjects)
    {
        foreach (var item in gameObjects)
        {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// List form of SetDefaultShader.
    /// </summary>
    private void SetDefaultShaders(List<GameObject> gameObjects)
    {
        foreach (var item in gameObjects)
        {
            item.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
    }


    /// <summary>
    /// feichuan is the ship that travels the route and hongqi the flag on the finishing star; both
    /// carry the SkeletonGraphic used for their animations.
    /// </summary>
    public GameObject feichuan;
    public GameObject hongqi;

    /// <summary>
    /// tiban is the sliding panel; ti1–ti3 and tiban1–tiban3 are the per-level pieces, and
    /// StartGameN shows one of each for the current level.
    /// </summary>
    public GameObject tiban;

    public GameObject ti1;

    public GameObject ti2;

    public GameObject ti3;

    public GameObject tiban1;

    public GameObject tiban2;

    public GameObject tiban3;

    /// <summary>
    /// Full-screen overlay used by the transition effect.
    /// </summary>
    public GameObject front;

    /// <summary>
    /// Transition overlay. It shows front, switches its material to the UI/qipan shader with an
    /// _offset vector and plays its play animation. It then makes the image fully transparent at
    /// 1.2 s and hides it at 3 s.
    /// </summary>
    public void PlayEffect()
    {
        front.SetActive(true);
        Material mat = front.GetComponent<Image>().material;
        mat.shader = Shader.Find("UI/qipan");
        mat.SetVector("_offset", new Vector4(-1090, -10000, 0f, 0f));

        Image image = front.GetComponent<Image>();

        front.GetComponent<Animator>().Play("play");

        DelayDo(() =>
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
        }, 1.2f);

        DelayDo(() =>
        {
            front.SetActive(false);
        }, 3f);
    }
    #endregion

    public void ClearEvents()
    {
    }
}
}
