/*
 * Base for a panel that holds one grid of card slots and several picture boards, one of which is
 * picked at random each time the panel is shown. Start records the panel's starting position, lets
 * the subclass set the grid size through the virtual Init, and then deactivates the panel.
 * FrushLevel reactivates it and calls RandomShowPicture, which slides the panel in and only then
 * shows the chosen board. Checks, clicks and the blank's return are all passed on to that board.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ObteNor;
using UnityEngine;
using UnityEngine.UI;

namespace GamePrimaryT16L5
{
    public class QuestionPanelBase:MonoBehaviourEx
    {
        /// <summary>
        /// Slot transforms in row-major order, mapped into cardArray by Init(rows, culomn).
        /// </summary>
        public List<Transform> CardPos;
        private Transform[,] cardArray;

        public Transform ExPos;

        public List<PictureBoard> PictureIndex;
        private PictureBoard currentShowBoard;

        private int rows;
        private int culomn;

        private bool isInit;

        public Vector3 orgPos;
        public Vector3 hidePos;
        protected virtual void Init()
        {
            
        }
        
        private void Start()
        {
            orgPos=new Vector3(0,0,0);
            // The starting anchored position is the spot Hide tweens back to, and orgPos (0,0) is
            // where the panel slides when shown.
            hidePos = transform.GetComponent<RectTransform>().anchoredPosition;
            Init();
            gameObject.SetActive(false);

        }
        
        public void Hide()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T16L5TitleMove");
            transform.GetComponent<RectTransform>().DOAnchorPos(hidePos, 1f).SetEase(Ease.Linear);
        }

        /// <summary>
        /// x is the column in [0, rows) and y the row in [0, culomn). Indexes outside those ranges
        /// throw.
        /// </summary>
        public Transform GetCardPos(Vector2Int vector2)
        {
            return cardArray[vector2.x, vector2.y];
        }

        /// <summary>
        /// currentShowBoard is set only when the RandomShowPicture slide-in completes, and this and
        /// the two calls below need it set first.
        /// </summary>
        public bool CheckSuccess()
        {
            return currentShowBoard.CheckSuccess();
        }

        public void LastCardItemReturn()
        {
            currentShowBoard.LastCardItemReturn();
        }

        public void OnClick(Vector2Int vector2)
        {
            // Cells without a card do nothing.
            var item=currentShowBoard.GetCardItem(vector2);
            if (item)
            {
                item.OnCkick();
            }
        }
        public void RandomShowPicture()
        {
            int rand = UnityEngine.Random.Range(0, PictureIndex.Count);
            for (int i = 0; i < PictureIndex.Count; i++)
            {
                if (i != rand)
                {
                    PictureIndex[i].Hide();
                }   
            }

            SingletonMono<SoundMgr>.Instance.PlayClip("T16L5TitleMove");
            // The board is shown only after the 1 s slide. The empty cell is first set to the last
            // column and row, then the board's Init overwrites it with its shuffled blank spot.
            transform.GetComponent<RectTransform>().DOAnchorPos(this.orgPos, 1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                SlidingCardGame.Instance.CurrentSpacePos=new Vector2Int(rows-1,culomn-1);
                PictureIndex[rand].Show(rows,culomn,ExPos);
                currentShowBoard = PictureIndex[rand];
            });
        }

        /// <summary>
        /// Runs once per panel, and later calls return at once. With rows=3, CardPos[4] lands at
        /// cardArray[1,1].
        /// </summary>
        protected void Init(int rows,int culomn)
        {
            if (isInit)
            {
                return;
            }

            isInit = true;
            
            this.rows = rows;
            this.culomn = culomn;
            cardArray=new Transform[rows,culomn];
            for (int i = 0; i < CardPos.Count; i++)
            {
                int x = i % rows;
                int y = i / rows;
                cardArray[x, y] = CardPos[i];
            }
        }

        public void FrushLevel()
        {
            this.gameObject.SetActive(true);
            RandomShowPicture();
        }

        public void ClearLevel()
        {
            this.gameObject.SetActive(false);
        }
    }
}
