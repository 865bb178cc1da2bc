/*
 * Builds the node graph for a level and checks whether it is solved. GetLevelData picks a layout,
 * stores the grid side in CurrentCow, and lets GenerateLevelData fill the shared CurrentMap that
 * IsPass later scans. CurrentCow must stay unchanged while the nodes are in use, because the
 * neighbour links and Node.SetType both read it.
 */
namespace GamePrimary20_2 {
    using System;
    using UnityEngine;
    using Spine;
    using Spine.Unity;

    public static class MapHelper {

        public static Node EndNode;
        public static int CurrentCow;

        static Node[] CurrentMap;

        static Node[] GenerateLevelData(int[] map, int v, int h) {
            EndNode = null;
            CurrentMap = null;
            CurrentMap = new Node[v * h];
            Node Start = null;

            for (int i = 0; i < CurrentMap.Length; i++) {
                CurrentMap[i] = new Node();
                CurrentMap[i].Index = i;
                CurrentMap[i].SearchIndex = map[i];
                if (CurrentMap[i].SearchIndex == v * h - 1) {
                    EndNode = CurrentMap[i];
                } else if (CurrentMap[i].SearchIndex == 0) {
                    Start = CurrentMap[i];
                }
            }

            // Neighbours are stored up, right, down, left. With CurrentCow 4, cell 7 gets 3 above,
            // no right (8 % 4 is 0, so 7 ends its row), 11 below and 6 to the left.
            for (int i = 0; i < CurrentMap.Length; i++) {
                if (i - CurrentCow >= 0) {
                    CurrentMap[i].NearNode[0] = CurrentMap[i - CurrentCow];
                }
                if ((i + 1) % CurrentCow != 0) {
                    CurrentMap[i].NearNode[1] = CurrentMap[i + 1];
                }
                if (i + CurrentCow < CurrentCow * CurrentCow) {
                    CurrentMap[i].NearNode[2] = CurrentMap[i + CurrentCow];
                }
                if (i % CurrentCow != 0) {
                    CurrentMap[i].NearNode[3] = CurrentMap[i - 1];
                }
            }

            // The walk starts at the step-0 cell, marks it Kai, and links every later step back to
            // the one before it.
            Start.Type = NodeType.Kai;
            Start.SearchPreNode();

            return CurrentMap;
        }

        public static Node[] GetLevelData(int level) {
            int V = 0;
            int H = 0;
            int[] map = null;

            // Levels 1 to 3 use Random.Range's int overload, whose upper bound is exclusive. Any
            // other level leaves map null and both sizes at 0.
            if (level == 0) {
                H = V = CurrentCow = 4;
                map = Map.MapsNew;
            } else if (level == 1) {
                H = V = CurrentCow = 4;
                int index = UnityEngine.Random.Range(0, Map.Maps4_4.Count);
                map = Map.Maps4_4[index];
            } else if (level == 2) {
                H = V = CurrentCow = 5;
                int index = UnityEngine.Random.Range(0, Map.Maps5_5.Count);
                map = Map.Maps5_5[index];
            } else if (level == 3) {
                H = V = CurrentCow = 6;
                int index = UnityEngine.Random.Range(0, Map.Maps6_6.Count);
                map = Map.Maps6_6[index];
            }

            return GenerateLevelData(map, V, H);
        }


        public static bool IsPass() {
            // Stops at the first unlit cell, makes every unlit cell play Shanshuo, and returns
            // false. Every Node must already have its SkeletonNode set.
            foreach (var item in CurrentMap) {
                if (!item.SkeletonNode.IsLiang()) {
                    Shanshuo();
                    return false;
                }
            }
            return true;
        }

        static void Shanshuo() {
            foreach (var item in CurrentMap) {
                if (!item.SkeletonNode.IsLiang()) {
                    item.SkeletonNode.Shanshuo();
                }
            }
        }
    }
}
