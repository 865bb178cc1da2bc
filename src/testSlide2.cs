/*
 * Demo that logs one message for each end-of-slide direction (right, up, left, down).
 */
using Solraro;
using UnityEngine;

public class testSlide2 : MonoBehaviour
{
    int dir = 0;
    // Start is called before the first frame update
    void Start()
    {
        gameObject.AddSlideEvent()
                .EndSlideRight(() => { Debug.Log("向右划了一下"); })
                .EndSlideUp(() => { Debug.Log("向上划了一下"); })
                .EndSlideLeft(() => { Debug.Log("向左划了一下"); })
                .EndSlideDown(() => { Debug.Log("向下划了一下"); });
    }

    private void OnDestroy()
    {
        // Calls OtherEx.Clear when this object is destroyed.
        OtherEx.Clear();
    }
}
