/*
 * Key pickup. Awake tags it as ItemType.key and finds its effect and Spine children. Trigger plays
 * a sound, gives the key to the player, disables the collider so it fires once, hides the key
 * graphic and plays the particles. Init re-enables the collider and graphic and plays "daiji"
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace GamePrimaryT23L2
{
    public class Key : Item
    {
        ParticleSystem partical;
        SkeletonGraphic keySpine;
        BoxCollider2D collider2;
        private void Awake()
        {
            itemType = ItemType.key;
            partical = transform.Find("texiao").GetComponent<ParticleSystem>();
            keySpine = transform.Find("yaoshi_spine").GetComponent<SkeletonGraphic>();
            collider2= GetComponent<BoxCollider2D>();
        }


        protected override void Trigger(NpcPlayer player)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T23L2YaoShi");
            player.GetKey(this);
            collider2.enabled = false;
            keySpine.gameObject.SetActive(false);
            partical.Play();
        }

        public void Init()
        {
            collider2.enabled = true;
            keySpine.gameObject.SetActive(true);
            keySpine.AnimationState.SetAnimation(0,"daiji",false);
        }

    }

}
