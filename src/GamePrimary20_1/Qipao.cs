/*
 * Key bubble obstacle. It scrolls left with the others and spawns at a random point from the
 * manager's BornPosition list. On contact it plays a pop animation and adds one key to the top
 * bar.
 */
using Spine.Unity;
using UnityEngine;

namespace GamePrimary20_1
{
    public class Qipao : MonoBehaviour, IBarrier
    {
        RectTransform rectTransform;
        SkeletonGraphic skeleton;
        Barriers mgr;

        void Awake()
        {
            this.rectTransform = this.transform as RectTransform;
            skeleton = this.GetComponent<SkeletonGraphic>();
        }

        void OnEnable()
        {
            // Restarts the idle animation each time the pooled object is re-enabled, which
            // replaces the pop animation from its last use.
            skeleton.AnimationState.SetAnimation(0, "daiji", false);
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
            // New resets the position before calling this, so the random spawn point replaces the
            // prefab's position; any index of the list can be picked.
            var index = Random.Range(0, mgr.BornPosition.Count);
            this.rectTransform.anchoredPosition = mgr.BornPosition[index];
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T20L1GetKey", false, 1.0f);
            skeleton.AnimationState.SetAnimation(0, "qipao", false);
            // The bubble is not recycled here, so it keeps scrolling until it leaves the screen;
            // TopUI caps the key count at three.
            GamePrimary20_1.Instance.UI.Add();
        }
    }
}
