/*
 * Prepares the Spine graphics and particles under this object in Start. Every SkeletonGraphic,
 * inactive ones included, gets the premultiplied-alpha SkeletonGraphic shader. Every particle
 * system moves to the GameParticle layer and then either gets a Mobile particle shader or is
 * switched off. Awake only gathers the components, so children added after Awake are not handled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValvaTo
{
    /// <summary>
    /// 给spine挂载SkeletonGraphic( Shader满足UGUI)
    /// </summary>
    public class AddSpineShader : MonoBehaviour
    {
        private Spine.Unity.SkeletonGraphic[] spines;
        private ParticleSystem[] particles;
        void Awake()
        {
            spines = transform.GetComponentsInChildren<Spine.Unity.SkeletonGraphic>(true);
            particles = transform.GetComponentsInChildren<ParticleSystem>(true);
        }

        void Start()
        {
            AddShader();
            AddPartical();
        }



        //处理屏幕空间下，粒子遮罩的影响
        void AddShader()
        {
            foreach (Spine.Unity.SkeletonGraphic spine in spines)
            {
                spine.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
        void AddPartical()
        {

            foreach (ParticleSystem particle in particles)
            {
                // The layer change comes before the Respawn tag check, so tagged particles still
                // move to GameParticle but keep their shader.
                ChangeLayer(particle.transform, "GameParticle");

                Renderer render = particle.GetComponent<Renderer>();
            
                if (particle.gameObject.CompareTag("Respawn"))
                {
                    continue;
                }

                string shader = render.material.shader.name;
             
                // Only the second path segment is tested: Particles/Alpha Blended and
                // Particles/Additive both become Mobile/Particles/Additive.
                string[] stringArray = shader.Split('/');
                if (stringArray.Length >= 2)
                {

                    if (stringArray[1].Equals("Alpha Blended"))
                    {
                        shader = "Mobile/Particles/Additive";
                    }
                    else if (stringArray[1].Equals("Additive"))
                    {
                        shader = "Mobile/Particles/Additive";
                    }
                }
                
                // Any name whose first segment is still not Mobile, such as Particles/Standard
                // Unlit, disables the renderer and deactivates its object; Mobile names are looked
                // up and applied instead.
                if (shader.Split('/')[0] != "Mobile")
                {
                    render.enabled = false;
                    render.gameObject.SetActive(false);
                }
                else
                {
                    render.material.shader = Shader.Find(shader);
                }

                
            }
        }

        void ChangeLayer(Transform trans, string targetLayer)
        {
            // NameToLayer returns -1 for an undefined layer; then only a log line is written and
            // the layer stays as it was.
            if (LayerMask.NameToLayer(targetLayer) == -1)
            {
                Debug.Log("Layer中不存在,请手动添加LayerName");
            }
            else
            {
                trans.gameObject.layer = LayerMask.NameToLayer(targetLayer);
            }
        }
    }

}
