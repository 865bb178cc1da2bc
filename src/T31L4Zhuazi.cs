/*
 * Grabs the first object the claw collides with while it is free. getItem blocks further grabs,
 * and the "guan" animation plays. After 0.2 s the rope is disabled, stopping its Update. At 0.7 s
 * the rope is re-enabled, the object is parented under the claw and the rope retracts with it.
 */
using System;
using ETHotfix;
using Spine.Unity;
using UnityEngine;
using Solraro;

public class T31L4Zhuazi : MonoBehaviour
{
    public bool getItem;
    public GamePrimaryT31L4 instance;
    public T31L4Rope rope;

    private void OnCollisionEnter(Collision other)
    {
        if (!getItem)
        {
            getItem = true;
            GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guan", false);
            DelayDo(() => { rope.enabled = false; }, 0.2f);
            DelayDo(() =>
            {
                rope.enabled = true;
                other.gameObject.transform.parent = gameObject.transform;
                // Places the caught object 50 units down the claw's local y axis.
                other.gameObject.transform.localPosition = new Vector3(0, -50, 0);
                rope.GetItem(other.gameObject);
            }, 0.7f);
        }
    }

    /// <summary>
    /// Each call adds a new DelayPlayer component to this object.
    /// </summary>
    private DelayPlayer DelayDo(Action action, float v)
    {
        var p = gameObject.AddComponent<DelayPlayer>();
        return p.DelayDo(action, v);
    }
}
