// Stand-in for Spine-Unity's BoneFollowerGraphic: keeps a UI element on a bone of a
// SkeletonGraphic. No skeleton data is shipped, so a bone first met here takes its setup position
// from where the scene placed the follower, and the follower then moves only when code moves the
// bone. The Spine runtime is not available here.
using System;
using UnityEngine;

namespace Spine.Unity
{
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponentAttribute]
    public class BoneFollowerGraphic : MonoBehaviour
    {
        public SkeletonGraphic skeletonGraphic;
        public bool initializeOnAwake = true;
        [SpineBone(dataField: "skeletonGraphic")]
        public string boneName;
        public bool followBoneRotation = true;
        public bool followSkeletonFlip = true;
        public bool followLocalScale = false;
        public bool followXYPosition = true;
        public bool followZPosition = true;

        [NonSerialized] public Bone bone;
        [NonSerialized] bool valid;

        public SkeletonGraphic SkeletonGraphic
        {
            get { return skeletonGraphic; }
            set
            {
                skeletonGraphic = value;
                Initialize();
            }
        }

        public bool IsValid { get { return valid; } }

        /// <summary>Sets the target bone by name; false if there is no skeleton to find it in.</summary>
        public bool SetBone(string name)
        {
            if (skeletonGraphic == null || skeletonGraphic.Skeleton == null || string.IsNullOrEmpty(name)) return false;
            Skeleton skeleton = skeletonGraphic.Skeleton;
            bool known = false;
            var bones = skeleton.Data.Bones;
            for (int i = 0; i < bones.Count; i++)
            {
                if (bones.Items[i].Name == name) known = true;
            }
            bone = skeleton.FindBone(name);
            if (bone == null) return false;
            // Unlike Spine-Unity, whose SetBone only looks the bone up and leaves the skeleton
            // data alone, this stub writes a setup pose for any bone whose name is not in the
            // data's bone list, taken from where the follower already stands.
            if (!known) SeedSetupPose(bone, skeleton);
            boneName = name;
            return true;
        }

        /// <summary>The missing data's setup position for a new bone: where the follower is now,
        /// in the skeleton's space.</summary>
        void SeedSetupPose(Bone newBone, Skeleton skeleton)
        {
            float scale = PositionScale;
            if (scale == 0f) return;
            // Dividing by the canvas pixels per unit turns UI units into skeleton units: a
            // follower 150 units right of the graphic, under a canvas of 100 pixels per unit,
            // seeds x = 1.5.
            Vector3 local = skeletonGraphic.transform.InverseTransformPoint(transform.position) / scale;
            float x = local.x, y = local.y;
            if (newBone.Parent != null)
            {
                // The parent's world transform has to be current before WorldToLocal, or the seed
                // would be measured against a stale parent pose.
                skeleton.UpdateWorldTransform();
                newBone.Parent.WorldToLocal(local.x, local.y, out x, out y);
            }
            float rotation = (Quaternion.Inverse(skeletonGraphic.transform.rotation) * transform.rotation).eulerAngles.z;
            if (newBone.Parent != null) rotation -= newBone.Parent.WorldRotationX;
            newBone.Data.X = x;
            newBone.Data.Y = y;
            newBone.Data.Rotation = rotation;
            newBone.X = x;
            newBone.Y = y;
            newBone.Rotation = rotation;
            newBone.UpdateWorldTransform();
        }

        float PositionScale
        {
            get
            {
                Canvas canvas = skeletonGraphic.canvas;
                if (canvas == null) canvas = skeletonGraphic.GetComponentInParent<Canvas>();
                return canvas != null ? canvas.referencePixelsPerUnit : 100f;
            }
        }

        void Awake()
        {
            if (initializeOnAwake) Initialize();
        }

        public void Initialize()
        {
            bone = null;
            valid = skeletonGraphic != null && skeletonGraphic.IsValid;
            if (!valid) return;
            if (!string.IsNullOrEmpty(boneName)) SetBone(boneName);
        }

        public void LateUpdate()
        {
            if (!valid)
            {
                Initialize();
                return;
            }
            if (bone == null)
            {
                if (string.IsNullOrEmpty(boneName)) return;
                if (!SetBone(boneName)) return;
            }
            RectTransform thisTransform = transform as RectTransform;
            if (thisTransform == null) return;
            Transform skeletonTransform = skeletonGraphic.transform;
            float scale = PositionScale;
            Vector3 boneLocal = new Vector3(bone.WorldX * scale, bone.WorldY * scale, 0f);
            if (followXYPosition || followZPosition)
            {
                if (thisTransform.parent == skeletonTransform)
                {
                    Vector3 p = thisTransform.localPosition;
                    thisTransform.localPosition = new Vector3(
                        followXYPosition ? boneLocal.x : p.x,
                        followXYPosition ? boneLocal.y : p.y,
                        followZPosition ? 0f : p.z);
                }
                else
                {
                    Vector3 target = skeletonTransform.TransformPoint(boneLocal);
                    Vector3 p = thisTransform.position;
                    if (!followZPosition) target.z = p.z;
                    if (!followXYPosition)
                    {
                        target.x = p.x;
                        target.y = p.y;
                    }
                    thisTransform.position = target;
                }
            }
            if (followBoneRotation)
            {
                float rotation = bone.WorldRotationX;
                if (followSkeletonFlip && bone.Skeleton.ScaleX * bone.Skeleton.ScaleY < 0f) rotation = -rotation;
                if (thisTransform.parent == skeletonTransform) thisTransform.localRotation = Quaternion.Euler(0f, 0f, rotation);
                else thisTransform.rotation = skeletonTransform.rotation * Quaternion.Euler(0f, 0f, rotation);
            }
            if (followLocalScale)
            {
                Vector3 s = thisTransform.localScale;
                thisTransform.localScale = new Vector3(bone.WorldScaleX, bone.WorldScaleY, s.z);
            }
        }
    }
}
