/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;

namespace GamePrimaryT22L4
{
    public class FollowPath : MonoBehaviour
    {

    }
}
