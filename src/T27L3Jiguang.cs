/*
 * When the laser hits a collider whose parent is named "2", it reports the contact point, the
 * parent and the collision to t27l3, then destroys itself.
 */
using UnityEngine;
using ETHotfix;

public class T27L3Jiguang : MonoBehaviour
{
    public GamePrimaryLevel3Panel t27l3;
    // 激光
    void OnCollisionEnter2D(Collision2D coll)
    {
        // 激光碰撞到了陨石
        GameObject daodanGO = coll.gameObject.transform.parent.gameObject;
        if (daodanGO.name == "2" && coll.contacts.Length > 0)
        {
            // 去掉陨石
            t27l3.YunshiBeihui(coll.contacts[0].point, daodanGO, coll);
            // 去掉激光
            GameObject.Destroy(gameObject);
        }
    }
}
