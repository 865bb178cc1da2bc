/*
 * When the player collides with an object listed in tempEnemiesID, that enemy is destroyed through
 * instance and the player's health is reduced.
 */
using UnityEngine;
using ETHotfix;

public class T29L3Player : MonoBehaviour
{
    public GamePrimaryT29L3 instance;

    public void OnCollisionEnter(Collision other)
    {
        if (instance.tempEnemiesID.Contains(other.gameObject.GetInstanceID()))
        {
            instance.DestroyTempDiji(other.gameObject, true);
            instance.ReduceHealth();
        }
    }
}
