/*
 * A slot card that receives dropped number cards. SetCard stores the card, moves it under this
 * slot's parent and copies its number; ReSetCard sends any held card back to its own parent and
 * empties the slot. Its button is never draggable, and each face or back state also toggles
 * raycast hits and button input, which decides whether drops can find this slot.
 */
using GamePrimaryT16L1;
using UnityEngine;
using UnityEngine.UI;

namespace GameT16L1
{
    public class NumberCard : CardBase
    {
        public SelectCard SelectCard { get; private set; }
        private Image _image;
        public BoxNumberBG boxNumberBg;
        AudioSource audio;

        protected override void Awake()
        {
            base.Awake();
            audio = GetComponent<AudioSource>();
            this.button.isCanDray = false;
            _image = this.GetComponent<Image>();
            boxNumberBg = this.ban_fanmian.GetComponent<BoxNumberBG>();
        }

        public void SetCard(SelectCard card)
        {
            this.SelectCard = card;
            // The card becomes a sibling of the slot rather than its child, so it is not moved or
            // hidden along with the slot.
            this.SelectCard.transform.SetParent(this.transform.parent);
            _currentNumber = card.CurrentNumber;
        }

        public void ReSetCard()
        {
            if (this.SelectCard)
            {
                this.SelectCard.ResetParent();
            }

            this.SelectCard = null;
        }

        public void SetCollider(bool active)
        {
            this._image.raycastTarget = active;
        }

        public override void Face_Ctrl()
        {
            base.Face_Ctrl();
            this._image.raycastTarget = true;
            this.button.enabled = true;
        }

        public override void Face_NotCtrl()
        {
            base.Face_NotCtrl();
            this._image.raycastTarget = false;
            this.button.enabled = false;
        }

        public override void Back_Ctrl()
        {
            base.Back_Ctrl();
            this._image.raycastTarget = true;
            this.button.enabled = true;
        }

        public override void Back_NotCtrl()
        {
            base.Back_NotCtrl();
            this._image.raycastTarget = false;
            this.button.enabled = false;
        }

        public override void playAudio()
        {
            audio.Play();
        }
    }
}
