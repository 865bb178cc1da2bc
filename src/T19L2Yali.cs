/*
 * Animation-event relay for one character. Begin events loop the idle animation, end events notify
 * t19l2, and OnBeginFade returns the skeleton to its setup pose with all tracks cleared. OnEndFade
 * and OnEndEnter both call t19l2.OnEndEnter.
 */
using UnityEngine;
using Spine.Unity;
using ETHotfix;

public class T19L2Yali : MonoBehaviour
{
    public GamePrimaryT19L2 t19l2;
    public void OnBeginMove()
    {
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
    }
    public void OnEndMove()
    {
        t19l2.OnEndMove();
    }

    public void OnBeginFade()
    {
        SetDefaultSpineAnimation(gameObject);
    }

    public void OnEndFade() {
        t19l2.OnEndEnter();
    }

    public void OnBeignEnter()
    {
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji",true);
    }

    public void OnEndEnter() {
        t19l2.OnEndEnter();
    }
    void SetDefaultSpineAnimation(GameObject g)
    {
        SkeletonGraphic s = g.GetComponent<SkeletonGraphic>();
        // Skips the reset while the skeleton has not been built yet.
        if (s.Skeleton != null)
        {
            s.Skeleton.SetToSetupPose();
            s.AnimationState.ClearTracks();
        }
    }
}
