/*
 * Runs delayed actions on a clock the host advances. DelayDo records each action with a due time
 * and a sequence number. Update moves the clock, pulls out every due task and runs them in
 * due-time order, and StopAllState cancels what is pending. The returned token exposes the task's
 * state, which moves from 0 to 1 when it runs or to 2 when it is canceled. A generation counter
 * lets StopAllState, when called from a running task, cancel tasks already pulled out in the same
 * Update.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 延时任务表：按宿主传入的时间推进，到时执行。
/// 时间只在Update(deltaTime)时前进，宿主暂停时不调用Update即可冻结全部任务。
/// </summary>
public class STimeStateTracker
{
    /// <summary>
    /// 一个延时任务；作为IStateToken交给调用者，State：0等待中，1已执行，2已取消
    /// </summary>
    class State : IStateToken<int>
    {
        public float dueTime;
        public long order;
        public Action action;
        public int state;

        int IStateToken<int>.State
        {
            get { return state; }
        }
    }

    readonly List<State> states = new List<State>();
    float currentTime;
    long nextOrder;
    int generation;

    /// <summary>
    /// 已走过的时间（秒）
    /// </summary>
    public float CurrentTime
    {
        get { return currentTime; }
    }

    /// <summary>
    /// 还未执行的任务数
    /// </summary>
    public int Count
    {
        get { return states.Count; }
    }

    /// <summary>
    /// delaySeconds秒后执行action。即使为0也要等到下一次Update才执行。
    /// 返回该任务的状态（action为空时返回null）。
    /// </summary>
    public IStateToken<int> DelayDo(Action action, float delaySeconds)
    {
        if (action == null)
        {
            return null;
        }
        State s = new State
        {
            dueTime = currentTime + Math.Max(0f, delaySeconds),
            order = nextOrder++,
            action = action,
        };
        states.Add(s);
        return s;
    }

    /// <summary>
    /// 时间前进deltaTime，执行到时的任务（先到时的先执行，同时到时的按加入顺序）。
    /// 执行中新加入的任务最早在下一次Update执行。
    /// </summary>
    public void Update(float deltaTime)
    {
        currentTime += deltaTime;
        List<State> due = null;
        // Due tasks are removed from states before any of them runs, so tasks added by the actions
        // stay in states until the next Update, even with zero delay.
        for (int i = states.Count - 1; i >= 0; i--)
        {
            if (states[i].dueTime <= currentTime)
            {
                if (due == null)
                {
                    due = new List<State>();
                }
                due.Add(states[i]);
                states.RemoveAt(i);
            }
        }
        if (due == null)
        {
            return;
        }
        // Backward removal scrambles the order, so sorting by due time and then by sequence number
        // restores it: for tasks due at 1.5, 1.0 and 1.0, the two 1.0 tasks run first, in the
        // order they were added.
        due.Sort((a, b) => a.dueTime != b.dueTime ? a.dueTime.CompareTo(b.dueTime) : a.order.CompareTo(b.order));
        int startGeneration = generation;
        foreach (State s in due)
        {
            // 任务里调用了StopAllState时，剩下的任务也一并取消
            if (generation != startGeneration)
            {
                s.state = 2;
                continue;
            }
            s.state = 1;
            s.action();
        }
    }

    /// <summary>
    /// 取消全部未执行的任务
    /// </summary>
    public void StopAllState()
    {
        foreach (State s in states)
        {
            s.state = 2;
        }
        states.Clear();
        generation++;
    }
}
