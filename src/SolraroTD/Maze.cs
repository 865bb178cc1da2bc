/*
 * Builds a width×length×height grid of cells and carves it with a randomized depth-first walk,
 * driven one step per NextSearch call so a caller can show the carving as it happens.
 * BeginSearchMaze resets every cell, resolves the start and targets, and seeds the stack.
 * NextSearch then either steps from the top cell to a random unvisited neighbour, opening the wall
 * between them with Link, or backs off one cell. Whenever a step enters a target, a copy of the
 * stack from start to target is handed out and the target is popped, so routes end there.
 */
using System.Collections.Generic;

namespace SolraroTD
{
    /// <summary>
    /// 立体迷宫：宽width（x）、长length（z）、高height（y）。
    /// 从起点深度优先一步一步地走，走过的格子打通墙，不再走第二次；
    /// 每走到一个目标点，就把起点到它的路线交出来，目标点是路线的尽头，不从它往下走。
    /// 目标点都走到了，或者能走的格子都走完了，搜索结束。
    /// 格子存放的下标为 x + z * width + y * width * length。
    /// </summary>
    public class Maze
    {
        public int width;
        public int length;
        public int height;

        /// <summary>
        /// Filled once in the constructor with y outermost and x innermost, which is what makes the
        /// index x + z * width + y * width * length hold. Example: with width 3 and length 4, cell
        /// (1, 2, 3) is at 1 + 3*3 + 2*12 = 34.
        /// </summary>
        List<Cell> cells;
        // 深度优先的栈，栈底是起点，栈顶是当前格子
        List<Cell> stack = new List<Cell>();
        List<Cell> targets = new List<Cell>();
        List<Cell> reachedTargets = new List<Cell>();
        // 起点本身就是目标点时，第一步交出的路线
        List<Cell> pendingStack;

        /// <summary>
        /// With any dimension 0, no cells are made and every GetCell returns null.
        /// </summary>
        public Maze(int width, int length, int height)
        {
            this.width = width;
            this.length = length;
            this.height = height;
            cells = new List<Cell>(width * length * height);
            for (int y = 0; y < height; y++)
            {
                for (int z = 0; z < length; z++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        cells.Add(new Cell(x, y, z));
                    }
                }
            }
        }

        /// <summary>
        /// 全部格子（x + z * width + y * width * length）
        /// </summary>
        public List<Cell> Cells
        {
            get { return cells; }
        }

        /// <summary>
        /// 取(x, y, z)的格子，出界返回null
        /// </summary>
        public Cell GetCell(int x, int y, int z)
        {
            // The bounds check keeps the flat index from landing on a wrong cell: x = width alone
            // would otherwise read cell (0, y, z + 1).
            if (x < 0 || y < 0 || z < 0 || x >= width || y >= height || z >= length)
            {
                return null;
            }
            return cells[x + z * width + y * width * length];
        }

        /// <summary>
        /// 六个方向在界内的邻格（不管墙）
        /// </summary>
        public List<Cell> GetNeighbor(Cell cell)
        {
            // Order is up, down, left, right, forward, back; a corner cell gets 3 neighbours and
            // an inner cell 6. Walls are ignored here, and NextSearch filters by visited instead.
            List<Cell> list = new List<Cell>();
            if (cell == null)
            {
                return list;
            }
            AddIfNotNull(list, GetCell(cell.x, cell.y + 1, cell.z));
            AddIfNotNull(list, GetCell(cell.x, cell.y - 1, cell.z));
            AddIfNotNull(list, GetCell(cell.x - 1, cell.y, cell.z));
            AddIfNotNull(list, GetCell(cell.x + 1, cell.y, cell.z));
            AddIfNotNull(list, GetCell(cell.x, cell.y, cell.z + 1));
            AddIfNotNull(list, GetCell(cell.x, cell.y, cell.z - 1));
            return list;
        }

        /// <summary>
        /// 从startPosition开始，找到endPositions里各点的路线。出界的目标点不算。
        /// 所有墙先封上，所有格子设为没走过。
        /// </summary>
        public void BeginSearchMaze(ExpectPosition startPosition, List<ExpectPosition> endPositions)
        {
            // Clearing the stack and resetting every cell come before the positions are resolved.
            // A bad start that returns early therefore still leaves a closed, unvisited grid and
            // an empty stack, and NextSearch then reports gotEnd on its first call with a null
            // stepCell.
            stack.Clear();
            foreach (Cell cell in cells)
            {
                cell.Reset();
            }
            targets.Clear();
            reachedTargets.Clear();
            pendingStack = null;
            if (endPositions != null)
            {
                foreach (ExpectPosition position in endPositions)
                {
                    // Out-of-bounds or null positions give no cell and are skipped; a position
                    // naming a cell already listed adds nothing.
                    Cell target = position == null ? null : GetCell(position.x, position.y, position.z);
                    if (target != null && !targets.Contains(target))
                    {
                        targets.Add(target);
                    }
                }
            }
            Cell start = startPosition == null ? null : GetCell(startPosition.x, startPosition.y, startPosition.z);
            if (start == null)
            {
                return;
            }
            // The start counts as visited, so no later step can enter it and open a second passage
            // into it.
            start.visited = true;
            // When the start is itself a target it is not pushed. The first NextSearch hands out
            // the route [start] and, with the stack empty, sets gotEnd, so nothing is carved in
            // that search.
            if (targets.Contains(start))
            {
                reachedTargets.Add(start);
                pendingStack = new List<Cell>() { start };
                return;
            }
            stack.Add(start);
        }

