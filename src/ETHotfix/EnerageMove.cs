using UnityEngine;

namespace ETHotfix
{
    public class EnerageMove : MonoBehaviour
    {
        public bool canClick = true;
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (T21L2DataManager.instatce.gamePrimaryT21L2.isGameStart)
            {
                // Moves 4 units per second left, scaled by deltaTime so speed ignores frame rate;
                // Translate uses local axes by default.
                this.gameObject.transform.Translate(-4 * Time.deltaTime, 0, 0);
            }

        }
    }

}
