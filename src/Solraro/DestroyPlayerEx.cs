using System;
using UnityEngine;

namespace Solraro
{
    /// <summary>
    /// DestroyPlayer 的扩展写法：g.DoDestroy(action) 等同于 DestroyPlayer.DoDestroy(g, action)，
    /// 物体销毁时调用 action
    /// </summary>
    public static class DestroyPlayerEx
    {
        public static DestroyPlayer DoDestroy(this GameObject g, Action action)
        {
            return DestroyPlayer.DoDestroy(g, action);
        }
    }
}
