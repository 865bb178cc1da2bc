/*
 * Chooses and lays out the four diamonds for a level. ShowDiamond draws candidates from a pool
 * that grows with the level and makes sure one of them fits the answer cave. It then clears the
 * buttons' previous diamonds and shows the new ones under the buttons one after another, returning
 * how long that stagger lasts. The isRotate choice made while drawing is applied while laying out,
 * so drawing must come first.
 */
using ObteNor;
using UnityEngine;
namespace GamePrimaryT20L4
{
    public class Options : ObteNor.MonoBehaviourEx
    {
        /// <summary>
        /// Filled in Awake in hierarchy order; the level pools below are prefixes of this array.
        /// </summary>
        public Diamond[] diamonds;
        public SelectButton[] buttons;
        System.Collections.Generic.List<Diamond> selectDiamondList;
        bool isRotate;
        public System.Collections.Generic.List<Vector3> pos = new System.Collections.Generic.List<Vector3>();
        void Awake()
        {
            buttons = transform.GetComponentsInChildren<SelectButton>();
            diamonds = transform.GetComponentsInChildren<Diamond>();
        }

        public float ShowDiamond(int level,CaveType type)
        {
            selectDiamondList = GetRandomSelect(level,type);        
            return InitSetSelect(selectDiamondList);           
        }

        public void InitPos(Diamond right = null)
        {
            foreach (var diamond in selectDiamondList)
            {
                if (right != null && right == diamond)
                {
                    continue;
                }
            }
        }

        System.Collections.Generic.List<Diamond> GetRandomSelect(int level,CaveType type)
        {
            var max = 0;

            isRotate = false;
            // Level 0 uses the first 5 diamonds upright; level 1 uses the first 8 and level 2 the
            // first 10, both rotated at random.
            if (level == 0) max = 5;
            else if (level == 1) {
                max = 8;
                isRotate = true;
            }
            else if(level == 2) {

                max = 10;
                isRotate = true;
            }

            var list = MathUtil.GetDifferentRandom(4, 0, max - 1);

            System.Collections.Generic.List<Diamond> diamonds = new System.Collections.Generic.List<Diamond>();

            var isF = false;

            for (int i = 0; i < list.Count; i++)
            {
                diamonds.Add(this.diamonds[list[i]]);
                if (this.diamonds[list[i]].cave == type)
                { 
                    isF = true;
                }
            }

            // If no drawn diamond fits, the first diamond in the whole array with the answer type
            // replaces a random slot; it may lie outside the level's pool.
            if (!isF)
            {
                Diamond diamond = null;
                foreach (var d in this.diamonds)
                {
                    if (d.cave == type)
                    {
                        diamond = d;
                        break;
                    }
                }

                if (diamond != null)
                {
                    var index = Random.Range(0, diamonds.Count);
                    diamonds[index] = diamond;
                }
                else Debug.LogError("没有找到答案");
            }

            return diamonds;
        }

        float InitSetSelect(System.Collections.Generic.List<Diamond> select)
        {
            foreach (var item in buttons)
            {
                if (item.currentDiamond)
                {
                    item.currentDiamond.Hide();
                    item.currentDiamond = null;
                }
            }

            // Entrance delays are i * 0.3 s: 0, 0.3, 0.6 and 0.9 s for four diamonds, and the
            // return value (4 - 1) * 0.3 = 0.9 s is when the last one starts.
            var delayTime = 0.3f;
            for (int i = 0; i < select.Count; i++)
            {
                // There must be at least as many buttons as selected diamonds; button i gets
                // diamond i.
                var parent = buttons[i].transform;
                buttons[i].currentDiamond = select[i];
                select[i].Rotate(isRotate);
                select[i].Show(parent, i * delayTime);
            }

            return (select.Count - 1) * delayTime;
        }
    }
}
