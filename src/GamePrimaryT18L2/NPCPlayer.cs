/*
 * Slides a UI character between where the scene placed it and a fixed anchored spot using linear
 * tweens, and plays its Spine animations. Awake caches the singleton, skeleton and RectTransform.
 * Start records the hide position, so Show and Hide depend on Start having run. Any animation
 * other than daiji plays once, and its Complete handler switches track 0 back to looping daiji.
 */
using UnityEngine;//图片，文字
using DG.Tweening;
using Spine.Unity;
using ObteNor;

namespace GamePrimaryT18L2
{
    public class NPCPlayer :MonoBehaviourEx
    {
        public static NPCPlayer Instance;

        private SkeletonGraphic spine;
        private Vector3 showPos;
        private Vector3 hidePos;

        private RectTransform rect;

        private void Awake()
        {
            Instance = this;
            spine = GetComponent<SkeletonGraphic>();
            rect = transform as RectTransform;
        }

        private void Start()
        {
            // The show spot is a fixed anchored position. The hide spot is whatever
            // anchoredPosition the rect has when Start runs.
            showPos = new Vector2(210,20);

            hidePos = rect.anchoredPosition;
        }

        public void Show(float time = 1f)
        {
            rect.DOAnchorPos(showPos, time).SetEase(Ease.Linear);
        }

        public void Hide(float time = 1f)
        {
            rect.DOAnchorPos(hidePos, time).SetEase(Ease.Linear);
        }

        public void PlaySpine(SpineName name)
        {
            // daiji loops on track 0. Any other name plays once, and when it completes, daiji is
            // set to loop again.
            if (SpineName.daiji == name)
            {
                spine.AnimationState.SetAnimation(0, SpineName.daiji.ToString(), true);
            }
            else
            {
                spine.AnimationState.SetAnimation(0, name.ToString(), false).Complete += delegate
                {
                    spine.AnimationState.SetAnimation(0, SpineName.daiji.ToString(), true);
                };
            }
        }

        public enum SpineName
        {
            daiji,
            huidacuowu,
            huidazhengque,
            shuohua,
        }
    }
}
