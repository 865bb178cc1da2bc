/*
 * Reusable particle effect: hidden on Awake, and Show places it at a point and turns it off again
 * three seconds later.
 */
using ObteNor;
using UnityEngine;

namespace GamePrimary18L5
{
    public class ParticleObj : MonoBehaviourEx
    {
        public static ParticleObj Instance;
        void Awake()
        {
            Instance = this;
            gameObject.SetActive(false);
        }
        private void OnDestroy()
        {
            Instance = null;
        }

        public void Show(Vector3 pos)
        {
            transform.position = pos;
            gameObject.SetActive(true);
            Delay(3, () =>
             {
                 gameObject.SetActive(false);
             });
        }
    }
}
