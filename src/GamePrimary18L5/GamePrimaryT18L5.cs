/*
 * Runs a find-the-real-one round: one character stays at the middle slot while copies appear and
 * the characters are shuffled, then the player hits one with a hammer. Level comes from the
 * subject index, and panel 0 is used for the first level and panel 1 for later ones. OnClick
 * closes control and compares the clicked player's index with RightIndex. Each answer path runs a
 * timed chain of animations and sounds, then either ends the PK, advances the level, or replays
 * the same level. Three cleared levels send the score.
 */
using ObteNor;
using UnityEngine;

namespace GamePrimary18L5
{
    public class GamePrimaryT18L5 : GamePrimary
    {
        private int currentLevel;
        public int getLevel
        {
            get
            {
                return currentLevel;
            }
        }

        /// <summary>
        /// The correct slot is always 1, the middle position; NPCPanel also treats npcPos[1] as the
        /// hidden character's starting spot.
        /// </summary>
        private int RightIndex = 1;
        public int getRightIndex
        {
            get
            {
                return RightIndex;
            }
        }

        public NPCPanel[] _npcPanels;
        public NPCPanel npcPanel
        {
            get
            {
                // Level 0 uses the first panel; levels 1 and 2 share the second, which ExchangePos
                // shuffles in pairs of four players.
                if (currentLevel == 0)
                {
                    return _npcPanels[0];
                }
                else
                {
                    return _npcPanels[1];
                }
            }
        }

        public static GamePrimaryT18L5 Instance;
        // Start is called before the first frame update
        protected override void OnStart()
        {
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            CloseCtrl();
            // The subject index appears to be 1-based, so subtracting 1 gives the 0-based level
            // used by npcPanel and ExchangePos.
            currentLevel = GetSubjectIndex() - 1;
            // Controls stay closed until NPCPanel.StartSelect reopens them after the shuffle.
            isStartPause = true;
            ShowTitle(18, 5,() =>
            {
                FrushLevel();
            }, 5f);
        }

        public void FrushLevel()
        {
            Hammer.Instance.Hide();
            npcPanel.gameObject.SetActive(true);
            // Passing RightIndex marks which player is the real one and starts the
            // appear-and-shuffle sequence.
            npcPanel.IntGame(RightIndex);
        }


        void Awake()
        {
            Instance = this;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Instance = null;
        }

        public void OnClick(NPCPlayer player)
        {
            //判断是否正确
            CloseCtrl();
            if (player.index == getRightIndex)
            {
                AnswerRight(player);
            }
            else
            {
                AnswerError(player);
            }
        }

        void AnswerRight(NPCPlayer player)
        {
            // isHit stops repeated clicks from scoring twice. It is cleared when IntGame sets
            // isRight on each player.
            if (player.isHit)
            {
                return;
            }
            player.isHit = true;
            Debug.Log("回答正确");
            currectCount++;
            // Timeline after the click: hit animation and sounds at 0.2 s, correct sound and mark
            // at 1.7 s, then at 3.7 s the PK check and level change.
            Delay(0.2f, () =>
            {
                player.SpinePlay(NPCPlayer.SpineName.huidazhengque);
                SingletonMono<SoundMgr>.Instance.PlayClip("T18L5Damage");
                SingletonMono<SoundMgr>.Instance.PlayClip("T18L5HitHead");
                Delay(1.5f, () =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    PlayOXSpine(0);
                    Delay(2, () =>
                    {
                        // When JudgePK reports that the match is decided, the round chain stops
                        // here and the level does not advance.
                        if (JudgePK(isWin: true))
                        {
                            return;
                        }
                        Hammer.Instance.Hide();
                        npcPanel.gameObject.SetActive(false);
                        currentLevel = currentLevel + 1;
                        // Levels 0–2 exist, so reaching 3 means all levels are cleared.
                        if (currentLevel >= 3)
                        {
                            GameSuccess();
                        }
                        else
                        {
                            FrushLevel();
                        }
                    });

                });
            });

        }

        void GameSuccess()
        {
            Delay(1f, () =>
            {
                SendScore();
            });
        }

        void AnswerError(NPCPlayer player)
        {
            Debug.Log("回答错误");
            if (player.isHit)
            {
                return;
            }
            player.isHit = true;
            errorCount++;
            // The two inner delays are both scheduled inside the 0.2 s callback, so they run side
            // by side: the laugh and the real one's face-open animation come at 1.2 s, and the
            // error mark at 1.7 s.
            Delay(0.2f, () =>
            {
                player.SpinePlay(NPCPlayer.SpineName.huidacuowu);
                Delay(1f, () =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T18L5Laugh");
                    npcPanel.players[getRightIndex].SpinePlay(NPCPlayer.SpineName.mianzhaokai);

                });
                Delay(1.5f, () =>
                {

                    SingletonMono<SoundMgr>.Instance.PlayError();
                    PlayOXSpine(1);
                    Delay(2, () =>
                    {
                        if (JudgePK(isWin: false))
                        {
                            return;
                        }
                        Hammer.Instance.Hide();
                        npcPanel.gameObject.SetActive(false);
                        // A wrong answer replays the same level; currentLevel is not changed.
                        FrushLevel();
                    });
                });
            });
        }
    }
}
