/*
 * Runs a pair-matching card game over up to three grids (4×2, 5×2, 4×3), each dealt with shuffled
 * pairs of diamond prefabs. Start shows the title and later calls GameStart, which wires pointer
 * events, deals cards and, by timed Invoke calls, animates them in and enables the finger cursor.
 * CheckCard flips up to two cards and schedules CheckResult. A match hides both cards and flies a
 * diamond to the next kacao slot; particleAniComplete then moves the cursor on or ends the level.
 * Daily-task mode plays levels in order and sends the score; PK mode plays one level and reports a
 * win.
 */
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using ETHotfix;

public class GamePrimaryT20L3 : GameBasePanel
{
    public Transform title;
    public GameObject finger;
    public GameObject ox_spine;
    /// <summary>
    /// One grid of cards per level, indexed by gameIndex; each child is a card whose zero-based
    /// child index is its cell, row-major.
    /// </summary>
    public GameObject[] level;
    /// <summary>
    /// Diamond trays, one per level; only the current level's tray is shown, and its children are
    /// the slots filled in match order.
    /// </summary>
    public GameObject[] kacao;
    /// <summary>
    /// Diamond prefabs indexed by pair value minus one, so it needs at least as many entries as the
    /// largest grid has pairs.
    /// </summary>
    public GameObject[] diamond;
    public GameObject particleEffect;

    private SkeletonGraphic particleSkeleton;

    private GamePlayModeEnum currentMode;
    private int gameIndex;
    private int curItemIndex;
    private int diamondSum;
    /// <summary>
    /// Pair value (1 to diamondSum/2) of each card, indexed like the level's children.
    /// </summary>
    private int[] diamondIndex;
    private float mShowStartTitleTime = 4f;
    /// <summary>
    /// Columns and rows per level; their products (8, 10, 12) are all even, so every card has a
    /// partner.
    /// </summary>
    private int[] widthSize = { 4, 5, 4 };
    private int[] heightSize = { 2, 2, 3 };
    /// <summary>
    /// Number of cards flipped in the current attempt (0 to 2); also the next free slot of
    /// selectIndex.
    /// </summary>
    private int checkCardCount;
    /// <summary>
    /// Counts CheckResult calls; only the second one of an attempt compares the two cards.
    /// </summary>
    private int checkResultCount;
    /// <summary>
    /// Indices of the flipped cards; -1 marks an empty slot.
    /// </summary>
    private int[] selectIndex = { -1, -1 };
    /// <summary>
    /// Pairs matched in this level, which is also the index of the next kacao slot to fill.
    /// </summary>
    private int energyCount;
    private GameObject moveDiamond;
    /// <summary>
    /// Lets MoveFinger break out of its outer search loop once the inner loop has found a card.
    /// </summary>
    private bool isCatchPos;
    /// <summary>
    /// True while the player may move the cursor and pick cards.
    /// </summary>
    private bool isShowFinger;
    /// <summary>
    /// Pause state seen last frame, so Update reacts only when pausing starts or ends.
    /// </summary>
    private bool isPreviousPause;
    /// <summary>
    /// Next card for CardEnter to animate in.
    /// </summary>
    private int cardIndex;

