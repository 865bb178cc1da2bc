using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 由游戏自己驱动的延时器：DelayDo 排队，游戏在 Update 里调用 Update(Time.deltaTime) 推进。
    /// 游戏暂停时不推进，所有排队的动作也一起暂停；StopAllState 清空队列
    /// </summary>
    public class STimeStateTracker
    {
        private class DelayState
        {
            public Action action;
            public float delay;
            public float time;
        }

        private List<DelayState> states = new List<DelayState>();

        /// <summary>
        /// delay 秒后执行 action。0 秒也要等到下一次 Update
        /// </summary>
        public void DelayDo(Action action, float delay)
        {
            states.Add(new DelayState { action = action, delay = delay, time = 0 });
        }

        /// <summary>
        /// 推进所有排队的动作，到时的按加入顺序执行。
        /// 执行中新加入的动作从下一次 Update 开始计时
        /// </summary>
        public void Update(float deltaTime)
        {
            if (states.Count == 0)
            {
                return;
            }
            List<DelayState> current = new List<DelayState>(states);
            for (int i = 0; i < current.Count; i++)
            {
                DelayState state = current[i];
                //动作里调用了 StopAllState，剩下的不再执行
                if (!states.Contains(state))
                {
                    continue;
                }
                state.time += deltaTime;
                if (state.time >= state.delay)
                {
                    states.Remove(state);
                    if (state.action != null)
                    {
                        state.action();
                    }
                }
            }
        }

        /// <summary>
        /// 取消所有还没执行的动作
        /// </summary>
        public void StopAllState()
        {
            states.Clear();
        }
    }
}
