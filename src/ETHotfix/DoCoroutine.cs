/*
 * Lets classes that are not MonoBehaviours start coroutines by running them on this singleton.
 * They stop if its GameObject is deactivated or destroyed.
 */
using System.Collections;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 供非 MonoBehaviour 的类（支付、网络、二维码等）启动协程
    /// </summary>
    public class DoCoroutine : SingletonMono<DoCoroutine>
    {
        public Coroutine DoStartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }
    }
}
