using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Solraro;
/// <summary>
/// 个人中心
/// </summary>
public class UserCenter : MonoBehaviour
{
    public  Transform home_page;
    bool canClick = true;
    // Start is called before the first frame update
    void Start()
    {
        canClick = true;
    }
    /// <summary>
    /// 跳转到个人中心
    /// </summary>
    public void LoadUserCenter()
    {
        // Taps return here until the delayed callback below resets canClick, so repeated taps do
        // not open a second panel.
        if (!canClick) return;
        canClick = false;
        GameObject weixin = Resources.Load<GameObject>("Weixin/WeixinUI");


        GameObject go = Instantiate(weixin, home_page);
        Transform trans = go.transform;
        trans.localScale = new Vector3(1f, 1f, 1f);

        trans.position = new Vector3(0, 2.2f, 0);
        trans.position = new Vector3(0, 1f, 0);
        // Last sibling draws the panel above the rest of the home view.
        trans.SetAsLastSibling();
        Solraro.DelayPlayer.NewDelayDo(this.gameObject,()=> { canClick = true; }, 1f);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
