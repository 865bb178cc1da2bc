/*
 * Controls the player's plane: it enters, moves between three lanes on Left and Right input, loses
 * hit points on dark clouds, and exits. hp starts at 3. ComeIn resets it after its 1-second entry
 * delay, which also sets isActive so that KeyControl responds. ResetHp raises resetHpEvent for
 * registered listeners. Each dark-cloud hit plays "huidacuowu" + (4 - hp), updates GameUI, then
 * decrements hp. At 0 it calls GameMgr.GameRoundOver. OnSpineComlete returns the plane to an idle
 * loop after each hit animation. Input and collisions are ignored while the game panel is paused.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using UnityEngine;

namespace GameT12L4
{
public class Planefly : MonoBehaviour {

    public Transform originalPosition;
    public Transform comePosition;
    public Transform outPosition;
    public Transform[] locations;
    public bool isActive = false;
    /// <summary>
    /// Fetched in Start from the same GameObject. ComeIn and collisions use it, so they need Start
    /// to have run.
    /// </summary>
    private SkeletonGraphic spine;
    public SkeletonGraphic bombSpine;
    public SkeletonGraphic smoke;
    /// <summary>
    /// A 1-based lane index into locations, limited to 1–3 and starting at 2.
    /// </summary>
    public int planeLocationIndex = 2;
    /// <summary>
    /// Counts down from 3. Collisions are ignored while it lies outside 1–3.
    /// </summary>
    public int hp = 3;
    string idle = "daiji";

    /// <summary>
    /// Listeners are only added, never removed individually. OnDestroy drops them all.
    /// </summary>
    event Action resetHpEvent;

    void Start() {
        spine = transform.GetComponent<SkeletonGraphic>();
        spine.AnimationState.Complete += OnSpineComlete;
    }

    public void RegisterResetHpEvent(Action resetHpEvent)
    {
        this.resetHpEvent += resetHpEvent;
    }

   

    /// <summary>
    /// Hit animations play once. After "huidacuowu1" the plane returns to "daiji". After
    /// "huidacuowu2" and "huidacuowu3" it loops "ti3_daiji", and the third also snaps back to
    /// originalPosition.
    /// </summary>
    void OnSpineComlete(Spine.TrackEntry entry)
    {
        if("huidacuowu1".Equals(entry.Animation.Name))
        {
            spine.AnimationState.SetAnimation(0, idle, true);
        }
        else
        if ("huidacuowu2".Equals(entry.Animation.Name))
        {
            spine.AnimationState.SetAnimation(0, "ti3_daiji", true);
        }
        else
        if ("huidacuowu3".Equals(entry.Animation.Name))
        {
            transform.position = originalPosition.position;
            spine.AnimationState.SetAnimation(0, "ti3_daiji", true);
        }
    }

    public void MovePlaneY(Vector3 targetPositon , float time = 1.0f)
    {
        // Only the local Y changes. X stays in its current lane.
        transform.DOLocalMoveY(targetPositon.y , time);
    }

    public void MoveOut()
    {
        SingletonMono<SoundMgr>.Instance.PlayClip("T12L4In");
        MovePlaneY(outPosition.localPosition, 2 ) ;
    }

    public void ComeIn(int gameIndex)
    {
        if (null == this)
        {
            return;
        }
        // Snaps to the world start position, then tweens local Y to comePosition's over 1 second.
        // It also silences the alert and removes smoke left from an earlier round.
        transform.position = originalPosition.position;
        transform.DOLocalMoveY(comePosition.localPosition.y, 1);
        DOTweenAnimation doTweenAnimation  = transform.GetComponent<DOTweenAnimation>();
        doTweenAnimation.DORestart();
        SingletonMono<SoundMgr>.Instance.PlayClip("T12L4In");
        spine.AnimationState.SetAnimation(0, idle,true);
        SingletonMono<SoundMgr>.Instance.StopClip("T12L4Alert");
        SingletonMono<GameUI>.Instance.PlayAlert(false);
        StopSmoke();
        // After the entry finishes, this loops the idle clip, shakes the parent for 180 seconds,
        // resets hp and enables input. The alert is stopped again because a hit at hp 2 starts it
        // one second later, which can fall inside this delay.
        SingletonMono<GameTool>.Instance.DelaySeconds(1.0f , delegate {
            if (null == this)
            {
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlayClip("T12L4Idle" , true , 1f);
            transform.parent.DOShakePosition(180, 2, 10, 90, false, true);
            ResetHp();
            SingletonMono<SoundMgr>.Instance.StopClip("T12L4Alert");
            SingletonMono<GameUI>.Instance.PlayAlert(false);
            isActive = true;
        });

       

    }

    public void PlaySmoke()
    {
        smoke.gameObject.SetActive(true);
        // Clearing the track first restarts "maoyan" from its beginning.
        smoke.AnimationState.ClearTrack(0);
        smoke.AnimationState.SetAnimation(0, "maoyan" , true);
    }

    public void StopSmoke()
    {
        smoke.gameObject.SetActive(false);
    }

    public void ResetHp()
    {
        hp = 3;
        if(resetHpEvent!=null)
        {
            resetHpEvent();
        }
    }

    public void PlayPlaneBombWin()
    {
        bombSpine.AnimationState.ClearTrack(0);
        bombSpine.AnimationState.SetAnimation(0, "animation", false);
    }

    void KeyControl()
    {
        // Input stays ignored until ComeIn's delay sets isActive. Nothing in this class sets it
        // back to false.
        if (!isActive)
            return;

        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Left))
        {
            // Left moves from lane 3 or 2 down by one. In lane 1 no sound plays, but MovePlane
            // still re-tweens to the same lane.
            if(planeLocationIndex>=2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T12L4Move");
                planeLocationIndex--;
                if (planeLocationIndex < 1)
                {
                    planeLocationIndex = 1;
                }
            }
            MovePlane(planeLocationIndex);
        }

        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Right))
        {
            // Right mirrors Left: lanes 1 and 2 step up by one, and lane 3 stays put.
            if (planeLocationIndex <= 2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T12L4Move");
                planeLocationIndex++;
                if (planeLocationIndex > 3)
                {
                    planeLocationIndex =3;
                }
            }
            MovePlane(planeLocationIndex);
        }
    }

    void MovePlane(int locationIndex)
    {
        // Lane 1 uses locations[0]. The X scale squashes to 0.85 over 0.3 seconds, then the
        // delayed call restores it to 1 over another 0.3 seconds.
        transform.DOLocalMoveX(locations[locationIndex -1].localPosition.x,0.6f);
        transform.DOScaleX(0.85f , 0.3f);
        SingletonMono<GameTool>.Instance.DelaySeconds(0.3f, delegate
        {
            if (null == this)
            {
                return;
            }
            transform.DOScaleX(1, 0.3f);
        });
    }

    // Update is called once per frame
    void Update() {
        if (SingletonMono<GameMgr>.Instance.gamePnl.GetPause())
        {
            return;
        }
        KeyControl();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (SingletonMono<GameMgr>.Instance.gamePnl.GetPause())
        {
            return;
        }
        Cloud cloud = collision.transform.GetComponent<Cloud>();
        if(null != cloud)
        {
            if(cloud.type == 1)
            {
                Debuger.Log("碰撞到乌云啦");

                if(hp < 1 || hp >3)
                    return;

                // hp 3 plays "huidacuowu1", hp 2 plays "huidacuowu2", and hp 1 plays
                // "huidacuowu3".
                spine.AnimationState.SetAnimation(0, "huidacuowu" + (4 - hp) , false);
                if (hp == 3)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T12L4Error12", false, 1f);
                }else if(hp == 2)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T12L4Error12", false, 1f);
                    // The second hit starts smoke and, one second later, the looping alert. The
                    // third hit stops the smoke.
                    PlaySmoke();
                    SingletonMono<GameTool>.Instance.DelaySeconds(1.0f, delegate {
                        if (null == this)
                        {
                            return;
                        }
                        SingletonMono<SoundMgr>.Instance.PlayClip("T12L4Alert" , true , 0.5f);
                        SingletonMono<GameUI>.Instance.PlayAlert(true);
                    });
                }else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T12L4Error3", false, 1f);
                    StopSmoke();
                }
                
                SingletonMono<SoundMgr>.Instance.PlaySoundError();
                
                // GameUI receives hp before the decrement, matching MinuHp's 1–3 range.
                SingletonMono<GameUI>.Instance.MinuHp(hp);
                SingletonMono<GameUI>.Instance.ShakeRadar();
                SingletonMono<GameUI>.Instance.PlayBlink();
               
                hp--;

                // The third hit brings hp to 0. Further hits return early until ComeIn resets hp.
                if (hp <= 0)
                {
                    SingletonMono<GameMgr>.Instance.GameRoundOver();
                }
            }else if(cloud.type == 0)
            {
                Debuger.Log("白云你好！");
                SingletonMono<SoundMgr>.Instance.PlayClip("T12L4CrashWhiteCloud");
            }
        }
    }

    void OnDestroy()
    {
        Debuger.Log("飞机销毁！！！");
        // Clears references and listeners. Pending delayed callbacks check `null == this` before
        // touching the plane.
        originalPosition = null;
        comePosition = null;
        outPosition = null;
        locations = null;
        spine = null;
        bombSpine = null;
        smoke = null;
        resetHpEvent = null;
        StopAllCoroutines();
    }

}
}
