/*
 * An obstacle with a child Spine skeleton ("spine") and a child "effect" object, which is hidden
 * at Awake. PlaySpine plays a named animation once and shows the effect 0.2 s later.
 * PlaySpineCilun loops the animation named after this GameObject, shows the effect at 0.2 s, and
 * at 0.5 s moves and scales toward a target over one second. The effect hides three seconds after
 * being shown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using ObteNor;

namespace GamePrimaryT18L3
{
    public class Obstacle : MonoBehaviourEx
    {
        private SkeletonGraphic spine;
        private GameObject effect;

        void Awake()
        {
            spine = transform.Find("spine").GetComponent<SkeletonGraphic>();
            effect = transform.Find("effect").gameObject;
            effect.SetActive(false);

        }

        void OnDestroy()
        {
            spine = null;
            effect = null;
        }

        public void PlaySpine(string name)
        {
            spine.AnimationState.SetAnimation(0, name.ToString(), false);
            Delay(0.2f, delegate
            {
                PlayEffect();
            });
        }

        public void PlaySpineCilun(GameObject traget)
        {
            // this.name is the GameObject's name, so the skeleton needs an animation with that
            // exact name.
            spine.AnimationState.SetAnimation(0, this.name.ToString(), true);
            Delay(0.2f, delegate
            {
                PlayEffect();
            });
            Delay(0.5f, delegate
            {
                // Moves to the target's world position but scales to its localScale, both linearly
                // over one second.
                this.gameObject.transform.DOMove(traget.transform.position, 1).SetEase(Ease.Linear);
                this.gameObject.transform.DOScale(traget.transform.localScale, 1).SetEase(Ease.Linear);
            });
        }

        public void PlayEffect()
        {
            effect.SetActive(true);
            // Each call schedules its own HideEffect. A second call within 3 s is therefore hidden
            // by the first call's timer.
            Invoke("HideEffect", 3);
        }

        private void HideEffect()
        {
            effect.SetActive(false);
        }
    }
}
