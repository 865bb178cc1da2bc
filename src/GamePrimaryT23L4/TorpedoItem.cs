/*
 * The numbered answer bubble carried by a torpedo. It shows a number sprite with a spinning
 * animation, can flash red as a hint, and explodes. A bullet hit is reported through UnderAttack,
 * which compares this item with GamePrimaryLevel.rightTorpedo and calls AnswerRight or
 * AnswerError; touching the player costs a heart, and reaching a "Respawn"-tagged area calls
 * TorMoveOver. On mobile platforms a tap reports the item's index through OnClick.
 */
using DG.Tweening;
using ObteNor;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace GamePrimaryT23L4
{
    public class TorpedoItem : MonoBehaviourEx
    {
        SkeletonGraphic skeleton;
        BoneFollowerGraphic bone;
        Image number;

        CircleCollider2D collider2;
        Torpedo parentTor;
        Button button;

        /// <summary>
        /// Passed to GamePrimaryLevel.OnClick when the item is tapped.
        /// </summary>
        public int index;

        private Tweener tween;
        /// <summary>
        /// Spine animation names: looping spin while a number is shown, and a one-shot explosion.
        /// </summary>
        string xuanzhuan = "xuanzhuan", baozha = "baozha";

        void Awake()
        {
            skeleton = GetComponent<SkeletonGraphic>();
            number = GetComponentInChildren<Image>(true);
            button = GetComponent<Button>();
            collider2 = GetComponent<CircleCollider2D>();
            parentTor = GetComponentInParent<Torpedo>();
        }

      

        void OnClick()
        {
            Debug.Log("点击");
            GamePrimaryLevel.Instance.OnClick(index);
        }
        // Start is called before the first frame update
        void Start()
        {
            // 点击
            if(SingletonMono<GlobalConfig>.Instance.isMobilePlatform)
                button.onClick.AddListener(OnClick);
            
            // The number image stays active but disabled until ShowNumber; its BoneFollowerGraphic
            // keeps it on the spinning bone.
            number.gameObject.SetActive(true);
            number.enabled = false;
            bone = number.GetComponent<BoneFollowerGraphic>();
            bone.enabled = true;
        }

        /// <summary>
        /// true also activates the object, while false only turns off the collider and leaves the
        /// item visible.
        /// </summary>
        public void SetCollider(bool b)
        {
            if (b)
            {
                gameObject.SetActive(true);
            }

            collider2.enabled = b;
        }

        public void UnderAttack()
        {
            // Reference comparison: only the exact instance held as rightTorpedo counts as the
            // right answer.
            if (GamePrimaryLevel.Instance.rightTorpedo == this)
            {
                Debug.Log("正确");
                Boon(true);

                // 加分
                GamePrimaryLevel.Instance.AnswerRight(this);
            }
            else
            {
                // No explosion is started here; the wrong-answer handling is left to AnswerError.
                Debug.Log("错误");
                GamePrimaryLevel.Instance.AnswerError(this);
            }
        }

        public void ShowNumber(Sprite sprite)
        {
            number.enabled = true;
            number.sprite = sprite;
            number.SetNativeSize();
            skeleton.AnimationState.SetAnimation(0, xuanzhuan, true);
            // Stops any hint flashing left over from Noti, so a reused item starts white.
            CancelNoti();
        }

        void CancelNoti()
        {
            number.DOKill();
            number.color = new Color(1, 1, 1);
        }


        public void Noti()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundTips);
            // SetLoops(-1, Yoyo) flashes between white and red every 0.5 s without end, until
            // CancelNoti kills the tween.
            number.DOColor(new Color(1, 0.2f, 0.2f), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }
        


        public void Boon(bool isRight)
        {
            // A wrong hit hides the number before the explosion; a right hit keeps it visible
            // while the explosion plays.
            if (!isRight)
            {
                number.enabled = false;
                SingletonMono<SoundMgr>.Instance.PlayClip("T23L4BoomDamage", false);
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T23L4Boom", false);
            }
            // Any explosion lets the player shoot again, undoing the lock set in NpcPlayer.Attack.
            GamePrimaryLevel.Instance.player.SetCanAttack();
            skeleton.AnimationState.SetAnimation(0, baozha, false);
            CancelNoti();
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            var player = collision.GetComponent<NpcPlayer>();
            
            if (player)
            {
                // SetNoti(false) is only called while the item is still under a Torpedo.
                var tor=transform.parent.GetComponent<Torpedo>();
                if (tor)
                {
                    GamePrimaryLevel.Instance.SetNoti(false);         
                }
                player.Damage();
                Boon(false);
                // Disabling the collider makes a single item damage the player at most once until
                // SetCollider(true).
                collider2.enabled = false;
            }
            
            // 撞到了安全区
            if (collision.gameObject.CompareTag("Respawn"))
            {
                // Checked separately from the player case, so one collision can do both.
                GamePrimaryLevel.Instance.TorMoveOver();
            }
        }
    }
}
