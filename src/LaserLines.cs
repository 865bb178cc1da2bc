/*
 * Draws a one-shot laser from one object to another by filling a rotated, stretched image. It then
 * spawns an impact effect at the target and destroys both the effect and itself 0.7 seconds later.
 * Play returns the fill time so callers can wait for the hit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LaserLines : MonoBehaviour {

    private float moveTime;
    private bool isMove = false;

    private float normalDis = 0.25f;
    private float moveSpeed = 1.5f;

    private Image laser;

    private ParticleSystem[] particles;
    public GameObject effect;
    private GameObject effectGo;

    void Awake () {
        laser = transform.Find ("xian1").GetComponent<Image> ();
        // Stays hidden until Play is called.
        gameObject.SetActive (false);
    }

    public float Play (GameObject org, GameObject tar) {
        gameObject.SetActive (true);
        laser.fillAmount = 0;

        Vector3 fromTo = (tar.transform.position - org.transform.position).normalized;
        float dis = Vector3.Distance (tar.transform.position, org.transform.position);

        // Longer beams take longer but stay under half a second. Example: a distance of 1 gives 1
        // / 3.5, about 0.29 seconds.
        moveTime = dis / (moveSpeed + dis * 2);
        transform.position = org.transform.position;

        // Turns the object's down axis toward the target. The y scale stretches the image by a
        // quarter of the distance.
        Quaternion rot = Quaternion.FromToRotation (Vector3.down, fromTo);
        transform.transform.rotation = rot;

        transform.localScale = new Vector3 (1,dis * normalDis,1);

        isMove = true;
        laser.DOFillAmount (1, moveTime).SetEase (Ease.Linear).OnComplete (delegate {
            ShowEffect (org, tar);
            laser.fillAmount = 0;
        });

        return moveTime;
    }

    private void ShowEffect (GameObject org, GameObject tar) {
        effectGo = Instantiate (effect, transform.parent);
        particles = effectGo.transform.GetComponentsInChildren<ParticleSystem> (true);
        AddPartical ();

        effectGo.transform.position = new Vector3 (tar.transform.position.x, tar.transform.position.y, effectGo.transform.position.z);
        effectGo.gameObject.SetActive (true);
        Invoke ("HideEffect", 0.7f);
    }

    private void AddPartical () {
        foreach (var particle in particles) {
            var ren = particle.GetComponent<Renderer> ();
            // Particles tagged Respawn keep their shader.
            if (particle.gameObject.CompareTag ("Respawn")) { continue; }
            //修改shader为UI专用shader
            string shaderName = ren.material.shader.name;
            // Example: Particles/Additive becomes Mobile/Particles/Additive. Legacy
            // Shaders/Particles/Additive keeps its name, and since it does not start with Mobile,
            // its renderer is hidden.
            var counts = shaderName.Split ('/');

            if (counts.Length >= 2) {
                if (counts[1].Equals ("Alpha Blended")) {
                    shaderName = "Mobile/Particles/Additive";
                } else if (counts[1].Equals ("Additive")) {
                    shaderName = "Mobile/Particles/Additive";
                }
            }
            if (shaderName.Split ('/')[0] != "Mobile") {
                ren.enabled = false;
                ren.gameObject.SetActive (false);
            } else {
                ren.material.shader = Shader.Find (shaderName);
            }

        }
    }

    private void HideEffect () {
        Destroy (effectGo);
        // Destroys this laser as well, so each instance fires only once.
        Destroy (gameObject);
    }
}
