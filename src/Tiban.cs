/*
 * Slides a UI panel to EnterPosition or ExitPosition by tweening its anchored position over
 * Duration. When the tween completes, it invokes OnEnterFinish or OnExitFinish if one is assigned.
 */
using Spine;
using Spine.Unity;
using DG.Tweening;
using System;
using UnityEngine;

public class Tiban : MonoBehaviour {

    public Vector2 EnterPosition;
    public Vector2 ExitPosition;
    public float Duration;
    public Action OnEnterFinish;
    public Action OnExitFinish;
    RectTransform rectTransform;

    void Start() {
        // Enter and Exit read this cached RectTransform, so they must not run before Start.
        rectTransform = transform as RectTransform;
    }
    void Update() {


    }

    public void Enter() {

        DOTween.To(() => {
            return rectTransform.anchoredPosition;
        }, value => {
            rectTransform.anchoredPosition = value;
        }, EnterPosition, Duration)
        .SetEase(Ease.OutBack)
        .OnComplete(() => {
            if (OnEnterFinish != null) {
                OnEnterFinish();
            }
        });

    }

    public void Exit() {
        DOTween.To(() => {
            return rectTransform.anchoredPosition;
        }, value => {
            rectTransform.anchoredPosition = value;
        }, ExitPosition, Duration)
                .SetEase(Ease.InBack)
                .OnComplete(() => {
                    if (OnExitFinish != null) {
                        OnExitFinish();
                    }
                });
    }

}
