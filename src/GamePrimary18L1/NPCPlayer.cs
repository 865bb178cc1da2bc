/*
 * Drives the player character of a lane-based answer game: it steps between three rows, attacks
 * the first object to its right and plays its Spine animations. Up and Down keep a row index
 * within 0–2, and SetPos tweens the character to the height of the matching PlayPos entry. While
 * that tween runs, isMove blocks attacks. Attack disables controls, picks a melee or ranged
 * animation by distance, and when that animation completes it checks the enemy's number against
 * the question's answer before enabling controls again. Any trigger contact before a correct
 * answer calls GameFail.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using UnityEngine;
using ObteNor;

namespace GamePrimary18L1
{
    public class NPCPlayer : MonoBehaviourEx
    {
        /// <summary>
        /// Cached in Awake; every animation change goes through its AnimationState on track 0.
        /// </summary>
        private SkeletonGraphic spine;

        /// <summary>
        /// Each member's name is passed as a string to SetAnimation, so the names must match the
        /// animation names in the Spine skeleton data.
        /// </summary>
        public enum SpineName
        {
            beigongji,
            daiji,
            gongji1,
            gongji2,
            pao,
            ruchang,
        }

        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null whenever no player is in the scene.
        /// </summary>
        public static NPCPlayer Instance;
        public GameObject bullet;
        public GameObject bulletPos;
        /// <summary>
        /// True from the start of SetPos until its tween completes; Attack does nothing while it is
        /// set.
        /// </summary>
        bool isMove;

        //高度微调
        public Vector2 bulletOffset = new Vector2(1, 1);

        /// <summary>
        /// Row index into PlayPos, kept within 0–2 by Up and Down; Start resets it to the middle
        /// row, 1.
        /// </summary>
        public int index = 1;
        float moveTimer = 0.3f;

        /// <summary>
        /// Melee threshold: an enemy closer than 7 units is hit with gongji2, and anything farther
        /// gets the ranged gongji1 shot.
        /// </summary>
        float distance = 7;
        /// <summary>
        /// Length of the attack raycast; nothing beyond 15 units to the right can be targeted.
        /// </summary>
        float maxAttackDistance = 15;
        float minAttackDistance = 1;

        void Awake()
        {
            spine = GetComponent<SkeletonGraphic>();
            Instance = this;
        }


        private void OnDestroy()
        {
            Instance = null;
        }



        // Start is called before the first frame update
        void Start()
        {
            index = 1;
        }

        public void Up()
        {
            // Already at the top row (0), so the call is ignored rather than indexing PlayPos at
            // -1.
            if (index <= 0)
            {
                return;
            }
            index--;
            SetPos(index);
        }

        public void Down()
        {
            // Row 2 is the last one this class allows, so PlayPos needs at least three entries.
            if (index >= 2)
            {
                return;
            }
            index++;
            SetPos(index);
        }


        public void SetPos(int index)
        {
            isMove = true;
            this.index = index;
            // Only y changes: the target keeps the current x and z and takes the height of the
            // chosen PlayPos. For example, index 0 moves the character to PlayPos[0]'s y in 0.3 s.
            Vector3 pos = transform.position;
            Vector3 cpos = new Vector3(pos.x, GamePrimaryT18L1.Instance.PlayPos[index].transform.position.y, pos.z);
            PlaySpine(SpineName.daiji);
            transform.DOMove(cpos, moveTimer).SetEase(Ease.Linear).OnComplete(() =>
            {
                MoveOver();
            });
        }

        void MoveOver()
        {
            isMove = false;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Once the current question is answered correctly, contacts no longer count as hits.
            if (GamePrimaryT18L1.Instance.isAnswerRight)
            {
                return;
            }
            PlaySpine(SpineName.beigongji);
            GamePrimaryT18L1.Instance.GameFail();
        }

        public void Attack()
        {
            // Ignores attack input while the character is still sliding between rows.
            if (isMove)
            {
                return;
            }
            Enemy enemy = GetAttackEnemy();
            if (enemy)
            {
                // Controls stay closed from here until the animation-complete callback below runs
                // OpenCtrl, so a second attack can't start mid-animation.
                GamePrimaryT18L1.Instance.CloseCtrl();
                SelectAttack(enemy, (p) =>
                {
                    // The callback's bool is true for the ranged attack and false for melee, and
                    // it is passed through unchanged to Dead or AnswerError.
                    if (QuestionPanel.Instance.answerNumber == enemy.answerNumber)
                    {
                        enemy.Dead(p);
                        GamePrimaryT18L1.Instance.isAnswerRight = true;
                        QuestionPanel.Instance.ShowAnswerNumber();
                    }
                    else
                    {
                        enemy.AnswerError(p);
                    }
                    GamePrimaryT18L1.Instance.OpenCtrl();
                });
            }
            else
            {
                Debug.Log(2222);
            }
        }

        Enemy GetAttackEnemy()
        {
            // Physics2D.Raycast returns only the first collider hit, so only the nearest object in
            // the row can be targeted. If that object has no Enemy component, the result is null.
            Vector3 start = new Vector3(transform.position.x + 5, transform.position.y, transform.position.x);
            Ray2D ray2D = new Ray2D(transform.position, Vector2.right);
            Debug.DrawRay(ray2D.origin, Vector3.right);
            RaycastHit2D hit2D = Physics2D.Raycast(ray2D.origin, Vector2.right, maxAttackDistance);
            if (hit2D)
            {
                return hit2D.collider.GetComponent<Enemy>();
            }
            return null;
        }

        void SelectAttack(Enemy enemy, Action<bool> action)
        {
            float distance = Vector3.Distance(transform.position, enemy.transform.position);
            Debug.Log("距离" + distance);
            // Example: an enemy 5 units away is under 7, so the hammer sound and gongji2 play and
            // the callback gets false. At 9 units the callback gets true.
            if (distance < this.distance)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T18L1HammerAttack");
                // The callback fires when the attack animation completes, not when anything
                // reaches the enemy. The character then returns to the looping idle animation.
                spine.AnimationState.SetAnimation(0, SpineName.gongji2.ToString(), false).Complete += (p) => { action(false); PlaySpine(SpineName.daiji); };

            }
            else
            {
                // The bullet starts at bulletPos 0.5 s after the call and flies for 0.5 s to the
                // enemy's position at launch time. It is then hidden again.
                Delay(0.5f, () =>
                {
                    bullet.SetActive(true);
                    bullet.transform.position = bulletPos.transform.position;
                    bullet.transform.DOMove(enemy.transform.position, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        bullet.SetActive(false);
                    });
                });

                spine.AnimationState.SetAnimation(0, SpineName.gongji1.ToString(), false).Complete += (p) => { action(true); PlaySpine(SpineName.daiji); };

            }
        }

        public void PlaySpine(SpineName name)
        {
            // The idle animation daiji is the only one set to loop.
            if (name == SpineName.daiji)
            {
                spine.AnimationState.SetAnimation(0, name.ToString(), true);
            }
            else if (name == SpineName.pao)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T18L1NpcRun");
                spine.AnimationState.SetAnimation(0, name.ToString(), false);
            }
            else
            {
                // Other animations play once, then a Complete handler switches back to the looping
                // idle.
                spine.AnimationState.SetAnimation(0, name.ToString(), false).Complete += (p) => { spine.AnimationState.SetAnimation(0, SpineName.daiji.ToString(), true); };
            }
        }
    }
}
