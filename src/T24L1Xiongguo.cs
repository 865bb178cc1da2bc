/*
 * Animation-event handlers that play the jump sound and set one of four looping Spine jump
 * animations on track 0: front or back, right or left.
 */
using UnityEngine;
using ETHotfix;
using Spine.Unity;

public class T24L1Xiongguo : MonoBehaviour
{
    public GamePrimaryT24L1 t24l1;

    public void PlaySounXiongguoTiao() {
        Debug.Log("...");
        SingletonMono<SoundMgr>.Instance.PlayClip("T24L1XiongguoTiao",false,1);
    }
    public void FrontTiaoYou()
    {
        PlaySounXiongguoTiao();
        // Looping is on, so the jump repeats until another call replaces track 0.
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_tiaoyou", true);
    }

    public void FrontTiaoZuo()
    {
        PlaySounXiongguoTiao();
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_tiaozuo", true);
    }

    public void BackTiaoYou()
    {
        PlaySounXiongguoTiao();
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "B_tiaoyou", true);
    }

    public void BackTiaoZuo()
    {
        PlaySounXiongguoTiao();
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "B_tiaozuo", true);
    }
}
