/*
 * Wraps one player-side Spine character. The Root setter stores its start position, Show and Hurt
 * toggle IsDied, Idle loops the idle animation, and Attack plays the child attack effect with a
 * sound picked by the character's object name.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

namespace GameT23L5
{
    class Hero
    {
        public Vector3 origionPos = Vector3.zero;

        private GameObject _obj = null;
        public bool IsDied = false;
        public int[] enermyIndexArr;

        public Hero() { }

        public GameObject Root
        {
            get { return this._obj; }
            set
            {
                this._obj = value;
                // Captured on assignment, so Root must be set while the object is at its starting
                // place.
                origionPos = this._obj.transform.localPosition;
            }
        }

        public void Show()
        {
            this.Root.SetActive(true);
            this.IsDied = false;
        }

        public void Hurt()
        {
            this.Root.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
            this.IsDied = true;
        }

        public void Attack(int index)
        {
            // Attacks with index 3 or more enlarge the effect to 1.2 times scale. Lower indexes
            // reset it to normal scale, because the scale would otherwise persist between attacks.
            if(index < 3)
            {
                Root.transform.Find("gongjixiaoguo_spine").localScale = Vector3.one;
                Root.transform.Find("gongjixiaoguo_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongjixiaoguo", false);
            }
            else
            {
                Root.transform.Find("gongjixiaoguo_spine").localScale = Vector3.one * 1.2f;
                Root.transform.Find("gongjixiaoguo_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongjixiaoguo", false);
            }
            // Exact name match. Any other name plays the effect silently.
            if (Root.name == "xiongguo_spine")
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L5_8");
            }
            else if (Root.name == "yali_spine")
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L5_9");
            }
            else if (Root.name == "hutao_spine")
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L5_10");
            }
        }

        public void Idle()
        {
            this.Root.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
        }
    }
}
