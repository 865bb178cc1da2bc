/*
 * Controls the player character. Arrow keys move its Rigidbody2D one step per call, and the
 * current Spine animation drives its state flags and decides which of its two colliders is active.
 * Init places it at a start point, tweens it in, and resets flags, collected items and facing.
 * Damage forwards hits to UICtrl, and a hit animation blocks further hits until it completes.
 * ThroughSuccess and GetKey report back to GamePrimaryT23L2.Instance.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;

namespace GamePrimaryT23L2
{
    //Npc玩家
    public class NpcPlayer : MonoBehaviour
    {
        public enum SpineNmae
        {
            beigongji,
            daiji,
            siwang,
            zhanli
        }

        private Rigidbody2D rigidbody;
        private BoxCollider2D boxCollider;
        private CapsuleCollider2D capsuleCollider;
        private SkeletonGraphic skeleton;
        /// <summary>
        /// isDead is set only when siwang plays and is cleared in Init. isDamage lasts from a hit
        /// until beigongji completes. isMove is true while an arrow key is held.
        /// </summary>
        private bool isDead, isMove, isDamage;
        /// <summary>
        /// Init snaps the character to startPos and tweens it to targetPos over 1.9 seconds;
        /// ThroughSuccess tweens it out to the mirrored x of 2100.
        /// </summary>
        private Vector2 startPos = new Vector2(-2100, 0);
        private Vector2 targetPos = new Vector2(-1700, 0);
        private Rigidbody2D rigidbody2;
        private RectTransform rect;
        private float moveDis = 10f;
        private bool isStart;

        private Key key;
        private ButtonClick buttonClick;

        private void Start()
        {
            rigidbody = GetComponent<Rigidbody2D>();
            skeleton = GetComponent<SkeletonGraphic>();
            // SpineComplete is the only place isDamage is cleared, so without this subscription
            // the character could never take damage again after the first hit.
            skeleton.AnimationState.Complete += SpineComplete;
            boxCollider = GetComponent<BoxCollider2D>();
            capsuleCollider = GetComponent<CapsuleCollider2D>();
            rigidbody2 = GetComponent<Rigidbody2D>();
            rigidbody2.gravityScale = 0;
            rect= GetComponent<RectTransform>();
        }

        private void OnDestroy()
        {
            skeleton = null;
        }

        public void Init()
        {
            isDead = false;
            rigidbody2.gravityScale = 8;
            rect.anchoredPosition = startPos;
            rect.DOAnchorPos(targetPos, 1.9f);
            // A key or button collected earlier stays in its field, and its Init is called again
            // on every restart.
            if(this.key != null)
            {
                this.key.Init();
            }
            if(this.buttonClick != null)
            {
                this.buttonClick.Init();
            }
            isDead = false;
            isMove = false;
            isDamage = false;
            this.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            PlayMoveSpine();
        }

        public void ThroughSuccess()
        {
            GamePrimaryT23L2.Instance.GameSucess();
            rigidbody2.gravityScale = 0;
            rect.DOAnchorPos(new Vector2(-startPos.x, rect.anchoredPosition.y), 1.9f);
        }

        public void Die()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T23L2SiWang", false, 1f);
            PlaySpine(SpineNmae.siwang);
        }

        public bool Damage(int damage)
        {
            // Hits are ignored while beigongji is still playing or after death, which gives a
            // short window with no further damage. The return value tells the caller whether the
            // hit counted.
            if (!isDamage && !isDead)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T23L2ShouShang", false, 1f);
                Debug.Log("伤害  : " + damage);
                PlaySpine(SpineNmae.beigongji);
                GamePrimaryT23L2.Instance.uiCtrl.Damage(damage);
                return true;
            }
            return false;
        }

        private void OnCollisionStay2D(Collision2D collision)
        {
            if (isDead)
            {
                return;
            }
            // Touching the Map layer while idle and unhurt switches to zhanli with the capsule
            // collider. PlayMoveSpine swaps back to daiji with the box collider, so the active
            // collider follows the animation.
            if (collision.gameObject.layer == LayerMask.NameToLayer("Map")&& !isMove &&!isDamage)
            {
                // Checking the current name keeps the animation from restarting on every collision
                // frame.
                if (this.skeleton.AnimationState.GetCurrent(0).Animation.name != SpineNmae.zhanli.ToString())
                {
                    PlaySpine(SpineNmae.zhanli);
                    this.capsuleCollider.enabled = true;
                    this.boxCollider.enabled = false;
                }
            }
        }

        public void GetKey(Key key)
        {
            Debug.Log("获得钥匙");
            this.key = key;
            GamePrimaryT23L2.Instance.endCtrl.Open();
        }

        public void GetButton(ButtonClick button)
        {
            this.buttonClick = button;
        }

        public void Move()
        {
            if (isDead)
            {
                return;
            }
            // Only one direction is applied per call, checked in the order up, down, left, right.
            // Each step moves 10 world units from transform.position.
            if(Input.GetKey(KeyCode.UpArrow))
            {
                this.rigidbody.MovePosition(new Vector2(this.transform.position.x, this.transform.position.y + moveDis));
                PlayMoveSpine();
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                this.rigidbody.MovePosition(new Vector2(this.transform.position.x, this.transform.position.y - moveDis));
                PlayMoveSpine();
            }
            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                this.transform.localScale = new Vector3(-0.8f, 0.8f, 0.8f);
                this.rigidbody.MovePosition(new Vector2(this.transform.position.x - moveDis, this.transform.position.y));
                PlayMoveSpine();
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                this.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                this.rigidbody.MovePosition(new Vector2(this.transform.position.x + moveDis, this.transform.position.y));
                PlayMoveSpine();
            }
            else
            {
                // With no arrow key held, isMove clears, so the next Map contact can switch to
                // zhanli.
                this.isMove = false;
            }
        }

        private void PlayMoveSpine()
        {
            this.isMove = true;
            // This is skipped during a hit, so beigongji is not cut short.
            if (this.skeleton.AnimationState.GetCurrent(0).Animation.name != SpineNmae.daiji.ToString() && !this.isDamage)
            {
                this.boxCollider.enabled = true;
                this.capsuleCollider.enabled = false;
                PlaySpine(SpineNmae.daiji);
            }
        }

        private void PlaySpine(SpineNmae name)
        {
            switch (name)
            {
                case SpineNmae.daiji:
                    // Looping animations are refused after death, so siwang stays on screen;
                    // siwang and beigongji play only once.
                    if (!isDead)
                        this.skeleton.AnimationState.SetAnimation(0, name.ToString(), true);
                    break;
                case SpineNmae.siwang:
                    this.isDead = true;
                    this.skeleton.AnimationState.SetAnimation(0, name.ToString(), false);
                    break;
                case SpineNmae.beigongji:
                    this.isDamage = true;
                    this.skeleton.AnimationState.SetAnimation(0, name.ToString(), false);
                    break;
                case SpineNmae.zhanli:
                    if (!isDead)
                        this.skeleton.AnimationState.SetAnimation(0, name.ToString(), true);
                    break;
            }
        }

        private void SpineComplete(Spine.TrackEntry trackEntry)
        {
            // Only the end of beigongji matters here: it closes the damage window and returns to
            // daiji. A dead character stays on siwang because PlaySpine ignores daiji then.
            if(trackEntry.Animation.name == SpineNmae.beigongji.ToString())
            {
                this.isDamage = false;
                PlaySpine(SpineNmae.daiji);
            }
        }
    }
}
