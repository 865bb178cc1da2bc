/*
 * Consumes a star when a Player-tagged collider enters it: the effect spawns at the star under its
 * grandparent, with an additive shader on it and on each child. A sound plays, the effect is
 * destroyed after a second and the star is hidden.
 */
using UnityEngine;

public class StarCtrl : MonoBehaviour
{
    public GameObject effect;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            GameObject go = Instantiate(effect, transform.parent.parent);
            go.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            for (int i = 0; i < go.transform.childCount; i++)
            {
                go.transform.GetChild(i).GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            }
            go.transform.position = transform.position;
            SingletonMono<SoundMgr>.Instance.PlayClip("T30L1EatStar", false);
            Destroy(go, 1f);
            gameObject.SetActive(false);
        }
    }
}
