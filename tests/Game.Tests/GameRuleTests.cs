using System.Collections.Generic;
using System.Linq;
using GamePrimary20_2;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A mini-game folder's own rules: GamePrimary20_2's maze (MapHelper, Node, Map) builds a path
    /// through every tile from its step numbers.
    /// </summary>
    public class GameRuleTests
    {
        /// <summary>The nodes from EndNode back to the start, following NextNode.</summary>
        static List<Node> PathFromEnd()
        {
            List<Node> path = new List<Node>();
            for (Node n = MapHelper.EndNode; n != null && path.Count <= 36; n = n.NextNode)
            {
                path.Add(n);
            }
            return path;
        }

        [Fact]
        public void FirstLevelBuildsTheFixedSnakePath()
        {
            Node[] nodes = MapHelper.GetLevelData(0);

            Assert.Equal(16, nodes.Length);
            Assert.Equal(4, MapHelper.CurrentCow);
            Assert.Equal(0, MapHelper.EndNode.Index);
            List<Node> path = PathFromEnd();
            Assert.Equal(new[] { 0, 1, 2, 3, 7, 6, 5, 4, 8, 9, 10, 11, 15, 14, 13, 12 }, path.Select(n => n.Index));
            Assert.Equal(new[]
            {
                NodeType.Right, NodeType.Right, NodeType.Right, NodeType.Down,
                NodeType.Left, NodeType.Left, NodeType.Left, NodeType.Down,
                NodeType.Right, NodeType.Right, NodeType.Right, NodeType.Down,
                NodeType.Left, NodeType.Left, NodeType.Left, NodeType.Kai,
            }, path.Select(n => n.Type));
            // Cell 7 on the right edge: up 3, no right, down 11, left 6.
            Assert.Equal(new int?[] { 3, null, 11, 6 }, nodes[7].NearNode.Select(n => n == null ? (int?)null : n.Index));
        }

        /// <summary>
        /// Every layout a level can pick gives one path through all tiles: each node's NextNode is
        /// the neighbour one step earlier, on the side its Type names, down to the Kai start.
        /// </summary>
        [Theory]
        [InlineData(1, 4)]
        [InlineData(2, 5)]
        [InlineData(3, 6)]
        public void EveryLayoutOfALevelIsOnePathThroughAllTiles(int level, int side)
        {
            List<int[]> layouts = level == 1 ? Map.Maps4_4 : level == 2 ? Map.Maps5_5 : Map.Maps6_6;
            HashSet<int> seen = new HashSet<int>();
            UnityEngine.Random.InitState(20 + level);
            for (int round = 0; round < 60; round++)
            {
                Node[] nodes = MapHelper.GetLevelData(level);
                int[] steps = nodes.Select(n => n.SearchIndex).ToArray();
                seen.Add(layouts.FindIndex(l => l.SequenceEqual(steps)));
                Assert.Equal(side * side, nodes.Length);

                List<Node> path = PathFromEnd();
                Assert.Equal(side * side, path.Count);
                Assert.Equal(side * side, path.Select(n => n.Index).Distinct().Count());
                for (int i = 0; i < path.Count - 1; i++)
                {
                    Node n = path[i];
                    Node prev = path[i + 1];
                    Assert.Equal(n.SearchIndex - 1, prev.SearchIndex);
                    int offset = n.Type == NodeType.Right ? 1 : n.Type == NodeType.Left ? -1 : n.Type == NodeType.Down ? side : n.Type == NodeType.Up ? -side : 0;
                    Assert.NotEqual(0, offset);
                    Assert.Equal(n.Index + offset, prev.Index);
                    Assert.Contains(prev, n.NearNode);
                }
                Assert.Equal(NodeType.Kai, path[path.Count - 1].Type);
                Assert.Equal(0, path[path.Count - 1].SearchIndex);
            }
            Assert.DoesNotContain(-1, seen);
            Assert.Equal(layouts.Count, seen.Count);
        }
    }
}
