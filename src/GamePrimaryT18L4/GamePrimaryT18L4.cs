/*
 * Runs the card-flip game across three levels. It starts at the level given by the subject index,
 * then LevelCantain builds each level. After every card turn, CardRotateEnd checks the level: a
 * right result scores, animates and advances after 2 s unless the PK is decided, and a wrong one
 * just reopens controls. Passing level 2 scrolls the background to its final position, plays a
 * clip and sends the score.
 */
using ObteNor;
using UnityEngine;

namespace GamePrimaryT18L4
{
    public class GamePrimaryT18L4 : GamePrimary
    {
        public static GamePrimaryT18L4 Instance;


        public int currentLevel;
        public LevelCantain levelCantain;



        void Awake()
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
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            // The subject index appears to be 1-based, so subtracting 1 gives the 0-based level.
            currentLevel = GetSubjectIndex() - 1;
            ShowTitle(18, 4, () =>
            {
                // The background is placed without animation for the starting level; later level
                // changes rely on LevelCantain.Init.
                levelCantain.MoveBGImmediately(currentLevel);
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT18L4");
                FrushLevel();
            }, 5f);
        }

        public void CardRotateEnd(LevelBase levelBase)
        {
            // Controls close during judging and reopen only on the wrong path. The right path
            // leads to the next level or the end.
            CloseCtrl();
            if (levelBase.JudgeRight())
            {
                Debug.Log("完成");
                currectCount++;
                SingletonMono<SoundMgr>.Instance.PlayClip("T18L4Happly");
                NpcPlayer.Instance.PlaySpine(NpcPlayer.SpineName.huidazhengque);
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                PlayOXSpine(0);
                Delay(2, () =>
                {
                    if (JudgePK(isWin: true))
                    {
                        return;
                    }
                    EnterNextLevel();
                });
            }
            else
            {
                OpenCtrl();
            }
        }

        public void EnterNextLevel()
        {
            currentLevel = currentLevel + 1;
            // Levels 0–2 exist, so 3 means every level is done.
            if (currentLevel >= 3)
            {
                GameSuccess();
            }
            else
            {
                FrushLevel();
            }
        }

        void GameSuccess()
        {
            // Scrolls to background position 3 past the last level, then sends the score 2 s after
            // the clip starts.
            levelCantain.MoveBG(3, () =>
             {
                 SingletonMono<SoundMgr>.Instance.PlayClip("T18L4SeeBoss");
                 Delay(2, () =>
                 {
                     SendScore();
                 });
             });
        }

        public void FrushLevel()
        {
            levelCantain.Init(currentLevel);
        }
    }
}
