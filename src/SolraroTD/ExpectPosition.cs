/*
 * A serializable 3D coordinate for a search start or target; it checks no bounds itself, and
 * Maze.BeginSearchMaze drops any position for which GetCell returns null because it lies outside
 * the grid.
 */
using System;

namespace SolraroTD
{
    /// <summary>
    /// 立体迷宫里的一个格子坐标：起点，或希望路线走到的目标点。
    /// x沿宽，y沿高，z沿长。
    /// </summary>
    [Serializable]
    public class ExpectPosition
    {
        public int x;
        public int y;
        public int z;

        public ExpectPosition()
        {
        }

        public ExpectPosition(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return "(" + x + "," + y + "," + z + ")";
        }
    }
}
