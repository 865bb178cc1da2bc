/*
 * Wraps one opponent's Spine object. The wrapper records its start position when assigned, and
 * plays hurt, attack, idle or move animations. IsDied tracks whether it has been hit since it was
 * last shown. ZhangYu overrides only Run, to walk instead of idling.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

namespace GameT23L5
{
    class Enermy
    {
        public Vector3 origionPos = Vector3.zero;

        private GameObject _obj = null;
        public bool IsDied = false;
        public int[] heroIndexArr;

        public Enermy() { }

        public GameObject Root
        {
            get { return this._obj; }
            set
            {
                this._obj = value;
                // Assigning Root captures its current local position as origionPos, so assign it
                // before moving the object.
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
            // Hurt marks the enemy dead, and only Show clears the flag.
            this.IsDied = true;
        }

        public void Attack()
        {
            this.Root.transform.Find("gongjixiaoguo_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongjixiaoguo", false);
            // The attack sound is chosen by name prefix. Names matching neither prefix play the
            // effect with no sound.
            if (Root.name.StartsWith("zhangyu_spine"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L5_11");
            }
            else if (Root.name.StartsWith("yu_spine"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L5_12");
            }
        }

        public void Idle()
        {
            this.Root.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
        }

        /// <summary>
        /// The base Run just loops the idle animation. Subclasses override it for real movement.
        /// </summary>
        public virtual void Run()
        {
            this.Root.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
        }
    }

    class ZhangYu : Enermy
    {
        public ZhangYu() { }

        public override void Run()
        {
            this.Root.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zoulu", true);
        }
    }
}
