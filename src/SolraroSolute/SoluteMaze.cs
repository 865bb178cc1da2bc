/*
 * Runs a step-by-step multi-target search on top of the Maze base class. BeginSearchMaze resolves
 * positions to cells and seeds the stack. Each NextSearch call then advances the walk by one Step;
 * when that step pushes a new target cell, it hands the caller a copy of the stack as the route
 * and pops the target, so the walk never continues through it. The target lists and pendingStack
 * are state shared by the two methods, so BeginSearchMaze must run before the first NextSearch and
 * again before any new search.
 */
using System.Collections.Generic;
using Solraro;

namespace SolraroSolute
{
    /// <summary>
    /// 找多条路线的二维迷宫：从起点深度优先一步一步地走（走过的格子打通墙，不再走第二次），
    /// 每走到一个目标点，就把起点到这个目标点的路线交出来，目标点是路线的尽头，不从它往下走。
    /// 所以一个四面都是边界或别的目标点的目标点走不到。
    /// 目标点都走到了，或者能走的格子都走完了，搜索结束。
    /// </summary>
    public class SoluteMaze : Maze
    {
        /// <summary>
        /// Target cells in the order given, each stored once; null or out-of-bounds positions never
        /// get in, so its count is what reachedTargets must reach for the search to finish.
        /// </summary>
        List<Cell> targets = new List<Cell>();
        /// <summary>
        /// Targets already handed over; checked before handing out a route, so each target is
        /// reported at most once per search.
        /// </summary>
        List<Cell> reachedTargets = new List<Cell>();
        // 起点本身就是目标点时，第一步交出的路线
        List<Cell> pendingStack;

        public SoluteMaze(int width, int height) : base(width, height)
        {
        }

        /// <summary>
        /// 从startPosition开始，找到expectPositions里各点的路线。出界的目标点不算。
        /// </summary>
        public void BeginSearchMaze(ExpectPosition startPosition, List<ExpectPosition> expectPositions)
        {
            // Everything is cleared before any early return, so a rejected start still leaves no
            // targets or pending route from an earlier search.
            ResetCells();
            targets.Clear();
            reachedTargets.Clear();
            pendingStack = null;
            if (expectPositions != null)
            {
                foreach (ExpectPosition position in expectPositions)
                {
                    // GetCell gives null for positions outside the grid, so such targets are
                    // skipped, and two positions giving the same cell add it only once.
                    Cell target = position == null ? null : GetCell(position.x, position.y);
                    if (target != null && !targets.Contains(target))
                    {
                        targets.Add(target);
                    }
                }
            }
            Cell start = startPosition == null ? null : GetCell(startPosition.x, startPosition.y);
            if (start == null)
            {
                return;
            }
            start.visited = true;
            // A start that is also a target is not pushed onto the stack; its one-cell route waits
            // in pendingStack for the first NextSearch call.
            if (targets.Contains(start))
            {
                reachedTargets.Add(start);
                pendingStack = new List<Cell>() { start };
                return;
            }
            stack.Add(start);
        }

        /// <summary>
        /// 走一步。newCell是这一步之后所在的格子。
        /// 这一步走到一个目标点时pushStack为true，currentStack换成起点到它的路线（含两头），
        /// 然后退回上一格。ok为true表示搜索结束。返回全部格子（按行存放，x + y * width）。
        /// </summary>
        public List<Cell> NextSearch(ref bool ok, out Cell newCell, ref bool pushStack, ref List<Cell> currentStack)
        {
            newCell = null;
            pushStack = false;
            // A route queued by BeginSearchMaze is handed over first and uses up this whole call.
            if (pendingStack != null)
            {
                newCell = pendingStack[pendingStack.Count - 1];
                HandStack(pendingStack, ref pushStack, ref currentStack);
                pendingStack = null;
            }
            else if (stack.Count > 0)
            {
                // Comparing stack sizes shows whether Step pushed a new cell; only then can
                // newCell be a fresh target.
                int before = stack.Count;
                newCell = Step();
                if (stack.Count > before && targets.Contains(newCell) && !reachedTargets.Contains(newCell))
                {
                    reachedTargets.Add(newCell);
                    HandStack(stack, ref pushStack, ref currentStack);
                    // Popping the target makes it a dead end, so the next Step works from the cell
                    // before it. Example: stack [S, A, T] with T a target gives currentStack [S,
                    // A, T] and leaves [S, A].
                    stack.RemoveAt(stack.Count - 1);
                }
            }
            // Example: with two targets, ok becomes true on the call that reaches the second one,
            // even if the stack still holds cells. With zero usable targets, both counts are 0, so
            // ok is true after any call once nothing is pending.
            ok = pendingStack == null && (stack.Count == 0 || reachedTargets.Count == targets.Count);
            return cells;
        }

        /// <summary>
        /// Copies the route into the caller's list, reusing it when given and creating it when
        /// null, so each hand-over overwrites that list and later changes to the internal stack
        /// don't reach it.
        /// </summary>
        static void HandStack(List<Cell> path, ref bool pushStack, ref List<Cell> currentStack)
        {
            pushStack = true;
            if (currentStack == null)
            {
                currentStack = new List<Cell>();
            }
            currentStack.Clear();
            currentStack.AddRange(path);
        }
    }
}
