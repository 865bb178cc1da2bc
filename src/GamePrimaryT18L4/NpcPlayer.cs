/*
 * Plays the NPC's Spine animations on track 0 through a static Instance, which is set in Awake and
 * cleared in OnDestroy.
 */
using Spine.Unity;
using UnityEngine;

namespace GamePrimaryT18L4
{
    public class NpcPlayer : MonoBehaviour
    {
        public enum SpineName
        {
            daiji,
            dianti,
            huidazhengque
        }
        public static NpcPlayer Instance;
        public SkeletonGraphic spine;


        void Awake()
        {
            spine = GetComponent<SkeletonGraphic>();
            Instance = this;
        }
        void OnDestroy()
        {
            spine = null;
            Instance = null;
        }

        public void PlaySpine(SpineName name)
        {
            // daiji loops; any other animation plays once, and its Complete handler switches back
            // to the looping daiji, so the NPC always ends up back on daiji.
            if (name == SpineName.daiji)
            {
                // The enum member's name is used as the Spine animation name, so the members must
                // match animation names in the skeleton data.
                spine.AnimationState.SetAnimation(0, name.ToString(), true);
            }

            else
            {
                spine.AnimationState.SetAnimation(0, name.ToString(), false).Complete +=
                    p =>
                    {
                        PlaySpine(SpineName.daiji);
                    };
            }
        }
    }
}
