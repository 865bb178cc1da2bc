/*
 * At Start, loads an asset bundle from the Android folder under StreamingAssets, logs the name of
 * each asset in it and instantiates its main asset as a child of this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class testBundle : MonoBehaviour
{
    // Start is called before the first frame update
    IEnumerator Start()
    {
        using (WWW www =new WWW(Application.streamingAssetsPath+ "/Android/GamePrimaryT11L1.ab"))
        {
            yield return www;
            // Nothing is loaded if the request reports an error.
            if (www.isDone && www.error == null)
            {
                AssetBundle ab =  www.assetBundle;
            
                string[] allR=  ab.GetAllAssetNames();
                for (int i = 0; i < allR.Length; i++)
                {
                    Debug.Log(allR[i]);
                }
            GameObject.Instantiate(ab.mainAsset,this.transform);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
