/*
 * Holds a single static reference to the scene's GamePrimaryT9L5 and clears it when destroyed.
 */
using ETHotfix;
using UnityEngine;

public class DataManagerT9L5 : MonoBehaviour
{
    public static DataManagerT9L5 instance;
    public GamePrimaryT9L5 gamePrimaryT9L5;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        gamePrimaryT9L5 = null;
        instance = null;
    }
}
