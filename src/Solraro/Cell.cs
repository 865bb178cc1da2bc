/*
 * A single maze cell: its column and row, four open-side flags that Maze.Link sets in matching
 * pairs, and the visited flag used while digging.
 */
namespace Solraro
{
    /// <summary>
    /// 迷宫的一个格子。x为列（向右增大），y为行（向上增大）。
    /// up/down/left/right为true表示这一边是通的（和那边的格子连着），false表示有墙。
    /// up是y+1一侧，down是y-1一侧，right是x+1一侧，left是x-1一侧。
    /// </summary>
    public class Cell
    {
        public int x;
        public int y;

        public bool up;
        public bool down;
        public bool left;
        public bool right;

        /// <summary>
        /// 生成或搜索时是否已经走到过
        /// </summary>
        public bool visited;

        /// <summary>
        /// A new cell starts with all sides closed and unvisited, the same as after Reset.
        /// </summary>
        public Cell(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// 四面都封上，回到没走过的状态
        /// </summary>
        public void Reset()
        {
            up = false;
            down = false;
            left = false;
            right = false;
            visited = false;
        }

        public override string ToString()
        {
            return "(" + x + "," + y + ")";
        }
    }
}
