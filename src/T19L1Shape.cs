using UnityEngine;
using Spine.Unity;

public class T19L1Shape : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        // Clears the SkeletonGraphic when this object is destroyed.
        gameObject.GetComponent<SkeletonGraphic>().Clear();
    }
}
