/*
 * Runs a sliding-tile road puzzle, one level panel at a time. Each level slides its panel in and
 * shuffles the cards by swapping them with the empty card, shuffling again whenever the result
 * already forms a route. Player moves arrive through RoadCardMove, which swaps two cards in the
 * panel grid and in their stored positions, tweens them, and then checks the route with JudgePath.
 * A finished route cancels the hint, drives the car along the cards collected in roadPaht, and
 * then loads the next panel or, from index 2 on, sends the score. GameUpdate shows a
 * level-specific hint once notiTime seconds pass without a solution.
 */
using System.Collections.Generic;
using UnityEngine;
using ObteNor;
using DG.Tweening;


namespace GamePrimaryT22L4
{
    public class GamePrimaryT22L4 : GamePrimary
    {
        public GameObject game;
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; RoadCard and LevelPanle reach the game through
        /// it.
        /// </summary>
        public static GamePrimaryT22L4 Instance = null;
        public LevelPanle[] levelPanles;
        /// <summary>
        /// Index into levelPanles, set in OnStart to GetSubjectIndex() minus one, so a subject
        /// index of 1 starts at panel 0.
        /// </summary>
        int currentLevel = 0;
        bool isBattle = false;
        public NotiSpine notiSpine;
        /// <summary>
        /// isNoti gates the countdown; notiTimer counts down from notiTime (60 seconds) and is
        /// reset by every FrushLevel call.
        /// </summary>
        bool isNoti = false;
        float notiTimer = 0;
        float notiTime = 60;
        float moveTime = 0.5f;

        /// <summary>
        /// Cards visited by the most recent JudgePath call, starting at roadMap[0,0]; DriveCar
        /// hands this list to the car, so a successful JudgePath must fill it first.
        /// </summary>
        List<RoadCard> roadPaht = new List<RoadCard>();

        private void Awake()
        {
            Instance = this;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Instance = null;
        }

        protected override void OnStart()
        {
            game.SetActive(true);
            CloseCtrl();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            currentLevel = GetSubjectIndex() - 1;
            ShowTitle(22, 4,
                () =>
                {
                    FrushLevel();
                    isStartPause = true;
                }, 5);
        }


        /// <summary>
        /// Swaps a road card with the adjacent empty card and closes input while they tween. After
        /// moveTime plus 0.02 seconds it checks the route: success stops the hint and drives the
        /// car, failure reopens input.
        /// </summary>
        public void RoadCardMove(RoadCard card1, RoadCard card2)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectConfirm);
            CloseCtrl();
            // ChangePos reads the cards' old currentPos values to choose which grid cells to
            // write, so it must run before those values are exchanged below.
            levelPanles[currentLevel].ChangePos(card1, card2);

            Vector3 pos1 = card1.transform.position;
            Vector3 pos2 = card2.transform.position;
            Vector2Int posint = card1.currentPos;
            card1.currentPos = card2.currentPos;
            card2.currentPos = posint;

