/*
 * Keeps one cursor per level, all hidden on Awake. Assigning cursor shows the current level's
 * cursor at the given position, and HideCursor hides a given level's cursor.
 */
using UnityEngine;
namespace GamePrimaryT18L4
{
    public class CursorMgr : MonoBehaviour
    {
        public static CursorMgr Instance;
        public Transform[] cursors;
        void Awake()
        {
            Instance = this;
            foreach (var item in cursors)
            {
                item.gameObject.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        public Vector3 cursor
        {
            set
            {
                // Indexed by GamePrimaryT18L4.currentLevel, so there must be a cursor for every
                // level that can be active.
                Transform cur = cursors[GamePrimaryT18L4.Instance.currentLevel];
                cur.gameObject.SetActive(true);
                cur.position = value;
            }
        }

        public void HideCursor(int level)
        {
            cursors[level].gameObject.SetActive(false);
        }
    }
}
