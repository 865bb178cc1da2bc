/*
 * Holds one card's number and face/back stage, and flips the card with a DOTween rotation.
 * CardOverturn picks a target y angle of 0 for face stages or 180 otherwise, stores the target in
 * tmpCardStage and tweens the ban_fanmian child. Update then copies tmpCardStage into cardState,
 * whose setter shows or hides the face images through the overridable stage methods. The overload
 * without a delay staggers successive flips through the static CardOverturnTime, which every card
 * shares.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace GameT16L1
{
    /// <summary>
    /// 卡片类
    /// </summary>
    public class CardBase : MonoBehaviour, ISelectHandler
    {
         /// <summary>
         /// In this class _oriNumber is only written together with _currentNumber, in
         /// CurrentNumber's setter, so the two hold the same value.
         /// </summary>
         protected int _oriNumber = -1; //卡牌的初始数
        protected int _currentNumber = -1; //卡牌的当前数

        /// <summary>
        /// 卡片状态，用艰难的方法去维持卡片状态，用状态机的办法去维持卡片切换处理状态
        /// </summary> 
        public enum CardStage {
            Back_Ctrl,    // 背面可控制
            Back_NotCtrl, // 背面不可控制
            Face_Ctrl,    // 正面可控制
            Face_NotCtrl, // 正面不可控制
            Blank,        // 空白
        }
        protected CardStage _cardStage = CardStage.Face_Ctrl; //牌面状态，判断牌面的可否点击
        protected Image ban_fanmian;
        protected Image ban; //下方卡片的图片
        protected Image shuzi; //数字的图片
        protected RectTransform rectTransform;
        protected LtButton button;
        public GamePrimaryT16L1 gamePrimary;
        private Quaternion quaternion;      //卡片的旋转  
        protected Transform parent; //父物体

        /// <summary>
        /// Shared by every card: the delay given to the next staggered flip. It grows by
        /// CardOverturnDlayTimer each time a staggered flip changes side.
        /// </summary>
        public static float CardOverturnTime; // 卡牌翻转延时时间
        private static float CardOverturnDlayTimer = 0.3f;
        protected virtual void Awake()
        {
            ban_fanmian = transform.Find("ban_fanmian").GetComponent<Image>();
            ban = transform.Find("ban_fanmian/ban").GetComponent<Image>();
            shuzi = transform.Find("ban_fanmian/shuzi").GetComponent<Image>();
            button = GetComponent<LtButton>();
            quaternion = transform.rotation;
            // The flip rotates this child rather than the card root, so its y angle is what
            // CardOverturn tweens and what Update reads.
            rectTransform = ban_fanmian.transform as RectTransform;
            parent = transform.parent;
        }
        //是否背景显示
        public CardStage cardState
        {
            get => _cardStage;
            // Stores the stage and calls the matching visual method. Blank is stored without
            // changing which images show.
            set
            {
                _cardStage = value;
                switch (value) {
                    case CardStage.Back_Ctrl:
                        Back_Ctrl();
                        break;
                    case CardStage.Back_NotCtrl:
                        Back_NotCtrl();
                        break;
                    case CardStage.Face_Ctrl:
                        Face_Ctrl();
                        break;
                    case CardStage.Face_NotCtrl:
                        Face_NotCtrl();
                        break;
                }
            }
        }
        /// <summary>
        /// Here the Ctrl and NotCtrl variants of a side set the same images.
        /// </summary>
        public virtual void Back_Ctrl()
        {
            ban.enabled = false;
            shuzi.enabled = false;
        }
        public virtual void Back_NotCtrl()
        {
            ban.enabled = false;
            shuzi.enabled = false;
        }
        public virtual void Face_Ctrl()
        {
            ban.enabled = true;
            shuzi.enabled = true;
        }
        public virtual void Face_NotCtrl()
        {
            ban.enabled = true;
            shuzi.enabled = true;
        }

        protected virtual void Update()
        {
            // Between them, the two angle checks below cover every y angle, so a pending
            // tmpCardStage is applied on the next frame, near the start of a flip rather than at
            // its end.
            if (cardState != tmpCardStage) {
                if (rectTransform.rotation.eulerAngles.y > 90) {
                    if (rectTransform.rotation.eulerAngles.y < 270) {
                        cardState = tmpCardStage;
                    }
                }
                if ((rectTransform.rotation.eulerAngles.y <= 90) || (rectTransform.rotation.eulerAngles.y >= 270)) {
                    cardState = tmpCardStage;
                }
            }
        }
        /// <summary>
        /// Starts at Back_Ctrl, the enum default, while _cardStage starts at Face_Ctrl. Unless
        /// CardOverturn runs first, the first Update therefore turns the card to Back_Ctrl and
        /// hides its face images.
        /// </summary>
        protected CardStage tmpCardStage;
        //卡片数值属性
        public int CurrentNumber
        {
            get => _currentNumber;
            set
            {
                // Assigning a number also resets the original number. When gamePrimary is set, the
                // number sprite is swapped as well.
                _currentNumber = value;
                _oriNumber = value;
                if (gamePrimary) {
                    shuzi.sprite = gamePrimary.GetNumber(value);
                }
            }
        }
        public int GetOriNumber
        {
            get => _oriNumber;
        }
        /// <summary>
        /// 卡片翻转
        /// </summary>
        /// <param name="state">翻转状态</param>
        /// <param name="time"></param>
        /// <param name="isPlayAudio"></param>
        public bool CardOverturn(CardStage state, float time, float delayTime ,bool isPlayAudio = true)
        {
            // A positive delay defers the whole call, including tmpCardStage and the audio, to a
            // coroutine that re-enters with zero delay.
            if (delayTime <= 0) {
                float isDO;
                // Face stages rotate to y 0; back stages and Blank rotate to 180.
                if (state == CardStage.Face_Ctrl || state == CardStage.Face_NotCtrl) {
                    isDO = 0;
                }
                else {
                    isDO = 180;
                }
                tmpCardStage = state;
                if (isPlayAudio) {
                    playAudio();
                }
                rectTransform.DORotate(new Vector3(0, isDO, 0), time).OnComplete(() =>
                {
                    if (cardState != tmpCardStage) {
                        cardState = state;
                    }
                });
            }
            else {
                StartCoroutine(IECardOverturn(state, time, delayTime,isPlayAudio));
            }
           
            //根据传入的状态判断当前状态
            var temp = false;
            // Compares against cardState as it is at call time, before any tween or Update runs.
            // The result is true only when a back card is asked for a face stage, or a face or
            // Blank card is asked for a back stage.
            if (cardState == CardStage.Back_Ctrl || (cardState == CardStage.Back_NotCtrl))
            {
                if (state == CardStage.Face_Ctrl || state == CardStage.Face_NotCtrl)
                {
                    temp = true;
                }
            }
            else
            {
                if (state == CardStage.Back_Ctrl || state == CardStage.Back_NotCtrl)
                {
                    temp = true;
                }
            }
            return temp; //返回的是翻转动画是否实现
        }

        /// <summary>
        /// 卡片翻转
        /// </summary>
        /// <param name="state"></param>
        /// <param name="time"></param>
        /// <param name="isPlayAudio"></param>
        /// <returns>动画翻转结束的时间</returns>
        public float CardOverturn(CardStage state,float time = 0.5f, bool isPlayAudio = true)
        {
            // Example with CardOverturnTime at 0: a first side-changing call flips at once, raises
            // it to 0.3 and returns 0.5 + 0.3 = 0.8. A second such call starts after 0.3 s and
            // returns 1.1. Calls that don't change side add nothing.
            if (CardOverturn(state, time, CardOverturnTime, isPlayAudio)) {
                CardOverturnTime += CardOverturnDlayTimer;
            }
            return time+CardOverturnTime;
        }

         private System.Collections.IEnumerator IECardOverturn(CardStage state, float time, float delayTime, bool isPlayAudio)
        {
            yield return  new WaitForSeconds(delayTime);

            CardOverturn(state, time, 0, isPlayAudio);
        }
        /// <summary>
        /// Empty hook called when a flip starts with isPlayAudio set; subclasses supply the sound.
        /// </summary>
        public virtual void playAudio()
        {

        }

        public void OnSelect(BaseEventData eventData)
        {
            // Runs when the EventSystem selects this card, for example through keyboard or
            // controller navigation, and plays the T16L1CursorMove clip by its enum name.
            SingletonMono<SoundMgr>.Instance.PlayClip(Sound.T16L1CursorMove.ToString(), false, 1f);
        }
    }
}
