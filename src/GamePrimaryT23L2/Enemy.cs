/*
 * Base hazard that damages a player every physics step the player stays in its trigger. Only when
 * Damage returns true does it play the optional audio clip and call PlayAttack, which subclasses
 * override for their animation; the base version does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using ObteNor;

namespace GamePrimaryT23L2 
{
    public class Enemy : MonoBehaviourEx
    {
        public int damage;
        public string audio;

        private void OnTriggerStay2D(Collider2D collision)
        {
            NpcPlayer player =collision.GetComponent<NpcPlayer>();
            if (player)
            {
                //减少生命
                bool isEffective= player.Damage(damage);
                if (isEffective)
                {
                    // A null audio field skips the clip but still plays the attack.
                    if (audio!=null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip(audio);
                    }
                    PlayAttack(player);
                }
            }
        }

        protected virtual void PlayAttack(NpcPlayer player)
        {

        }
    }

}
