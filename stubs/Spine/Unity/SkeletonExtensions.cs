// Stand-in for Spine-Unity's SkeletonExtensions: Unity-type helpers (Color, Vector2/3, Transform)
// on Skeleton, Slot and Bone. The Spine runtime is not available here.
using UnityEngine;

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        public static Color GetColor(this Skeleton s)
        {
            return new Color(s.R, s.G, s.B, s.A);
        }

        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.A = color.a;
            skeleton.R = color.r;
            skeleton.G = color.g;
            skeleton.B = color.b;
        }

        public static void SetColor(this Skeleton skeleton, Color32 color)
        {
            SetColor(skeleton, (Color)color);
        }

        public static Color GetColor(this Slot s)
        {
            return new Color(s.R, s.G, s.B, s.A);
        }

        public static void SetColor(this Slot slot, Color color)
        {
            slot.A = color.a;
            slot.R = color.r;
            slot.G = color.g;
            slot.B = color.b;
        }

        public static void SetColor(this Slot slot, Color32 color)
        {
            SetColor(slot, (Color)color);
        }

        public static Vector2 GetLocalPosition(this Bone bone)
        {
            return new Vector2(bone.X, bone.Y);
        }

        public static void SetLocalPosition(this Bone bone, Vector2 position)
        {
            bone.X = position.x;
            bone.Y = position.y;
        }

        public static void SetLocalPosition(this Bone bone, Vector3 position)
        {
            bone.X = position.x;
            bone.Y = position.y;
        }

        public static Vector2 GetSkeletonSpacePosition(this Bone bone)
        {
            return new Vector2(bone.WorldX, bone.WorldY);
        }

        public static Vector3 GetWorldPosition(this Bone bone, Transform spineGameObjectTransform)
        {
            return spineGameObjectTransform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY));
        }

        public static Vector3 GetWorldPosition(this Bone bone, Transform spineGameObjectTransform, float positionScale)
        {
            return spineGameObjectTransform.TransformPoint(new Vector3(bone.WorldX * positionScale, bone.WorldY * positionScale));
        }

        public static Quaternion GetQuaternion(this Bone bone)
        {
            return Quaternion.Euler(0f, 0f, bone.WorldRotationX);
        }

        public static Vector2 SetPositionSkeletonSpace(this Bone bone, Vector2 skeletonSpacePosition)
        {
            if (bone.Parent == null)
            {
                bone.SetLocalPosition(skeletonSpacePosition);
                return skeletonSpacePosition;
            }
            float x, y;
            bone.Parent.WorldToLocal(skeletonSpacePosition.x, skeletonSpacePosition.y, out x, out y);
            Vector2 local = new Vector2(x, y);
            bone.SetLocalPosition(local);
            return local;
        }
    }
}