        /// <summary>
        /// 走一步：当前格子有没走过的邻格就随机挑一个，打通中间的墙并走过去；没有就退回上一格。
        /// stepCell是这一步之后所在的格子。
        /// 这一步走到一个目标点时containChangeStack为true，stacks换成起点到它的路线（含两头），
        /// 然后退回上一格。gotEnd为true表示搜索结束。返回全部格子。
        /// </summary>
        public List<Cell> NextSearch(ref bool gotEnd, out Cell stepCell, ref bool containChangeStack, ref List<Cell> stacks)
        {
            stepCell = null;
            containChangeStack = false;
            if (pendingStack != null)
            {
                stepCell = pendingStack[pendingStack.Count - 1];
                HandStack(pendingStack, ref containChangeStack, ref stacks);
                pendingStack = null;
            }
            else if (stack.Count > 0)
            {
                Cell top = stack[stack.Count - 1];
                List<Cell> candidates = GetNeighbor(top);
                // Walking backwards lets RemoveAt drop entries without skipping the one that
                // slides into the freed index.
                for (int i = candidates.Count - 1; i >= 0; i--)
                {
                    if (candidates[i].visited)
                    {
                        candidates.RemoveAt(i);
                    }
                }
                if (candidates.Count == 0)
                {
                    // Dead end, so the walk backs off one cell. stepCell is the new top, or the
                    // popped cell itself when it was the last one, so a cell is always reported.
                    stack.RemoveAt(stack.Count - 1);
                    stepCell = stack.Count > 0 ? stack[stack.Count - 1] : top;
                }
                else
                {
                    // Random.Range with int arguments excludes the upper bound, so the index runs
                    // over 0..Count-1 with each unvisited neighbour equally likely.
                    Cell next = candidates[UnityEngine.Random.Range(0, candidates.Count)];
                    // The wall is opened and the cell marked visited before the push, so no later
                    // step can pick this cell again.
                    Link(top, next);
                    next.visited = true;
                    stack.Add(next);
                    stepCell = next;
                    // No check against reachedTargets is needed: a target is marked visited on
                    // entry, so it can be entered only once.
                    if (targets.Contains(next))
                    {
                        reachedTargets.Add(next);
                        HandStack(stack, ref containChangeStack, ref stacks);
                        // Popping the target makes it a dead end for the walk. Example: stack [S,
                        // A, B] stepping onto target T hands out [S, A, B, T] and leaves [S, A,
                        // B], so the next step works from B.
                        stack.RemoveAt(stack.Count - 1);
                    }
                }
            }
            // Example: with targets T1 and T2, gotEnd turns true on the step that enters the
            // second one, even if unvisited cells remain. With no in-bounds targets, both counts
            // are 0, so gotEnd is true after the first step.
            gotEnd = pendingStack == null && (stack.Count == 0 || reachedTargets.Count == targets.Count);
            return cells;
        }

        /// <summary>
        /// 打通相邻两格之间的墙
        /// </summary>
        public static void Link(Cell a, Cell b)
        {
            // Each branch tests only one axis, so a and b must be neighbours as GetNeighbor gives
            // them; if no coordinate differs by exactly one, no flag changes.
            if (b.x == a.x + 1)
            {
                a.right = true;
                b.left = true;
            }
            else if (b.x == a.x - 1)
            {
                a.left = true;
                b.right = true;
            }
            else if (b.y == a.y + 1)
            {
                a.up = true;
                b.down = true;
            }
            else if (b.y == a.y - 1)
            {
                a.down = true;
                b.up = true;
            }
            else if (b.z == a.z + 1)
            {
                a.forward = true;
                b.back = true;
            }
            else if (b.z == a.z - 1)
            {
                a.back = true;
                b.forward = true;
            }
        }

        /// <summary>
        /// Copies the route into the caller's list, creating it when null, so each hand-over
        /// overwrites the previous route and later pushes or pops on the internal stack don't reach
        /// it.
        /// </summary>
        static void HandStack(List<Cell> path, ref bool containChangeStack, ref List<Cell> stacks)
        {
            containChangeStack = true;
            if (stacks == null)
            {
                stacks = new List<Cell>();
            }
            stacks.Clear();
            stacks.AddRange(path);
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
