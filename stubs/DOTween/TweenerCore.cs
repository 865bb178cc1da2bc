// Stand-in for DOTween's DG.Tweening.Core (TweenerCore<T1,T2,TPlugOptions>, DOGetter, DOSetter):
// a tweener reads its start value through the getter when it starts, and each step writes the
// value that its plug-in computes through the setter. DOTween is not available here.
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        public T2 startValue;
        public T2 endValue;
        public T2 changeValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal ABSTweenPlugin<T1, T2, TPlugOptions> tweenPlugin;

        internal TweenerCore(ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
        {
            tweenPlugin = plugin;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration > 0f ? duration : 0f;
        }

        internal override bool Startup()
        {
            if (getter == null || setter == null) return false;
            try
            {
                startValue = tweenPlugin.ConvertToStartValue(this, getter());
                if (isRelative) tweenPlugin.SetRelativeEndValue(this);
                tweenPlugin.SetChangeValue(this);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween: the target of a tween can't be read, the tween is killed (" + e.GetType().Name + ")");
                return false;
            }
            return true;
        }

        internal override void SetFrom(bool relative)
        {
            if (!active || startupDone) return;
            isFrom = true;
            try
            {
                tweenPlugin.SetFrom(this, relative || isRelative);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween: the target of a tween can't be read, the tween is killed (" + e.GetType().Name + ")");
                KillSilently();
                return;
            }
            startupDone = true;
        }

        internal override void ApplyProgress(int prevCompletedLoops, float prevPosition, bool prevComplete, UpdateMode mode, bool fireCallbacks)
        {
            int loopIndex;
            float ratio;
            if (isComplete)
            {
                loopIndex = completedLoops > 0 ? completedLoops - 1 : 0;
                ratio = 1f;
            }
            else if (duration <= 0f)
            {
                loopIndex = completedLoops > 0 ? completedLoops - 1 : 0;
                ratio = completedLoops > 0 ? 1f : 0f;
            }
            else
            {
                loopIndex = completedLoops;
                ratio = position / duration;
            }
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) ratio = 1f - ratio;
            int increments = loopType == LoopType.Incremental ? loopIndex : 0;
            tweenPlugin.EvaluateAndApply(this, EasedRatio(ratio), increments);
        }
    }
}
