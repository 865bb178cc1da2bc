/*
 * A projectile that, once Attack activates it at a world position, moves right along its anchored
 * position at 1000 units per second with its particle effect playing. It stops only on entering a
 * trigger tagged Finish. It then damages that collider's TorpedoItem if it has one, hides itself,
 * and lets the player move again.
 */
using ObteNor;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GamePrimaryT23L4
{
    public class Bullet : MonoBehaviourEx
    {
        private ParticleSystem particle;
        private bool isMove;
        private float moveSpeed = 1000f;

        private RectTransform rect;

        private void Awake()
        {
            particle = base.transform.Find("qiangtou_texiao").GetComponent<ParticleSystem>();
            particle.Stop();
            rect = GetComponent<RectTransform>();
        }

        public void Attack(Vector3 pos)
        {
            this.gameObject.SetActive(true);
            transform.position = pos;
            StartMove();
        }

        private void StartMove()
        {
            isMove = true;
            particle.Play();
        }

        private void Move()
        {
            if (isMove)
            {
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + moveSpeed * Time.deltaTime, rect.anchoredPosition.y);
            }
        }

        private void Update()
        {
            Move();
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Any other collider is passed through, and a Finish collider without a TorpedoItem
            // only re-enables the player's attack.
            if (collision.gameObject.CompareTag("Finish"))
            {
                TorpedoItem i = collision.GetComponent<TorpedoItem>();
                if (i)
                {
                    i.UnderAttack();
                }
                else
                {
                    GamePrimaryLevel.Instance.player.SetCanAttack();
                }
                isMove = false;
                this.gameObject.SetActive(false);
                GamePrimaryLevel.Instance.player.CanMove();
            }
        }

    }
}
