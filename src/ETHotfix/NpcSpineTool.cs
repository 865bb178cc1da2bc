/*
 * Drives an NPC dialogue screen's Spine character and chooses which side's name and talk texts
 * show. Each Spine helper first looks for a SkeletonGraphic on the transform or its children and
 * falls back to a SkeletonAnimation only when none is found, so a UI skeleton wins if both exist.
 * A null transform, or one with neither component, makes every call do nothing. SetAnimation also
 * resets playback speed to 1, which undoes a TimeScale(npc, 0) freeze.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// NPC对话界面操作角色spine（SkeletonGraphic 或 SkeletonAnimation，取物体上或子物体上的第一个）
    /// 和选择对话框位置
    /// </summary>
    public static class NpcSpineTool
    {
        private static SkeletonGraphic Graphic(Transform npc)
        {
            // The true argument makes the search include inactive children, so a hidden NPC can be
            // set up before it is shown.
            return npc == null ? null : npc.GetComponentInChildren<SkeletonGraphic>(true);
        }

        private static SkeletonAnimation Anim(Transform npc)
        {
            return npc == null ? null : npc.GetComponentInChildren<SkeletonAnimation>(true);
        }

        private static Spine.AnimationState State(Transform npc)
        {
            // Uses the same graphic-first order as TimeScale, so speed and animation changes land
            // on the same component.
            SkeletonGraphic graphic = Graphic(npc);
            if (graphic != null)
            {
                return graphic.AnimationState;
            }
            SkeletonAnimation anim = Anim(npc);
            return anim == null ? null : anim.AnimationState;
        }

        private static Spine.Skeleton Skeleton(Transform npc)
        {
            SkeletonGraphic graphic = Graphic(npc);
            if (graphic != null)
            {
                return graphic.Skeleton;
            }
            SkeletonAnimation anim = Anim(npc);
            return anim == null ? null : anim.Skeleton;
        }

        /// <summary>
        /// 动画播放速度，0为停住
        /// </summary>
        public static void TimeScale(Transform npc, float timeScale)
        {
            SkeletonGraphic graphic = Graphic(npc);
            if (graphic != null)
            {
                // Only the first component found gets the new speed; a SkeletonAnimation next to a
                // SkeletonGraphic keeps its own.
                graphic.timeScale = timeScale;
                return;
            }
            SkeletonAnimation anim = Anim(npc);
            if (anim != null)
            {
                anim.timeScale = timeScale;
            }
        }

        /// <summary>
        /// 播放动作，并恢复正常速度
        /// </summary>
        public static void SetAnimation(Transform npc, int trackIndex, string animName, bool loop = true)
        {
            // Speed is reset before the name check, so even a null or empty animName unfreezes a
            // stopped character.
            TimeScale(npc, 1);
            Spine.AnimationState state = State(npc);
            if (state != null && !string.IsNullOrEmpty(animName))
            {
                state.SetAnimation(trackIndex, animName, loop);
            }
        }

        public static void ClearTrack(Transform npc, int trackIndex = 0)
        {
            Spine.AnimationState state = State(npc);
            if (state != null)
            {
                state.ClearTrack(trackIndex);
            }
        }

        public static void SetToSetupPose(Transform npc)
        {
            Spine.Skeleton skeleton = Skeleton(npc);
            if (skeleton != null)
            {
                skeleton.SetToSetupPose();
            }
        }

        public static void SetActive(Transform npc, bool isActive)
        {
            if (npc != null)
            {
                npc.gameObject.SetActive(isActive);
            }
        }

        public static void SetLocation(Transform npc, Vector3 localPosition)
        {
            if (npc != null)
            {
                npc.localPosition = localPosition;
            }
        }

        /// <summary>
        /// 按位置（left/right/center，其他按left）选出角色站位，只显示该位置的名字和对话文字
        /// </summary>
        public static void SetTxtPnlLocation(string animLocation, ref Transform location, Transform left, Transform right, Transform center,
            Text nameLeft, Text talkLeft, Text nameRight, Text talkRight, Text nameCenter, Text talkCenter)
        {
            // The comparison is exact and case-sensitive, so "Right", null or any other string
            // falls through to left; "center" selects center and shows only nameCenter and
            // talkCenter.
            bool isRight = "right" == animLocation;
            bool isCenter = "center" == animLocation;
            // Exactly one of the three flags is true, so exactly one name/talk pair stays visible.
            bool isLeft = !isRight && !isCenter;
            // The chosen stand transform is written back through ref so the caller can place or
            // animate it.
            location = isRight ? right : (isCenter ? center : left);
            ShowText(nameLeft, isLeft);
            ShowText(talkLeft, isLeft);
            ShowText(nameRight, isRight);
            ShowText(talkRight, isRight);
            ShowText(nameCenter, isCenter);
            ShowText(talkCenter, isCenter);
        }

        private static void ShowText(Text text, bool isShow)
        {
            if (text != null)
            {
                text.gameObject.SetActive(isShow);
            }
        }
    }
}
