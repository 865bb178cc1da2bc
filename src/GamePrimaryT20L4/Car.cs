/*
 * Drives the car. DriveCar starts the looping T20L4KaiCe clip and the looping che animation, and
 * Stop ends both. Through drives the car along x to 1000 over three seconds, then runs the
 * callback.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

namespace GamePrimaryT20L4
{ 
    public class Car : ObteNor.MonoBehaviourEx
    {
        SkeletonGraphic spine;
        void Awake()
        {
            spine = GetComponent<SkeletonGraphic>();
        }

        public void DriveCar()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T20L4KaiCe",true);
            spine.AnimationState.SetAnimation(0, "che", true);
            //播放开车的声音
        }

        public void Stop()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("T20L4KaiCe");
            spine.AnimationState.SetEmptyAnimations(0);
        }


        public void Through(System.Action callBack)
        {
            DriveCar();
            (transform as RectTransform).DOAnchorPosX(1000, 3f);
            // The callback is timed to match the 3 s tween; the car is not stopped afterwards.
            Delay(3f, callBack);
        }
    }
}
