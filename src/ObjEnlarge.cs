/*
 * Each time the object is enabled, a coroutine grows its scale from zero in steps every 0.02
 * seconds, and disabling resets the scale to zero so the next enable starts over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ObjEnlarge : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnEnable()
    {
        StartCoroutine(ControlObjEnlarge());
    }
    public IEnumerator ControlObjEnlarge()
    {
        // i runs 0 to 5, so the last step sets the scale to 1.0 (5 × 0.2).
        for (int i = 0; i < 6; i++)
        {
            this.gameObject.transform.localScale = new Vector3(i*0.2f,i * 0.2f, i * 0.2f);
            yield return new WaitForSeconds(0.02f);
        }
    }
    private void OnDisable()
    {
        gameObject.transform.localScale = new Vector3(0,0, 0);
    }
}
