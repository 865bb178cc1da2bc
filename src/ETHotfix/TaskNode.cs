/*
 * Keeps task indices in a singly linked list and updates their progress in order. Traverse hands
 * the head node to TaskDataMgr.UpdateTaskListProgress. Each next node starts only from inside the
 * completion callback of the previous one, so updates run one after another even when completion
 * is deferred. updateTaskPieceCallBack receives false after each node but the last and true after
 * the last. If the manager never calls its completion, the walk stops there.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    public class TaskList
    {
        public TaskList() { }
        /// <summary>
        /// A null array throws when CreateList reads its Length.
        /// </summary>
        public TaskList(int[] taskIndexArray)
        {
            CreateList(taskIndexArray);
        }
        private TaskNode Head { get; set; }
        /// <summary>
        /// Tracks the tail so appends take constant time. Calling CreateList again appends to the
        /// existing list instead of replacing it.
        /// </summary>
        private TaskNode Rear { get; set; }

        /// <summary>   
        /// 创建任务节点，taskIndexArray为新增任务数组（主要适用于活动任务）
        /// </summary>
        public void CreateList(int[] taskIndexArray)
        {
            Debug.Log("taskIndexArray.length:" + taskIndexArray.Length);
            for (int i = 0; i < taskIndexArray.Length; i++)
            {
                TaskNode newNode = new TaskNode(taskIndexArray[i]);
                if (Head == null)
                {
                    Head = newNode; Rear = newNode;
                }
                else
                {
                    Rear.next = newNode; Rear = newNode;
                }
            }
        }
        /// <summary>
        /// 从头节点开始遍历列表并更新任务进度
        /// </summary>
        public void Traverse(Func<int, int> fun, Action<bool> updateTaskPieceCallBack)
        {
            // On an empty list nothing runs, and updateTaskPieceCallBack is never called.
            if (Head != null)
            {
                Head.UpdateTask(Head, fun, updateTaskPieceCallBack);
            }

        }
    }
    public class TaskNode
    {
        public int taskIndex;//任务id
        public TaskNode next;

        public TaskNode() { }
        public TaskNode(int index)
        {
            this.taskIndex = index;
            this.next = null;
        }

        /// <summary>
        /// 更新节点所对应任务锁定的碎片任务
        /// </summary>
        /// <param name="node">从该节点开始更新</param>
        /// <param name="fun">任务处理回调，传入任务索引，返回还未解锁的最小碎片任务索引</param>
        /// <param name="updateTaskPieceCallBack">任务碎片锁定更新回调函数，返回是否所有任务更新完成</param>
        public void UpdateTask(TaskNode node, Func<int, int> fun, Action<bool> updateTaskPieceCallBack)
        {
            // Progress uses this.taskIndex, but chaining follows node.next. The list passes each
            // node as its own argument so the two coincide.
            if (node == null)
            {
                Debug.LogError("UpdateTask(TaskNode node, Func<int,int> fun, Action<bool> updateTaskPieceCallBack)-node为null");
                return;
            }
            Debug.Log(taskIndex);
            Singleton<TaskDataMgr>.Instance.UpdateTaskListProgress(taskIndex, fun, () =>
            {
                if (updateTaskPieceCallBack != null)
                {
                    // For three nodes the callback receives false, false and then true.
                    if (node.next == null)
                    {       //当前任务为任务链表最后一个元素时，返回true
                        updateTaskPieceCallBack(true);
                    }
                    else
                    {
                        // false is reported before the next node starts, so listeners see each
                        // intermediate step before the walk continues.
                        updateTaskPieceCallBack(false);
                        //更新下一个任务列表的碎片完成状态
                        node.next.UpdateTask(node.next, fun, updateTaskPieceCallBack);
                    }
                }
            });

        }
    }
}
