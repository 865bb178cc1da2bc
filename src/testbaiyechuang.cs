/*
 * Test panel drawn with OnGUI that drives the Image's material: Play sets "open" to 1 and
 * "startTime" to the current time, while Normal sets "open" back to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class testbaiyechuang : MonoBehaviour {
    Material m;
    void Start()
    {
        m = GetComponent<Image>().material;
    }
    private void OnGUI()
    {
        if (GUILayout.Button("Play"))
        {
            m.SetFloat("open",1);   
            
            m.SetFloat("startTime",Time.time);
        }

        if (GUILayout.Button("Normal"))
        {
            m.SetFloat("open",0);   
        }
    }

    // Update is called once per frame
    void Update () {	

    }
}
