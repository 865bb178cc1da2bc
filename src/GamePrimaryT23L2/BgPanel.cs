/*
 * MonoBehaviourEx subclass that adds no fields or behaviour of its own.
 */
using UnityEngine;
using ObteNor;

namespace GamePrimaryT23L2
{
    public class BgPanel : MonoBehaviourEx
    {
        
    }
}
