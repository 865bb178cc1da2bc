/*
 * Holds a reference to the level controller for this ship object.
 */
using UnityEngine;
using ETHotfix;

public class T29L4Feichuan : MonoBehaviour
{
    public GamePrimaryT29L4 instance;


    public void OnCollisionEnter(Collision other)
    {
    }
}
