/*
 * Holds the single selection cursor. Awake hides it, and ShowCurser and HideCurser toggle it.
 * SetCurser re-parents it beside the given object and copies that object's x and y while keeping
 * the cursor's own z.
 */
using ObteNor;
using UnityEngine;
namespace GamePrimaryT18L2
{
    public class Curser:SingletonMono<Curser>
    {
        protected override void Awake()
        {
            base.Awake();
            gameObject.SetActive(false);
        }

        public void SetCurser(GameObject obj)
        {
           transform.SetParent(obj.transform.parent);
           transform.transform.position =
               new Vector3(obj.transform.position.x, obj.transform.position.y, transform.position.z);
        }

        public void HideCurser()
        {
            gameObject.SetActive(false);
        }

        public void ShowCurser()
        {
            gameObject.SetActive(true);
        }
    }
}
