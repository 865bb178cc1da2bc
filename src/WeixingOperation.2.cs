using UnityEngine;

/// <summary>
/// WeixingOperation 的其余部分：关联微信和UID之后的下一步
/// </summary>
public partial class WeixingOperation
{
    /// <summary>
    /// 关联（Relevance）完成后：账号信息界面和首页按关联后的uid刷新（与购买成功后的更新相同）
    /// </summary>
    void NextStep()
    {
        Debug.Log("关联完成，按uid刷新账号信息:" + uid);
        ID.usrId = uid;
        PayCallBack();
    }
}
