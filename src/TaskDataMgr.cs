/*
 * Keeps the player's task progress list and reward-claimed list in step with the server and with
 * the task conditions from TaskJsonMgr. TaskListWebGet fills both lists from the server. The
 * progress setters clamp a value to the task's condition, send it with task id index + 1, and
 * write it locally only after the server replies with code 0. UpdateTaskProgress walks five fixed
 * groups of task indices in sequence, each group fed by one game statistic. TaskReceived claims a
 * finished task's coin reward once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ETHotfix;

/// <summary>
/// 任务数据管理模块
/// </summary>
public class TaskDataMgr : Singleton<TaskDataMgr>
{
    int count;
    /// <summary>
    /// Reports the task count from TaskJsonMgr rather than the length of the server-filled
    /// TaskList.
    /// </summary>
    public int Count()
    {
        return TaskJsonMgr.Instance.GetCount();
    }

    #region 更新任务进度

    /// <summary>
    /// 更新任务进度
    /// </summary>
    /// <param name="callBack">更新完毕后的回调</param>
    public void UpdateTaskProgress(Action callBack)
    {
        // The groups cover indices 0 to 47 without gaps. Each group's getter ignores its index and
        // returns one value for the whole group, in this order: GetFinishUnit, pkWinCount,
        // GetLearnDays, GetLike, then GetFinishUnit again.
        int[] task1 = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        int[] task2 = { 12, 13, 14, 15, 16, 17, 18 };
        int[] task3 = { 19, 20, 21, 22 };
        int[] task4 = { 23, 24, 25, 26, 27, 28, 29 };
        int[] task5 = { 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47 };

        // Each group starts only inside the previous group's completion callback, and only when
        // that group reports true. A false result ends the chain, so callBack runs only after all
        // five groups report true.
        TraverseTask(task1, (index1) =>
        {
            return ScoreDataMgr.GetFinishUnit();
        }, isFinish1 =>
        {
            if (isFinish1)
            {
                TraverseTask(task2, (index2) =>
                {
                    return DataMgr.Instance.Player.pkWinCount;
                }, isFinish2 =>
                {
                    if (isFinish2)
                    {
                        TraverseTask(task3, (index3) =>
                        {
                            return DataMgr.Instance.GetLearnDays();
                        }, isFinish3 =>
                        {
                            if (isFinish3)
                            {
                                TraverseTask(task4, (index4) =>
                                {
                                    return DataMgr.Instance.GetLike();
                                }, isFinish4 =>
                                {
                                    if (isFinish4)
                                    {
                                        TraverseTask(task5, (index5) =>
                                        {
                                            return ScoreDataMgr.GetFinishUnit();
                                        }, isFinish5 =>
                                        {
                                            if (isFinish5)
                                            {
                                                Debug.Log("完成设置任务进度！！！！");
                                                callBack?.Invoke();
                                            }
                                        });
                                    }
                                });
                            }
                        });
                    }
                });
            }
        });
    }

    /// <summary>
    /// 遍历任务
    /// </summary>
    /// <param name="teskIndexArr">任务索引数组</param>
    /// <param name="fun">获取该任务当前进度的回掉</param>
    /// <param name="action">遍历完毕时回调</param>
    private void TraverseTask(int[] teskIndexArr, Func<int, int> fun, Action<bool> action)
    {
        // Wraps the index array in a TaskList object and lets it drive the traversal with the
        // given getter and completion callback.
        TaskList tasklist = new TaskList(teskIndexArr);
        tasklist.Traverse(fun, action);
    }
    #endregion

    #region 接口交互

    /// <summary>
    /// 从服务器获取任务列表
    /// </summary>
    public void TaskListWebGet(Action callBack)
    {
        // The request carries the user id and app channel. callBack is invoked on success, on a
        // non-zero code and on request failure alike, so a caller can always continue afterwards.
        WebMgr.TaskInfoGet(new GetAllTaskInfoRequest
        {
            userid = ID.usrId,
            channel = AppConfig.channel,
        },
        delegate (GetAllTaskInfoResponse response) {
            if (response.code == 0)
            {
                List<UserTask> list = response.taskList;

                // The list is serialized only for the debug log line below.
                string json = LitJson.JsonMapper.ToJson(list);
                Debug.Log("@@@@@@@@@@@@@@@@@@@@@@：" + json);

                // A null list leaves both stored lists untouched. Otherwise both lists are cleared
                // and rebuilt, so position i holds the i-th server entry.
                if (list != null)
                {
                    DataMgr.Instance.Player.taskProgressList.Clear();
                    DataMgr.Instance.Player.taskReceivedList.Clear();
                    for (int i = 0; i < list.Count; i++)
                    {
                        DataMgr.Instance.Player.taskProgressList.Add(list[i].progress);
                        // The value is stored as 1 when the server's isReceive is 0, and as 0
                        // otherwise. IsTaskReceived treats 1 or more as claimed.
                        DataMgr.Instance.Player.taskReceivedList.Add(list[i].isReceive == 0 ? 1 : 0);
                    }
                }

                callBack?.Invoke();
            }
            else
                callBack?.Invoke();
        },
        delegate {
            callBack?.Invoke();
        });
    }

    /// <summary>
    /// 更新某个任务信息
    /// </summary>
    public void UpdateTaskListProgress(int index, Func<int, int> getProgressFun, Action callBack)
    {
        Debug.Log("TaskList.Count:" + TaskList.Count);
        // An index past the stored list skips the request but still calls back, so a sequential
        // caller can move on.
        if (index >= TaskList.Count)
        {
            callBack?.Invoke();
            return;
        }

        Debug.Log("第" + (index + 1) + "个任务");

        // The getter receives the task index. Its value is then clamped into 0..condition: for
        // example, 15 with condition 10 sends 10, and -3 sends 0.
        int completeProgress = getProgressFun(index);

        int condition = TaskJsonMgr.Instance.GetCondition(index);
        // A negative condition returns here with no request and without invoking callBack.
        if (condition < 0)
        {
            return;
        }

        Debug.Log("任务" + (index + 1) + "完成进度：" + completeProgress);
        Debug.Log("任务" + (index + 1) + "完成条件：" + condition);

        if (completeProgress > condition)
        {
            completeProgress = condition;
        }

        if (completeProgress < 0)
        {
            completeProgress = 0;
        }


        Debuger.Log("设置任务" + (index + 1) + "的进度progress:" + completeProgress);
        // Server task ids are 1-based strings, so index 0 is sent as "1".
        UpdateTaskInfoRequest req = new UpdateTaskInfoRequest()
        {
            userid = ID.usrId,
            taskid = (index + 1).ToString(),
            progress = completeProgress
        };

        WebMgr.TaskInfoUpdate(req, 
            response => {
            if (response.code == 0)
            {//设置任务成功
                // The local list is written only after the server accepts the update, and it takes
                // the clamped value that was sent.
                TaskList[index] = completeProgress;
                callBack?.Invoke();
            }
        }, ()=> {
           
        });
    }

    /// <summary>
    /// 设置指定任务的进度
    /// </summary>
    /// <param name="index">任务序号</param>
    /// <param name="progress">进度(当前已完成多少个单位，需在接口外计算)</param>
    public void SetTaskProgress(int index, int progress, Action callBack = null)
    {
        // Same flow as UpdateTaskListProgress, except the caller supplies the progress value
        // directly. An out-of-range index calls back at once.
        if (index >= TaskList.Count)
        {
            callBack?.Invoke();
            return;
        }

        int completeProgress = progress;

        Debuger.Log("TaskJsonMgr.Instance.GetCondition(" + index + ")");
        int condition = TaskJsonMgr.Instance.GetCondition(index);
        if (condition < 0)
        {
            return;
        }

        Debuger.Log("任务" + (index + 1) + "进度：" + progress);
        Debuger.Log("任务" + (index + 1) + "条件：" + condition);

        // The value is clamped into 0..condition before sending: for example, progress 8 with
        // condition 5 is sent and stored as 5.
        if (completeProgress > condition)
        {
            completeProgress = condition;
        }

        if (completeProgress < 0)
        {
            completeProgress = 0;
        }

        Debuger.Log("设置任务" + (index + 1) + "的进度,progress" + completeProgress);
        UpdateTaskInfoRequest req = new UpdateTaskInfoRequest()
        {
            userid = ID.usrId,
            taskid = (index + 1).ToString(),
            progress = completeProgress
        };

        WebMgr.TaskInfoUpdate(req,
        response => {
            if (response.code == 0)
            {//设置任务成功
                // Only a code-0 reply updates the local list and invokes callBack.
                TaskList[index] = completeProgress;
                callBack?.Invoke();
            }
        }, () =>{
        });
    }


    /// <summary>
    /// 领取
    /// </summary>
    /// <param name="index"></param>
    /// <param name="callback"></param>
    public void TaskReceived(int index, Action callback = null)
    {
        // Claiming requires a completed task that has not been claimed yet. Otherwise the method
        // returns with no request and no callback.
        if (!IsTaskComplete(index))
            return;
        if (IsTaskReceived(index))
            return;

        WebMgr.TaskReceived(new ReceieveTaskRewardRequest
        {
            userid = ID.usrId,
            taskid = (index + 1).ToString()
        },
        delegate (ReceieveTaskRewardResponse response) {
            if (response.code == 0)
            {
                // On success the task is marked claimed locally, and that task's configured coin
                // amount is added before the callback runs.
                TaskReceivedList[index] = 1;
                DataMgr.Instance.AddCoin(TaskJsonMgr.Instance.GetCoin(index));
                callback?.Invoke();
            }
        },delegate {
        });
    }
    #endregion

    #region 公共方法


    /// <summary>
    /// 任务进度列表
    /// </summary>
    public List<int> TaskList
    {
        // Returns the player's own list, so index writes through this property change the stored
        // progress directly.
        get { return DataMgr.Instance.Player.taskProgressList; }
    }

    /// <summary>
    /// 获取指定任务的当前进度
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetTaskProgress(int index)
    {
        // Returns -1 when the index is past the list or the task has no condition. Otherwise it
        // returns the stored progress capped at the condition: for example, stored 7 with
        // condition 5 gives 5.
        if (index >= TaskList.Count)
        {
            return -1;
        }

        int progress = TaskList[index];
        int condition = TaskJsonMgr.Instance.GetCondition(index);

        if (condition < 0)
        { //任务不存在
            return -1;
        }

        if (progress > condition)
        { //如果进度已经超过该任务的条件，则显示最大值
            progress = condition;
        }

        return progress;
    }

    /// <summary>
    /// 指定任务是否已完成
    /// </summary>
    /// <returns></returns>
    public bool IsTaskComplete(int index)
    {
        // The index must be within TaskList, because the list indexer throws otherwise. A task
        // counts as complete once stored progress reaches its condition, for example 5 of 5.
        if (TaskList[index] >= TaskJsonMgr.Instance.GetCondition(index))
        {//已完成
            return true;
        }
        return false;
    }

    //奖励领取记录
    public List<int> TaskReceivedList
    {
        // Backed by the player's list. The setter replaces that list object itself.
        get { return DataMgr.Instance.Player.taskReceivedList; }
        set { DataMgr.Instance.Player.taskReceivedList = value; }
    }

    /// <summary>
    /// 指定任务奖励是否已领取
    /// </summary>
    /// <returns></returns>
    public bool IsTaskReceived(int index)
    {
        // The index must be within TaskReceivedList, because the list indexer throws otherwise.
        if (TaskReceivedList[index] >= 1)
            return true;
        return false;
    }
    #endregion
}
