/*
 * Controls the runner character. Arrow keys or swipes make it jump or crouch while a level is
 * active, and a hand-written gravity step moves the jumps. Once the level's duration has passed, a
 * tween runs it off screen. Init hides it and puts it back in place, Play enables control and the
 * run loop, and ShuaiDao plays the fall after an obstacle hit.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace GamePrimary20_1
{
public class Tumeimei : MonoBehaviour
{
    SkeletonGraphic skeleton;
    public Vector2 Speed;
    [SpineAnimation]
    public string JumpName;
    [SpineAnimation]
    public string RunName;
    [SpineAnimation]
    public string DownName; 
    [SpineAnimation]
     public string ShuaiDaoName; 
    [FormerlySerializedAs("g")]
    public float Gravity;
    public Vector2 CurrentSpeed;
    bool isJump = false;
    bool isDown = false;
    RectTransform rectTransform;
    BoxCollider2D box;
    Vector2 boxOffset;
    Vector2 markPosition;
    float duration;
    float curTimer;
    bool isControl;
    bool isPlay;

    void Awake()
    {
        rectTransform = this.transform as RectTransform;
        skeleton = this.GetComponent<SkeletonGraphic>();
        this.box = this.GetComponent<BoxCollider2D>();
        boxOffset = box.offset;
        // Recorded once; it is both the ground height for jumps and where Init puts the runner
        // back.
        this.markPosition = this.rectTransform.anchoredPosition;

        skeleton.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
    }
    void Update()
    {
        if (!isControl)
        {
            return;
        }
        this.UpdateTimer();
        if (Input.GetKey(KeyCode.UpArrow) || TouchHelper.GetKeyDown(KeyCode.UpArrow))
        {
            this.Jump();
        }
        // A keyboard crouch freezes the animation partway through via SkeletonEnabled. Releasing
        // the key below unfreezes it and cancels a freeze that is still pending.
        if (Input.GetKey(KeyCode.DownArrow))
        {
            this.Down(false);
            this.box.offset = new Vector2(0, 0);
        }
        if (TouchHelper.GetKeyDown(KeyCode.DownArrow))
        {
            this.Down(true);
            this.box.offset = new Vector2(0, 0);
        }
        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            this.skeleton.timeScale = 1;
            CancelInvoke();
        }
    }

    void FixedUpdate()
    {
        this.UpdateJump();
    }

    private void UpdateJump()
    {
        if (!this.isJump)
        {
            return;
        }
        // Speed is in units per physics step, and gravity is scaled by the step length. For
        // example, Speed.y 10, Gravity -50 and a 0.02 s step give 10, 9, 8 … per step, so the
        // runner rises 55 units and then falls back.
        this.rectTransform.anchoredPosition += new Vector2(0, CurrentSpeed.y);
        CurrentSpeed.y += Gravity * Time.fixedDeltaTime;
        if (this.rectTransform.anchoredPosition.y <= this.markPosition.y)
        {
            this.rectTransform.anchoredPosition = new Vector2(this.rectTransform.anchoredPosition.x, this.markPosition.y);
            isJump = false;
        }
    }

    private void UpdateTimer()
    {
        if(!this.isPlay)
        {
            return;
        }
        this.curTimer += Time.deltaTime;
        // Waits for landing, so the exit tween always starts from the ground.
        if (this.curTimer >= this.duration&&!isJump)
        {
            isPlay=false;
            this.MoveTween();
        }
    }

    public void Init(float duration)
    {
        this.duration = duration;
        this.gameObject.SetActive(false);
        this.rectTransform.anchoredPosition = this.markPosition;
    }

    public void Play()
    {
        this.box.enabled=true;
        this.curTimer=0;
        this.isControl=true;
        this.isPlay=true;
        this.isJump = false;
        this.isDown=false;
        this.box.offset = this.boxOffset;
        this.gameObject.SetActive(true);
        this.skeleton.AnimationState.SetAnimation(0, this.RunName, true);
    }

    public void MoveTween()
    {
        CancelInvoke();
        skeleton.timeScale = 1;
        this.isJump = false;
        this.isDown = false;
        this.isControl = false;
        
        DOTween.To(() =>
        {
            return this.rectTransform.anchoredPosition;
        }, (value) =>
        {
            this.rectTransform.anchoredPosition = value;
        }, new Vector2(Screen.width, 0), 3)
                .SetRelative();
    }

    public void Jump()
    {
        if (isJump || isDown)
        {
            return;
        }
        SingletonMono<SoundMgr>.Instance.PlayClip("T20L1Jump", false, 1.0f);
        SingletonMono<SoundMgr>.Instance.StopClip("T20L1Run");
        this.isJump = true;
        this.CurrentSpeed = this.Speed;
        this.skeleton.AnimationState.SetAnimation(0, this.JumpName, false);
        // The run loop starts 1.8 seconds after the jump animation begins.
        this.skeleton.AnimationState.AddAnimation(0, this.RunName, true, 1.8f);
    }
    public void Down(bool isTouch)
    {
        if (isJump || isDown)
        {
            return;
        }
        SingletonMono<SoundMgr>.Instance.PlayClip("T20L1Down", false, 1.0f);
        SingletonMono<SoundMgr>.Instance.StopClip("T20L1Run");
        isDown = true;
        skeleton.AnimationState.SetAnimation(0, this.DownName, false)
            .Complete += (trackEntry) =>
            {
                // Restores the collider and ends the crouch, so a new jump or crouch is accepted
                // only after the crouch animation finishes.
                this.box.offset = this.boxOffset;
                isDown = false;
            };
        skeleton.AnimationState.AddAnimation(0, this.RunName, true, 1.0f);
        if(!isTouch)
        {
             // Touch crouches play through, while keyboard crouches freeze after 0.4 seconds until
             // the key is released.
             Invoke("SkeletonEnabled", 0.4f);
        }

    }

    void SkeletonEnabled()
    {
        this.skeleton.timeScale = 0;
    }

    public void ShuaiDao()
    {
        this.isControl = false;
        // Stops further triggers after the hit; Play enables the collider again.
        this.box.enabled=false;
        SingletonMono<SoundMgr>.Instance.PlayClip("T20L1Shuaidao", false, 1.0f);
        SingletonMono<SoundMgr>.Instance.StopClip("T20L1Run");
        
        this.skeleton.AnimationState.SetAnimation(0, this.ShuaiDaoName, false);
    }

    void OnDestroy()
    {
        // KillAll stops every running tween, not only this object's.
        DG.Tweening.DOTween.KillAll(false);
    }
}
}
