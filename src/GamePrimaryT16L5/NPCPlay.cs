/*
 * Keeps a Spine character on the looping daiji animation and lets callers play one of two one-shot
 * animations. Each one-shot hands back to daiji through its Complete callback. A static Instance
 * reaches the character without a reference.
 */
using ObteNor;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePrimaryT16L5
{
    public class NPCPlay : MonoBehaviourEx
    {
        public static NPCPlay Instance;
        SkeletonGraphic spine;

        void Awake()
        {
            Instance = this;
            spine = GetComponent<SkeletonGraphic>();
        }

        public void PlaySpine(SpineName name)
        {
            if (name == SpineName.daiji)
            {
                spine.AnimationState.SetAnimation(0, name.ToString(), true);

            }
            else if (name == SpineName.huidazhengque)
            {
                // The callback returns to the looping idle once this non-looping track ends.
                spine.AnimationState.SetAnimation(0, name.ToString(), false).Complete += (TrackEntry p) =>
                  {
                      PlaySpine(SpineName.daiji);
                  };

            }
            else if (name == SpineName.shuohua)
            {
                spine.AnimationState.SetAnimation(0, name.ToString(), false).Complete += (p) =>
                 {
                     PlaySpine(SpineName.daiji);
                 };
            }

        }

        public enum SpineName
        {
            daiji,
            huidazhengque,
            shuohua
        }

        void OnDestroy()
        {
            // Clearing the static avoids calls into a destroyed object.
            Instance = null;
        }
    }
}
