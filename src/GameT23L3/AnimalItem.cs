/*
 * Wraps one animal's Spine SkeletonGraphic and sets its track 0 animation for the entry, idle,
 * run, correct and wrong states. An item whose data is 4 uses its own names (a zheng_ prefix, or
 * ce_pao for running); every other value uses the plain names. The order, seconds and origionPos
 * fields are not used by these methods.
 */
using UnityEngine;

namespace GameT23L3 {
    class AnimalItem
    {
        public GameObject obj;
        public int data;
        public int order;
        public float seconds;
        public Vector2 origionPos;
        /// <summary>
        /// Plays the entry animation once, then queues the matching idle loop with no delay so the
        /// animal settles into daiji or zheng_daiji.
        /// </summary>
        public void Show()
        {
            if (data == 4)
            {
                obj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "zheng_ruchang", false);
                obj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "zheng_daiji", true, 0f);
            }
            else
            {
                obj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                obj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 0f);
            }
        }
        public void Idle()
        {
            if (data == 4)
            {
                obj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "zheng_daiji", true);
            }
            else
            {
                obj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }
        }
        public void Run()
        {
            if (data == 4)
            {
                obj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ce_pao", true);
            }
            else
            {
                obj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pao", true);
            }
        }
        /// <summary>
        /// Win and Lose loop their animation until another method replaces track 0.
        /// </summary>
        public void Win()
        {
            if (data == 4)
            {
                obj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "zheng_huidazhengque", true);
            }
            else
            {
                obj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", true);
            }
        }
        public void Lose()
        {
            if (data == 4)
            {
                obj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "zheng_huidacuowu", true);
            }
            else
            {
                obj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", true);
            }
        }
    }
}
