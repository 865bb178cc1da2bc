/*
 * One grid cell: Index is its row-major position, SearchIndex is its step number, and NearNode
 * holds its neighbours. SearchPreNode walks forward through the steps. It gives each later cell a
 * NextNode that points back to the previous step, plus a Type naming that direction.
 */
namespace GamePrimary20_2 {
    using System;
    using UnityEngine;
    using Spine;
    using Spine.Unity;

    public class Node {

        public int SearchIndex = 0;
        public int Index = 0;
        public SkeletonNode SkeletonNode { get; set; }

        public Node NextNode;
        public NodeType Type = NodeType.None;
        public Node[] NearNode = new Node[4];

        public void SearchPreNode() {
            foreach (var item in NearNode) {
                if (item != null && item.SearchIndex - 1 == SearchIndex) {
                    item.SetType(this);
                    item.SearchPreNode();
                    break;
                }
            }
        }

        void SetType(Node nextNode) {
            NextNode = nextNode;
            // Directions compare grid positions. With CurrentCow 4, Index 5 pointing to 4 is Left,
            // and Index 5 pointing to 9 is Down.
            if (nextNode.Index + 1 == Index) {
                Type = NodeType.Left;
            } else if (nextNode.Index - 1 == Index) {
                Type = NodeType.Right;
            } else if (nextNode.Index - MapHelper.CurrentCow == Index) {
                Type = NodeType.Down;
            } else if (nextNode.Index + MapHelper.CurrentCow == Index) {
                Type = NodeType.Up;
            } else {
                Debug.LogError("nextNode.Index：" + nextNode.Index + "  Node.Index:" + Index);
            }
        }
    }
}
