/*
 * Spine character kept as a static instance set in Awake and cleared in OnDestroy. Jump plays
 * "tiaoyue" once, and when that entry completes, Idle loops "daiji".
 */
using UnityEngine;
using Spine.Unity;

namespace GamePrimaryT22L4
{
    public class NPCPlayer : MonoBehaviour
    {
        SkeletonGraphic spine;
        public static NPCPlayer Instance;
        private void Awake()
        {
            spine = GetComponent<SkeletonGraphic>();
            Instance = this;
        }
        private void OnDestroy()
        {
            Instance = null;
        }
        public void Jump()
        {
            spine.AnimationState.SetAnimation(0, "tiaoyue", false).Complete += (x) =>
            {
                Idle();
            };
        }
        public void Idle()
        {
            spine.AnimationState.SetAnimation(0, "daiji", true);
        }
    }
}
