/*
 * Plays a two-stage pass transition. If a skeleton is set, it plays "kai" and the door sound, then
 * slides Content linearly to (-1280, 37) over 2 s. OnFinish then scales Qianjing to 2.5 with an
 * OutBack ease over 2 s and raises OnComplete. When Qianjing is unset the chain stops and
 * OnComplete is not raised.
 */
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using System;

namespace GamePrimary22_5
{
    public class PassTweenPanel : MonoBehaviour
    {
        public Action OnComplete;

        public RectTransform Content;
        public RectTransform Qianjing;

        public SkeletonGraphic Skeleton;


        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void PlayPassTween()
        {
            if (Skeleton != null) {
                Skeleton.AnimationState.SetAnimation(0, "kai", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L5_opendoor");
            }
            // The slide runs even without a skeleton, and it starts from wherever Content
            // currently sits.
            DOTween.To(() => { return Content.anchoredPosition; }, (value) => { Content.anchoredPosition = value; }, new Vector2(-1280, 37), 2)
                .SetEase(Ease.Linear)
                .OnComplete(OnFinish);
        }

        private void OnFinish()
        {
            if (Qianjing == null)
            {
                return;
            }
            DOTween.To(()=>{ return Qianjing.localScale; }, (value)=>{ Qianjing.localScale = value; }, new Vector3(2.5f, 2.5f, 1f), 2)
                .SetEase(Ease.OutBack)
                .OnComplete(()=>{
                    // The null-conditional call lets the transition end quietly when nobody
                    // subscribed.
                    OnComplete?.Invoke();
                });
        }
    }
}
