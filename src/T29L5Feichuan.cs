/*
 * Ship moved by a CharacterController. Touching anything with a SphereCollider destroys it;
 * otherwise, touching a CheckT29L5 object counts as arrival.
 */
using UnityEngine;
using ETHotfix;

public class T29L5Feichuan : MonoBehaviour
{
    public GamePrimaryT29L5 instance;

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.gameObject.GetComponent<SphereCollider>() != null)
        {
            instance.DestroyFeichuan();
        }
        else if (hit.gameObject.GetComponent<CheckT29L5>() != null)
        {
            instance.Arrive();
        }
    }
}
