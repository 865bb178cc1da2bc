/*
 * Runs the sliding puzzle over three levels, one panel per level. OnStart picks the level and,
 * after the title, calls FrushLevel, which shows only that level's panel and opens controls. A
 * tile click or arrow key reaches MoveCard, which swaps the tile with the space and checks the
 * panel once the tween ends. Success counts the answer, then either defers to JudgePK or moves on
 * to the next level until three are cleared.
 */
using DG.Tweening;
using ObteNor;
using UnityEngine;

namespace GamePrimaryT16L5
{
    public class SlidingCardGame : GamePrimary
    {
        /// <summary>
        /// Cell of the empty slot, swapped with a tile's cell on each move.
        /// </summary>
        private Vector2Int _CurrentSpacePos;


        public Vector2Int CurrentSpacePos
        {
            get { return _CurrentSpacePos; }
            set { _CurrentSpacePos = value; }
        }
        public QuestionPanelBase[] panels;

        int level;

        protected override void OnStart()
        {
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();

            // The subject index counts from 1, so it is shifted to index panels.
            level = GetSubjectIndex() - 1;
            ShowTitle(16, 5, () =>
            {
                FrushLevel();
                isStartPause = true;
            }, 5);

        }

        void FrushLevel()
        {
            Delay(0.5f, () =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T16L5NpcTalk", false);

                NPCPlay.Instance.PlaySpine(NPCPlay.SpineName.shuohua);

            });
            // Every other panel is cleared, so only the current one holds tiles.
            for (int i = 0; i < panels.Length; i++)
            {
                if (level == i)
                {
                    panels[i].FrushLevel();
                }
                else
                {
                    panels[i].ClearLevel();

                }
            }
            // Input opens 2 s after the panel appears.
            Delay(2, OpenCtrl);
        }

        public Transform GetPos(Vector2Int vector2)
        {
            return panels[level].GetCardPos(vector2);
        }

        public void MoveCard(CardItem item)
        {
            // Controls stay closed during the 0.3 s tween so no second move starts mid-slide.
            CloseCtrl();
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            Vector3 pos = panels[level].GetCardPos(_CurrentSpacePos).position;
            // The tile and space trade cells before the tween, so CanMove sees the new layout next
            // time.
            Vector2Int temp = _CurrentSpacePos;
            _CurrentSpacePos = item.getCurrentIndex;
            item.SetPos(temp);
            item.transform.DOMove(pos, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (CheckSuccess())
                {
                    Success();
                }
                else
                {
                    OpenCtrl();
                }
            });

        }

        bool CheckSuccess()
        {
            return panels[level].CheckSuccess();
        }

        void Success()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("T16L5NpcTalk");

            NPCPlay.Instance.PlaySpine(NPCPlay.SpineName.daiji);

            panels[level].LastCardItemReturn();
            Delay(1f, () =>
             {
                 SingletonMono<SoundMgr>.Instance.PlayCorrect();
                 PlayOXSpine(0);
                 // Counted after the 1 s delay, together with the feedback.
                 currectCount += 1;
             });
            Delay(2f, () =>
            {
                // When JudgePK returns true, the next level is not started.
                if (JudgePK(true))
                {
                    return;
                }
                JudgeNextLevel();
            });

        }

        void JudgeNextLevel()
        {
            panels[level].Hide();
            Delay(1.5f, () =>
            {
                level += 1;
                // With three levels, level values 0 to 2 are played.
                if (level >= 3)
                {
                    GameSucess();
                }
                else
                {
                    FrushLevel();
                }
            });
        }

        void GameSucess()
        {
            SendScore();
        }

        public void KeyCtrl()
        {
            // An active DragMask blocks keys.
            if (DragMask.activeSelf)
            {
                return;
            }
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                // Each arrow picks the neighbour on the opposite side of the space, e.g. space
                // (1,1) with UpArrow targets (1,2); the panel decides if that cell is valid.
                Vector2Int v = new Vector2Int(_CurrentSpacePos.x, _CurrentSpacePos.y + 1);
                panels[level].OnClick(v);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                Vector2Int v = new Vector2Int(_CurrentSpacePos.x, _CurrentSpacePos.y - 1);
                panels[level].OnClick(v);

            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                Vector2Int v = new Vector2Int(_CurrentSpacePos.x + 1, _CurrentSpacePos.y);
                panels[level].OnClick(v);

            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                Vector2Int v = new Vector2Int(_CurrentSpacePos.x - 1, _CurrentSpacePos.y);
                panels[level].OnClick(v);

            }
        }

        public static SlidingCardGame Instance;

        void Awake()
        {
            Instance = this;
        }

        public override void GameUpdate()
        {
            base.GameUpdate();
            KeyCtrl();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Instance = null;
        }
    }
}
