/*
 * On any 3D collision, ends the game at the first contact point.
 */
using UnityEngine;
using ETHotfix;

public class T27L2Collider : MonoBehaviour
{

    public GamePrimaryT27L2 t27l2Instance;

    void OnCollisionEnter(Collision collision)
    {
        t27l2Instance.SetGameOver(collision.contacts[0].point, gameObject, false);
    }
}
