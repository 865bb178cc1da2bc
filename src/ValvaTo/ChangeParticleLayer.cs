/*
 * Adds a Canvas to this object in Awake, then in Start sets it to override sorting at order -1 and
 * gives every child particle renderer order -1.
 */
using UnityEngine;

namespace ValvaTo
{
    public class ChangeParticleLayer : MonoBehaviour
    {
        private ParticleSystem[] particles;
        private Canvas canvas;

        void Awake()
        {
            particles = transform.GetComponentsInChildren<ParticleSystem>(true);
            canvas = gameObject.AddComponent<Canvas>();
        }

        void Start()
        {
            AddPartical();
        }

        void AddPartical()
        {
            foreach (ParticleSystem particle in particles)
            {
                Renderer render = particle.GetComponent<Renderer>();
                // These canvas settings sit inside the loop, so with no particle systems the added
                // canvas keeps its defaults.
                canvas.overrideSorting = true;
                canvas.sortingOrder = -1;
                render.sortingOrder = -1;
            }
        }
    }
}
