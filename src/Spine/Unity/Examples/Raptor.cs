/*
 * Five seconds after start, through the GameTool delay helper, loops the "yun" animation on track
 * 0 of this object's SkeletonGraphic.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity.Examples
{
    public class Raptor : MonoBehaviour
    {
        SkeletonGraphic skeletonAnimation;

        void Start()
        {
            skeletonAnimation = GetComponent<SkeletonGraphic>();

            //5秒显示

            SingletonMono<GameTool>.Instance.DelaySeconds(5f, (()=>{
                skeletonAnimation.AnimationState.SetAnimation(0,"yun", true);
            }));

           
        }

        IEnumerator GunGrabRoutine()
        {
            yield return new WaitForSeconds(5f);
        }


    }
}
