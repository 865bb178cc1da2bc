/*
 * Builds a maze by randomized depth-first carving, one step at a time, and records the route from
 * a start cell to an end cell. BeginSearchMaze closes every wall, marks only the start as visited
 * and pushes it. Each NextSearch runs one Step, which either carves into a random unvisited
 * neighbour or backtracks. CheckEnd copies the stack the first time its top is the end cell. Since
 * the stack then holds exactly the cells from start to end, that copy is the route, which is
 * handed to the caller once through stacks.
 */
using System.Collections.Generic;

namespace Solraro
{
    /// <summary>
    /// 二维迷宫：用深度优先（递归回溯）一步一步地挖通格子。
    /// 格子按行存放，下标为 x + y * width。
    /// 用法：BeginSearchMaze(起点, 终点)，然后反复调用NextSearch直到isFinish为true，
    /// 这时整个迷宫都挖好了，传进去的stacks里是从起点到终点的路线（含起点和终点）。
    /// </summary>
    public class Maze
    {
        public int width;
        public int height;

        protected List<Cell> cells;

        /// <summary>
        /// 深度优先的栈，栈底是起点，栈顶是当前格子
        /// </summary>
        protected List<Cell> stack = new List<Cell>();

        Cell endCell;
        // 走到终点时的栈（起点到终点的路线）
        List<Cell> foundPath;
        bool pathHanded;

        public Maze(int width, int height)
        {
            this.width = width;
            this.height = height;
            // Cells are added row by row, so the cell at (x, y) lands at index x + y * width, the
            // index GetCell relies on.
            cells = new List<Cell>(width * height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    cells.Add(new Cell(x, y));
                }
            }
        }

        /// <summary>
        /// 全部格子，按行存放（x + y * width）
        /// </summary>
        public List<Cell> Cells
        {
            get { return cells; }
        }

