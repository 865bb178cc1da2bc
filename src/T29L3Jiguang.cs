/*
 * Laser that removes the first enemy it hits whose instance ID is in tempEnemiesID, then destroys
 * itself. Collisions with anything else leave it flying.
 */
using UnityEngine;
using ETHotfix;

public class T29L3Jiguang : MonoBehaviour
{
    public GamePrimaryT29L3 instance;

    bool used = false;

    public void OnCollisionEnter(Collision other)
    {
        if(used == false)
        {
            if (instance.tempEnemiesID.Contains(other.gameObject.GetInstanceID()))
            {
                used = true;
                instance.DestroyTempDiji(other.gameObject, true);
                Destroy(gameObject);
            }
        }
    }
}
