/*
 * Enemy with a Spine idle loop. Start caches the graphic, subscribes to Complete so any finished
 * non-looping animation returns to looping "daiji", and starts that loop; OnDestroy unsubscribes.
 * PlayAttack plays "gongji" only when "daiji" is current, so the repeated damage calls do not
 * restart an attack in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

namespace GamePrimaryT23L2 
{
    public class Fish : Enemy
    {
        protected SkeletonGraphic skeleton;
        private void Awake()
        {
           
        }
        // Start is called before the first frame update
        void Start()
        {
            skeleton = GetComponent<SkeletonGraphic>();
            skeleton.AnimationState.Complete += Complete;

            skeleton.AnimationState.SetAnimation(0, "daiji", true);

        }

        void Complete(TrackEntry trackentry)
        {
            skeleton.AnimationState.SetAnimation(0, "daiji", true);
        }
        private void OnDestroy()
        {
            skeleton.AnimationState.Complete -= Complete;
        }

        protected override void PlayAttack(NpcPlayer player)
        {
            if (skeleton.AnimationState.GetCurrent(0).Animation.Name == "daiji")
            {
                skeleton.AnimationState.SetAnimation(0, "gongji", false);
            }
        }

        /// <summary>
        /// Sets the local scale from the world scale with x negated, then tilts 30 degrees around z
        /// if the world x scale is now negative, or resets the rotation otherwise.
        /// </summary>
        public void Over()
        {
            transform.localScale = new Vector3(-transform.lossyScale.x, transform.lossyScale.y, transform.lossyScale.z);
            if (transform.lossyScale.x<0)
            {
                transform.localEulerAngles=new Vector3(0,0,30);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
    }

}
