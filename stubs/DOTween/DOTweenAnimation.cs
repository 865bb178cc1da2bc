// Stand-in for DOTween Pro's DOTweenAnimation component (and its base ABSAnimationComponent): a
// tween set up from the component's fields, created when the component wakes, targeted at its
// GameObject, and controlled with DOPlay, DORestart, DOPause, DOKill, DOPlayForward/Backwards and
// the ById variants (which act on every tween of that GameObject, as in DOTween Pro). Its
// UnityEvents fire from the tween's callbacks. DOTween is not available here.
//
// The components come from placeholder prefabs, so their fields hold no editor data: autoPlay and
// autoKill start off (the code's own DOPlay/DORestart calls start the tween and can replay it), the
// hasOnXxx switches start on (so listeners the code adds fire; the code may switch them off), and an
// animation of unknown kind (None) still lasts `duration` seconds so its events come in order.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public UpdateType updateType;
        public bool isSpeedBased;
        public bool hasOnStart = true;
        public bool hasOnPlay = true;
        public bool hasOnUpdate = true;
        public bool hasOnStepComplete = true;
        public bool hasOnComplete = true;
        public bool hasOnTweenCreated = true;
        public bool hasOnRewind = true;
        public UnityEvent onStart = new UnityEvent();
        public UnityEvent onPlay = new UnityEvent();
        public UnityEvent onUpdate = new UnityEvent();
        public UnityEvent onStepComplete = new UnityEvent();
        public UnityEvent onComplete = new UnityEvent();
        public UnityEvent onTweenCreated = new UnityEvent();
        public UnityEvent onRewind = new UnityEvent();

        [NonSerialized]
        public Tween tween;

        public abstract void DOPlay();
        public abstract void DOPlayBackwards();
        public abstract void DOPlayForward();
        public abstract void DOPause();
        public abstract void DOTogglePause();
        public abstract void DORewind();
        public abstract void DORestart();
        public abstract void DORestart(bool fromHere);
        public abstract void DOComplete();
        public abstract void DOKill();
    }
}

namespace DG.Tweening
{
    public class DOTweenAnimation : Core.ABSAnimationComponent
    {
        public enum AnimationType
        {
            None,
            Move,
            LocalMove,
            Rotate,
            LocalRotate,
            Scale,
            Color,
            Fade,
            Text,
            PunchPosition,
            PunchRotation,
            PunchScale,
            ShakePosition,
            ShakeRotation,
            ShakeScale,
            CameraAspect,
            CameraBackgroundColor,
            CameraFieldOfView,
            CameraOrthoSize,
            CameraPixelRect,
            CameraRect,
            UIWidthHeight
        }

        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        public LoopType loopType = LoopType.Restart;
        public int loops = 1;
        public string id = "";
        public bool isRelative;
        public bool isFrom;
        public bool isIndependentUpdate;
        public bool autoKill;
        public bool isActive = true;
        public bool isValid = true;
        public Component target;
        public AnimationType animationType;
        public bool autoPlay;
        public bool useTargetAsV3;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Vector2 endValueV2;
        public Color endValueColor = new Color(1f, 1f, 1f, 1f);
        public string endValueString = "";
        public Rect endValueRect = new Rect(0f, 0f, 0f, 0f);
        public Transform endValueTransform;
        public bool optionalBool0;
        public float optionalFloat0;
        public int optionalInt0;
        public RotateMode optionalRotationMode = RotateMode.Fast;
        public ScrambleMode optionalScrambleMode = ScrambleMode.None;
        public string optionalString;

        void Awake()
        {
            if (!isActive || !isValid) return;
            CreateTween();
        }

        void OnDestroy()
        {
            if (tween != null && tween.IsActive()) tween.Kill();
            tween = null;
        }

        /// <summary>Builds the tween from the fields (again, when called after a DOKill).</summary>
        public void CreateTween()
        {
            if (tween != null && tween.IsActive()) tween.Kill();
            tween = null;
            Tween t = BuildTween();
            if (t == null) return;
            t.target = gameObject;
            t.id = id;
            // isSpeedBased is never read here, so duration is always a time in seconds. DOTween
            // Pro's component makes the tween speed-based when that flag is set.
            t.SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill).SetUpdate(isIndependentUpdate);
            if (easeType == Ease.INTERNAL_Custom) t.SetEase(easeCurve);
            else t.SetEase(easeType);
            if (isRelative) t.SetRelative();
            if (isFrom && t is Tweener tweener) tweener.From(isRelative);
            t.OnStart(() => Raise(hasOnStart, onStart));
            t.OnPlay(() => Raise(hasOnPlay, onPlay));
            t.OnUpdate(() => Raise(hasOnUpdate, onUpdate));
            t.OnStepComplete(() => Raise(hasOnStepComplete, onStepComplete));
            t.OnComplete(() => Raise(hasOnComplete, onComplete));
            t.OnRewind(() => Raise(hasOnRewind, onRewind));
            if (!autoPlay) t.Pause();
            tween = t;
            Raise(hasOnTweenCreated, onTweenCreated);
        }

