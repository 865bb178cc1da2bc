/*
 * A pushable box on the puzzle grid that occupies one cell of Content.CurrentNodeMaps, given by
 * its Index. Move picks the neighbouring cell, and if that cell is inside the map and empty, a
 * coroutine slides the box there over about a third of a second. The coroutine then registers the
 * box in its new cell, plays the correct animation if the cell is a target point, and asks Content
 * whether the level is passed. ReturnPreviousStep restores the normal animation after Content has
 * moved the box back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace GamePrimary22_2
{
    public class Box : Node
    {
        [SpineAnimation]
        public string NormalName;
        [SpineAnimation]
        public string ZhengqueName;

        private RectTransform rectTransform;
        private SkeletonGraphic skeleton;
        /// <summary>
        /// True only while RunMove is sliding the box.
        /// </summary>
        private bool isMoving { get; set; }
        // Start is called before the first frame update
        void Start()
        {
            rectTransform = transform as RectTransform;
            skeleton = GetComponent<SkeletonGraphic>();
            // The skeleton must be fetched before PlayNormal, which reads it.
            PlayNormal();
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void PlayNormal()
        {
            skeleton.AnimationState.SetAnimation(0, NormalName, false);
        }

        public void PlayZhengque()
        {
            skeleton.AnimationState.SetAnimation(0, ZhengqueName, false);
        }

        /// <summary>
        /// 检查返回
        /// </summary>
        public void ReturnPreviousStep()
        {
            // Runs after Content has already set the restored Index, so it tests the cell the box
            // returned to.
            if (!content.CheckIsTarget(Index))
            {
                PlayNormal();
            }
        }

        /// <summary>
        /// The result is false whether or not a move starts, so callers cannot learn from it that
        /// the box moved.
        /// </summary>
        public override bool Move(MoveDir dir)
        {
            int targetIndex = GetTargetIndex(dir);
            if (CanMove(targetIndex, dir))
            {
                StartCoroutine(RunMove(targetIndex, dir, GetOffsetByDir(dir)));
            }

            return false;
        }
        
        /// <summary>
        /// Cells are row-major, row times Width plus column. With Width 8 and Index 10, Up gives 2
        /// and Down gives 18. An unknown direction yields 0.
        /// </summary>
        private int GetTargetIndex(MoveDir dir)
        {
            int targetIndex = 0;
            if (dir == MoveDir.Up)
            {
                targetIndex = Index - content.CurrentMap.Width;
            }
            else if (dir == MoveDir.Down)
            {
                targetIndex = Index + content.CurrentMap.Width;
            }
            else if (dir == MoveDir.Left)
            {
                targetIndex = Index - 1;
            }
            else if (dir == MoveDir.Right)
            {
                targetIndex = Index + 1;
            }

            return targetIndex;
        }
        
        private Vector2 GetOffsetByDir(MoveDir dir)
        {
            if (dir == MoveDir.Up)
            {
                return new Vector2(0, Config.MapSize);
            }
            if (dir == MoveDir.Down)
            {
                return new Vector2(0, -Config.MapSize);
            }
            if (dir == MoveDir.Left)
            {
                return new Vector2(-Config.MapSize, 0);
            }
            if (dir == MoveDir.Right)
            {
                return new Vector2(Config.MapSize, 0);
            }

            return Vector2.zero;
        }
        
        /// <summary>
        /// Target points are kept only in TargetPoints and not in CurrentNodeMaps, so a box may
        /// move onto them. Any occupied cell, such as a wall or another box, blocks the move.
        /// </summary>
        private bool CanMove(int tid, MoveDir dir)
        {
            if (tid < 0 || tid >= content.CurrentMap.Length)
            {
                return false;
            }
            
            if (content.CurrentNodeMaps[tid] == null)
            {
                return true;
            }

            return false;
        }
        
        private IEnumerator RunMove(int tid, MoveDir dir, Vector2 offset)
        {
            if (!content.CheckIsTarget(tid))
            {
                PlayNormal();
            }
            // The old cell is freed at the start of the slide, but the destination is not claimed
            // in CurrentNodeMaps until the slide ends.
            content.CurrentNodeMaps[Index] = null;
            isMoving = true;
            float t = 0;
            Vector2 start = rectTransform.anchoredPosition;
            while (t < 1)
            {
                // At three units per second, t reaches 1 after about 0.33 s. Mathf.Lerp clamps t,
                // so an overshoot past 1 still lands exactly on start plus offset.
                t += Time.deltaTime * 3;
                var x = Mathf.Lerp(0, offset.x, t);
                var y = Mathf.Lerp(0, offset.y, t);
                rectTransform.anchoredPosition = new Vector2(x, y) + start;
                yield return null;
            }
            Index = tid;
            content.CurrentNodeMaps[Index] = this;
            isMoving = false;
            if (content.CheckIsTarget(Index))
            {
                PlayZhengque();
            }
            // Checked after every completed move, so the move that fills the last target ends the
            // level.
            content.CheckPassLevel();
        }
    }
}
