/*
 * Builds a level from Config.Maps. For each non-zero cell of the map's Data it clones the matching
 * prefab under that level's MapRoot, places it at the cell's centre, and records it in
 * CurrentNodeMaps or, for targets, in TargetPoints. Nodes then query it: CheckIsTarget tells
 * whether a cell is a target, and CheckPassLevel ends the level once every target holds a box.
 * MarkStep and ReturnPreviousStep form an undo, pushing each mover's current cell and later
 * popping it and snapping the pieces back. Play opens the first door, then shows and starts the
 * XiongGuo.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePrimary22_2
{
    public class Content : MonoBehaviour
    {
        public List<RectTransform> MapRoot;

        public GameObject XiongGuo;
        public GameObject Box;
        public GameObject TargetBox;
        public GameObject Door;
        public GameObject Wall;

        /// <summary>
        /// One slot per map cell in row-major order, with null for an empty cell. Target points are
        /// never stored here, so they never block movement.
        /// </summary>
        public Node[] CurrentNodeMaps;

        public Map CurrentMap;
        
        public List<Node> TargetPoints;
        public List<Door> Doors;
        public List<Box> Boxes;
        private XiongGuo xiongGuo;

        /// <summary>
        /// The lists are created in Awake so that Init, called from the game's Start, finds them
        /// ready.
        /// </summary>
        void Awake()
        {
            TargetPoints = new List<Node>();
            Doors = new List<Door>();
            Boxes = new List<Box>();
        }

        public void Init(int index)
        {
            Boxes.Clear();
            Doors.Clear();
            TargetPoints.Clear();
            
            RectTransform root = MapRoot[index];
            CurrentMap = Config.Maps[index];
            // A fresh array per Init, so occupancy from the previous level is dropped.
            CurrentNodeMaps = new Node[CurrentMap.Data.Length];
            for (int i = 0; i < CurrentMap.Data.Length; i++)
            {
                if (CurrentMap.Data[i] == 0)
                {
                    continue;
                }
                // Column i % Width and row i / Width become the cell's centre, with y growing
                // downward as negative values. For Width 8 and i 10 (column 2, row 1), x =
                // MapSize/2 + 2·MapSize and y = -MapSize/2 - MapSize.
                int x = Config.MapSize / 2 + i % CurrentMap.Width * Config.MapSize;//列与宽为对应关系
                int y = -Config.MapSize / 2 - i / CurrentMap.Width * Config.MapSize;//行与高为对应关系
                if (CurrentMap.Data[i] == Config.MapDoor)
                {
                    CurrentNodeMaps[i] = Clone(i, Config.MapDoor, Door, root, new Vector2(x, y));
                    Doors.Add(CurrentNodeMaps[i] as Door);
                }
                else if (CurrentMap.Data[i] == Config.MapXiongGuo)
                {
                    CurrentNodeMaps[i] = Clone(i, Config.MapXiongGuo, XiongGuo, root, new Vector2(x, y));
                    xiongGuo = CurrentNodeMaps[i] as XiongGuo;
                    xiongGuo.Init();
                }
                else if (CurrentMap.Data[i] == Config.MapBox)
                {
                    CurrentNodeMaps[i] = Clone(i, Config.MapBox, Box, root, new Vector2(x, y));
                    Boxes.Add(CurrentNodeMaps[i] as Box);
                }
                else if (CurrentMap.Data[i] == Config.MapWall)
                {
                    CurrentNodeMaps[i] = Clone(i, Config.MapWall, Wall, root, new Vector2(x, y));
                }
                else if (CurrentMap.Data[i] == Config.MapTargetPoint)
                {
                    // Targets go only into TargetPoints, so CurrentNodeMaps for that cell stays
                    // null and can later receive a box.
                    TargetPoints.Add(Clone(i, Config.MapTargetPoint, TargetBox, root, new Vector2(x, y)));
                }
            }

            // Moving the target markers to the front of their parent's child list draws them
            // behind the boxes cloned under the same root.
            foreach (Node t in TargetPoints)
            {
                t.SetAsFirstSibling();
            }
        }

        public void Play()
        {
            // The first door in Data order is the entrance. Its callback is read only when the
            // open animation completes, so assigning it after Kai still works.
            Doors[0].Kai();
            Doors[0].OnKaiFinish = () =>
            {
                xiongGuo.Show();
                Invoke("DelayTipsTarget", 1.3f);
            };
        }

        /// <summary>
        /// Called by name through Invoke 1.3 s after the entrance opens. It starts each target's
        /// hint animation and the XiongGuo.
        /// </summary>
        private void DelayTipsTarget()
        {
            foreach (Node t in TargetPoints)
            {
                t.Play();
            }
            xiongGuo.Play();
        }

        /// <summary>
        /// Every node gets its cell index, type code and a back reference to this Content before
        /// being returned.
        /// </summary>
        private Node Clone(int pid, int type, GameObject target, RectTransform root, Vector2 pos)
        {
            GameObject go = Instantiate(target, root);
            go.SetActive(true);
            go.GetComponent<RectTransform>().anchoredPosition = pos;
            Node node = go.GetComponent<Node>();
            node.Index = pid;
            node.Type = type;
            node.SetContent(this);
            return node;
        }

        /// <summary>
        /// 是否目标点
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool CheckIsTarget(int index)
        {
            foreach (Node t in TargetPoints)
            {
                if (t.Index == index)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Passes only if every target cell holds a node whose Type is MapBox. A target with no
        /// node, or one occupied by another piece, fails. With no targets at all, the level passes.
        /// </summary>
        public void CheckPassLevel()
        {
            bool isSuccess = true;
            foreach (Node t in TargetPoints)
            {
                Node target = CurrentNodeMaps[t.Index];
                if (target == null) { 
                    isSuccess = false;
                    break;
                }
                else if (target != null && target.Type != Config.MapBox)
                {
                    isSuccess = false;
                    break;
                }
            }

            if (isSuccess)
            {
                xiongGuo.Stop();
                // The second door in Data order serves as the exit.
                Doors[1].Kai();
                GamePrimary22_2.Instance.OnPassLevel(true);
            }
        }

        /// <summary>
        /// Undo pops one entry from each mover's history and places it at the cell centre, using
        /// the same formula as Init. A -1 means that piece has no recorded step and stays put.
        /// </summary>
        public void ReturnPreviousStep()
        {
            int xlastIndex = xiongGuo.GetPreStepIndex();
            if(xlastIndex != -1)
            {
                int x = Config.MapSize / 2 + xlastIndex % CurrentMap.Width * Config.MapSize;//列与宽为对应关系
                int y = -Config.MapSize / 2 - xlastIndex / CurrentMap.Width * Config.MapSize;//行与高为对应关系
                xiongGuo.SetPosition(xlastIndex, x, y);
            }
            foreach (Box t in Boxes)
            {
                int lastIndex = t.GetPreStepIndex();
                if (lastIndex == -1)
                {
                    continue;
                }
                int x = Config.MapSize / 2 + lastIndex % CurrentMap.Width * Config.MapSize;//列与宽为对应关系
                int y = -Config.MapSize / 2 - lastIndex / CurrentMap.Width * Config.MapSize;//行与高为对应关系
                t.SetPosition(lastIndex, x, y);
                // Called after SetPosition so the box's animation check sees its restored cell.
                t.ReturnPreviousStep();
            }
        }

        /// <summary>
        /// Each call pushes one history entry for the XiongGuo and every box, so one undo steps all
        /// of them back together.
        /// </summary>
        public void MarkStep()
        {
            xiongGuo.MarkPath();
            foreach (Box t in Boxes)
            {
                t.MarkPath();
            }
        }
    }
}
