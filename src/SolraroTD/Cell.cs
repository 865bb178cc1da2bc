/*
 * Holds one cell of the 3D maze: fixed coordinates, six passage flags that Maze.Link opens in
 * pairs on the two sides of a shared wall, and the visited mark the depth-first walk sets. Reset
 * closes all six and clears the mark, and Maze.BeginSearchMaze calls it on every cell before a
 * search.
 */
namespace SolraroTD
{
    /// <summary>
    /// 立体迷宫的一个格子。x沿宽（向右），y沿高（向上），z沿长（向前）。
    /// 各方向为true表示这一边是通的，false表示有墙：
    /// right/left是x+1/x-1，up/down是y+1/y-1，forward/back是z+1/z-1。
    /// </summary>
    public class Cell
    {
        public int x;
        public int y;
        public int z;

        public bool up;
        public bool down;
        public bool left;
        public bool right;
        public bool forward;
        public bool back;

        /// <summary>
        /// 搜索时是否已经走到过
        /// </summary>
        public bool visited;

        public Cell(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// 六面都封上，回到没走过的状态
        /// </summary>
        public void Reset()
        {
            up = false;
            down = false;
            left = false;
            right = false;
            forward = false;
            back = false;
            visited = false;
        }

        public override string ToString()
        {
            return "(" + x + "," + y + "," + z + ")";
        }
    }
}
