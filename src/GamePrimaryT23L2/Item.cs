/*
 * Abstract pickup base: when a collider with an NpcPlayer component enters its trigger, that
 * player is passed to the subclass's Trigger. Subclasses such as Key set itemType.
 */
using UnityEngine;
using ObteNor;

namespace GamePrimaryT23L2
{
    public abstract class Item : MonoBehaviourEx
    {
        //道具的类型
        internal ItemType itemType;


        private void OnTriggerEnter2D(Collider2D collision)
        {
            NpcPlayer player = collision.GetComponent<NpcPlayer>();
            if (player)
            {
                Trigger(player);
            }
        }

        protected abstract void Trigger(NpcPlayer player);
    }
}
