/*
 * Switch item that opens a door when a player touches it. Trigger acts only while openDoor is
 * inactive: it registers the button with the player, plays "anniu" once, and swaps the closed door
 * object for the open one. Init restores the closed state and clears the animation.
 */
using UnityEngine;
using Spine.Unity;

namespace GamePrimaryT23L2
{
    public class ButtonClick : Item
    {
        SkeletonGraphic skeleton;
        protected override void Trigger(NpcPlayer player)
        {
            Debug.Log("按钮");
            // Further touches do nothing until Init closes the door again.
            if (!openDoor.activeSelf)
            {
                player.GetButton(this);
                skeleton.AnimationState.SetAnimation(0, "anniu", false);
                openDoor.gameObject.SetActive(true);
                closeDoor.gameObject.SetActive(false);
            }
        }

        public GameObject closeDoor;
        public GameObject openDoor;
       

        private void Awake()
        {
            openDoor.gameObject.SetActive(false);
            closeDoor.gameObject.SetActive(true);
            skeleton = GetComponent<SkeletonGraphic>();
        }

        public void Init()
        {
            openDoor.gameObject.SetActive(false);
            closeDoor.gameObject.SetActive(true);
            skeleton.AnimationState.SetEmptyAnimations(0);
        }

    }
}
