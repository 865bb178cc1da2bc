/*
 * Provides one shared highlight marker that moves onto whichever card is active. Awake registers
 * the instance and hides the marker. Active shows it, re-parents it beside the given card and
 * copies the card's x and y while keeping its own z, and DisActive hides it again.
 */
using UnityEngine;
namespace GamePrimaryT18L2
{
    public class CardActive:MonoBehaviour
    {
        private static CardActive instance;

        public static CardActive Instance
        {
            get { return instance; }
        }
        private void Awake()
        {
            instance = this;
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            instance = null;
        }

        public void Active(GameObject go)
        {
            gameObject.SetActive(true);
           this.gameObject.transform.SetParent(go.transform.parent);
           this.gameObject.transform.position =
               new Vector3(go.transform.position.x, go.transform.position.y, gameObject.transform.position.z);
        }

        public void DisActive()
        {
            gameObject.SetActive(false);
        }
    }
}
