/*
 * Laser destroyed on its first collision, unless that collision is with the ship. If it hit a
 * listed enemy, that enemy is destroyed through instance first.
 */
using UnityEngine;
using ETHotfix;

public class T29L5Jiguang : MonoBehaviour
{
    public GamePrimaryT29L5 instance;


    bool used = false;
    public void OnCollisionEnter(Collision other)
    {
        if (used)
            return;
        var id = other.gameObject.GetInstanceID();

        // Hitting the ship neither counts nor destroys the laser.
        if (id == instance.feichuanInstanceID)
            return;

        if (instance.enemysIDs.Contains(id))
        {
            instance.DestryAEnemy(other.gameObject);
            used = true;
        }
        Destroy(gameObject);
    }
}
