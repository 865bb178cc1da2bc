using UnityEngine;

public class testscript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // If this resource path is missing, Load returns null and Instantiate throws.
        GameObject Wechat_UI = Resources.Load<GameObject>("Weixin/WeixinUI");
        GameObject weixinUI = (GameObject)Instantiate(Wechat_UI);
        Transform trans = weixinUI.transform;
        trans.localScale = new Vector3(1, 1, 1);
        trans.position = new Vector3(0, 1, 0);

        // Moves the panel to the end of its siblings so it is drawn above them.
        trans.SetAsLastSibling();
    }


    // Update is called once per frame
    void Update()
    {

    }
}
