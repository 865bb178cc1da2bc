/*
 * GameObject extension helpers: Attach reparents an object and resets its local position and
 * scale, and the outline pair switches a UI Outline on or off, adding it on first use.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameT22L1
{
    public static class GameObjectExtention
    {
        /// <summary>
        /// 添加父节点
        /// </summary>
        public static void Attach(this GameObject obj, GameObject parent)
        {
            if (parent == null) return;
            // With worldPositionStays false the local values are then set to zero position and
            // unit scale; a null parent leaves the object unchanged.
            obj.transform.SetParent(parent.transform, false);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
        }


        //以下给游戏物体添加和移除外描边

        /// <summary>
        /// 添加外描边
        /// </summary>
        public static void AddOutLine(this GameObject obj)
        {
            if (!obj)
                return;
            if (!obj.GetComponent<Outline>())            
                obj.AddComponent<Outline>();

            obj.GetComponent<Outline>().enabled = true;
        }

        /// <summary>
        /// 移除外描边
        /// </summary>
        public static void RemoveOutLine(this GameObject obj)
        {
            // Disables the Outline instead of removing it, so AddOutLine can enable it again.
            if (!obj)
                return;
            if (obj.GetComponent<Outline>())
                obj.GetComponent<Outline>().enabled = false;
        }
    }
}
