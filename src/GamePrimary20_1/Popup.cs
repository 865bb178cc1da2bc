/*
 * Shows a result panel, plays its DOTween animation forward and, three seconds later in scaled
 * time, hides it and calls OnFinish if one is set.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace GamePrimary20_1
{
    public class Popup : MonoBehaviour
    {
        public Action OnFinish;
        DOTweenAnimation tween;

        void Awake()
        {
            tween = this.GetComponent<DOTweenAnimation>();
        }

        void Update()
        {

        }

        public void Play()
        {
            this.gameObject.SetActive(true);
            tween.DOPlayForward();
            Invoke("DelayFinish", 3);
        }

        void DelayFinish()
        {
            this.gameObject.SetActive(false);
            if (OnFinish != null)
            {
                OnFinish();
            }
        }
    }
}
