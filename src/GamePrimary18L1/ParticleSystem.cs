/*
 * Declares an empty component; inside this namespace, the name ParticleSystem refers to this class
 * rather than UnityEngine's.
 */
using UnityEngine;

namespace GamePrimary18L1
{
    public class ParticleSystem : MonoBehaviour
    {
    }
}