        /// <summary>
        /// 取(x, y)的格子，出界返回null
        /// </summary>
        public Cell GetCell(int x, int y)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
            {
                return null;
            }
            return cells[x + y * width];
        }

        /// <summary>
        /// 从(startX, startY)开始挖迷宫，并记下走到(endX, endY)时的路线。
        /// 所有墙先封上，所有格子设为没走过。
        /// </summary>
        public void BeginSearchMaze(int startX, int startY, int endX, int endY)
        {
            ResetCells();
            Cell start = GetCell(startX, startY);
            endCell = GetCell(endX, endY);
            foundPath = null;
            pathHanded = false;
            // An out-of-range start leaves the stack empty, so the first NextSearch reports
            // isFinish at once; an out-of-range end leaves endCell null, and no route is ever
            // recorded.
            if (start == null)
            {
                return;
            }
            start.visited = true;
            stack.Add(start);
            // Checking right away covers start == end, which gives a route of that one cell.
            CheckEnd();
        }

        /// <summary>
        /// 走一步：当前格子有没走过的邻格就随机挑一个，打通中间的墙并走过去；
        /// 没有就退回上一格。栈空了（所有格子都挖过）isFinish为true。
        /// current是这一步之后所在的格子。走到终点的那一步之后，stacks换成起点到终点的路线。
        /// 返回全部格子（按行存放）。
        /// </summary>
        public List<Cell> NextSearch(ref bool isFinish, out Cell current, ref List<Cell> stacks)
        {
            current = null;
            if (stack.Count > 0)
            {
                current = Step();
                CheckEnd();
            }
            // The route is copied into stacks only once, on the first call after it is found;
            // later calls leave the caller's list as it is.
            if (foundPath != null && !pathHanded)
            {
                pathHanded = true;
                if (stacks == null)
                {
                    stacks = new List<Cell>();
                }
                stacks.Clear();
                stacks.AddRange(foundPath);
            }
            // The stack empties only after backtracking out of the start cell, by which time every
            // reachable cell has been visited.
            isFinish = stack.Count == 0;
            return cells;
        }

        /// <summary>
        /// 上下左右在界内的邻格（不管墙）
        /// </summary>
        public List<Cell> GetNeighbor(Cell cell)
        {
            List<Cell> list = new List<Cell>();
            if (cell == null)
            {
                return list;
            }
            AddIfNotNull(list, GetCell(cell.x, cell.y + 1));
            AddIfNotNull(list, GetCell(cell.x, cell.y - 1));
            AddIfNotNull(list, GetCell(cell.x - 1, cell.y));
            AddIfNotNull(list, GetCell(cell.x + 1, cell.y));
            return list;
        }

        /// <summary>
        /// 去掉路线里挨得太近的绕路：某一格和后面不相连的一格挨着时，直接走过去，
        /// 中间的格子去掉。得到的路线上，不相连的两格都不相邻，
        /// 所以离开路线的一步一定落在路线外的格子上。返回新的列表。
        /// </summary>
        public List<Cell> RemoveCloseRote(List<Cell> rote)
        {
            List<Cell> result = new List<Cell>();
            if (rote == null)
            {
                return result;
            }
            int i = 0;
            while (i < rote.Count)
            {
                Cell cell = rote[i];
                result.Add(cell);
                int next = i + 1;
                // Searching from the end backward picks the farthest later cell adjacent to this
                // one, which skips the most cells. For (0,0),(1,0),(1,1),(0,1), the first cell
                // neighbours (0,1), so the result is (0,0),(0,1). Adjacency is checked without
                // looking at walls.
                for (int j = rote.Count - 1; j > i + 1; j--)
                {
                    if (IsNeighbor(cell, rote[j]))
                    {
                        next = j;
                        break;
                    }
                }
                i = next;
            }
            return result;
        }

        /// <summary>
        /// 两格上下左右相邻
        /// </summary>
        public static bool IsNeighbor(Cell a, Cell b)
        {
            int dx = a.x - b.x;
            int dy = a.y - b.y;
            // Exactly one coordinate differs by one; diagonal cells are not neighbours.
            return (dx == 0 && (dy == 1 || dy == -1)) || (dy == 0 && (dx == 1 || dx == -1));
        }

        /// <summary>
        /// 打通相邻两格之间的墙
        /// </summary>
        public static void Link(Cell a, Cell b)
        {
            // Cells that are not side by side are left unchanged.
            if (b.x == a.x + 1 && b.y == a.y)
            {
                a.right = true;
                b.left = true;
            }
            else if (b.x == a.x - 1 && b.y == a.y)
            {
                a.left = true;
                b.right = true;
            }
            else if (b.y == a.y + 1 && b.x == a.x)
            {
                a.up = true;
                b.down = true;
            }
            else if (b.y == a.y - 1 && b.x == a.x)
            {
                a.down = true;
                b.up = true;
            }
        }

        protected void ResetCells()
        {
            stack.Clear();
            foreach (Cell cell in cells)
            {
                cell.Reset();
            }
        }

        /// <summary>
        /// 深度优先的一步，返回这一步之后的当前格子（栈空时为刚退出的格子）
        /// </summary>
        protected Cell Step()
        {
            Cell top = stack[stack.Count - 1];
            List<Cell> candidates = GetNeighbor(top);
            // Visited neighbours are dropped; if none are left, the cell is popped, which is the
            // backtracking step.
            for (int i = candidates.Count - 1; i >= 0; i--)
            {
                if (candidates[i].visited)
                {
                    candidates.RemoveAt(i);
                }
            }
            if (candidates.Count == 0)
            {
                stack.RemoveAt(stack.Count - 1);
                // When the stack empties, the popped start cell is returned, so current is still a
                // cell.
                return stack.Count > 0 ? stack[stack.Count - 1] : top;
            }
            // Random.Range with int bounds excludes the upper bound, so any of the candidates can
            // be picked.
            Cell next = candidates[UnityEngine.Random.Range(0, candidates.Count)];
            Link(top, next);
            // Marking a cell visited as it is pushed keeps it from being chosen again from another
            // cell, so each cell is entered once and the carved passages form a tree.
            next.visited = true;
            stack.Add(next);
            return next;
        }

        void CheckEnd()
        {
            // Only the first arrival is kept; when backtracking later makes the end cell the top
            // again, the route is not replaced.
            if (foundPath == null && endCell != null && stack.Count > 0 && stack[stack.Count - 1] == endCell)
            {
                foundPath = new List<Cell>(stack);
            }
        }

        static void AddIfNotNull(List<Cell> list, Cell cell)
        {
            if (cell != null)
            {
                list.Add(cell);
            }
        }
    }
}
