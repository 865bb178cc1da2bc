/*
 * Provides TV-remote screen helpers built on EventSystem's current selection. That lookup feeds
 * both the selected-object name and the placement of a shared pointing finger. The score-level
 * icon reuses ScoreTool's grading to show one child of a D-to-S row. UITool is reached through its
 * Singleton base and holds no state of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ETHotfix
{
    /// <summary>
    /// 界面小工具：当前选中的物体、手指指示、成绩等级图标
    /// </summary>
    public class UITool : Singleton<UITool>
    {
        /// <summary>
        /// EventSystem 当前选中的物体，没有时为 null
        /// </summary>
        public GameObject GetCurrentSelectedGameObject()
        {
            if (EventSystem.current == null)
            {
                return null;
            }
            return EventSystem.current.currentSelectedGameObject;
        }

        /// <summary>
        /// 当前选中按钮的名字，没有选中时为空字符串
        /// </summary>
        public string GetCurrentSelectedBtnName()
        {
            GameObject obj = GetCurrentSelectedGameObject();
            if (obj == null)
            {
                // Any selected object yields its name here, whether or not it is a button.
                return string.Empty;
            }
            return obj.name;
        }

        /// <summary>
        /// 把手指挂到选中物体下名为 finger 的子节点上；选中物体没有这个子节点时手指不动，
        /// 没有选中物体时隐藏手指
        /// </summary>
        public void PointerFinger(Transform finger)
        {
            if (finger == null)
            {
                return;
            }
            GameObject obj = GetCurrentSelectedGameObject();
            if (obj == null)
            {
                // The finger is hidden by scaling it to zero rather than deactivating it, so the
                // next call that finds a finger anchor scales it back to one.
                finger.localScale = Vector3.zero;
                return;
            }
            Transform fingerAdd = obj.transform.Find("finger");
            if (fingerAdd != null)
            {
                if (finger.parent != fingerAdd)
                {
                    finger.SetParent(fingerAdd);
                }
                finger.localPosition = Vector3.zero;
                finger.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// 成绩等级图标：scoreLvl 的子节点依次是 D C B A S，只显示分数对应的那个；0分全部隐藏
        /// </summary>
        public void RadarScoreLvlUI(Transform scoreLvl, int score)
        {
            if (scoreLvl == null)
            {
                return;
            }
            int lvl = ScoreTool.ToScoreLevelByScore(score);
            for (int i = 0; i < scoreLvl.childCount; i++)
            {
                // lvl runs 0..5 and child lvl-1 is shown: 85 gives lvl 4 and shows child 3 (A). A
                // score of 0 gives index -1, so every child is hidden.
                scoreLvl.GetChild(i).gameObject.SetActive(i == lvl - 1);
            }
        }
    }
}
