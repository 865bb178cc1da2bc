/*
 * Keeps a static Instance pointing at the live component. While it is enabled, a coroutine sends
 * the native plugin UPDATE_TEXTURE_EVENT through GL.IssuePluginEvent after every rendered frame,
 * and disabling the component stops it.
 */
using UnityEngine;
using System.Collections;

namespace MMT
{
    public class MobileMovieManager : MonoBehaviour 
    {
        public static MobileMovieManager Instance;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private void OnEnable()
        {
            StartCoroutine("DecodeCoroutine");
        }

        private void OnDisable()
        {
            StopCoroutine("DecodeCoroutine");
        }

        private IEnumerator DecodeCoroutine() 
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();
                GL.IssuePluginEvent((int)PluginEventType.UPDATE_TEXTURE_EVENT);
            }
        }
    }
}
