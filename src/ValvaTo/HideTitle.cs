/*
 * Each time the object is enabled, it schedules its own deactivation through Delay with 6.
 */
using ObteNor;
using ValvaTo;
using ETHotfix;
using UnityEngine;

namespace ValvaTo
{
    public class HideTitle : MonoBehaviourEx
    {
        private void OnEnable()
        {
            Delay(6, () => { this.gameObject.SetActive(false); });
        }
    }
}
