/*
 * Switches a hazard on at intervals. With its collider off it counts down a random 1.5 to 4
 * seconds, then enables the collider, plays a sound and the one-shot yanwu animation, and turns
 * the collider off again when that animation completes.
 */
using UnityEngine;
using Spine;

namespace GamePrimaryT23L2
{
    public class Smoke : Enemy
    {
        private Spine.Unity.SkeletonGraphic skeleton;
        private BoxCollider2D boxCollider2D;
        private float timer = 2f;

        private void InitTimer()
        {
            // A new interval is drawn after each attack, so the timing varies.
            this.timer = Random.Range(1.5f, 4f);
        }

        // Start is called before the first frame update
        void Start()
        {
            InitTimer();
            skeleton = GetComponent<Spine.Unity.SkeletonGraphic>();
            skeleton.AnimationState.Complete += SpineComplete;
            boxCollider2D = GetComponent<BoxCollider2D>();
            boxCollider2D.enabled = false;
        }

        private void SpineComplete(Spine.TrackEntry trackentry)
        {
            boxCollider2D.enabled = false;
        }

        private void OnDestroy()
        {
            skeleton = null;
        }

        // Update is called once per frame
        void Update()
        {
            // The countdown runs only while the collider is off, so a new attack cannot start
            // before the current animation finishes.
            if (!boxCollider2D.enabled)
            {
                timer -= Time.deltaTime;
                if (timer <= 0)
                {
                    InitTimer();
                    Attakc();
                }
            }
        }

        private void Attakc()
        {
            boxCollider2D.enabled = true;
            SingletonMono<SoundMgr>.Instance.PlayClip("T23L2YanWu", false, 1f);
            this.skeleton.AnimationState.SetAnimation(0, "yanwu", false);
        }
    }
}//end of namespace
