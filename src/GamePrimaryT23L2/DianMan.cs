/*
 * Hazard that, while a player stays in its trigger, tweens its child "Parent" to the anchored
 * origin over one second, returns it to its start position after 1.5 seconds, and allows another
 * attack only after 3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using ObteNor;
using DG.Tweening;

namespace GamePrimaryT23L2
{
    public class DianMan : MonoBehaviourEx
    {
        private RectTransform enemy;
        private bool isAttack;
        /// <summary>
        /// Anchored position captured in Start, used as the return point.
        /// </summary>
        Vector2 enemyPos;

        private void Awake()
        {
            enemy = transform.Find("Parent").GetComponent<RectTransform>();
            isAttack = false;
        }
        private void Start()
        {
            enemyPos = enemy.anchoredPosition;
        }

        /// <summary>
        /// Fires every physics step the player stays inside, so isAttack keeps a running cycle from
        /// restarting.
        /// </summary>
        private void OnTriggerStay2D(Collider2D collision)
        {
            NpcPlayer player = collision.GetComponent<NpcPlayer>();
            if (player && !isAttack)
            {
                Attack();
            }

        }

        private void Attack()
        {
            isAttack = true;
            enemy.DOAnchorPos(new Vector2(0, 0), 1);
            Delay(1.5f, () =>
            {    
                enemy.DOAnchorPos(enemyPos, 1);
            });
            Delay(3, () =>
            {
                isAttack = false;
            });
        }
    }

}
