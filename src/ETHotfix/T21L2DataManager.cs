using UnityEngine;

namespace ETHotfix
{

    //公共数据管理
    public class T21L2DataManager : MonoBehaviour
    {
        public static T21L2DataManager instatce;
        public EnerageControl enerageControl;
        public GamePrimaryT21L2 gamePrimaryT21L2;

        // Start is called before the first frame update
        void Start()
        {
            // The static is set only in Start, so another script reading it in its own Awake or on
            // the first frame can still find it null.
            instatce = this;
        }

        // Update is called once per frame
        void Update()
        {

        }
        private void OnDestroy()
        {
            enerageControl = null;
            gamePrimaryT21L2 = null;
            // Cleared on destroy so the static never points at a destroyed component.
            instatce = null;
        }

    }


}
