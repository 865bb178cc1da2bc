/*
 * Tracks how long the PK tip has been visible: Show restarts the clock, and PkTipsUpdate adds
 * frame time only while the object itself is active.
 */
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 地图上PK按钮的提示：按钮选中时显示，取消选中时隐藏；
    /// 地图界面每帧调用 PkTipsUpdate 记录显示时长
    /// </summary>
    public class PKTipsController : MonoBehaviour
    {
        //当前显示了多长时间（秒）
        public float showTime;

        public bool IsShow
        {
            // activeSelf ignores parent objects, so the tip still counts as shown, and keeps
            // timing, when an ancestor is inactive.
            get { return gameObject.activeSelf; }
        }

        public void Show()
        {
            showTime = 0;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void PkTipsUpdate()
        {
            if (IsShow)
            {
                showTime += Time.deltaTime;
            }
        }
    }
}