            card1.transform.DOMove(pos2, moveTime).SetEase(Ease.Linear);
            card2.transform.DOMove(pos1, moveTime).SetEase(Ease.Linear);
            // Waits slightly longer than the 0.5 second tweens, so the check and the car start
            // after the cards have visibly arrived.
            Delay(moveTime+0.02f, () => {
                if (JudgePath())
                {
                    isNoti = false ;
                    notiSpine.ConsleNoti();
                    DriveCar();
                }
                else
                {
                    OpenCtrl();
                }
            });
        }

        /// <summary>
        /// Slides the panel in over 3 seconds, and after those same 3 seconds plays the intro clip
        /// and starts the shuffle.
        /// </summary>
        public void InitMap()
        {
            levelPanles[currentLevel].Show();
            Delay(3, () => {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L4");
                InitCardPos();
            });
        }

        /// <summary>
        /// Shuffles with currentLevel*5+10 swaps (10 at level 0, 15 at level 1, 20 at level 2). If
        /// the shuffled board already reaches the exit, it shuffles again, so input only reopens on
        /// an unsolved board.
        /// </summary>
        public void InitCardPos()
        {
            levelPanles[currentLevel].ChangeCard(currentLevel*5+10, () => {
                if (JudgePath())
                {
                    InitCardPos();
                }
                else
                {
                    Debug.Log("初始化完成");
                    OpenCtrl();
                }
            });
        }
        /// <summary>
        /// Performs the same grid and position swap as RoadCardMove, but with a 0.1 second tween
        /// and no sound or route check. The shuffle calls it every 0.11 seconds, so each tween ends
        /// before the next swap. Input stays closed until InitCardPos reopens it.
        /// </summary>
        public void ChangeFast(RoadCard card1, RoadCard card2)
        {
            CloseCtrl();
            levelPanles[currentLevel].ChangePos(card1, card2);

            Vector3 pos1 = card1.transform.position;
            Vector3 pos2 = card2.transform.position;
            Vector2Int posint = card1.currentPos;
            card1.currentPos = card2.currentPos;
            card2.currentPos = posint;

            card1.transform.DOMove(pos2, 0.1f).SetEase(Ease.Linear);
            card2.transform.DOMove(pos1, 0.1f).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Walks from the card at roadMap[0,0], asking each card for its successor given the
        /// previous one, and adds every visited card to roadPaht. The walk ends when GetNextCard
        /// returns null, and the result is true only if the last card reached is Exit. Example:
        /// Enter (0,0), Horizontal (1,0), Horizontal (2,0), Exit (3,0) gives four cards, ends on
        /// Exit, and returns true. Neither the shuffle nor OnClick moves an Enter card, so an Enter
        /// card placed in that cell stays there.
        /// </summary>
        public bool JudgePath()
        {
            roadPaht.Clear();
            RoadCard exitCard = levelPanles[currentLevel].roadMap[0, 0];
            RoadCard lastCard = null;
            RoadCard current = exitCard;
            RoadCard next = exitCard.GetNextCard(lastCard);
            roadPaht.Add(current);
            while (next != null)
            {
                lastCard = current;
                current = next;
                next = current.GetNextCard(lastCard);
                roadPaht.Add(current);
                
            }
            if (current.roadType == RoadCard.RoadType.Exit)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Starts a looping drive sound and passes roadPaht to Car, which calls DriveMoveOver when
        /// the drive ends.
        /// </summary>
        public void DriveCar()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T22L4KaiCe",true);
            Car.Instance.DriveCar(roadPaht,DriveMoveOver);
        }

        /// <summary>
        /// Stops the drive loop, makes the NPC jump, plays a sound and PlayOX(0), and two seconds
        /// later decides what follows.
        /// </summary>
        private void DriveMoveOver()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("T22L4KaiCe");
            NPCPlayer.Instance.Jump();
            SingletonMono<SoundMgr>.Instance.PlayClip("T22L4HuanHu");
            PlayOX(0);
            Delay(2, () =>
            {
                JudgeLevel();
            });
        }

        /// <summary>
        /// If JudgePK returns true, the flow stops here. Otherwise index 2 or higher ends the game;
        /// a lower index hides the current panel (a 2-second tween upward) and loads the next panel
        /// after 3.1 seconds.
        /// </summary>
        void JudgeLevel()
        {
            if (JudgePK())
            {
                return;
            }
            if (currentLevel >= 2)
            {
                GameSuccess();
            }
            else
            {
                levelPanles[currentLevel].Hide();
                currentLevel++;
                Delay(3.1f,()=> {
                    FrushLevel();
                });
            }
        }

        /// <summary>
        /// After one second, records a fixed result of 3 correct and 0 errors and sends the score.
        /// </summary>
        void GameSuccess()
        {
            Delay(1, () =>
            {
                currectCount = 3;
                errorCount = 0;
                GameOverSendScore();
            });
        }

        /// <summary>
        /// Restarts the hint countdown, activates only the panel at currentLevel, and then shows
        /// and shuffles it through InitMap.
        /// </summary>
        void FrushLevel()
        {
            isNoti = true;
            notiTimer = notiTime;
            for (int i = 0; i < levelPanles.Length; i++)
            {
                if (i == currentLevel)
                {
                    levelPanles[i].gameObject.SetActive(true);
                }
                else
                {
                    levelPanles[i].gameObject.SetActive(false);
                }
            }
            InitMap();
        }

        /// <summary>
        /// Counts down only while isNoti is set, and clears it at zero, so the hint starts once per
        /// level. A solved move clears isNoti first, so a solved level does not show the hint
        /// afterwards.
        /// </summary>
        public override void GameUpdate()
        {
            base.GameUpdate();
            if (isNoti)
            {
                notiTimer -= Time.deltaTime;
                if (notiTimer<=0)
                {
                    isNoti = false;
                    notiSpine.Niti(currentLevel);
                }
            }
        }
    }



}
