/*
 * Runs one sliding-picture board: the child cards are gathered once, and the last of them is
 * treated as the blank and slid out to an exit point. The other cards are placed on a shuffled
 * layout. Show calls Init, which builds that layout with GetRandomArray on plain ChangeCard
 * records holding the solved spot, the current spot and an index. It then moves each real card to
 * its shuffled spot through the parent panel. The blank's shuffled spot is written to
 * SlidingCardGame.Instance.CurrentSpacePos. Every shuffle step swaps the blank with a card on a
 * neighbouring cell, so the layout can be slid back to the solved one, and CheckSuccess reports
 * when every card's isRight is set.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ObteNor;
using UnityEngine;
using UnityEngine.UI;

namespace GamePrimaryT16L5
{
    public class PictureBoard:MonoBehaviourEx
    {
        /// <summary>
        /// Filled from the children in Awake. List order decides which card is the blank (the last
        /// one) and which shuffled spot each other card gets.
        /// </summary>
        private List<CardItem> cardItems = new List<CardItem>();
        private Vector2Int currentSelect;
        /// <summary>
        /// World position of the blank card before it is tweened to the exit, kept so
        /// LastCardItemReturn can bring it back.
        /// </summary>
        private Vector3 lastCard;
        private Vector2Int lastDir = new Vector2Int(0, 0);
        private void Awake()
        {
            cardItems.AddRange(GetComponentsInChildren<CardItem>());
        }

        /// <summary>
        /// Returns true only if no card has isRight false, so an empty board counts as solved.
        /// </summary>
        public bool CheckSuccess()
        {
            foreach (var item in cardItems)
            {
                if (!item.isRight)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Linear search by each card's current grid index that returns the first match, or null
        /// when no card reports index v.
        /// </summary>
        public CardItem GetCardItem(Vector2Int v)
        {
            foreach (var item in cardItems)
            {
                if (item.getCurrentIndex.Equals(v))
                {
                    return item;
                }
            }
            return null;
        }
        public void Show(int x,int y,Transform exit)
        {
            gameObject.SetActive(true);
            Init(x,y,exit);
        }
        
        /// <summary>
        /// x and y are the grid width and height. Record i of the shuffled list gives the spot for
        /// card i, and the last record is the blank, so the list must have at least as many records
        /// as there are cards.
        /// </summary>
        private void Init(int x,int y,Transform exit)
        {
            //随机初始化卡牌
            lastCard = cardItems[cardItems.Count-1].transform.position;
            // Tweens the blank out of the grid over 0.3 s, which leaves its cell free for sliding.
            cardItems[cardItems.Count-1].transform.DOMove(exit.transform.position, 0.3f).SetEase(Ease.Linear);
            currentSelect = cardItems[cardItems.Count - 1].getCurrentIndex;
            Debug.Log("随机生成");
            List<ChangeCard> array = GetRandomArray(x, y);
            // Stops before the last card, which is the blank and was already sent to the exit.
            for (int i = 0; i < cardItems.Count - 1; i++)
            {
                cardItems[i].InitToTarget(array[i].currentPos,transform.parent.GetComponent<QuestionPanelBase>());
            }

            // The last record is the blank, so its shuffled spot becomes the current empty cell.
            SlidingCardGame.Instance.CurrentSpacePos = array[array.Count - 1].currentPos;

        }

        /// <summary>
        /// 获取卡牌列表
        /// </summary>
        private List<ChangeCard> GetCardsList(int x,int y)
        {
            List<ChangeCard> cards = new List<ChangeCard>();
            for (int i = 0; i < x*y; i++)
            {
                ChangeCard card = new ChangeCard();
                // Row-major order: with x=3, i=4 gives column 1, row 1, and the last index x*y-1
                // gives (x-1, y-1), the blank's solved spot.
                int _x = i % x;
                int _y = i / x;
                card.OrgPos = new Vector2Int(_x, _y);
                card.currentPos = new Vector2Int(_x, _y);
                card.number = i;
                cards.Add(card);
            }

            return cards;
        }

        /// <summary>
        /// Picks the cell the blank tries next, one step along x or along y from where it is. In
        /// its solved column it goes left half the time. Elsewhere it moves 40% of the time, only
        /// left at column 0 and either way otherwise. If x did not change, it steps in y instead:
        /// down to a lower y in its solved row, right at row 0, and up or down at random otherwise.
        /// Bounds are not checked here, because a cell off the grid matches no card in
        /// ChangeCardOnce and that step leaves everything in place.
        /// </summary>
        private Vector2Int GetDir(ChangeCard card)
        {
            int x = card.currentPos.x;
            int y = card.currentPos.y;

            if (x == card.OrgPos.x)
            {
                if (UnityEngine.Random.value < 0.5f)
                {
                    x = x - 1;
                }
            }
            else
            {
                if (x == 0)
                {
                    if (UnityEngine.Random.value < 0.4f)
                    {
                        x = x - 1;
                    }
                }
                else
                {
                    if (UnityEngine.Random.value < 0.4f)
                    {
                        if (UnityEngine.Random.value < 0.5f)
                        {
                            x = x + 1;
                        }
                        else
                        {
                            x = x - 1;
                        }
                    }
                }
            }

            if (x == card.currentPos.x)
            {
                if (y == card.OrgPos.y)
                {
                    y = y - 1;
                }
                else
                {
                    if (y == 0)
                    {
                        x = x + 1;
                    }
                    else
                    {
                        if (UnityEngine.Random.value < 0.5f)
                        {
                            y = y + 1;
                        }
                        else
                        {
                            y = y - 1;
                        }
                    }
                }
            }

            Vector2Int vector2 = new Vector2Int(x, y);
            
            return vector2;
        }
        
        

        /// <summary>
        /// Performs one shuffle step by finding the card on the chosen cell and swapping spots with
        /// it. The chosen cell always differs from the blank's own, so the blank never matches
        /// itself, and if nothing sits there the blank stays put. The target cell is returned
        /// either way.
        /// </summary>
        private Vector2Int ChangeCardOnce(ChangeCard card,List<ChangeCard> list)
        {
            Vector2Int v2 = GetDir(card);

            foreach (var item in list)
            {
                if (item.currentPos.Equals(v2))
                {
                    item.currentPos = card.currentPos;
                    card.currentPos = v2;
                    return v2;
                }
            }
            return v2;
        } 

        /// <summary>
        /// Slides the blank toward (0,0), each step moving one cell along whichever coordinate is
        /// larger and choosing at random when they are equal. From (2,1) on a 3 by 2 board it goes
        /// to (1,1), then (0,1) or (1,0), then (0,0). Every step stays on the grid, so the loop
        /// ends. When the blank starts at (0,0), the first target is off the grid, nothing moves
        /// and the loop stops.
        /// </summary>
        private void ChangeCardsLeftUP(ChangeCard card, List<ChangeCard> list)
        {
            int changeX = card.currentPos.x;
            int changeY = card.currentPos.y;

            while (true)
            {
                if (changeX == changeY)
                {
                    if (UnityEngine.Random.value < 0.5f)
                    {
                        changeX = changeX - 1;
                    }
                    else
                    {
                        changeY = changeY - 1;
                    }
                }
                else
                {
                    if (changeX > changeY)
                    {
                        changeX = changeX - 1;
                    }
                    else
                    {
                        changeY = changeY - 1;
                    }
                }

                Vector2Int current = new Vector2Int(changeX, changeY);

                foreach (var item in list)
                {
                    if (item.currentPos.Equals(current))
                    {
                        item.currentPos = card.currentPos;
                        card.currentPos = current;
                        break;
                    }
                }

                // Re-reads the position from the card so the next step starts from where the blank
                // really is.
                changeX = card.currentPos.x;
                changeY = card.currentPos.y;
                if (changeX == 0 && changeY == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Walks the blank left to column 0 if needed, then raises y one cell at a time until it
        /// sits at (0, OrgPos.y). After ChangeCardsLeftUP, x is already 0, so only y changes.
        /// </summary>
        private void ChangeCardLeftDown(ChangeCard card, List<ChangeCard> list)
        {
            int changeX = card.currentPos.x;
            int changeY = card.currentPos.y;
            while (true)
            {
                if (changeX > 0)
                {
                    changeX--;
                }
                else
                {
                    if (changeY <= card.OrgPos.y)
                    {
                        changeY++;
                    }
                }

                Vector2Int current = new Vector2Int(changeX, changeY);

                foreach (var item in list)
                {
                    if (item.currentPos.Equals(current))
                    {
                        item.currentPos = card.currentPos;
                        card.currentPos = current;
                        break;
                    }
                }

                changeX = card.currentPos.x;
                changeY = card.currentPos.y;
                if (changeX == 0 && changeY == card.OrgPos.y)
                {
                    break;
                }
            }
        }
        
        

        /// <summary>
        /// 获取随机打乱的卡牌列表
        /// </summary>
        private List<ChangeCard> GetRandomArray(int x,int y)
        {
            // Starts from the solved layout, in which the last record is the blank.
            List<ChangeCard> cards = GetCardsList(x, y);
            ChangeCard card = cards[cards.Count - 1];
            // Both sweeps drag the blank across the board before the random steps, shifting every
            // card along its path by one cell.
            ChangeCardsLeftUP(card,cards);
            ChangeCardLeftDown(card,cards);
            
            // Runs x*y*30 random steps, which is 180 for a 3 by 2 board and 360 for 4 by 3.
            for (int i = 0; i < x*y*30; i++)
            {
                ChangeCardOnce(card, cards);
            }
            return cards;
        }

     

        /// <summary>
        /// Shuffles numbers and spots together by walking from the last entry down and swapping
        /// each with a random earlier entry. The int Random.Range excludes count, so an entry never
        /// swaps with itself.
        /// </summary>
        private void getRandomArrayElements(List<ChangeCard> cards)
        {
            var count = cards.Count;
            var averageCount = 0;
            Vector2Int change;
            int number;
            while (count-- > averageCount)
            {
                int rand = UnityEngine.Random.Range(0, count);
                number = cards[rand].number;
                cards[rand].number = cards[count].number;
                cards[count].number = number;
                change = cards[rand].currentPos;
                cards[rand].currentPos = cards[count].currentPos;
                cards[count].currentPos = change;
            }
        }

        /// <summary>
        /// Plays a sound and slides the blank back from the exit to the spot saved in Init over 1
        /// s.
        /// </summary>
        public void LastCardItemReturn()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T16L5SuccessCardMove");
            cardItems[cardItems.Count - 1].transform.DOMove(lastCard, 1f).SetEase(Ease.Linear);         
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Record used only while shuffling: OrgPos is the solved cell, currentPos the shuffled
        /// one, and number the index from GetCardsList.
        /// </summary>
        class ChangeCard
        {
            public Vector2Int OrgPos;
            public Vector2Int currentPos;
            public int number;
        }
        
    }
}
