/*
 * Animation-event handlers for a jumping character. Each jump plays the same one-shot sound, sets
 * a non-looping Spine animation on track 0 and records a direction with primaryT17L4.AddInputID.
 * The last event ends the prologue.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using ETHotfix;

public class T17L4Tiao : MonoBehaviour
{
    public GamePrimaryT17L4 primaryT17L4;
    public void Tiaoqian()
    {
        SingletonMono<SoundMgr>.Instance.PlayClip("T17L4YezhuguaiTiao", false, 1);
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao_qian", false);
        primaryT17L4.AddInputID((int)GameDirection.Left);
    }
    public void TiaoXia()
    {
        SingletonMono<SoundMgr>.Instance.PlayClip("T17L4YezhuguaiTiao", false, 1);
        // Uses the same animation as Tiaoqian; only the recorded direction differs.
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao_qian", false);
        primaryT17L4.AddInputID((int)GameDirection.Down);
    }

    public void TiaoHou() {
        SingletonMono<SoundMgr>.Instance.PlayClip("T17L4YezhuguaiTiao", false, 1);
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao_zuo", false);
        primaryT17L4.AddInputID((int)GameDirection.Right);
    }

    public void TiaoZuihou()
    {
        primaryT17L4.PrologueEnd();
    }
}
