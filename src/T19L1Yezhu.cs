/*
 * Drives an enemy's Spine animations from animation events. OnBeginMove loops the walk. OnEndMove
 * plays the attack sound and a one-shot attack, reports the hit on the character to t19l1 and
 * attaches e, so the looping idle starts when the attack finishes. e is only built in Start, so an
 * OnEndMove before Start attaches nothing.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using ETHotfix;

public class T19L1Yezhu : MonoBehaviour
{
    public GamePrimaryT19L1 t19l1;
    //播放后续动画。
    private Spine.AnimationState.TrackEntryDelegate e;

    public void Start()
    {
        //播放后续动画。
        e = delegate
        {
            this.GetComponent<SkeletonGraphic>().AnimationState.Complete -= e;
            this.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);//播放后续动画。 
        };
    }
    public void OnBeHit()
    {

        if (e != null)
        {
            this.GetComponent<SkeletonGraphic>().AnimationState.Complete -= e;
        }
    }

    public void OnBeginMove() {
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"zou",true);
    }

    public void OnEndMove() {
        SingletonMono<SoundMgr>.Instance.PlayClip("T19L1YezhuGongji", false, 1);
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += e;
        t19l1.CharacterSelfBeHit();
    }

    private void OnDestroy()
    {
        gameObject.GetComponent<SkeletonGraphic>().Clear();
    }
}
