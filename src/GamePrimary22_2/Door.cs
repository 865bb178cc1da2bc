/*
 * A Spine-animated door. Kai plays "kai" and, when that animation completes, raises OnKaiFinish
 * and plays the door sound. Close plays "guan" two seconds after Kai was called.
 */
using System;
using UnityEngine;
using Spine.Unity;
using Spine;

namespace GamePrimary22_2
{
    public class Door : Node
    {
        public Action OnKaiFinish;

        private SkeletonGraphic skeleton;
        // Start is called before the first frame update
        void Start()
        {
            skeleton = GetComponent<SkeletonGraphic>();
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void Kai()
        {
            // The Complete handler is attached to this track entry only, so it fires once per Kai
            // call.
            skeleton.AnimationState.SetAnimation(0, "kai", false).Complete += (trackEntry) =>
            {
                if (OnKaiFinish != null)
                {
                    OnKaiFinish();
                }
                SoundMgr.Instance.PlayClip("T22L2KaiMen");
            };
            // The two seconds are counted from the Kai call, not from the end of the open
            // animation.
            Invoke("Close", 2 + 0);
        }

        private void Close()
        {
            skeleton.AnimationState.SetAnimation(0, "guan", false);
        }
    }

}
