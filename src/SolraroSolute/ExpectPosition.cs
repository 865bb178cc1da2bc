/*
 * A plain serializable grid coordinate used as the start or a target of a 2D maze search;
 * SoluteMaze resolves it with GetCell and drops positions that give no cell.
 */
using System;

namespace SolraroSolute
{
    /// <summary>
    /// 迷宫里的一个格子坐标：起点，或希望路线走到的目标点。
    /// </summary>
    [Serializable]
    public class ExpectPosition
    {
        public int x;
        public int y;

        public ExpectPosition()
        {
        }

        public ExpectPosition(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString()
        {
            return "(" + x + "," + y + ")";
        }
    }
}
