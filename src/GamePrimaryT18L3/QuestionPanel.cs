/*
 * Shows one numbered circle. Start finds the wenhao, yuan and shuzi child images and hides the
 * number. Setting number swaps the shuzi sprite using GamePrimaryT18L3.Instance.questionNumber,
 * and ShowNumber and HideNumber toggle yuan and shuzi only, leaving wenhao as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using ObteNor;
namespace GamePrimaryT18L3
{
    public class QuestionPanel : MonoBehaviourEx
    {
        private Image wenhao;
        private Image yuan;
        private Image shuzi;
        private int _number;
        public int index;
        private void Start()
        {
            wenhao = transform.Find("wenhao").GetComponent<Image>();
            yuan = transform.Find("yuan").GetComponent<Image>();
            shuzi = transform.Find("shuzi").GetComponent<Image>();
            HideNumber();
        }

        public int number
        {
            get
            {
                return _number;
            }
            // value must be a valid index into questionNumber. shuzi is found in Start, so setting
            // number before Start runs hits a null image.
            set
            {
                _number = value;
                var v = GamePrimaryT18L3.Instance.questionNumber[value];
                shuzi.sprite = v;
            }
        }

        public void ShowNumber()
        {
            yuan.enabled = true;
            shuzi.enabled = true;
        }

        public void HideNumber()
        {
            yuan.enabled = false;
            shuzi.enabled = false;
        }
    }
}
