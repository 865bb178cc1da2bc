/*
 * Data holders: DaYuItem keeps an object, value, answer and three SkeletonGraphic slots;
 * XiaoYuItem keeps an object, start position, owner and option.
 */
using Spine.Unity;
using UnityEngine;

namespace GameT23L1
{
    internal class DaYuItem
    {
        public GameObject obj;

        public int data;

        public int result;

        public SkeletonGraphic[] xiaoYuArr = new SkeletonGraphic[3];
    }

    internal class XiaoYuItem
    {
        public GameObject obj;

        public Vector2 origionPos;

        public DaYuItem daYuItem;

        public int option;
    }
}
