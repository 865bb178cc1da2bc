/*
 * A rotatable card in a level. The card's image starts at a random quarter turn, and each click
 * turns it a further 90 degrees with a 0.5 s tween. When that tween ends, the card reports to
 * GamePrimaryT18L4.Instance.CardRotateEnd with the level that owns it. LevelBase calls Init to
 * scramble and enable the card, ButtonFalse to disable it, and IsRight to check it. The angle is
 * kept as an index into the shared cardDir table, so Awake must run before Init or any click.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GamePrimaryT18L4
{
    public class CardItem : ObteNor.MonoBehaviourEx, ISelectHandler
    {
        public Image image;
        LevelBase levelBase;

        /// <summary>
        /// Shared by all cards and rebuilt by each Awake; index i maps to -90 * i degrees, so index
        /// 1 is -90 and index 3 is -270.
        /// </summary>
        static System.Collections.Generic.List<int> cardDir;
        /// <summary>
        /// Not set in this class, so it stays 0 and a card counts as right only when its index is
        /// back at 0, which is 0 degrees.
        /// </summary>
        int orgDir;
        int currentDirIndex;
        Button button;

        void Awake()
        {
            image = transform.Find("Image").GetComponent<Image>();

            cardDir = new System.Collections.Generic.List<int>
            {
                0,
                -90,
                -180,
                -270
            };

            button = GetComponent<Button>();
            button.onClick.AddListener(OnClick);
        }

        void OnDestroy()
        {
            cardDir = null;
        }
        public void Init(LevelBase levelBase)
        {
            this.levelBase = levelBase;
            button.enabled = true;
            Rotacard(0.5f);
        }

        public void ButtonFalse()
        {
            button.enabled = false;
        }

        public bool IsRight()
        {
            return orgDir == currentDirIndex;
        }

        public void OnClick()
        {
            CardOnClick(0.5f);
        }

        private void CardOnClick(float time)
        {            
            AddDir();
            var angleZ = cardDir[currentDirIndex];
            SingletonMono<SoundMgr>.Instance.PlayClip("T18L4CardRatate",false,1f);           
            // Kills any running tween on the image so rapid clicks don't stack rotations; the new
            // tween goes straight to the next table angle.
            DOTween.Kill(image.transform);
            image.transform.DORotate(new Vector3(0, 0, angleZ), time).OnComplete(() => {
                GamePrimaryT18L4.Instance.CardRotateEnd(levelBase);
            });         
        }


        private void Rotacard(float time)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T18L4CardRatate", false, 1f);
            // The int overload of Random.Range excludes the upper bound, so the start index is 1,
            // 2 or 3 and a card never starts in its right position.
            var dir = Random.Range(1, 4);
            currentDirIndex = dir;
            var angleZ = cardDir[dir];
            image.transform.DORotate(new Vector3(0, 0, angleZ), time);
        }


        public void AddDir()
        {
            // Wraps 3 back to 0: a card at index 3 (-270 degrees) goes to index 0 (0 degrees)
            // after one more click.
            currentDirIndex++;
            currentDirIndex = currentDirIndex % 4;
        }

        public void OnSelect(BaseEventData eventData)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectSelect);
            CursorMgr.Instance.cursor = transform.position;
        }
    }
}
