/*
 * Runs a 3x3 number puzzle in a Unity UI panel: every row and every column of the grid must add up
 * to 10. Some grid cards are flipped face up as clues, and the player fills the rest by tapping or
 * dragging cards from a row of digit cards. On start, OnStart picks the level (Learn in normal
 * mode, Level1 to Level3 from the subject index in PK mode); then ShowTitle plays, the box slides
 * in, FrushLevel deals the grid, ShowSelectNumber pops up the digit cards, and OpenCtrl hands over
 * input. Each fill passes through FillInBox and SetCurrentBoxNumberPanle, which move focus to the
 * next open cell or, once the grid is full, judge it with CalculateResult. Timing is chained
 * through Delay coroutines sized by card flip durations, and DragMask doubles as the input-locked
 * flag checked by Update, the click handlers and the arrow-key path.
 */
using DG.Tweening;
using ETHotfix;
using LitJson;
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GameT16L1.GamePrimaryT16L1;

namespace GameT16L1
{
    /// <summary>
    /// The counters currectCount, errorCount and timerCount, the canvasGroup field, and GetPause,
    /// GetSubjectIndex, RegisterGetPauseEvent and GameOverSendScore are inherited from
    /// GameBasePanel.
    /// </summary>
    public class GamePrimaryT16L1 : GameBasePanel
    {
        /// <summary>
        /// Grid of the nine box cards indexed [row, column]; InitnumberMap fills it row-major from
        /// boxNumberPanle, so boxNumberPanle[5] becomes numberMap[1, 2].
        /// </summary>
        private NumberCard[,] numberMap = new NumberCard[3, 3];
        public SkeletonGraphic huanxiongdashi_Spine;

        /// <summary>
        /// Digit cards the player picks from; the array index is the digit itself, because
        /// InitGameObj sets each SelectCard's CurrentNumber to its index and caches its face sprite
        /// at that index of the ten-slot numberSprites, so at most ten entries fit.
        /// </summary>
        public GameObject[] numberPanle;

        public Transform boxTrans;

        /// <summary>
        /// The nine grid cells, expected in row-major order; each one's LtButton routes clicks to
        /// BoxNumberOnClick.
        /// </summary>
        public GameObject[] boxNumberPanle;

        public SkeletonGraphic RightEffect_spine;//对步火花
        public SkeletonGraphic Cursor_Spine;
        public GameObject Effect_Particle;
        /// <summary>
        /// While active this overlay marks input as locked: NumberOnClick, BoxNumberOnClick and the
        /// arrow-key path in Update return early, and Update keeps the canvas group
        /// non-interactable.
        /// </summary>
        public GameObject DragMask;
        public enum LevelType { Learn, Level1, Level2, Level3 }
        /// <summary>
        /// Only set in PK mode from GetSubjectIndex; a value other than 1, 2 or 3 leaves
        /// currentLevelType at its default, Learn.
        /// </summary>
        private int currentLevel;//游戏关卡数
        public Image TitleH;
        public Image TitleV;
        private LevelType currentLevelType;

        /// <summary>
        /// PlayNPCSpine passes these enum names straight to SetAnimation, so they must match the
        /// skeleton's animation names.
        /// </summary>
        private enum SpineName { daiji, huidacuowu, huidazhengque }

        /// <summary>
        /// Seconds of idle after a grid cell is picked before NotiNumber pulses the correct digit
        /// card.
        /// </summary>
        private float notiNumberTime = 10;
        public GameObject clonNumberPrefab;
        /// <summary>
        /// Digit card currently pulsing as a hint; NumberOnClick stops its animation.
        /// </summary>
        private SelectCard currentNoti;
        private float notiTimer;
        /// <summary>
        /// Arms the hint countdown in Update; cleared when the countdown fires or when any digit
        /// card is clicked.
        /// </summary>
        private bool isnoti;

        private float CardOverturnTime =0;
        private float CardOverturnDlayTimer = 0.5f;
        private Sprite[] numberSprites = new Sprite[10];
        /// <summary>
        /// Pool of clone digit cards flown into the grid; hidden ones are reused by GetClonNumber,
        /// and all of them are hidden on a level reset.
        /// </summary>
        public List<LtButton> clonSelectButton = new List<LtButton>();
        public GameObject game;
        public Transform title;
        public GameObject oxSpine;

        public Image blink;
        /// <summary>
        /// Backing field of currentFillInCard; writing it directly skips the highlight switch done
        /// in the property setter.
        /// </summary>
        private NumberCard _currentFillInCard;
        /// <summary>
        /// Cell whose button was last given focus by SetCurrentSelectButton.
        /// </summary>
        private NumberCard currentSelectedButtton;

        /// <summary>
        /// Set once OnStart runs; until then Update treats the game as paused and keeps the buttons
        /// non-interactable.
        /// </summary>
        private bool isStartPause;

