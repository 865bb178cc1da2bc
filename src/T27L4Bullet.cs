/*
 * Every 2D collision destroys the other object; health is reduced only when a contact point
 * exists.
 */
using UnityEngine;
using ETHotfix;

public class T27L4Bullet : MonoBehaviour
{
    public GamePrimaryT27L4 t27l4;
    public void OnCollisionEnter2D(Collision2D coll)
    {
        // 减血
        if (coll.contacts.Length > 0)
            t27l4.ReduceHealth(coll.contacts[0].point);

        GameObject.Destroy(coll.gameObject);
    }
}
