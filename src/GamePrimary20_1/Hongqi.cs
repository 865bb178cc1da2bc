/*
 * Finishing flag spawned at the end of a run: it scrolls like the other obstacles and reports the
 * level as passed on its first trigger contact.
 */
using UnityEngine;

namespace GamePrimary20_1
{
    public class Hongqi : MonoBehaviour, IBarrier
    {
        RectTransform rectTransform;
        Barriers mgr;
        bool isTrriger;

        void Awake()
        {
            this.rectTransform = this.transform as RectTransform;
        }

        void OnEnable()
        {
            // Reset on each activation so a pooled flag can report again when it is reused.
            isTrriger = false;
        }

        void Update()
        {

        }

        public string Name => this.name;

        public GameObject GameObject => this.gameObject;

        public RectTransform RectTransform => this.transform as RectTransform;

        public void Move(float speed)
        {
            if (this.rectTransform.anchoredPosition.x < -Screen.width / 2)
            {
                this.mgr.Recyle(this);
            }
            this.rectTransform.anchoredPosition -= new Vector2(speed, 0);
        }

        public void SetMgr(Barriers mgr)
        {
            this.mgr = mgr;
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            // Any collider counts, and only the first contact per activation calls OnLevelFinish.
            if (isTrriger)
            {
                return;
            }
            isTrriger = true;
            GamePrimary20_1.Instance.OnLevelFinish(true);
        }
    }
}
