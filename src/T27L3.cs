/*
 * Enables the ship's 2D collider 0.3 seconds after Start. After that, any collision with an object
 * named "1" that has a contact point is reported to t27l3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ETHotfix;

public class T27L3 : MonoBehaviour
{
    public GamePrimaryLevel3Panel t27l3;

    public Collider2D polygon;
    void Start()
    {
        StartCoroutine(yieldAwake());
    }

    IEnumerator yieldAwake()
    {
        yield return new WaitForSeconds(0.3f);
        polygon.enabled = true;
    }

    // 飞船
    void OnCollisionEnter2D(Collision2D coll)
    {
        // 飞船碰到了陨石
        if (coll.gameObject.name == "1" && coll.contacts.Length > 0)
        {
            t27l3.FeichuanBeihui(coll.contacts[0].point);
        }
    }
}
