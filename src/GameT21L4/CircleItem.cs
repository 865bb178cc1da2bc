/*
 * Empty MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace GameT21L4
{
    public class CircleItem : MonoBehaviour
    {
    }
}
