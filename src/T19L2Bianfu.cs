/*
 * Animation-event relay for a flying enemy. The start event enables its bone follower and looping
 * idle. The start, halfway and end events each report this object to t19l2.
 */
using UnityEngine;
using ETHotfix;
using Spine.Unity;


//为蝙蝠播放动画。
public class T19L2Bianfu : MonoBehaviour
{
    public GamePrimaryT19L2 t19l2;
    public void OnStartMove() {
        GetComponentInChildren<BoneFollowerGraphic>().enabled = true;
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
        t19l2.AEnemyEnter(this.gameObject);
    }

    public void OnMiddleMove() {
        t19l2.AEnemyUpdateHalf(this.gameObject);
    }

    public void OnEndMove() {
        t19l2.AEnemyArrived(this.gameObject);
    }
}
