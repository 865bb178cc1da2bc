/*
 * Single-use projectile: its first collision of any kind marks it used. If the object hit is in
 * t19l1.yezhus, that target is disabled, plays its hit animation, is reported killed and is
 * destroyed two seconds later, together with the projectile. OnTimeUp removes the projectile when
 * it expires.
 */
using UnityEngine;
using ETHotfix;
using Spine.Unity;
using Spine;

public class T19L1Jiguang : MonoBehaviour
{
    public GamePrimaryT19L1 t19l1;

    public bool hasUsed;
    public void OnCollisionEnter(Collision other)
    {
        // Every later collision returns here, so one projectile can score at most one kill.
        if (hasUsed)
            return;
        if (hasUsed == false)
        {
            hasUsed = true;
        }
        if (t19l1.yezhus.Contains(other.gameObject))
        {
            if (t19l1.yezhuGongji != null)
            {
                t19l1.yezhuGongji.enabled = false;
                Destroy(t19l1.yezhuGongji);
            }
            GameObject o = other.gameObject;
            var boxCollider = o.GetComponent<BoxCollider>();
            var animator = o.GetComponent<Animator>();
            // Turning off the collider and animator first stops further hits and freezes any
            // Animator-driven motion while the Spine hit animation plays.
            boxCollider.enabled = false;
            animator.enabled = false;
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L1YezhuBeiGongji",false,1);
            
            Debug.Log("play death");
            o.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
            t19l1.CharacterKillAYezhu();

            Destroy(o.GetComponent<BoxCollider>());

            Destroy(o, 2);
            Destroy(gameObject);
        }
    }

    public void OnTimeUp()
    {
        Destroy(gameObject);
    }
}
