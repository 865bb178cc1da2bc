/*
 * Bullet destroyed on its first collision. It reduces health only if the game has started and the
 * hit object's instance ID equals instance.playerID.
 */
using UnityEngine;
using ETHotfix;

public class T29L2Zidan : MonoBehaviour
{
    public GamePrimaryT29L2 instance;

    private bool used = false;

    public void OnCollisionEnter(Collision other)
    {
        if(used == false)
        {
            used = true;
            if (instance.isGameStart && other.gameObject.GetInstanceID() == instance.playerID)
            {
                instance.ReduceHealth();
            }
        }
        Destroy(gameObject);
    }
}
