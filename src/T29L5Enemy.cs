/*
 * Holds a reference to the level controller on an enemy object.
 */
using UnityEngine;
using ETHotfix;

public class T29L5Enemy : MonoBehaviour
{
    public GamePrimaryT29L5 instance;
}
