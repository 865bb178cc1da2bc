/*
 * Enemy whose hit plays a sound and "pengzhuang" once. Update moves the box collider's horizontal
 * offset to a random value between -1 and 1 about once per second, keeping the vertical offset, so
 * the damaging area shifts along x.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace GamePrimaryT23L2
{
    public class SpikeTrap : Enemy
    {
        SkeletonGraphic skeleton;
        BoxCollider2D collider2;
        float timer = 0;
        private void Awake()
        {
            skeleton = GetComponent<SkeletonGraphic>();
            collider2 = GetComponent<BoxCollider2D>();
        }
        protected override void PlayAttack(NpcPlayer player)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T23L2DiCi");
            skeleton.AnimationState.SetAnimation(0, "pengzhuang", false);
        }

        private void Update()
        {
            timer += Time.deltaTime;
            if (timer > 1)
            {
                // Resetting to zero instead of subtracting one makes each interval slightly longer
                // than a second.
                timer = 0;
                collider2.offset = new Vector2(Random.Range(-1f, 1f), collider2.offset.y);
            }
        }
    }

}