    protected override void Start()
    {
        base.Start();
        // The completion listener must be attached before any match plays the particle animation.
        InitSkeleton();
        GetGamePlayInfo();
        Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, title, 20, 3);
        PlayTitleAnim();
        Invoke("PlayerLevelNameSound", 0.5f);
        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
        // The title stays up for 4 seconds, and the first level begins only when HideStartTitle
        // calls GameStart.
        Invoke("HideStartTitle", mShowStartTitleTime);
    }

    void InitSkeleton()
    {
        particleSkeleton = particleEffect.GetComponent<SkeletonGraphic>();
        // Fires when the particle animation started in CorrectAni ends, which drives the diamond
        // flight and the next cursor move.
        particleSkeleton.AnimationState.Complete += particleAniComplete;
    }

    void GetGamePlayInfo()
    {
        if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
        {
            Debuger.Log("PK模式");
            //PK模式
            currentMode = GamePlayModeEnum.Pk;
            // The PK manager's index is one-based, while level is indexed from zero.
            gameIndex = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex() - 1;
        }
        else
        {
            Debuger.Log("每日任务模式");
            //每日任务模式
            currentMode = GamePlayModeEnum.DayTask;
            // Daily-task mode always starts at the first level and plays through every level.
            gameIndex = 0;               
        }
    }

    void PlayTitleAnim()
    {
        title.localScale = Vector3.one;
        DOTweenAnimation[] anims = title.GetComponentsInChildren<DOTweenAnimation>();
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].DOPlayForward();
        }
    }

    void PlayerLevelNameSound()
    {
        SingletonMono<SoundMgr>.Instance.PlayGameTitleSound(StageTypeEnum.Primary, 20, 3);
    }

    void HideStartTitle()
    {
        title.GetComponent<RectTransform>().localScale = Vector3.zero;
        GameStart();
    }

    void GameStart()
    {
        level[gameIndex].SetActive(true);
        // Each call replaces the card's event entries, so rerunning GameStart leaves no duplicate
        // listeners.
        for (int i = 0; i < level[gameIndex].transform.childCount; i++)
        {
            SetEvent(level[gameIndex].transform.GetChild(i));
        }
        for (int i = 0; i < kacao.Length; i++)
        {
            kacao[i].SetActive(false);
        }
        // Only the tray for the current level stays visible.
        kacao[gameIndex].SetActive(true);

        ResetCard();
        for (int i = 0; i < level[gameIndex].transform.childCount; i++)
        {
            // Cards enter a quarter second apart; with 8 cards the last starts at 1.75 s.
            Invoke("CardEnter", i * 0.25f);
        }
        // The intro sound plays once every card has started entering (2 s for 8 cards), and the
        // cursor appears 4 s after that.
        Invoke("PlayInroduceSound", level[gameIndex].transform.childCount * 0.25f);
    }

    void PlayInroduceSound()
    {
        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT20L3", false, 1);
        // Resetting here, after every entry has run, makes the next level's cards enter from child
        // 0.
        cardIndex = 0;
        Invoke("ShowFingers", 4f);
    }

    void ResetCard()
    {
        diamondIndex = null;
        diamondSum = widthSize[gameIndex] * heightSize[gameIndex];
        diamondIndex = new int[diamondSum];
        // Writes each value twice, so 8 cards get 1,1,2,2,3,3,4,4 before shuffling.
        for (int i = 0; i < diamondSum / 2; i++)
        {
            diamondIndex[i * 2] = i + 1;
            diamondIndex[i * 2 + 1] = i + 1;
        }

        // Swaps each slot with a random slot anywhere in the array; Random.Range with ints
        // excludes its maximum, so n stays in range.
        for (int i = 0; i < diamondSum; i++)
        {
            int n = UnityEngine.Random.Range(0, diamondSum);
            int temp = diamondIndex[i];
            diamondIndex[i] = diamondIndex[n];
            diamondIndex[n] = temp;
        }

        for (int i = 0; i < diamondSum; i++)
        {
            // The prefab for value v is diamond[v-1], placed at the card's centre as its child.
            GameObject obj = Instantiate(diamond[diamondIndex[i] - 1], level[gameIndex].transform.GetChild(i));
            obj.transform.localPosition = Vector3.zero;
        }
    }

    void CardEnter()
    {
        level[gameIndex].transform.GetChild(cardIndex).GetComponent<DOTweenAnimation>().DOPlay();
        SingletonMono<SoundMgr>.Instance.PlayClip("T20L3CardUp", false, 1);
        cardIndex++;
    }

    void ShowFingers()
    {
        isShowFinger = true;
        // Starts the cursor on the first card; the setter moves and shows the finger.
        CurItemIndex = 0;
        SetClick(true);
    }

    void Update()
    {
        // On entering pause, disables taps and hides the finger.
        if (GetPause() && !isPreviousPause)//暂停触发一次
        {
            isPreviousPause = true;
            if (isShowFinger)
            {
                SetClick(false);
                finger.SetActive(false);
            }
        }
        else if (!GetPause() && isPreviousPause)//取消暂停触发一次
        {
            isPreviousPause = false;
            if (isShowFinger)
            {
                // Assigning the same index again runs the setter, which re-shows the finger at its
                // last card.
                CurItemIndex = curItemIndex;
                SetClick(true);
            }
        }
        // Keys, confirm and the timer only work while picking is allowed and the game is not
        // paused.
        if (isShowFinger && !GetPause())
        {
            MoveFinger();
            ConfirmButton();
            TimerCount();
        }
    }

    void MoveFinger()
    {
        // Cells are numbered row by row, so column = index % width and row = index / width.
        int index = 0;
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            index = CurItemIndex % widthSize[gameIndex];
            if (index > 0)
            {
                // Searches the current row first, then the rows above going up, then the rows
                // below going down; n is the offset to row j of that order.
                for (int j = 0; j < heightSize[gameIndex]; j++)
                {
                    int n = 0;
                    if (CurItemIndex / widthSize[gameIndex] - j >= 0)
                    {
                        n = widthSize[gameIndex] * -j;
                    }
                    else
                    {
                        n = widthSize[gameIndex] * (j - (CurItemIndex / widthSize[gameIndex]));
                    }
                    // Scans leftward from the nearest column; for width 4 and card 6 (row 1,
                    // column 2) it tries 5 and 4, then 1 and 0.
                    for (int i = 1; i <= index; i++)
                    {
                        if (level[gameIndex].transform.GetChild(CurItemIndex - i + n).gameObject.activeSelf)
                        {
                            CurItemIndex = CurItemIndex - i + n;
                            isCatchPos = true;
                            break;
                        }
                    }
                    // Stops at the first row that has an active card; if none is found, the cursor
                    // stays put.
                    if (isCatchPos)
                    {
                        isCatchPos = false;
                        break;
                    }
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            index = CurItemIndex % widthSize[gameIndex];
            // Mirrors the left-arrow search, scanning the columns to the right of the cursor.
            if (index < widthSize[gameIndex] - 1)
            {
                for (int j = 0; j < heightSize[gameIndex]; j++)
                {
                    int n = 0;
                    if (CurItemIndex / widthSize[gameIndex] - j >= 0)
                    {
                        n = widthSize[gameIndex] * -j;
                    }
                    else
                    {
                        n = widthSize[gameIndex] * (j - (CurItemIndex / widthSize[gameIndex]));
                    }
                    for (int i = 1; i < widthSize[gameIndex] - index; i++)
                    {
                        if (level[gameIndex].transform.GetChild(CurItemIndex + i + n).gameObject.activeSelf)
                        {
                            CurItemIndex = CurItemIndex + i + n;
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
        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            index = CurItemIndex / widthSize[gameIndex];
            if (index > 0)
            {
                // Tries the rows above, nearest first; in each row it checks the same column, then
                // columns to the left, then columns to the right.
                for (int i = 1; i <= index; i++)
                {
                    for (int j = 0; j < widthSize[gameIndex]; j++)
                    {
                        if (j <= CurItemIndex % widthSize[gameIndex])
                        {
                            // For j up to the current column this steps j columns left of the
                            // cursor's column; for width 4 and card 6, going up tries 2, 1, 0,
                            // then 3.
                            if (level[gameIndex].transform.GetChild(CurItemIndex - i * widthSize[gameIndex] - j).gameObject.activeSelf)
                            {
                                CurItemIndex = CurItemIndex - i * widthSize[gameIndex] - j;
                                isCatchPos = true;
                                break;
                            }
                        }
                        else
                        {
                            // Past the current column, j is the target column itself, counted from
                            // the row's start.
                            if (level[gameIndex].transform.GetChild(CurItemIndex - i * widthSize[gameIndex] + j - CurItemIndex % widthSize[gameIndex]).gameObject.activeSelf)
                            {
                                CurItemIndex = CurItemIndex - i * widthSize[gameIndex] + j - CurItemIndex % widthSize[gameIndex];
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
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            index = CurItemIndex / widthSize[gameIndex];
            if (index < heightSize[gameIndex] - 1)
            {
                // Mirrors the up-arrow search for the rows below.
                for (int i = 1; i < heightSize[gameIndex] - index; i++)
                {
                    for (int j = 0; j < widthSize[gameIndex]; j++)
                    {
                        if (j <= CurItemIndex % widthSize[gameIndex])
                        {
                            if (level[gameIndex].transform.GetChild(CurItemIndex + i * widthSize[gameIndex] - j).gameObject.activeSelf)
                            {
                                CurItemIndex = CurItemIndex + i * widthSize[gameIndex] - j;
                                isCatchPos = true;
                                break;
                            }
                        }
                        else
                        {
                            if (level[gameIndex].transform.GetChild(CurItemIndex + i * widthSize[gameIndex] + j - CurItemIndex % widthSize[gameIndex]).gameObject.activeSelf)
                            {
                                CurItemIndex = CurItemIndex + i * widthSize[gameIndex] + j - CurItemIndex % widthSize[gameIndex];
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

    void ConfirmButton()
    {
        // Enter comes from the shared input manager, and the keypad Enter key is read directly.
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            CheckCard();
        }
    }

    void CheckCard()
    {
        // Ignores a card that is already face up in this attempt.
        if (CurItemIndex != selectIndex[0] && CurItemIndex != selectIndex[1])
        {
            selectIndex[checkCardCount] = CurItemIndex;
            checkCardCount++;
            // After the second card, input is locked until the result is shown.
            if (checkCardCount == 2)
            {
                isShowFinger = false;
                finger.SetActive(false);
                SetClick(false);
            }

            // The card and its first child both play the flip.
            level[gameIndex].transform.GetChild(CurItemIndex).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fanzhuan", false);
            level[gameIndex].transform.GetChild(CurItemIndex).GetChild(0).gameObject.SetActive(true);
            level[gameIndex].transform.GetChild(CurItemIndex).GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fanzhuan", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T20L3Card", false);
            // Each flip schedules its own check a second later, so the first call only counts and
            // the second compares.
            Invoke("CheckResult", 1f);
        }
    }

    void CheckResult()
    {
        checkResultCount++;
        if (checkResultCount == 2)
        {
            checkCardCount = 0;
            checkResultCount = 0;
            // Cards match when their dealt pair values are equal.
            if (diamondIndex[selectIndex[0]] == diamondIndex[selectIndex[1]])//匹配成功
            {
                currectCount++;
                for (int i = 0; i < selectIndex.Length; i++)
                {
                    level[gameIndex].transform.GetChild(selectIndex[i]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                    level[gameIndex].transform.GetChild(selectIndex[i]).GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                }
                SingletonMono<SoundMgr>.Instance.PlayClip("T20L3CardExit", false);
                // The cards are hidden and the diamond is spawned after the vanish animation has
                // had 0.7 s to play.
                Invoke("CorrectAni", 0.7f);
            }
            else//匹配不成功
            {
                for (int i = 0; i < selectIndex.Length; i++)
                {
                    level[gameIndex].transform.GetChild(selectIndex[i]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fanzhuan2", false);
                    level[gameIndex].transform.GetChild(selectIndex[i]).GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fanzhuan2", false);
                    // Clearing the slots lets the same cards be chosen again.
                    selectIndex[i] = -1;
                }
                SingletonMono<SoundMgr>.Instance.PlayClip("T20L3Card", false);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                isShowFinger = true;
                // The cursor stays on the last card picked and the finger is shown again.
                CurItemIndex = curItemIndex;
                SetClick(true);
            }
        }
    }

    void CorrectAni()
    {
        for (int i = 0; i < selectIndex.Length; i++)
        {
            // Deactivated cards are skipped by cursor moves and by the search for the next card.
            level[gameIndex].transform.GetChild(selectIndex[i]).gameObject.SetActive(false);
            selectIndex[i] = -1;
        }

        // When this animation completes, particleAniComplete is called.
        particleEffect.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
        SingletonMono<SoundMgr>.Instance.PlayClip("T20L3CorrectEffect", false);
        // Either card of the matched pair has the same value, so the cursor's card gives the
        // prefab.
        moveDiamond = Instantiate(diamond[diamondIndex[CurItemIndex] - 1]);
        moveDiamond.SetActive(true);
        // Takes the tray slot for this match number; energyCount rises only after it is used.
        moveDiamond.transform.SetParent(kacao[gameIndex].transform.GetChild(energyCount));
        moveDiamond.transform.position = kacao[gameIndex].transform.parent.position;
        // Starts the diamond 10 units above the tray's parent at double size, so it flies and
        // shrinks into its slot.
        moveDiamond.transform.localPosition += Vector3.up * 10f;
        moveDiamond.transform.localScale = Vector3.one * 2f;
        moveDiamond.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tanchu", false);
        energyCount++;
    }

    void particleAniComplete(Spine.TrackEntry trackEntry)
    {
        moveDiamond.transform.DOLocalMove(Vector3.zero, 0.7f).Play();
        moveDiamond.transform.DOScale(Vector3.one * 0.25f, 0.25f).Play();
        SingletonMono<SoundMgr>.Instance.PlayClip("T20L3DiamondMove", false);
        // Finishing diamondSum/2 pairs, such as 4 for the 4×2 grid, clears the level.
        if (energyCount == diamondSum / 2)
        {
            //正确音效
            ox_spine.GetComponent<Animator>().Play("dui");
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);
            level[gameIndex].SetActive(false);
            energyCount = 0;
            gameIndex++;
            if (!currentMode.Equals(GamePlayModeEnum.Pk))
            {
                // gameIndex has already been advanced, so reaching level.Length means the last
                // level is done.
                if (gameIndex == level.Length)
                {
                    GameOverSendScore();
                }
                else
                {
                    Invoke("GameStart", 2.5f);
                }                    
            }
            else
            {
                Invoke("PKResult", 2f);
            }
        }
        else
        {
            // Looks for the next active card after the cursor, wrapping around; with 8 cards and
            // the cursor on 6 it checks 7, then 0, 1 and so on.
            for (int i = 1; i < diamondSum; i++)
            {
                if (CurItemIndex + i < diamondSum)
                {
                    if (level[gameIndex].transform.GetChild(CurItemIndex + i).gameObject.activeSelf)
                    {
                        isShowFinger = true;
                        CurItemIndex = CurItemIndex + i;
                        SetClick(true);
                        break;
                    }
                }
                else
                {
                    if (level[gameIndex].transform.GetChild(CurItemIndex + i - diamondSum).gameObject.activeSelf)
                    {
                        isShowFinger = true;
                        CurItemIndex = CurItemIndex + i - diamondSum;
                        SetClick(true);
                        break;
                    }
                }
            }
        }
    }

    void PKResult()
    {
        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
    }

    void SetEvent(Transform buttonTransfrom)
    {
        EventTrigger trigger = buttonTransfrom.gameObject.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = buttonTransfrom.gameObject.AddComponent<EventTrigger>();
        }
        trigger.triggers = new List<EventTrigger.Entry>();
        EventTrigger.Entry pointDown = new EventTrigger.Entry();
        pointDown.eventID = EventTriggerType.PointerDown;
        pointDown.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> PointDownCallback = delegate (BaseEventData arg0)
        {
            // Card names are "kapai" plus a one-based number, so "kapai3" selects index 2;
            // int.Parse throws if the rest is not a number.
            CurItemIndex = int.Parse((buttonTransfrom.name).Replace("kapai", string.Empty)) - 1;
            CheckCard();
        };
        pointDown.callback.AddListener(PointDownCallback);
        trigger.triggers.Add(pointDown);
        // Taps stay off until SetClick enables them.
        trigger.enabled = false;
    }

    void SetClick(bool isTrigger)
    {
        // Beyond index 2 there is no grid to toggle, which happens after gameIndex is advanced
        // past the last level.
        if (gameIndex > 2)
        {
            return;
        }
        for (int i = 0; i < level[gameIndex].transform.childCount; i++)
        {
            level[gameIndex].transform.GetChild(i).GetComponent<EventTrigger>().enabled = isTrigger;
        }
    }

    void TimerCount()
    {
        timerCount += Time.deltaTime;
    }

    public int CurItemIndex
    {
        get
        {
            return curItemIndex;
        }
        set
        {
            finger.SetActive(false);
            curItemIndex = value;
            // While paused, the index is stored but the finger stays hidden; Update re-applies it
            // when the pause ends.
            if (isPause) return;
            // Offsets the finger's parent down and right of the card's world position so the
            // finger points at the card.
            finger.transform.parent.position = level[gameIndex].transform.GetChild(curItemIndex).position + new Vector3(0.8f, -0.6f, 0f);
            finger.SetActive(true);
            finger.GetComponent<Animator>().SetBool("isPlay", true);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectSelect);
        }
    }
}
