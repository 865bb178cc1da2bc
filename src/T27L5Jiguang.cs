/*
 * When the laser hits any object carrying T27L5Diji, it reports the hit to instance and destroys
 * itself; other collisions leave it alive.
 */
using UnityEngine;
using ETHotfix;

public class T27L5Jiguang : MonoBehaviour
{
    public GamePrimaryT27L5 instance;
    public void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.GetComponent<T27L5Diji>() != null)
        {
            instance.HitADiji(col.gameObject);
            Destroy(gameObject);
        }
    }
}
