/*
 * Exit barrier: Init makes its box a solid collider, and Open turns it into a trigger the player
 * can pass through. The first player contact after that reports ThroughSuccess and disables the
 * collider, so it does not report again until Init.
 */
using UnityEngine;
using UnityEngine.UI;
using ObteNor;

namespace GamePrimaryT23L2
{
    public class EndCtrl : MonoBehaviourEx
    {
        BoxCollider2D collider2;
        private void Awake()
        {
            collider2 = GetComponent<BoxCollider2D>();
        }

        public void Init()
        {
            collider2.isTrigger = false;
            collider2.enabled = true;
        }

        public void Open()
        {
            collider2.isTrigger = true;
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            NpcPlayer player = collision.GetComponent<NpcPlayer>();
            if (player)
            {
                player.ThroughSuccess();
                collider2.enabled = false;
            }
        }
    }

}
