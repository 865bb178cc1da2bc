/*
 * Fish variant that plays its own sound on every effective hit. Only from idle "daiji" does it
 * pick "gongji1" when the player's local y is at or above its own, and "gongji2" otherwise; Fish's
 * Complete handler then returns it to idle.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace GamePrimaryT23L2 
{
    public class Octopus : Fish
    {
        protected override void PlayAttack(NpcPlayer player)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T23L2ZhangYu");
            if (skeleton.AnimationState.GetCurrent(0).Animation.Name == "daiji")
            {
                if (player.transform.localPosition.y >= this.transform.localPosition.y)
                {
                    skeleton.AnimationState.SetAnimation(0, "gongji1", false);
                }
                else
                {
                    skeleton.AnimationState.SetAnimation(0, "gongji2", false);
                }
            }
            
        }
    }

}
