/*
 * A selectable answer button that shows its number through two images, zhengchang and gaoliang.
 * Setting number picks their sprites from the game's green and yellow arrays. Selection, either
 * through Select or the EventSystem's OnSelect, moves the player onto this button and turns on
 * gaoliang. Deselection restores the normal look. A click reports the number and index to the
 * game's AnswerOnClick. Noti starts a pulsing tint only on the panel whose number matches the one
 * passed in. CancleNoti clears isPlay, which the pulse loop checks on every step, so the pulse
 * ends. The panel starts hidden and not interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;//事件系统命名空间
using UnityEngine.UI;//UI系统命名空间
using System.Collections;

namespace GamePrimaryT18L3
{
    public class AnswerPanel : MonoBehaviour, ISelectHandler, IDeselectHandler
    {
        private ImageEx zhengchang;
        private ImageEx gaoliang;
        private Button button;

        /// <summary>
        /// Returned with every click. It is not assigned in this class.
        /// </summary>
        public int index;

        private int _number;
        private bool isPlay;

        private void Awake()
        {
            button = GetComponent<Button>();

            zhengchang = transform.Find("zhengchang").GetComponent<ImageEx>();
            gaoliang = transform.Find("gaoliang").GetComponent<ImageEx>();

            // Sprites are left untouched here because _number is written directly, bypassing the
            // setter.
            gaoliang.enabled = false;

            GetComponent<Button>().onClick.AddListener(OnClick);
            _number = 0;
            HideNumber();
        }

        public void Noti(int number)
        {
            // Only the panel whose number matches reacts. isPlay stops a second pulse coroutine
            // from starting on top of a running one.
            if (number == _number)
            {
                Debug.Log("提示" + number);

                if (isPlay) return;
                isPlay = true;
                SoundMgr.Instance.PlayClip(SoundEnum.soundTips);
                StartCoroutine(ColorChange());
            }
        }

        public void CancleNoti()
        {
            if (isPlay)
            {
                Debug.Log("取消提示");
                this.isPlay = false;
            }
        }

        public void Select()
        {
            GetComponent<Button>().Select();

            GamePrimaryT18L3.Instance.SetPlayerPos(transform.position);

            ShowNumberHighlight();
        }

        /// <summary>
        /// The setter uses value as an index into both sprite arrays, so it has to be within their
        /// range. InitAnswer assigns values from 0 to 15.
        /// </summary>
        public int number
        {
            get
            {
                return _number;
            }

            set
            {
                _number = value;

                zhengchang.sprite = GamePrimaryT18L3.Instance.answerGreenNumber[value];
                gaoliang.sprite = GamePrimaryT18L3.Instance.answerYellowNymber[value];

            }
        }

        /// <summary>
        /// The game's AnswerOnClick starts by closing input and hiding every answer, so further
        /// clicks are ignored until controls reopen.
        /// </summary>
        public void OnClick()
        {
            GamePrimaryT18L3.Instance.AnswerOnClick(number, index);
            SoundMgr.Instance.PlayEffectConfirm();
        }

        public void ShowNumberNormal()
        {
            button.interactable = true;
            zhengchang.enabled = true;
            gaoliang.enabled = false;
        }

        public void ShowNumberHighlight()
        {
            gaoliang.enabled = true;
        }

        public void HideNumber()
        {
            button.interactable = false;
            zhengchang.enabled = false;
            gaoliang.enabled = false;
        }

        /// <summary>
        /// Green moves by 0.04 every 0.02 s between 1 and about 0.5, taking roughly 13 steps each
        /// way. Red and blue stay at 1, so the pulse tints toward magenta.
        /// </summary>
        IEnumerator ColorChange()
        {
            isPlay = true;
            float g = 1;

            bool add = false;

            while (isPlay)
            {
                yield return new WaitForSeconds(0.02f);

                if (add)
                {
                    g += 0.04f;
                    if (g >= 1)
                    {
                        add = false;
                    }
                }
                else
                {
                    g -= 0.04f;
                    if (g <= 0.5f)
                    {
                        add = true;
                    }
                }

                zhengchang.color = new Color(1, g, 1, 1);
                gaoliang.color = new Color(1, g, 1, 1);
            }

            // Reached on the first step after CancleNoti clears isPlay, which returns both images
            // to plain white.
            zhengchang.color = new Color(1, 1, 1, 1);
            gaoliang.color = new Color(1, 1, 1, 1);
        }

        public void OnSelect(BaseEventData eventData)
        {
            SoundMgr.Instance.PlayClip("T18L3CursorMove");
            // selectedObject is the newly selected object, so the player moves onto this button.
            GamePrimaryT18L3.Instance.SetPlayerPos(eventData.selectedObject.transform.position);
            ShowNumberHighlight();
        }

        public void OnDeselect(BaseEventData eventData)
        {
            // ShowNumberNormal also makes the button interactable again and turns gaoliang off.
            ShowNumberNormal();
        }
    }
}
