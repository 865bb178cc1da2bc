/*
 * Enemy bullet that, on hitting instance.feichuan, reports the first contact point to TryHitPlayer
 * and destroys itself; other hits are ignored.
 */
using UnityEngine;
using ETHotfix;

public class T29L3EnemyBullet : MonoBehaviour
{
    public GamePrimaryT29L3 instance;
    public void OnCollisionEnter(Collision other)
    {
        if(other.gameObject == instance.feichuan)
        {
            if(other.contacts.Length > 0)
                instance.TryHitPlayer(other.contacts[0].point);
            Destroy(gameObject);
        }
    }
}
