/*
 * Plays a Spine UI character's reactions. Enter loops DaijiName and slides the character into
 * place. The two answer methods each play a one-shot animation, and then DaijiName loops again.
 * All three rely on the components that Awake caches.
 */
namespace GamePrimary20_2 {
    using UnityEngine;
    using DG.Tweening;
    using Spine;
    using Spine.Unity;

    public class Hutao : MonoBehaviour {
        [SpineAnimation]
        public string DaijiName;
        [SpineAnimation]
        public string CorrectAnswerName;
        [SpineAnimation]
        public string ErrorAnswerName;

        SkeletonGraphic skeleton;
        RectTransform rectTransform;
        void Awake() {
            skeleton = GetComponent<SkeletonGraphic>();
            rectTransform = transform as RectTransform;

        }

        void Update() {

        }

        public void Enter() {
            skeleton.AnimationState.SetAnimation(0, DaijiName, true);
            // Tweens from wherever the object sits to (-390, -280) over 1 second, and OutBack
            // overshoots the target slightly before settling.
            DOTween.To(() => {
                return rectTransform.anchoredPosition;
            }, value => {
                rectTransform.anchoredPosition = value;
            }, new Vector2(-390, -280), 1)
                .SetEase(Ease.OutBack)
                ;
        }

        public void AnswerError() {
            skeleton.AnimationState.SetAnimation(0, ErrorAnswerName, false);
            // A positive delay counts from the start of the error animation, so DaijiName resumes
            // 4 seconds in; AnswerCorrect uses 3 seconds.
            skeleton.AnimationState.AddAnimation(0, DaijiName, true, 4f);
        }

        public void AnswerCorrect() {
            skeleton.AnimationState.SetAnimation(0, CorrectAnswerName, false);
            skeleton.AnimationState.AddAnimation(0, DaijiName, true, 3f);
        }

    }
}
