/*
 * A target marker. Start loads its hint animation and freezes it with timeScale 0. Play runs the
 * animation once and hides the object when it completes. SetAsFirstSibling moves the marker to the
 * back of the draw order.
 */
using UnityEngine;
using Spine.Unity;

namespace GamePrimary22_2
{
    public class TargetBox : Node
    {
        [SpineAnimation]
        public string tixingName;

        private SkeletonGraphic skeleton;
        void Start()
        {
            skeleton = GetComponent<SkeletonGraphic>();
            // The material's shader is swapped to Spine's premultiplied-alpha SkeletonGraphic
            // shader before the first animation is set.
            skeleton.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            Init();
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void Init()
        {
            skeleton.AnimationState.SetAnimation(0, tixingName, false);
            // Setting the animation and then zeroing timeScale holds the marker on its first frame
            // until Play runs.
            skeleton.timeScale = 0;
        }

        public override void Play()
        {
            skeleton.timeScale = 1;
            skeleton.AnimationState.SetAnimation(0, tixingName, false).Complete += (trackEntry) => { 
                gameObject.SetActive(false);
            };
        }

        public override void SetAsFirstSibling()
        {
            transform.SetAsFirstSibling();
        }
    }
}
