/*
 * Player ship for the torpedo arithmetic game. It switches between three lanes whose heights come
 * from GamePrimaryLevel.PlayPos, fires a Bullet, loses hearts when hit and drives its Spine
 * animations. Flags gate the actions: isMove blocks shooting during a lane change, isCanAttack and
 * isCanMove are cleared by Attack and restored by SetCanAttack and CanMove, and isbeigongji and
 * isDie stop delayed returns to idle from overriding a hit or death animation.
 */
using System;
using DG.Tweening;
using ObteNor;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GamePrimaryT23L4
{
    public class NpcPlayer : MonoBehaviourEx
    {
        /// <summary>
        /// Member names other than Idle are passed to Spine through ToString, so renaming one
        /// changes which animation plays; Idle maps to "daiji".
        /// </summary>
        public enum SpineName
        {
            /// <summary>
            /// 被攻击
            /// </summary>
            beigongji,

            /// <summary>
            /// 待机
            /// </summary>
            Idle,

            /// <summary>
            /// 开枪
            /// </summary>
            kaixiang,

            /// <summary>
            /// 死亡
            /// </summary>
            shibai
        }

        private SkeletonGraphic spine;

        /// <summary>
        /// Lane index in the range 0 to 2; Up lowers it and Down raises it.
        /// </summary>
        public int index = 1;
        public Bullet bullet;
        public Transform bulletPos;
        /// <summary>
        /// Duration in seconds of the lane-change tween.
        /// </summary>
        float moveTimer = 0.3f;

        RectTransform rect;
        BoxCollider2D collider2;

        /// <summary>
        /// Init tweens from startPos to startEndPos over 2 seconds; MoveEnd later tweens x to
        /// endPos while keeping y.
        /// </summary>
        private Vector2 startPos = new Vector2(-900, 50);
        private Vector2 startEndPos = new Vector2(-400, 50);
        private int endPos = 800;

        /// <summary>
        /// True while a lane tween runs; set in SetPos and cleared by MoveOver when the tween
        /// completes.
        /// </summary>
        [NonSerialized] public bool isMove;
        bool isCanAttack = true;
        [NonSerialized] public bool isCanMove = true;

        bool isbeigongji = false;
        bool isDie = false;

        void Awake()
        {
            spine = GetComponent<SkeletonGraphic>();
            rect = GetComponent<RectTransform>();
            collider2 = GetComponent<BoxCollider2D>();
        }

        private void Start()
        {
            // Resets to the middle lane index whatever the serialized value was; the position
            // itself is not moved here.
            index = 1;
        }

        /// <summary>
        /// Also re-enables the collider and clears the death and hit flags, so a dead player can be
        /// reused for a new round.
        /// </summary>
        public void Init()
        {
            rect.anchoredPosition = startPos;
            PlaySpine(SpineName.Idle);
            rect.DOAnchorPos(startEndPos, 2f).SetEase(Ease.Linear);
            collider2.enabled = true;
            isDie = false;
            isbeigongji = false;
        }

        public float MoveEnd(float time)
        {
            // Returns the duration unchanged so the caller can wait for the same time.
            float targetTime = time;
            rect.DOAnchorPos(new Vector2(endPos, rect.anchoredPosition.y), targetTime).SetEase(Ease.Linear);
            return targetTime;
        }

        /// <summary>
        /// GetKeyDown only reports the frame a key goes down, so this must be called every frame to
        /// catch presses; it does nothing while isCanMove is false.
        /// </summary>
        public void Move()
        {
            if (!isCanMove) return;
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                Up();
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                Down();
            }
        }

        public void Up()
        {
            // Clamps at the edge: from index 0 Up returns; from 1 it moves to 0.
            if (index <= 0)
                return;
            index--;
            SetPos(index);
        }

        public void Down()
        {
            if (index >= 2)
                return;
            index++;
            SetPos(index);
        }


        public void SetPos(int index)
        {
            isMove = true;
            this.index = index;
            var oldPos = transform.position;
            // Only y changes, taken from the lane marker; x and z keep their current values.
            Vector3 pos = new Vector3(oldPos.x, GamePrimaryLevel.Instance.PlayPos[index].transform.position.y,
                oldPos.z);
            transform.DOMove(pos, moveTimer).SetEase(Ease.Linear).OnComplete(() => { MoveOver(); });
        }


        public void Attack()
        {
            if (isMove) return;
            if (!isCanAttack) return;
            // Both flags stay false until SetCanAttack (called from TorpedoItem.Boon) and CanMove
            // are invoked.
            isCanAttack = false;
            isCanMove = false;
            SingletonMono<SoundMgr>.Instance.PlayClip("T23L4Attack", false);
            PlaySpine(SpineName.kaixiang);
            // The bullet launches 0.2 s after the shooting animation starts, from bulletPos's
            // position at that moment.
            Delay(0.2f, () => { bullet.Attack(bulletPos.position); });
        }

        public void SetCanAttack()
        {
            isCanAttack = true;
        }

        public void CanMove()
        {
            isCanMove = true;
        }

        void MoveOver()
        {
            isMove = false;
        }

        public bool Damage()
        {
            // ReduceHeart returns the hearts left; for example one heart left becomes 0, so the
            // player dies and true is returned.
            int heartCount = GamePrimaryLevel.Instance.ReduceHeart();
            // The hit animation starts first; on death Die immediately replaces it with the death
            // animation, and the pending DamageComplate returns early because isDie is set.
            PlaySpine(SpineName.beigongji);
            if (heartCount <= 0)
            {
                Die();
                return true;
            }

            return false;
        }

        void Die()
        {
            GamePrimaryLevel.Instance.PlayerDie();
            PlaySpine(SpineName.shibai);
            collider2.enabled = false;
            isDie = true;
        }

        /// <summary>
        /// Idle loops; every other animation plays once. The hit and shot animations schedule a
        /// return to idle after 0.85 s and 1.3 s respectively.
        /// </summary>
        public void PlaySpine(SpineName name)
        {
            if (name == SpineName.Idle)
            {
                spine.AnimationState.SetAnimation(0, "daiji", true);
            }
            else if (name == SpineName.beigongji)
            {
                isbeigongji = true;
                spine.AnimationState.SetAnimation(0, name.ToString(), false);
                Delay(0.85f, () => { DamageComplate(); });
            }
            else if (name == SpineName.kaixiang)
            {
                spine.AnimationState.SetAnimation(0, name.ToString(), false);
                Delay(1.3f, () => { AttackComplate(); });
            }
            else
            {
                spine.AnimationState.SetAnimation(0, name.ToString(), false);
            }
        }

        private void DamageComplate()
        {
            if (isDie) return;
            PlaySpine(SpineName.Idle);
            isbeigongji = false;
        }
        private void AttackComplate()
        {
            // Skips the return to idle if a hit or death happened during the shot, so that
            // animation is not cut off.
            if (isbeigongji || isDie) return;
            PlaySpine(SpineName.Idle);
        }
    }
}