        /// <summary>
        /// Records whether HideButton was the last state applied, so Update only toggles
        /// interactability on a change instead of every frame.
        /// </summary>
        private bool isHideButton;
        /// <summary>
        /// One-time setup that leaves input locked through CloseCtrl, the digit cards at zero scale
        /// and every grid card face down, so nothing is usable until the intro sequence calls
        /// OpenCtrl.
        /// </summary>
        private void InitGameObj()
        {
            //先获取各部位置，方便复位
            originalPositionNPC = new Vector3(320, -110, 0);
            // Anchored x targets that the box and the NPC slide to when they enter the screen.
            originalPositionBox = new Vector3(-145, 73, 0);

            //初始化特效
            Effect_Particle.SetActive(false);

            CloseCtrl();

            //初始化button
            for (int i = 0; i < numberPanle.Length; i++)
            {
                // The sprite is read from the card's back-face digit image so that GetNumber can
                // later hand out any digit by index.
                numberSprites[i] = numberPanle[i].transform.Find("ban_fanmian/shuzi").GetComponent<Image>().sprite;
                LtButton button = numberPanle[i].GetComponent<LtButton>();
                button.name = i.ToString();
                button.gamePrimary = this;
                // button is declared inside the loop body, so each lambda captures its own card
                // rather than the last one.
                button.onClick.AddListener(() => { NumberOnClick(button); });
            }

            for (int i = 0; i < numberPanle.Length; i++)
            {
                numberPanle[i].GetComponent<SelectCard>().CurrentNumber = i;
                // Zero scale hides the digit cards until ShowSelectNumber pops them up.
                numberPanle[i].transform.localScale = Vector3.zero;//未摆放的牌状态
            }
            //初始化cardbutton
            for (int i = 0; i < boxNumberPanle.Length; i++)
            {
                LtButton button = boxNumberPanle[i].GetComponent<LtButton>();
                button.gamePrimary = this;
                button.onClick.AddListener(() => { BoxNumberOnClick(button); });
            }


            // numberMap must be built before BoxCardAllOverturn and any level deal, since both
            // address cells through it.
            InitnumberMap();
            BoxCardAllOverturn();
        }
        Vector3 originalPositionNPC;
        Vector3 originalPositionBox;
        /// <summary>
        /// Turns every grid card to Back_NotCtrl with zero durations, so the grid starts face down.
        /// </summary>
        private void BoxCardAllOverturn()
        {
            for (int i = 0; i < boxNumberPanle.Length; i++)
            {
                boxNumberPanle[i].GetComponent<NumberCard>().CardOverturn(CardBase.CardStage.Back_NotCtrl, 0, 0, false);
            }
        }
        /// <summary>
        /// Deals the current level and returns how long the flip sequence takes, which callers use
        /// as the Delay before the next step. Learn uses a fixed layout with two blanks; Level1,
        /// Level2 and Level3 reveal 6, 5 and 4 random cells of a freshly generated grid, leaving 3,
        /// 4 and 5 cells to fill.
        /// </summary>
        private float FrushLevel()
        {
            float delayTime = 0;
            //重置 & 随机生成level卡
            switch (currentLevelType)
            {
                case LevelType.Learn:
                    InitNumberByLearn();
                    delayTime = FrushLevelByLearn();
                    break;
                case LevelType.Level1:
                    FrushMapNumber();
                    delayTime = RandomFrushLevel(6);
                    break;
                case LevelType.Level2:
                    FrushMapNumber();
                    delayTime = RandomFrushLevel(5);
                    break;
                case LevelType.Level3:
                    FrushMapNumber();
                    delayTime = RandomFrushLevel(4);
                    break;
                default:
                    break;
            }
            return delayTime;
        }
        /// <summary>
        /// Off-screen x that the box slides to in ReSetLevel before the grid is dealt again.
        /// </summary>
        private float boxPosX = -900;
        private float NpcPosX = 810;
        private float moveTime = 1;
        /// <summary>
        /// Replays a level. The box slides out over moveTime, and every cell and clone is cleared
        /// while it is off screen. After 0.5 s, ReStartGame slides it back and deals again.
        /// currentLevelType is not changed here, so JudgeNextLevel increments it first when
        /// advancing.
        /// </summary>
        private void ReSetLevel()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(Sound.T16L1BoxExit.ToString());
            boxTrans.DOLocalMoveX(boxPosX, moveTime).SetEase(Ease.Linear).OnComplete(() =>
            {
                foreach (var numeber in boxNumberPanle)
                {
                    var comp = numeber.GetComponent<NumberCard>();
                    comp.ReSetCard();
                    comp.CardOverturn(CardBase.CardStage.Back_NotCtrl, 0, 0, false);
                }
                foreach (var clon in clonSelectButton)
                {
                    clon.gameObject.SetActive(false);
                }

                Delay(0.5f, ReStartGame);
            });
        }

