/*
 * A target hole tagged with a CaveType, shown or hidden by toggling its GameObject; Match compares
 * a given type with its own.
 */
using UnityEngine;

namespace GamePrimaryT20L4
{
    public class Cave : MonoBehaviour
    {
        public CaveType caveType;
        public void Show()
        {
            gameObject.SetActive(true);
        }


        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public bool Match(CaveType type)
        {
            return type == caveType;
        }
    }
}
