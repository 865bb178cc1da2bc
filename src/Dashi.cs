/*
 * A Spine character panel: Show plays an enter sound and replays its DOTween from the start,
 * UnShow plays an exit sound and runs it backwards, and OnHuidong plays an intro clip with a
 * one-shot "huidong" animation that queues a looping "daiji".
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class Dashi : MonoBehaviour
{
    SkeletonGraphic skeleton;
    DOTweenAnimation tween;

    void Start()
    {
        skeleton = GetComponentInChildren<SkeletonGraphic>();
        tween = GetComponent<DOTweenAnimation>();
    }

    void Update()
    {
    }

    public void Show()
    {
        SoundMgr.Instance.PlayClip("T16L2Enter", false);
        tween.onComplete = null;
        this.gameObject.SetActive(true);
        tween.DORestart();
    }

    public void UnShow()
    {
        SoundMgr.Instance.PlayClip("T16L2Exit", false);
        tween.DOPlayBackwards();
    }

    public void OnHuidong()
    {
        SoundMgr.Instance.PlayClip("PrimaryIntroduceT16L2", false);
        skeleton.AnimationState.SetAnimation(0, "huidong", false);
        skeleton.AnimationState.AddAnimation(0, "daiji", true, 0f);
    }
}
