/*
 * Keeps a static reference to the one live component, set in Awake and cleared with the level
 * reference in OnDestroy, so other scripts can reach the level through it.
 */
using UnityEngine;

namespace ETHotfix
{
    //总数据管理器
    public class DataManagerT21L1 : MonoBehaviour
    {
        //类实例
        public static DataManagerT21L1 instance;

        //关卡主体实例
        public GamePrimaryT21L1 gamePrimaryT21L1;

        //初始时的事情
        private void Awake()
        {
            instance = this;
        }

        void Start()
        {
        }

        void Update()
        {
        }

        void OnDestroy()
        {
            gamePrimaryT21L1 = null;
            instance = null;
        }
    }
}
