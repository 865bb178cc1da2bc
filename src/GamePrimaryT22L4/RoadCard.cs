/*
 * A grid tile with a road shape. A tap (mobile) or an arrow key pressed while the empty card is
 * active leads to OnClick, which finds an adjacent Null card and passes both cards to the game's
 * RoadCardMove. Route checking pairs NextCard, which picks the neighbour a shape leads to given
 * the previous card, with JudgePathCanLine, which accepts only a successor whose shape continues
 * the road. Selection events move the shared cursor onto the card and loop a highlight animation.
 */
using ObteNor;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GamePrimaryT22L4
{
    public class RoadCard : MonoBehaviourEx, ISelectHandler, IDeselectHandler
    {
        /// <summary>
        /// Null marks the empty slot and BackGround a plain tile. The six road shapes plus Enter
        /// and Exit take part in route walking.
        /// </summary>
        public enum RoadType
        {
            Null,
            BackGround,
            Horizontal,
            Vertical,
            LeftDown,
            UpLeft,
            RightDown,
            UpRight,
            Enter,
            Exit,
        }
        public RoadType roadType = RoadType.Null;
        SkeletonGraphic spine;
        //坐标
        public Vector2Int currentPos;
        public LevelPanle levelPanle;
        

        /// <summary>
        /// Only the Null case disables the Spine graphic; other types leave it as it is.
        /// </summary>
        public void SetRoadType(RoadType type)
        {
            roadType = type;
            if (type == RoadType.Null)
            {
                spine.enabled = false;
            }
        }

        private void Awake()
        {
            spine = GetComponent<SkeletonGraphic>();
        }
        /// <summary>
        /// The Button click listener is added only when GlobalConfig reports a mobile platform.
        /// </summary>
        private void Start()
        {
            if (SingletonMono<GlobalConfig>.Instance.isMobilePlatform)
            {
                GetComponent<Button>().onClick.AddListener(OnClick);
            }
        }

        /// <summary>
        /// Enter, Exit and Null cards refuse with the error sound. Other cards move only if
        /// MoveToTarget finds an adjacent Null card.
        /// </summary>
        public void OnClick()
        {
            if (roadType == RoadType.Enter || roadType == RoadType.Exit || roadType == RoadType.Null)
            {
                CanNotMove();
                return;
            }
            RoadCard target = MoveToTarget();
            if (target != null)
            {
                GamePrimaryT22L4.Instance.RoadCardMove(this, target);
            }
            else
            {
                CanNotMove();
            }
        }

        private void Update()
        {
            // Keys are read only while the game's DragMask is inactive and the game is not paused.
            if (!GamePrimaryT22L4.Instance.DragMask.activeSelf && !GamePrimaryT22L4.Instance.isPauseGame)
            {
                KeyToMove();
            }
        }

        /// <summary>
        /// Only the Null card reacts. Up picks the card at y + 1, Down y - 1, Left x + 1 and Right
        /// x - 1, and that card's OnClick then moves it into this empty cell.
        /// </summary>
        public void KeyToMove()
        {
            if (this.roadType == RoadType.Null)
            {
                RoadCard target = null;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    target=levelPanle.GetRoadCard(new Vector2Int(this.currentPos.x, this.currentPos.y + 1));
                }
                else if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    target = levelPanle.GetRoadCard(new Vector2Int(this.currentPos.x, this.currentPos.y - 1));
                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    target = levelPanle.GetRoadCard(new Vector2Int(this.currentPos.x + 1, this.currentPos.y));
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    target = levelPanle.GetRoadCard(new Vector2Int(this.currentPos.x - 1, this.currentPos.y));
                }
                if (target!=null)
                {
                    target.OnClick();
                }
            }
        }

        public void CanNotMove()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
        }


        /// <summary>
        /// Reparents the shared cursor under this card and places it there; the highlight loop
        /// plays only for road shapes.
        /// </summary>
        public void OnSelect(BaseEventData eventData)
        {
            Sursor.Instance.gameObject.transform.SetParent(this.transform);
            Sursor.Instance.SetPos(transform.position);
            if (roadType != RoadType.Enter && roadType != RoadType.Exit && roadType != RoadType.Null)
            {
                Debug.Log(roadType);
                spine.AnimationState.SetAnimation(0, "xuanzhong", true);
            }
        }

        public void OnDeselect(BaseEventData eventData)
        {
            spine.AnimationState.SetEmptyAnimations(0);
        }


        /// <summary>
        /// Checks the neighbours in the order y+1, y-1, x-1, x+1 and returns the first Null card,
        /// or null if none is adjacent.
        /// </summary>
        public RoadCard MoveToTarget()
        {
            RoadCard getCard = null;
            getCard = levelPanle.GetNullTypeRoadCard(new Vector2Int(currentPos.x, currentPos.y + 1));
            if (getCard != null)
            {
                return getCard;
            }
            getCard = levelPanle.GetNullTypeRoadCard(new Vector2Int(currentPos.x, currentPos.y - 1));
            if (getCard != null)
            {
                return getCard;
            }
            getCard = levelPanle.GetNullTypeRoadCard(new Vector2Int(currentPos.x - 1, currentPos.y));
            if (getCard != null)
            {
                return getCard;
            }
            getCard = levelPanle.GetNullTypeRoadCard(new Vector2Int(currentPos.x + 1, currentPos.y));
            return getCard;
        }

        /// <summary>
        /// Returns the neighbour NextCard points to only if JudgePathCanLine accepts it; null ends
        /// JudgePath's walk. For the first card, lastCard is null, which works because the Enter
        /// branches never read it.
        /// </summary>
        public RoadCard GetNextCard(RoadCard lastCard)
        {
            RoadCard next=NextCard(lastCard);
            if (next != null && JudgePathCanLine(lastCard, this, next))
            {
                return next;
            }
            return null;
        }

        /// <summary>
        /// Accepts next by whether its shape can join current's outgoing side. Horizontal depends
        /// on direction: moving right (the previous card has a smaller x), it accepts Horizontal,
        /// LeftDown or Exit; moving left, it accepts Horizontal or RightDown. Exit is accepted only
        /// after a rightward Horizontal or an UpRight. Any other current type, including Exit, Null
        /// and BackGround, yields false.
        /// </summary>
        bool JudgePathCanLine(RoadCard lastCard, RoadCard current, RoadCard next)
        {
            bool res = false;
            switch (current.roadType)
            {
                case RoadType.Enter:
                    if (next.roadType == RoadType.Horizontal || next.roadType == RoadType.LeftDown)
                    {
                        res = true;
                    }
                    break;
                case RoadType.Horizontal:
                    if (lastCard.currentPos.x < current.currentPos.x)
                    {
                        if (next.roadType == RoadType.Horizontal || next.roadType == RoadType.LeftDown || next.roadType == RoadType.Exit)
                        {
                            res = true;
                        }
                    }
                    else
                    {
                        if (next.roadType == RoadType.Horizontal || next.roadType == RoadType.RightDown)
                        {
                            res = true;
                        }
                    }
                    break;
                case RoadType.Vertical:
                    if (next.roadType == RoadType.UpLeft || next.roadType == RoadType.UpRight || next.roadType == RoadType.Vertical)
                    {
                        res = true;
                    }
                    break;
                case RoadType.RightDown:
                    if (next.roadType == RoadType.UpLeft || next.roadType == RoadType.UpRight || next.roadType == RoadType.Vertical)
                    {
                        res = true;
                    }
                    break;
                case RoadType.LeftDown:
                    if (next.roadType == RoadType.UpLeft || next.roadType == RoadType.UpRight || next.roadType == RoadType.Vertical)
                    {
                        res = true;
                    }
                    break;
                case RoadType.UpLeft:
                    if (next.roadType == RoadType.Horizontal || next.roadType == RoadType.RightDown)
                    {
                        res = true;
                    }
                    break;
                case RoadType.UpRight:
                    if (next.roadType == RoadType.Horizontal || next.roadType == RoadType.LeftDown || next.roadType == RoadType.Exit)
                    {
                        res = true;
                    }
                    break;
                case RoadType.Exit:
                    break;
                default:
                    break;
            }
            return res;
        }

        /// <summary>
        /// Enter and UpRight lead to x+1, UpLeft to x-1, and Vertical, LeftDown and RightDown to
        /// y+1. Horizontal continues right when the previous card has a smaller x and left
        /// otherwise. Other types return null. Example: Enter at (0,0) leads to (1,0); a Horizontal
        /// there, with previous x 0 &lt; 1, leads to (2,0).
        /// </summary>
        public RoadCard NextCard(RoadCard lastCard)
        {
            switch (roadType)
            {
                case RoadType.Enter:
                    return GetRight();
                case RoadType.Horizontal:
                    if (lastCard.currentPos.x < currentPos.x)
                    {
                        return GetRight();
                    }
                    return GetLeft();
                case RoadType.Vertical:
                    return GetDown();
                case RoadType.LeftDown:
                    return GetDown();
                case RoadType.RightDown:
                    return GetDown();
                case RoadType.UpLeft:
                    return GetLeft();
                case RoadType.UpRight:
                    return GetRight();
                default:
                    return null;
            }
        }


        /// <summary>
        /// Each neighbour helper returns null at the grid edge through GetRoadCard.
        /// </summary>
        RoadCard GetRight()
        {
            Vector2Int pos = new Vector2Int(this.currentPos.x+1, this.currentPos.y);
           return levelPanle.GetRoadCard(pos);
        }

        RoadCard GetLeft()
        {
            Vector2Int pos = new Vector2Int(this.currentPos.x-1, this.currentPos.y);
            return levelPanle.GetRoadCard(pos);
        }
        RoadCard GetUP()
        {
            Vector2Int pos = new Vector2Int(this.currentPos.x, this.currentPos.y-1);
            return levelPanle.GetRoadCard(pos);
        }
        RoadCard GetDown()
        {
            Vector2Int pos = new Vector2Int(this.currentPos.x, this.currentPos.y+1);
            return levelPanle.GetRoadCard(pos);
        }


        /// <summary>
        /// Plays the entry or exit animation once on Enter or Exit cards; other types play nothing.
        /// </summary>
        public void DriveCar(GameObject car)
        {
            if (roadType == RoadType.Enter)
            {
                spine.AnimationState.SetAnimation(0, "rukou", false);
            }
            else if (roadType == RoadType.Exit)
            {
                spine.AnimationState.SetAnimation(0, "chukou", false);
            }
        }
    }
}
