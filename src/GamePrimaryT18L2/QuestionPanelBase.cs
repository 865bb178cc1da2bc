/*
 * Base for card-grid panels. Awake gathers the child CardItems, lets a subclass arrange them into
 * cardItemArray, and then deactivates the panel until Init. Show and Hide slide the panel along
 * world x between its scene position and 20 units to the right. Both positions are captured lazily
 * on the first Init, Show or Hide. Cards are dealt in pairs, two random cards per icon. Subclasses
 * override the dealing to supply their own icons, and override ShowCardOrder to flip the grid and
 * report how long that takes.
 */
using UnityEngine;//图片，文字
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using ObteNor;

namespace GamePrimaryT18L2
{
    public abstract class QuestionPanelBase :MonoBehaviourEx
    {
        /// <summary>
        /// Stays null in the base class; each subclass allocates and fills it in InitCardItemArray.
        /// </summary>
        protected CardItem[,] cardItemArray;

        /// <summary>
        /// NonSerialized stops Unity from saving this list, so its contents come only from the
        /// children found at Awake.
        /// </summary>
        [System.NonSerialized]
        public List<CardItem> cardItemList = new List<CardItem>();

        Vector3 showPos;
        Vector3 hidePos;
        private bool isInitPos;

        protected float cardOverSpeed = 0.5f;

        private void Awake()
        {
            cardItemList.AddRange(GetComponentsInChildren<CardItem>());
            InitCardItemArray();

            // Deactivated right after the cards are collected; Init is what reactivates it.
            gameObject.SetActive(false);
        }

        private void InitPos()
        {
            // The guard matters: a second capture would record the already-hidden position as
            // showPos.
            if(isInitPos)
            {
                return;
            }

            isInitPos = true;
            showPos = transform.position;
            // Example: a panel at (3,0,0) gives hidePos (23,0,0). The panel snaps there at once,
            // so Show slides it in from the right.
            hidePos = new Vector3(showPos.x + 20, showPos.y, showPos.z);

            transform.position = hidePos;
        }

        public void Show(float time = 1)
        {
            InitPos();

            SoundMgr.Instance.PlayClip("T18L2BoxEnter");
            transform.DOMove(showPos, time).SetEase(Ease.Linear);
        }

        public void Hide(float time = 1)
        {
            InitPos();

            transform.DOMove(hidePos, time).SetEase(Ease.Linear);
        }

        protected virtual void InitCardItemArray()
        {
        }

        public void Init()
        {
            gameObject.SetActive(true);
            InitPos();

            // Passing null makes the base version return immediately. The subclasses ignore this
            // argument and load their own icons.
            InitCardData(null);
        }

        protected virtual void InitCardData(Sprite[] icons)
        {
            if (icons == null)
            {
                return;
            }

            // Works on a copy so cardItemList is untouched. Icon i goes to two distinct random
            // cards with id i, forming a pair. Example: 3 icons and 6 cards give ids 0,0,1,1,2,2
            // in random places. Icons left over when cards run out get no card.
            List<CardItem> list = new List<CardItem>(cardItemList);

            for (int i = 0; i < icons.Length; i++)
            {
                if (list.Count > 0)
                {
                    for (int j = 0; j < 2 && list.Count > 0; j++)
                    {
                        int indx1 = Random.Range(0, list.Count);
                        list[indx1].SetIcon(icons[i],i);
                        list.RemoveAt(indx1);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the seconds the reveal takes; the base class has no reveal, so 0.
        /// </summary>
        public virtual float ShowCardOrder()
        {
            return 0;
        }
    }
}
