/*
 * Destroys itself on Awake if the level has not started.
 */
using UnityEngine;
using ETHotfix;

public class T27L4Jiguang : MonoBehaviour
{
    public GamePrimaryT27L4 t27l4;
    public void Awake()
    {
        if (t27l4.isGameStart == false)
        {
            Destroy(gameObject);
        }
    }
}
