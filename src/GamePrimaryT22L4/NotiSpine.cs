/*
 * Shows or hides a looping hint. Niti enables the graphic and plays "luxiantishi" plus the
 * one-based level, so level 0 plays "luxiantishi1". ConsleNoti clears track 0 and disables the
 * graphic, and Start calls it so the hint starts hidden.
 */
using UnityEngine;
using Spine.Unity;

namespace GamePrimaryT22L4
{
    public class NotiSpine : MonoBehaviour
    {
        SkeletonGraphic spine;
        private void Awake()
        {
            spine = GetComponent<SkeletonGraphic>();
        }
        private void Start()
        {
            ConsleNoti();
        }

        public void Niti(int level)
        {
            spine.enabled = true;
            level = level + 1;
            spine.AnimationState.SetAnimation(0, "luxiantishi"+level,true);
        }
        public void ConsleNoti()
        {
            spine.AnimationState.SetEmptyAnimations(0);
            spine.enabled = false;
        }
    }
}