        static void Raise(bool enabledFlag, UnityEvent e)
        {
            if (enabledFlag && e != null) e.Invoke();
        }

        Component FindTarget<T>() where T : Component
        {
            if (target is T) return target;
            return GetComponent<T>();
        }

        Tween BuildTween()
        {
            Transform tr = target is Transform t0 ? t0 : transform;
            switch (animationType)
            {
                case AnimationType.Move:
                {
                    Vector3 to = useTargetAsV3 && endValueTransform != null ? endValueTransform.position : endValueV3;
                    RectTransform rt = tr as RectTransform;
                    if (rt != null && !(useTargetAsV3 && endValueTransform != null)) return rt.DOAnchorPos(new Vector2(to.x, to.y), duration, optionalBool0);
                    return tr.DOMove(to, duration, optionalBool0);
                }
                case AnimationType.LocalMove:
                    return tr.DOLocalMove(endValueV3, duration, optionalBool0);
                case AnimationType.Rotate:
                    return tr.DORotate(endValueV3, duration, optionalRotationMode);
                case AnimationType.LocalRotate:
                    return tr.DOLocalRotate(endValueV3, duration, optionalRotationMode);
                case AnimationType.Scale:
                    return tr.DOScale(optionalBool0 ? new Vector3(endValueFloat, endValueFloat, endValueFloat) : endValueV3, duration);
                case AnimationType.ShakePosition:
                    return tr.DOShakePosition(duration, endValueV3, optionalInt0 > 0 ? optionalInt0 : 10, optionalFloat0, optionalBool0);
                case AnimationType.ShakeRotation:
                    return tr.DOShakeRotation(duration, endValueV3, optionalInt0 > 0 ? optionalInt0 : 10, optionalFloat0);
                case AnimationType.Color:
                {
                    Graphic g = FindTarget<Graphic>() as Graphic;
                    if (g != null) return g.DOColor(endValueColor, duration);
                    break;
                }
                case AnimationType.Fade:
                {
                    CanvasGroup cg = FindTarget<CanvasGroup>() as CanvasGroup;
                    if (cg != null) return cg.DOFade(endValueFloat, duration);
                    Graphic g = FindTarget<Graphic>() as Graphic;
                    if (g != null) return g.DOFade(endValueFloat, duration);
                    break;
                }
                case AnimationType.Text:
                {
                    Text text = FindTarget<Text>() as Text;
                    if (text != null) return text.DOText(endValueString, duration, optionalBool0, optionalScrambleMode, optionalString);
                    break;
                }
                case AnimationType.UIWidthHeight:
                {
                    RectTransform rt = tr as RectTransform;
                    if (rt != null) return rt.DOSizeDelta(optionalBool0 ? new Vector2(endValueFloat, endValueFloat) : endValueV2, duration);
                    break;
                }
            }
            // Kind unknown here (placeholder) or not available: a tween that only takes its time.
            float elapsed = 0f;
            return DOTween.To(() => elapsed, x => elapsed = x, 1f, duration);
        }

        public override void DOPlay()
        {
            DOTween.Play(gameObject);
        }

        public override void DOPlayBackwards()
        {
            DOTween.PlayBackwards(gameObject);
        }

        public override void DOPlayForward()
        {
            DOTween.PlayForward(gameObject);
        }

        public override void DOPause()
        {
            DOTween.Pause(gameObject);
        }

        public override void DOTogglePause()
        {
            DOTween.TogglePause(gameObject);
        }

        public override void DORewind()
        {
            DOTween.Rewind(gameObject);
        }

        public override void DORestart()
        {
            DORestart(false);
        }

        /// <summary>Restarts from the start (fromHere: takes the current values as the new start).</summary>
        public override void DORestart(bool fromHere)
        {
            if (tween == null || !tween.IsActive())
            {
                if (!isActive || !isValid) return;
                CreateTween();
                if (tween == null) return;
            }
            else if (fromHere && !isRelative)
            {
                CreateTween();
            }
            DOTween.Restart(gameObject);
        }

        public override void DOComplete()
        {
            DOTween.Complete(gameObject);
        }

        public override void DOKill()
        {
            DOTween.Kill(gameObject);
            tween = null;
        }

        public void DOPlayById(string id)
        {
            DOTween.Play(gameObject, id);
        }

        public void DOPlayAllById(string id)
        {
            DOTween.Play(id);
        }

        public void DOPauseAllById(string id)
        {
            DOTween.Pause(id);
        }

        public void DOPlayBackwardsById(string id)
        {
            DOTween.PlayBackwards(gameObject, id);
        }

        public void DOPlayForwardById(string id)
        {
            DOTween.PlayForward(gameObject, id);
        }

        public void DORestartById(string id)
        {
            DOTween.Restart(gameObject, id);
        }

        public void DORestartAllById(string id)
        {
            DOTween.Restart(id);
        }
    }
}
