/*
 * Holds one level's 4x4 grid of road cards and the shuffle that scrambles it. Awake fills roadMap
 * from the child RoadCards row by row and gives each card its coordinates. Start turns a random
 * BackGround card into the empty Null card, records the resting and raised positions, and
 * deactivates the panel. ChangeCard repeats Change on a timer, each step swapping the empty card
 * with a random neighbour through the game's ChangeFast, and calls back after the last step. Show
 * and Hide tween the panel between its resting position and a point 10 units higher.
 */
using DG.Tweening;
using ObteNor;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GamePrimaryT22L4
{
    public class LevelPanle : MonoBehaviourEx
    {
        /// <summary>
        /// Cards in child order; list index i maps to x = i % 4 and y = i / 4, so index 5 is cell
        /// (1,1).
        /// </summary>
        List<RoadCard> roadCards = new List<RoadCard>();
        /// <summary>
        /// Grid indexed [x, y]; ChangePos keeps it in step with each card's currentPos.
        /// </summary>
        public RoadCard[,] roadMap = new RoadCard[4, 4];
        /// <summary>
        /// The empty card chosen in Start; every shuffle step moves this same card.
        /// </summary>
        RoadCard cardNullPos;
        //初始化换之前的初始坐标
        Vector3 OrgPos;
        //初始化之后的坐标（向上f）
        Vector3 MovePos;
        /// <summary>
        /// Callback stored by ChangeCard and run when _times reaches zero.
        /// </summary>
        System.Action InitOvet;
        //初始化变换次数计数
        float _times;
        /// <summary>
        /// Direction of the previous shuffle step; a new direction that would reverse it is
        /// rerolled once.
        /// </summary>
        Vector2Int lastMove = new Vector2Int(0, 0);
        private void Awake()
        {
            roadCards = GetComponentsInChildren<RoadCard>().ToList();
            for (int i = 0; i < roadCards.Count; i++)
            {
                int x = i % 4;
                int y = i / 4;
                roadMap[x, y] = roadCards[i];
                roadCards[i].levelPanle = this;
                roadCards[i].currentPos = new Vector2Int(x, y);
            }


        }

        /// <summary>
        /// 获取空的卡片
        /// </summary>
        /// <returns></returns>
        public RoadCard GetNullTypeRoadCard(Vector2Int pos)
        {
            int x = pos.x;
            int y = pos.y;
            if (x >= 0 && x <= 3 && y >= 0 && y <= 3 && roadMap[x, y].roadType == RoadCard.RoadType.Null)
            {
                return roadMap[x, y];
            }
            return null;
        }

        /// <summary>
        /// Returns null outside the 0..3 range; route walking and the shuffle treat that null as
        /// the grid edge.
        /// </summary>
        public RoadCard GetRoadCard(Vector2Int pos)
        {
            int x = pos.x;
            int y = pos.y;
            if (x >= 0 && x <= 3 && y >= 0 && y <= 3)
            {
                return roadMap[x, y];
            }
            return null;
        }


        /// <summary>
        /// Writes each card into the other's cell using their current currentPos values; only the
        /// grid changes here, so callers exchange currentPos afterwards.
        /// </summary>
        public void ChangePos(RoadCard card1, RoadCard card2)
        {
            int x = card1.currentPos.x;
            int y = card1.currentPos.y;
            roadMap[x, y] = card2;
            roadMap[card2.currentPos.x, card2.currentPos.y] = card1;
        }



        /// <summary>
        /// Runs after Awake, so roadCards is already filled. Both positions are recorded before the
        /// panel is deactivated.
        /// </summary>
        private void Start()
        {

            cardNullPos = GetRandomNullCard();
            OrgPos = transform.position;
            MovePos = OrgPos + new Vector3(0, 10, 0);
            gameObject.SetActive(false);
        }
        /// <summary>
        /// 显示
        /// </summary>
        public void Show()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T22L4PanelEnter");
            transform.position = MovePos;
            transform.DOKill(false);
            // DOKill(false) stops any running Hide tween without completing it, so only this
            // 3-second drop moves the panel.
            transform.DOMove(OrgPos, 3).SetEase(Ease.Linear);
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T22L4PanelExit");
            transform.position = OrgPos;
            transform.DOKill(false);
            transform.DOMove(MovePos, 2).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Schedules Change to run `times` times, 0.11 seconds apart, and stores the callback and
        /// the count; Change runs the callback when the count reaches zero.
        /// </summary>
        public void ChangeCard(int times, System.Action callBack)
        {
            DelayLoop(0.11f, Change, times);
            InitOvet = callBack;
            _times = times;
        }
        /// <summary>
        /// One shuffle step. After the swap, cardNullPos still refers to the same empty card, now
        /// in the neighbour's old cell, so the next step starts from there.
        /// </summary>
        void Change()
        {
            Debug.Log("交换声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T22L4DaLuanGezi");
            RoadCard nearCard = GetNearCard(cardNullPos);
            GamePrimaryT22L4.Instance.ChangeFast(nearCard, cardNullPos);
            _times--;
            if (_times <= 0)
            {
                InitOvet();
            }
        }

        /// <summary>
        /// 获取周边的卡片
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        RoadCard GetNearCard(RoadCard card)
        {
            RoadCard cardGet = null;
            int x = card.currentPos.x;
            int y = card.currentPos.y;
            int orress = Random.value > 0.5f ? 1 : -1;
            Vector2Int dir = GetRandomDir();
            while (true)
            {
                if (dir.x != 0)
                {
                    if (dir.x == -lastMove.x)
                    {
                        dir = GetRandomDir();
                    }
                }
                else
                {
                    if (dir.y == -lastMove.y)
                    {
                        dir = GetRandomDir();
                    }
                }
                break;
            }
            lastMove = dir;
            x += dir.x;
            y +=dir.y;
            cardGet = GetRoadCard(new Vector2Int(x,y));
            if (cardGet==null)
            {
                return GetNearCard(card);
            }
            else
            {
                if (cardGet.roadType == RoadCard.RoadType.Enter || cardGet.roadType == RoadCard.RoadType.Exit)
                {
                    return GetNearCard(card);
                }
                else { return cardGet; }
            }
        }

        /// <summary>
        /// 获取当前移动的方向
        /// </summary>
        /// <returns></returns>
        Vector2Int GetRandomDir()
        {
            int x = 0;
            int y = 0;
            int orress = Random.value > 0.5f ? -1 : 1;
            if (Random.value > 0.5f)
            {
                x += orress;
            }
            else
            {
                y += orress;
            }
            return new Vector2Int(x, y);
        }

        /// <summary>
        /// 获取随机的空卡片
        /// </summary>
        /// <returns></returns>
        public RoadCard GetRandomNullCard()
        {
            List<RoadCard> list = new List<RoadCard>();
            foreach (RoadCard card in roadCards)
            {
                if (card.roadType == RoadCard.RoadType.BackGround)
                {
                    list.Add(card);
                }
            }
            int index = Random.Range(0, list.Count);
            list[index].SetRoadType(RoadCard.RoadType.Null);
            return list[index];
        }
    }
}
