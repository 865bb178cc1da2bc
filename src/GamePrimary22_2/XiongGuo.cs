/*
 * Drives a player piece on a grid of nodes: arrow keys read in Update call Move, which picks the
 * neighbouring index, turns and animates the Spine skeleton, and asks CanMove whether the step is
 * legal (pushing any occupant first). When it is, the RunMove coroutine slides the piece and
 * updates the shared content.CurrentNodeMaps slot. The isMoving flag blocks new moves and
 * animation changes until that slide ends, and isPressed keeps the walk animation running while a
 * key is held. Init must precede Play, since Update does nothing until isPlay is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;

namespace GamePrimary22_2
{
    /// <summary>
    /// Grid neighbours are found with Index arithmetic on content.CurrentMap.Width, so a row-major
    /// layout is assumed.
    /// </summary>
    public class XiongGuo : Node
    {
        private RectTransform rectTransform;

        private SkeletonGraphic skeleton;

        private MoveDir currentDir;

        private bool isMoving;

        private bool isPressed;

        private bool isPlay;

        private string actionName;

        private void Awake()
        {
            currentDir = MoveDir.None;
            // The cast yields null unless the object has a RectTransform, and RunMove relies on
            // it.
            rectTransform = transform as RectTransform;
            skeleton = GetComponentInChildren<SkeletonGraphic>();
        }

        public void Init()
        {
            isPlay = false;
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
            skeleton.AnimationState.SetAnimation(0, "zheng_shanshuo", false);
            // The looping idle is queued behind the one-shot intro with a 1.4 second delay.
            skeleton.AnimationState.AddAnimation(0, "zheng_daiji1", true, 1.4f);
        }

        public override void Play()
        {
            isPlay = true;
        }

        public void Stop()
        {
            isPlay = false;
        }

        void Update()
        {
            // Input is ignored before Play, after Stop, while the game is paused, or when time is
            // frozen.
            if (!isPlay || GamePrimary22_2.Instance.IsPause || Time.timeScale == 0) return;

            // Held keys call Move every frame; once one call starts a slide, isMoving is set
            // before StartCoroutine returns, so later calls in the same frame are rejected, giving
            // Left, Right, Up, Down that priority.
            if (Input.GetKey(KeyCode.LeftArrow)) Move(MoveDir.Left);
            if (Input.GetKey(KeyCode.RightArrow)) Move(MoveDir.Right);
            if (Input.GetKey(KeyCode.UpArrow)) Move(MoveDir.Up);
            if (Input.GetKey(KeyCode.DownArrow)) Move(MoveDir.Down);

            if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
                isPressed = true;

            // Releasing any arrow key clears the flag even if another is still held.
            if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow))
                isPressed = false;
        }

        public override bool Move(MoveDir dir)
        {
            // 动画中不能切换方向
            if (isMoving) return false;

            if (dir == MoveDir.Up)
            {
                var targetIndex = GetTargetIndex(dir);
                // 显示方向动画
                PlayRun(targetIndex, dir);
                // 不能移动
                if (!CanMove(targetIndex, dir)) return false;
                StartCoroutine(RunMove(targetIndex, dir, new Vector2(0, 92)));
            }
            else if (dir == MoveDir.Down)
            {
                var targetIndex = GetTargetIndex(dir);
                // 显示方向动画
                PlayRun(targetIndex, dir);
                // 不能移动
                if (!CanMove(targetIndex, dir)) return false;
                StartCoroutine(RunMove(targetIndex, dir, new Vector2(0, -92)));
            }
            else if (dir == MoveDir.Left)
            {
                var targetIndex = GetTargetIndex(dir);
                // 显示方向动画
                PlayRun(targetIndex, dir);
                // 不能移动
                if (Index % content.CurrentMap.Width == 0 || !CanMove(targetIndex, dir)) return false;
                StartCoroutine(RunMove(targetIndex, dir, new Vector2(-92, 0)));
            }
            else if (dir == MoveDir.Right)
            {
                var targetIndex = GetTargetIndex(dir);
                // 显示方向动画
                PlayRun(targetIndex, dir);
                // 不能移动
                if (Index % content.CurrentMap.Width == content.CurrentMap.Width - 1 || !CanMove(targetIndex, dir)) return false;
                StartCoroutine(RunMove(targetIndex, dir, new Vector2(92, 0)));
            }

            return false;
        }

        int GetTargetIndex(MoveDir dir)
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

        bool CanMove(int tid, MoveDir dir)
        {
            // 不能移动
            if (tid < 0 || tid >= content.CurrentMap.Length) return false;
            // 移动后的方块执行推动操作
            if (content.CurrentNodeMaps[tid] != null)
            {
                // Pushing calls the occupant's own Move, so chains of nodes are resolved
                // recursively, and the occupant has moved away before this piece starts sliding.
                if (!content.CurrentNodeMaps[tid].Move(dir)) return false;
            }

            // A step is recorded only when the move is allowed.
            content.MarkStep();
            return true;
        }

        IEnumerator RunMove(int tid, MoveDir dir, Vector2 offset)
        {
            // The old slot is cleared at once, while the new slot is only claimed after the slide
            // finishes.
            content.CurrentNodeMaps[Index] = null;
            // 允许移动
            isMoving = true;
            // 移动到目标点
            float t = 0;
            var start = rectTransform.anchoredPosition;
            while (t < 1)
            {
                // Speed 3 makes each slide last about a third of a second; Lerp clamps t at 1, so
                // the piece ends exactly at start plus offset.
                t += Time.deltaTime * 3;
                float x = Mathf.Lerp(0, offset.x, t);
                float y = Mathf.Lerp(0, offset.y, t);
                rectTransform.anchoredPosition = start + new Vector2(x, y);
                yield return null;
            }
            Index = tid;
            // 移动到此处
            content.CurrentNodeMaps[Index] = this;
            // 方向动画
            isMoving = false;

            // The idle pose is chosen from the cell beyond the new position, in the same
            // direction.
            PlayRunIdle(GetTargetIndex(dir), dir);
        }

        public void PlayRun(int tid, MoveDir dir)
        {
            // Keeps the current animation for the whole slide.
            if (isMoving) return;

            var actionName = "zou";
            if (tid >= 0 && tid < content.CurrentMap.Length && content.CurrentNodeMaps[tid] != null && content.CurrentNodeMaps[tid].Type == 4) actionName = "tui";

            // Repeated calls in the same direction while pushing return early, so the push loop
            // and its sound are not restarted on each step.
            if (currentDir == dir)
            {
                if (this.actionName == "tui") return;
            }

            if (actionName == "tui")
                SingletonMono<SoundMgr>.Instance.PlayClip("T22L2Tui", false, 1);

            currentDir = dir;
            this.actionName = actionName;

            switch (dir)
            {
                case MoveDir.Up:
                    skeleton.AnimationState.SetAnimation(0, "bei_" + actionName, true);
                    break;
                case MoveDir.Down:
                    skeleton.AnimationState.SetAnimation(0, "zheng_" + actionName, true);
                    break;
                case MoveDir.Left:
                    // Left reuses the side animation mirrored by a 180 degree Y rotation; Right
                    // resets the rotation.
                    transform.localEulerAngles = new Vector3(0, 180, 0);
                    skeleton.AnimationState.SetAnimation(0, "ce_" + actionName, true);
                    break;
                case MoveDir.Right:
                    transform.localEulerAngles = new Vector3(0, 0, 0);
                    skeleton.AnimationState.SetAnimation(0, "ce_" + actionName, true);
                    break;
            }
        }

        public void PlayRunIdle(int tid, MoveDir dir)
        {
            // While a key is held the walk animation stays on between steps instead of dropping to
            // idle.
            if (isPressed) return;

            string idleName = "1";
            // A node of Type 4 in the checked cell selects the second idle variant.
            if (tid >= 0 && tid < content.CurrentMap.Length && content.CurrentNodeMaps[tid] != null && content.CurrentNodeMaps[tid].Type == 4) idleName = "2";

            switch (dir)
            {
                case MoveDir.Up:
                    skeleton.AnimationState.SetAnimation(0, "bei_daiji" + idleName, true);
                    break;
                case MoveDir.Down:
                    skeleton.AnimationState.SetAnimation(0, "zheng_daiji" + idleName, true);
                    break;
                case MoveDir.Left:
                    transform.localEulerAngles = new Vector3(0, 180, 0);
                    skeleton.AnimationState.SetAnimation(0, "ce_daiji" + idleName, true);
                    break;
                case MoveDir.Right:
                    transform.localEulerAngles = new Vector3(0, 0, 0);
                    skeleton.AnimationState.SetAnimation(0, "ce_daiji" + idleName, true);
                    break;
            }
        }

        public override void SetPosition(int backIndex, float x, float y)
        {
            base.SetPosition(backIndex, x, y);
            // After placement the piece faces down, and backIndex is the cell examined for the
            // idle variant.
            PlayRunIdle(backIndex, MoveDir.Down);
        }
    }
}
