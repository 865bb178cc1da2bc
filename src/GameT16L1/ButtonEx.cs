using UnityEngine.UI;

namespace GameT16L1
{
    /// <summary>
    /// 扩展按钮：LtButton 的基类。点击、选中和取消选中都沿用 Button 的行为，
    /// LtButton 在其上重写 OnEnable、Start、OnSelect、OnDeselect。
    /// </summary>
    public class ButtonEx : Button
    {
    }
}
