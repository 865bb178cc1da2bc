/*
 * One slot of the question display. ShowNumber waits the given delay, then either shows a sprite
 * with a sound and the "ruchang" entrance animation or, for a null sprite, deactivates the whole
 * slot. Start keeps the image object active but the Image disabled, and turns on its
 * BoneFollowerGraphic so the picture follows a Spine bone.
 */
using ObteNor;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace GamePrimaryT23L4
{
    public class QuestionOp : MonoBehaviourEx
    {
        SkeletonGraphic skeleton;
        Image show;
        BoneFollowerGraphic bone;

        void Awake()
        {
            skeleton = GetComponent<SkeletonGraphic>();
            show = GetComponentInChildren<Image>(true);
        }

        private void Start()
        {
            show.gameObject.SetActive(true);
            show.enabled = false;
            bone = show.GetComponent<BoneFollowerGraphic>();
            bone.enabled = true;
        }

        /// <summary>
        /// A slot hidden by a null sprite is reactivated by a later call with a sprite.
        /// </summary>
        public void ShowNumber(Sprite num, float deleyTime)
        {
            Delay(deleyTime, () =>
            {
                if (num != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T23L4TiMuTanChu", false);
                    gameObject.SetActive(true);
                    show.enabled = true;
                    show.sprite = num;
                    show.SetNativeSize();
                    skeleton.AnimationState.SetAnimation(0, "ruchang", false);
                }
                else
                {
                    gameObject.SetActive(false);
                }   
                
            });
        }

        /// <summary>
        /// Only plays the "xiaoshi" exit animation; the image stays enabled and the object active.
        /// </summary>
        public void HideNumber(float deleyTime)
        {
            Delay(deleyTime, () =>
            {
                skeleton.AnimationState.SetAnimation(0, "xiaoshi", false);
            });
        }
    }
}
