/*
 * Looks up the object's DOTweenAnimation on Awake and keeps it in a private field.
 */
using UnityEngine;
using ObteNor;
using DG.Tweening;

namespace GamePrimaryT23L4
{
    public class BGMove : MonoBehaviourEx
    {
        private DOTweenAnimation tween;

        private void Awake()
        {
            tween = GetComponent<DOTweenAnimation>();
        }
    }
}
