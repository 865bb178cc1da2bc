/*
 * Plays a one-shot "O" or "X" Spine animation for an answer. OnAnswerEnd sets "X" with timeScale
 * 0, so it stays still until an answer method restores timeScale to 1.
 */
using Spine;
using Spine.Unity;
using System;
using UnityEngine;

public class SymbolAnswerView : MonoBehaviour {
    public Action OnFinish;

    SkeletonGraphic skeleton;
    void Awake() {
        skeleton = GetComponent<SkeletonGraphic>();
    }
    void Update() {

    }



    public void AnswerCorrect() {
        skeleton.timeScale = 1;
        skeleton.AnimationState.SetAnimation(0, "O", false);
    }
    
    public void AnswerError() {
        skeleton.timeScale = 1;
        skeleton.AnimationState.SetAnimation(0, "X", false);
    }

    public void OnAnswerEnd() {
        skeleton.AnimationState.SetAnimation(0, "X", false);
        skeleton.timeScale = 0;
    }

}