        private void ReStartGame()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(Sound.T16L1BoxEnter.ToString());
            // Unlike the first entry, this continues to ShowSelectNumberDown rather than
            // ShowSelectNumber, because the digit cards are already at full scale from the first
            // round.
            boxTrans.GetComponent<RectTransform>().DOAnchorPosX(originalPositionBox.x, moveTime).OnComplete(() =>
             {
                 var delayy = FrushLevel();

                 Delay(delayy, ShowSelectNumberDown);
             });

        }
        /// <summary>
        /// Deals again without moving the box, then replays the digit card pop-up.
        /// </summary>
        private void ResetFrushLevel()
        {
            var delayy = FrushLevel();

            Delay(delayy, ShowSelectNumber);
        }
        /// <summary>
        /// Learn layout: only cells (0,1) and (2,1) are turned to Back_Ctrl for the player to fill,
        /// and with InitNumberByLearn their answers are 2 and 3.
        /// </summary>
        private float FrushLevelByLearn()
        {
            // CardBase.CardOverturnTime is static and shared by all cards, so it is zeroed before
            // a new flip sequence starts.
            CardBase.CardOverturnTime = 0;//重置

            numberMap[0, 0].CardOverturn(CardBase.CardStage.Face_NotCtrl, 0.5f, true);
            numberMap[0, 1].CardOverturn(CardBase.CardStage.Back_Ctrl, 0.5f, true);
            numberMap[0, 2].CardOverturn(CardBase.CardStage.Face_NotCtrl, 0.5f, true);

            numberMap[1, 1].CardOverturn(CardBase.CardStage.Face_NotCtrl, 0.5f, true);
            numberMap[1, 0].CardOverturn(CardBase.CardStage.Face_NotCtrl, 0.5f, true);
            numberMap[1, 2].CardOverturn(CardBase.CardStage.Face_NotCtrl, 0.5f, true);

            numberMap[2, 0].CardOverturn(CardBase.CardStage.Face_NotCtrl, 0.5f, true);
            numberMap[2, 1].CardOverturn(CardBase.CardStage.Back_Ctrl, 0.5f, true);

            //最后一张牌的动画长度
            return numberMap[2, 2].CardOverturn(CardBase.CardStage.Face_NotCtrl, 0.5f, true);


        }
        /// <summary>
        /// Reveals space distinct random cells out of nine. The loop keeps only the last
        /// CardOverturn return, so the result is the duration reported by the final flip, not a
        /// sum.
        /// </summary>
        private float RandomFrushLevel(int space)
        {
            // Both bounds are inclusive in GetRandomNum, giving indices 0 to 8.
            List<int> positions = GetRandomNum(0, 8,space);

            CardBase.CardOverturnTime = 0;//重置
            float TimeSum = 0;
            foreach (var item in positions)
            {
                //最后一张牌的动画长度
                TimeSum = CardTurnByNumber(item);
            }

            return TimeSum;
        }
        /// <summary>
        /// Generates a grid where every row and column sums to 10. Unity's int Random.Range
        /// excludes its upper bound, so a is 1..8, and b stays at least 1 and below 10 - a, which
        /// keeps c = 10 - a - b at least 1. Example: a=4 and b=2 give c=4; with d=3, e is drawn
        /// from max(1, 4-3)=1 up to 10-max(2,3)=7, say 5, so f=2, and then g=3, h=3, i=4, which
        /// matches the Learn layout.
        /// </summary>
        protected void FrushMapNumber()
        {
            //第一行，随机数     
            numberMap[0, 0].CurrentNumber = UnityEngine.Random.Range(1, 9);
            numberMap[0, 1].CurrentNumber = UnityEngine.Random.Range(1, Math.Min(8, 10 - numberMap[0, 0].CurrentNumber));
            numberMap[0, 2].CurrentNumber = 10 - numberMap[0, 0].CurrentNumber - numberMap[0, 1].CurrentNumber;

            //第二行            
            numberMap[1, 0].CurrentNumber = UnityEngine.Random.Range(0, Math.Min(10, 11 - numberMap[0, 0].CurrentNumber));
            int num1 = Math.Max(numberMap[0, 1].CurrentNumber, numberMap[1, 0].CurrentNumber);
            // The lower bound c - d keeps the corner i = d + e - c non-negative. The upper bound
            // 10 - max(b, d) keeps both h = 10 - b - e and f = 10 - d - e non-negative. Since b +
            // c ≤ 9 and d ≤ 9, the range is never empty.
            numberMap[1, 1].CurrentNumber = UnityEngine.Random.Range(Math.Max(1, numberMap[0, 2].CurrentNumber - numberMap[1, 0].CurrentNumber), Math.Min(10, 11 - num1));
            numberMap[1, 2].CurrentNumber = 10 - numberMap[1, 0].CurrentNumber - numberMap[1, 1].CurrentNumber;

            //第三行
            numberMap[2, 0].CurrentNumber = 10 - numberMap[0, 0].CurrentNumber - numberMap[1, 0].CurrentNumber;
            numberMap[2, 1].CurrentNumber = 10 - numberMap[0, 1].CurrentNumber - numberMap[1, 1].CurrentNumber;
            numberMap[2, 2].CurrentNumber = 10 - numberMap[0, 2].CurrentNumber - numberMap[1, 2].CurrentNumber;

            //重置牌状态为背面
            foreach (var item in numberMap)
            {
                // Every cell starts face down before RandomFrushLevel turns some face up; the
                // cells left down are the player's blanks.
                item.CardOverturn(CardBase.CardStage.Back_Ctrl, 0, 0, false);
            }
        }


        /// <summary>
        /// Maps index i to (i / 3, i % 3) and gives each cell a back-reference to this panel.
        /// </summary>
        private void InitnumberMap()
        {
            for (int i = 0; i < boxNumberPanle.Length; i++)
            {
                var ff = GetNumberPos(i);
                numberMap[ff.x, ff.y] = boxNumberPanle[i].GetComponent<NumberCard>();
                numberMap[ff.x, ff.y].gamePrimary = this;
            }
        }

        /// <summary>
        /// Called once a number has landed in currentFillInCard. In Learn the placed number is
        /// checked against the cell's original value at once: a correct answer may schedule a
        /// spoken hint for the other blank, and a wrong one clears the cell and hides the card
        /// after 1.4 s. Other levels skip the check and, after a zero-length Delay, move straight
        /// on to the next open cell; their grid is only judged when full.
        /// </summary>
        public void FillInBox(CardBase card)
        {
            float delayTime = 0;
            if (currentLevelType == LevelType.Learn)
            {
                delayTime = 1.5f;
                CloseCtrl();
                if (currentFillInCard.GetOriNumber == card.CurrentNumber)
                {
                    SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                    // After this fill one of the two Learn blanks is still empty, so the guidance
                    // clip is scheduled and input stays locked for 8.5 s in total; filling the
                    // second blank skips this.
                    if (numberMap[0, 1].SelectCard == null || numberMap[2, 1].SelectCard == null)
                    {
                        Delay(1.5f, () =>
                        {
                            // 2 is the answer for cell (0,1) in the Learn layout, so the vertical
                            // title and the second clip go with that cell.
                            if (card.CurrentNumber == 2)
                            {
                                TitleV.gameObject.SetActive(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT16L1_2");
                            }
                            else
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT16L1");
                            }
                        });
                        delayTime = 8.5f;
                    }
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlaySoundError();
                    // The card reference is taken before ReSetCard so that the card can still be
                    // hidden after the reset.
                    var selectCard = currentFillInCard.SelectCard;
                    currentFillInCard.ReSetCard();
                    Delay(1.4f, () =>
                    {
                        selectCard.gameObject.SetActive(false);
                    });
                }
            }
            // Clearing goes through the property, which stops the cell's highlight animation.
            currentFillInCard = null;
            Delay(delayTime, () =>
            {
                OpenCtrl();
                // Moves focus to the next open cell, or ends the round if none is left.
                SetCurrentBoxNumberPanle();
            });
        }

        public void NotFillInBox(CardBase card)
        {
        }

        /// <summary>
        /// 判断拖拽对象是否能放在该button 上
        /// </summary>
        /// <param name="number"></param>
        /// <param name="card"></param>
        /// <returns></returns>
        public bool OnDragTrriger(NumberCard number, SelectCard card)
        {
            //该Button未被占用
            if (number.SelectCard == null)
            {

                // Claims the cell for a dragged card only when it is empty and records it as the
                // fill target, without the highlight change of the currentFillInCard setter; an
                // occupied cell returns false.
                _currentFillInCard = number;
                number.SetCard(card);

                return true;
            }
            return false;
        }

        /// <summary>
        /// A tap on a digit card while a cell is waiting sends a clone of it flying into that cell.
        /// A tap with no waiting cell just moves focus back to the next open grid cell. A drag with
        /// a waiting cell does nothing here. In every unblocked case the pending or playing hint is
        /// cancelled.
        /// </summary>
        private void NumberOnClick(LtButton button)
        {
            if (DragMask.activeSelf) return;

            //未发生拖拽，且该狂已有需要填入box的卡牌，则把该卡牌拷贝到box框中            
            if (!button.isDrag && currentFillInCard != null)
            {
                var clon = GetClonNumber(button);
                SetBoxCard(button, clon);
            }
            else if (currentFillInCard == null)  //卡牌的点击事件，表示刷新当前可选卡牌数字panle
            {
                SetCurrentBoxNumberPanle();
            }
            isnoti = false;
            if (currentNoti)
            {
                currentNoti.selectNumber.StopAnima();
            }
        }

        /// <summary>
        /// Tapping a filled cell takes its number back out; tapping an empty one makes it the fill
        /// target, moves focus to a digit card and starts the hint countdown.
        /// </summary>
        private void BoxNumberOnClick(LtButton button)
        {

            //选择的卡牌是已经填入box里的卡牌,设置消失
            if (DragMask.activeSelf) return;

            var selectCard = button.GetComponent<NumberCard>().SelectCard;


            // The cell already holds a card, so the card is hidden and the cell cleared for
            // refilling.
            if (selectCard)
            {
                selectCard.gameObject.SetActive(false);
                button.GetComponent<NumberCard>().ReSetCard();

            }
            else//如果该位置卡牌本来未开启订单操作，则自动跳转至与改卡同等number的select卡牌上
            {
                if (currentLevelType == LevelType.Learn)
                {
                    var currentNumber = button.GetComponent<CardBase>().GetOriNumber;
                    // Learn focuses the digit card holding the correct answer directly, since the
                    // digit card index equals the digit.
                    numberPanle[currentNumber].GetComponent<LtButton>().Select();
                }
                //第二关卡和第三关卡，默认选择第二张卡
                else
                {
                    // Outside Learn, focus lands on the digit card for 1 whatever the answer is.
                    numberPanle[1].GetComponent<LtButton>().Select();
                }

                notiTimer = notiNumberTime;
                isnoti = true;
                // Assigning through the property highlights this cell and unhighlights the
                // previously waiting one.
                currentFillInCard = button.GetComponent<NumberCard>();
          
            }
        }

        /// <summary>
        /// Hint shown when the countdown ends: pulses the digit card whose index equals the waiting
        /// cell's original number.
        /// </summary>
        private void NotiNumber()
        {
            if (currentFillInCard != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(Sound.T16L1Noti.ToString());
                var currentNumber = currentFillInCard.GetOriNumber;
                currentNoti = numberPanle[currentNumber].GetComponent<SelectCard>();

                currentNoti.selectNumber.PlayAnima();
            }
        }
        #region 拖拽逻辑

        /// <summary>
        /// Fades the blink image in over 0.8 s and starts fading it out after 1 s.
        /// </summary>
        public void PlayBlink()
        {
            if (null != blink)
            {
                blink.DOFade(1, 0.8f);
                SingletonMono<GameTool>.Instance.DelaySeconds(1, () =>
                {
                    blink.DOFade(0, 1);

                });
            }
        }
        #endregion

        /// <summary>
        /// Returns a clone of the tapped digit card. It reuses a hidden pooled clone if there is
        /// one, and the last hidden one in the list wins; otherwise it instantiates
        /// clonNumberPrefab. The clone takes the tapped card's CurrentNumber and is flagged isClon.
        /// </summary>
        public GameObject GetClonNumber(LtButton button)
        {
            GameObject clon = null;

            if (clonSelectButton.Count > 0)
            {
                foreach (var item in clonSelectButton)
                {
                    if (!item.gameObject.activeSelf)
                    {
                        clon = item.gameObject;
                    }
                }
            }

            if (clon == null)
            {
                clon = Instantiate(clonNumberPrefab);
            }

            // The clone starts exactly over the tapped card, with the same parent and scale, so
            // the flight in SetBoxCard begins from there.
            clon.transform.SetParent(button.transform.parent);
            clon.transform.position = button.transform.position;
            clon.transform.localScale = button.transform.localScale;

            var buttonColon = clon.GetComponent<LtButton>();
            var selectCard = clon.GetComponent<SelectCard>();
            selectCard.isClon = true;
            //显示克隆
            clon.SetActive(true);
            buttonColon.gamePrimary = this;
            selectCard.gamePrimary = this;
            selectCard.CurrentNumber = button.GetComponent<CardBase>().CurrentNumber;

            clonSelectButton.Add(buttonColon);

            return clon;
        }

        /// <summary>
        /// 把克隆出来的卡牌放在box上
        /// </summary>
        /// <param name="button"></param>
        public void SetBoxCard(LtButton button, GameObject clon)
        {
            // Binds the clone to the waiting cell first, then records the clone and the cell's
            // world position on the tapped button and starts the flight; currentFillInCard must be
            // non-null here.
            var selectCard = clon.GetComponent<SelectCard>();
            currentFillInCard.SetCard(selectCard);
            button.currentClonNumber = clon;
            button.endPos = currentFillInCard.transform.position;

            SingletonMono<SoundMgr>.Instance.PlayClip(Sound.T16L1CardFly.ToString());
            button.MoveToTarget(button.endPos);
        }
        protected override void Start()
        {
            game.SetActive(true);
            // canvasGroup must be assigned before OnStart, because CloseCtrl in InitGameObj sets
            // its interactability.
            canvasGroup = GetComponent<CanvasGroup>();
            base.Start();

            // Gives the tick and cross images their drawing shaders before PlayOXSpine first shows
            // them.
            oxSpine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");

            oxSpine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            oxSpine.gameObject.SetActive(false);
            OnStart();
        }

        /// <summary>
        /// InitGameObj runs before the level is chosen and the title plays. The box only enters
        /// after the 5 s title, then chains into ShowBoxEnd after moveTime.
        /// </summary>
        void OnStart()
        {
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            PlayNPCSpine(SpineName.daiji);
            isStartPause = true;
            InitGameObj();
            // PK mode plays one level per question; any other mode starts in Learn and works up
            // through the levels.
            if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
            {
                currentLevel = GetSubjectIndex();
                if (currentLevel == 1)
                {
                    currentLevelType = LevelType.Level1;
                }
                else if (currentLevel == 2)
                {
                    currentLevelType = LevelType.Level2;
                }
                else if (currentLevel == 3)
                {
                    currentLevelType = LevelType.Level3;
                }
            }
            else
            {//新手学习
                currentLevelType = LevelType.Learn;
            }


            RegisterGetPauseEvent(PauseGame);
            //盒子从屏幕之外进入屏幕
            ShowTitle(16, 1, () =>
            {
                // Box and NPC slide in together over moveTime.
                SingletonMono<SoundMgr>.Instance.PlayClip(Sound.T16L1BoxEnter.ToString());
                boxTrans.GetComponent<RectTransform>().DOAnchorPosX(originalPositionBox.x, moveTime);
                huanxiongdashi_Spine.GetComponent<RectTransform>().DOAnchorPosX(originalPositionNPC.x, moveTime);
                Delay(moveTime, ShowBoxEnd);

            }, 5f);
        }
      
      
        /// <summary>
        /// Freezes or restores global time. Delay waits with WaitForSeconds, which runs on scaled
        /// time, so pending delays also halt while paused.
        /// </summary>
        private void PauseGame(bool isPause)
        {
            if (isPause)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        /// <summary>
        /// Runs once after the box first enters: deals, then waits for the flips before popping up
        /// the digit cards.
        /// </summary>
        private void ShowBoxEnd()
        {

            var delayTime = FrushLevel();
            Delay(delayTime, ShowSelectNumber);
        }

        /// <summary>
        /// 显示下方卡牌弹出
        /// </summary>
        private void ShowSelectNumber()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T16L1DownCardOver");
            // The loop starts at 1, so digit cards 1..n-1 scale in with durations i * showSpeed
            // and card 0 is handled last with the longest one. With ten cards, 1 takes 0.2 s, 9
            // takes 1.8 s and 0 takes 2.0 s.
            for (int i = 1; i <= numberPanle.Length; i++)
            {
                if (i == numberPanle.Length)
                {
                    numberPanle[0].transform.DOScale(Vector3.one, i * showSpeed).SetEase(Ease.OutBounce);
                    break;
                }

                numberPanle[i].transform.DOScale(Vector3.one, i * showSpeed).SetEase(Ease.OutBounce);

            }

            // numberMap.Length counts all nine elements of the 3x3 array, so this waits 0.2 * 9 =
            // 1.8 s.
            float seconds = showSpeed * numberMap.Length;
            Delay(seconds, ShowSelectNumberDown);

        }
        private float showSpeed = 0.2f;
        //显示下方卡牌之后
        private void ShowSelectNumberDown()
        {
            // Plays the level intro clip and focuses the first open cell while input is still
            // locked, then unlocks after 6 s in Learn or 2 s otherwise.
            float seconds = 0;
            if (currentLevelType == LevelType.Learn)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT16L1");
                TitleH.gameObject.SetActive(true);
                seconds = 6;
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT16L1_3");
                seconds = 2;
            }
            //按钮绑定

            SetCurrentBoxNumberPanle();
            Delay(seconds, OpenCtrl);
        }


        /// <summary>
        /// Scans the cells in row-major order and focuses the first one in state Face_Ctrl or Blank
        /// that holds no card. Finding none means the grid is full, so this also serves as the
        /// end-of-round check that calls GameComplate.
        /// </summary>
        private void SetCurrentBoxNumberPanle()
        {
            foreach (var item in boxNumberPanle)
            {
                var cmp = item.GetComponent<NumberCard>();
                if (cmp.cardState == CardBase.CardStage.Face_Ctrl || cmp.cardState == CardBase.CardStage.Blank)
                {
                    if (cmp.SelectCard == null)
                    {
                        SetCurrentSelectButton(cmp);
                        return;
                    }
                }
            }

            GameComplate();
        }

        /// <summary>
        /// Locks input, clears both the fill and focus targets, and plays the particle effect for 2
        /// s before judging.
        /// </summary>
        private void GameComplate()
        {
            CloseCtrl();
            //重置
            currentFillInCard = null;
            currentSelectedButtton = null;
            Effect_Particle.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip(Sound.T16L1Partacle.ToString());
            Delay(2f, StartCalculateResult);

        }
        private void StartCalculateResult()
        {
            Effect_Particle.SetActive(false);

            //判断结果
            if (CalculateResult())
            {
                GameSuccess();
            }
            else
            {
                GameFail();
            }
        }
        /// <summary>
        /// Scores a correct round and plays the right-answer reactions; after 2 s it either reports
        /// to PK or advances the level.
        /// </summary>
        private void GameSuccess()
        {
            currectCount++;
            PlayNPCSpine(SpineName.huidazhengque);
            PlayOXSpine(0);
            SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
            SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
            Delay(2f, () =>
            {
                if (JudgePK(true)) return;
                SingletonMono<SoundMgr>.Instance.PlayClip(Sound.T16L1NpcLaugh.ToString());
                JudgeNextLevel();
            });
        }

        /// <summary>
        /// In PK mode this unlocks input, reports the round to PkQuestionMgr and returns true so
        /// the caller skips its own follow-up; otherwise it returns false and changes nothing.
        /// </summary>
        public bool JudgePK(bool isWin)
        {
            if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
            {
                OpenCtrl();
                if (isWin)
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                }
                else
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                }
                return true;
            }

            return false;
        }
        /// <summary>
        /// Learn, Level1 and Level2 advance by incrementing the enum before replaying, which relies
        /// on the declared order Learn, Level1, Level2, Level3. Level3 ends the session after 1 s
        /// by sending the score and restoring normal time scale.
        /// </summary>
        private void JudgeNextLevel()
        {
            //判断游戏难度是否递增
            switch (currentLevelType)
            {
                case LevelType.Learn:
                case LevelType.Level1:
                case LevelType.Level2:
                    currentLevelType++;
                    ReSetLevel();
                    break;
                case LevelType.Level3:
                    Delay(1, () =>
                    {
                        EventSystem.current.sendNavigationEvents = true;
                        GameOverSendScore();
                        Time.timeScale = 1.0f;
                    });
                    break;
                default:
                    break;
            }

        }


        /// <summary>
        /// Counts the error and plays the wrong-answer reactions. After 2 s, Learn restores its
        /// fixed layout; other levels either report a loss in PK mode or slide the box out and deal
        /// a new random grid at the same level.
        /// </summary>
        public void GameFail()
        {
            PlayNPCSpine(SpineName.huidacuowu);
            SingletonMono<SoundMgr>.Instance.PlayEffectError();
            SingletonMono<SoundMgr>.Instance.PlaySoundError();
            PlayOXSpine(1);
            errorCount++;
            switch (currentLevelType)
            {
                case LevelType.Learn:
                    Delay(2f, ResetLevelByLearn);
                    break;
                case LevelType.Level1:
                case LevelType.Level2:
                case LevelType.Level3:
                    Delay(2, () =>
                    {
                        if (JudgePK(false)) return;
                        ReSetLevel();

                    });
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unlike ReSetLevel, the box stays in place and the cards are not flipped again: placed
        /// cards are cleared, the fixed Learn numbers are rewritten, and input reopens after 5 s.
        /// </summary>
        private void ResetLevelByLearn()
        {
            foreach (var numeber in boxNumberPanle)
            {
                var comp = numeber.GetComponent<NumberCard>();
                comp.ReSetCard();
            }
            foreach (var clon in clonSelectButton)
            {
                clon.gameObject.SetActive(false);
            }
            InitNumberByLearn();
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT16L1");
            //按钮绑定
            SetCurrentBoxNumberPanle();
            Delay(5f, OpenCtrl);
        }

        /// <summary>
        /// Digit sprite by index; an index outside the ten slots is logged and yields null instead
        /// of throwing.
        /// </summary>
        public Sprite GetNumber(int number)
        {
            try
            {

                return numberSprites[number];
            }
            catch (Exception)
            {
                Debug.Log(number);
                return null;
            }
        }

        //show game title
        public void ShowTitle(int unit, int lv, Action callBack, float time = 5)
        {
           
            // The clip name is built from unit and level, so unit 16 and level 1 give
            // "GamePrimaryNameT16L1"; it plays 1.5 s after the title appears.
            Delay(1.5f, () =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT" + unit + "L" + lv);
            });
            title.gameObject.SetActive(true);
            var anima = title.GetComponentsInChildren<DOTweenAnimation>();
            foreach (var item in anima)
            {
                item.DORestart();
            }

            // Timed through GameTool rather than this panel's coroutine. The null check uses
            // Unity's overloaded equality, which is true once the panel is destroyed, so a
            // destroyed panel skips hiding and the callback.
            SingletonMono<GameTool>.Instance.DelaySeconds(time, () =>
              {
                  if (null == this) return;
                  title.gameObject.SetActive(false);
                  callBack?.Invoke();
              });

        }


        #region About boTou

        /// <summary>
        /// Cell waiting for a number. Its setter keeps a single cell highlighted: the previous
        /// cell's background animation stops only when the value really changes, and the new cell's
        /// starts.
        /// </summary>
        private NumberCard currentFillInCard
        {//记录当前需要填入的格子

            get
            {
                return _currentFillInCard;
            }
            set//一个选项只能同一时间选中一个对象
            {
                var old = _currentFillInCard;//防止未切换的时候重复取消选中
                _currentFillInCard = value;

                if (old && old != value)
                {
                    old.boxNumberBg.StopAnima();
                }
                if (value)
                {
                    value.boxNumberBg.PlayAnima();
                }
            }
        }

        /// <summary>
        /// A positive delayTime defers the focus change through a coroutine; otherwise the cell is
        /// focused at once.
        /// </summary>
        public void SetCurrentSelectButton(NumberCard card, float delayTime = 0)
        {
            if (delayTime > 0)
            {
                StartCoroutine(SetSelectButton(card, delayTime));
            }
            else
            {
                currentSelectedButtton = card;
                currentSelectedButtton.GetComponent<LtButton>().Select();
            }
        }
        private IEnumerator SetSelectButton(NumberCard card, float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            currentSelectedButtton = card;
            currentSelectedButtton.GetComponent<LtButton>().Select();
        }

        public void ClearCurrentSelectButton()
        {
            currentSelectedButtton = null;
        }
        #endregion
        #region Need Function
        /// <summary>
        /// Fixed Learn answers. The cells left blank by FrushLevelByLearn are (0,1)=2 and (2,1)=3,
        /// and every row and column sums to 10.
        /// </summary>
        private void InitNumberByLearn()
        {//学习模式下覅初始化地图元素的编号（策划要求）

            numberMap[0, 0].CurrentNumber = 4;
            numberMap[0, 1].CurrentNumber = 2;
            numberMap[0, 2].CurrentNumber = 4;

            numberMap[1, 0].CurrentNumber = 3;
            numberMap[1, 1].CurrentNumber = 5;
            numberMap[1, 2].CurrentNumber = 2;

            numberMap[2, 0].CurrentNumber = 3;
            numberMap[2, 1].CurrentNumber = 3;
            numberMap[2, 2].CurrentNumber = 4;
        }
        #endregion

        /// <summary>
        /// Flips the cell at a row-major index face up and returns that flip's reported duration.
        /// </summary>
        private float CardTurnByNumber(int index)
        {
            var pos = GetNumberPos(index);
            return numberMap[pos.x, pos.y].CardOverturn(CardBase.CardStage.Face_NotCtrl, 0.5f, true);
        }
        /// <summary>
        /// 获取N个随机索引之内
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        List<int> GetRandomNum(int min, int max, int number)
        {
            // Draws number distinct values from min..max inclusive by removing each pick from the
            // pool; number must not exceed max - min + 1, or the draw indexes an empty list.
            List<int> randomList = new List<int>();
            List<int> oriList = new List<int>();
            for (int i = min; i <= max; i++)
            {
                oriList.Add(i);
            }


            while (randomList.Count < number)
            {
                var randomIndex = UnityEngine.Random.Range(0, oriList.Count);
                randomList.Add(oriList[randomIndex]);
                oriList.RemoveAt(randomIndex);
            }
            return randomList;
        }
        /// <summary>
        /// Row-major index to (row, column); 7 becomes (2, 1).
        /// </summary>
        Vector2Int GetNumberPos(int number)
        {
            Vector2Int vec = new Vector2Int(number / 3, number % 3);
            return vec;
        }
        //判断是否每一行，每一列的和都是10
        private bool CalculateResult()
        {
            // Checks the three rows, then the three columns, against 10 and fails on the first
            // miss; diagonals are not checked. The Learn layout passes: rows 4+2+4, 3+5+2, 3+3+4
            // and columns 4+3+3, 2+5+3, 4+2+4.
            if (numberMap[0, 0].CurrentNumber + numberMap[0, 1].CurrentNumber + numberMap[0, 2].CurrentNumber != 10)
            {
                return false;
            }
            if (numberMap[1, 0].CurrentNumber + numberMap[1, 1].CurrentNumber + numberMap[1, 2].CurrentNumber != 10)
            {
                return false;
            }
            if (numberMap[2, 0].CurrentNumber + numberMap[2, 1].CurrentNumber + numberMap[2, 2].CurrentNumber != 10)
            {
                return false;
            }
            if (numberMap[0, 0].CurrentNumber + numberMap[1, 0].CurrentNumber + numberMap[2, 0].CurrentNumber != 10)
            {
                return false;
            }
            if (numberMap[0, 1].CurrentNumber + numberMap[1, 1].CurrentNumber + numberMap[2, 1].CurrentNumber != 10)
            {
                return false;
            }
            if (numberMap[0, 2].CurrentNumber + numberMap[1, 2].CurrentNumber + numberMap[2, 2].CurrentNumber != 10)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each frame this syncs button interactability to DragMask, or forces it off while paused
        /// or before start, and adds to play time only while running. It also fires the hint
        /// countdown, and lets an arrow key restore focus to the next open cell when nothing is
        /// selected.
        /// </summary>
        void Update()
        {
            if (!GetPause() && isStartPause)
            {
                timerCount += Time.deltaTime;

                if (DragMask.gameObject.activeSelf)
                {
                    if (!isHideButton)
                    {
                        HideButton();
                    }
                }
                else
                {
                    if (isHideButton)
                    {
                        ShowButton();
                    }
                }
            }
            else
            {
                if (!isHideButton)
                {
                    HideButton();
                }
            }


            if (isnoti)
            {
                notiTimer -= Time.deltaTime;
                if (notiTimer <= 0)
                {
                    isnoti = false;
                    NotiNumber();
                }
            }

            if (!DragMask.activeSelf)
            {
                if (EventSystem.current.currentSelectedGameObject == null)
                {
                    if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow) ||
                        Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        SetCurrentBoxNumberPanle();
                    }
                }
            }
        }

        /// <summary>
        /// Maps the KeyCodeInput values to key presses in this frame; unlisted values return false.
        /// </summary>
        public bool GetKeyDown(KeyCodeInput inputCode)
        {
            bool result = false;
            switch (inputCode)
            {

                case KeyCodeInput.Enter:
                    if (Input.GetKeyDown((KeyCode)10))
                    {
                        result = true;
                    }
                    break;
                case KeyCodeInput.Left:
                    if (Input.GetKeyDown(KeyCode.LeftArrow))
                    {
                        result = true;
                    }
                    break;
                case KeyCodeInput.Right:
                    if (Input.GetKeyDown(KeyCode.RightArrow))
                    {
                        result = true;
                    }
                    break;
                case KeyCodeInput.Up:
                    if (Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        result = true;
                    }
                    break;
                case KeyCodeInput.Down:
                    if (Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        result = true;
                    }
                    break;
                case KeyCodeInput.Esc:
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        result = true;
                    }

                    break;
                case KeyCodeInput.Home:
                    if (Input.GetKeyDown(KeyCode.Home))
                    {
                        result = true;
                    }
                    break;
                default:
                    break;
            }
            return result;
        }


        #region ComTools
        /// <summary>
        /// 延时执行逻辑
        /// </summary>
        /// <param name="time"></param>
        /// <param name="action"></param>
        private void Delay(float time, Action action)
        {
            // Runs action after time seconds in a coroutine on this component, so the pending
            // action is dropped if the object is disabled or destroyed first.
            StartCoroutine(IeDelay(time, action));
        }
        private IEnumerator IeDelay(float time, Action action)
        {
            yield return new WaitForSeconds(time);
            // A null action is skipped by the null-conditional call.
            action?.Invoke();
        }

        #region 对步动画
        /// <summary>
        /// The idle animation loops; any other animation plays once, and its Complete handler
        /// switches back to idle.
        /// </summary>
        private void PlayNPCSpine(SpineName name)
        {
            if (name == SpineName.daiji)
            {
                huanxiongdashi_Spine.AnimationState.SetAnimation(0, name.ToString(), true);

            }
            else
            {
                huanxiongdashi_Spine.AnimationState.SetAnimation(0, name.ToString(), false).Complete += p =>
                {
                    PlayNPCSpine(SpineName.daiji);
                };
            }
        }
        #endregion

        /// <summary>
        /// 0 plays the tick state and any other value the cross; the object stays active
        /// afterwards.
        /// </summary>
        public void PlayOXSpine(int type)
        {
            oxSpine.gameObject.SetActive(true);
            string str = type == 0 ? "dui" : "cuo";

            oxSpine.GetComponent<Animator>().Play(str);
        }
        /// <summary>
        /// Unlocks input by enabling the Enter key in InputMgr, hiding DragMask, making buttons
        /// interactable and showing the cursor; CloseCtrl does the reverse.
        /// </summary>
        private void OpenCtrl()
        {
            SingletonMono<InputMgr>.Instance.enableEnterKey = true;
            DragMask.gameObject.SetActive(false);
            ShowButton();
            Cursor_Spine.gameObject.SetActive(true);
        }
        private void CloseCtrl()
        {
            SingletonMono<InputMgr>.Instance.enableEnterKey = false;
            DragMask.gameObject.SetActive(true);
            HideButton();
            Cursor_Spine.gameObject.SetActive(false);
        }

        /// <summary>
        /// Only the interactability and the flag change; DragMask is left as it is.
        /// </summary>
        private void HideButton()
        {
            isHideButton = true;
            canvasGroup.interactable = false;
        }

        /// <summary>
        /// This also hides DragMask, so calling it alone unlocks the click handlers too.
        /// </summary>
        private void ShowButton()
        {
            isHideButton = false;
            DragMask.SetActive(false);
            canvasGroup.interactable = true;
        }
        #endregion


    }

}
