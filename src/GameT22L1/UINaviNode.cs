/*
 * Holds the neighbouring GameObjects in four directions for one navigable UI element, plus
 * callbacks for select and unselect.
 */
using UnityEngine;

namespace GameT22L1
{
    class UINaviNode
    {
        /// <summary>
        /// 左
        /// </summary>
        public GameObject leftObj;
        /// <summary>
        /// 右
        /// </summary>
        public GameObject rightObj;
        /// <summary>
        /// 上
        /// </summary>
        public GameObject upObj;
        /// <summary>
        /// 下
        /// </summary>
        public GameObject downObj;

        public System.Action<GameObject> onSelected;
        public System.Action<GameObject> onUnSeleced;

        /// <summary>
        /// Resets only the four neighbours; onSelected and onUnSeleced keep their handlers.
        /// </summary>
        public void Clear()
        {
            leftObj = null;
            rightObj = null;
            upObj = null;
            downObj = null;
        }
    }
}
