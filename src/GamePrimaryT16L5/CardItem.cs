/*
 * Drives one tile of the sliding puzzle. Start derives the tile's home cell from its numeric
 * object name and records it as the current cell; the tile only asks the game to move it when it
 * sits orthogonally next to the space. isRight compares home and current cells so the panel can
 * test whether the puzzle is solved.
 */
using DG.Tweening;
using ObteNor;
using UnityEngine;
using UnityEngine.UI;

namespace GamePrimaryT16L5
{
    public class CardItem : MonoBehaviourEx
    {
        /// <summary>
        /// Cells per row, used to turn the 0-based index into a cell, e.g. rows 3 and name "5" give
        /// index 4 and cell (1,1).
        /// </summary>
        public int rows;

        private int index;



        /// <summary>
        /// Home cell, fixed once in Start.
        /// </summary>
        private Vector2Int OrgIndex;

        private Vector2Int CurrentIndex;
        public Vector2Int getCurrentIndex => CurrentIndex;
        public bool isRight
        {
            get
            {
                if (OrgIndex== CurrentIndex)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Sets the cell and tweens over 0.3 s to the position the panel gives for it.
        /// </summary>
        public void InitToTarget(Vector2Int p, QuestionPanelBase panel)
        {
            CurrentIndex.x = p.x;
            CurrentIndex.y = p.y;
            Vector3 pos = panel.GetCardPos(p).position;
            SingletonMono<SoundMgr>.Instance.PlayClip("T16L5CardChange", false);
            transform.DOMove(pos, 0.3f).SetEase(Ease.Linear);
        }

        void Start()
        {
            if (SingletonMono<GlobalConfig>.Instance.isMobilePlatform)
            {
                // Click input is wired only on mobile.
                GetComponent<Button>().onClick.AddListener(OnCkick);

            }
            // The object name must parse as an integer counted from 1.
            index = int.Parse(name) - 1;

            OrgIndex = new Vector2Int(index % rows, index / rows);
            SetPos(OrgIndex);
        }

        public void SetPos(Vector2Int vector2)
        {
            CurrentIndex = vector2;
        }

        public void OnCkick()
        {
            if (CanMove)
            {
                SlidingCardGame.Instance.MoveCard(this);
            }
        }


        private bool CanMove
        {
            get
            {
                // Movable only when one step away on exactly one axis with the other axis equal,
                // so diagonal neighbours are refused.
                if (Mathf.Abs(SlidingCardGame.Instance.CurrentSpacePos.x - CurrentIndex.x) == 1)
                {
                    if (SlidingCardGame.Instance.CurrentSpacePos.y == CurrentIndex.y)
                    {
                        return true;

                    }
                }
                if (Mathf.Abs(SlidingCardGame.Instance.CurrentSpacePos.y - CurrentIndex.y) == 1)
                {
                    if (SlidingCardGame.Instance.CurrentSpacePos.x == CurrentIndex.x)
                    {
                        return true;

                    }
                }
                return false;
            }
        }

    }
}
