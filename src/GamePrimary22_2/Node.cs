/*
 * Base for grid pieces. It stores a type code, a row-major cell Index, the owning Content, and an
 * undo history of indices. MarkPath pushes the current Index and GetPreStepIndex pops the latest
 * one. SetPosition moves the node both in CurrentNodeMaps and on screen.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePrimary22_2
{
    public abstract class Node : MonoBehaviour, INode
    {
        public int Type { get; set; }

        public int Index { get; set; }

        public virtual bool Move(MoveDir dir) { return false; }
        protected Content content;

        /// <summary>
        /// Acts as a stack bounded to 30 entries. Once a push exceeds 30, the oldest entry is
        /// dropped, so at most 30 undos are kept.
        /// </summary>
        private List<int> paths = new List<int>(30);

        public void SetContent(Content content)
        {
            this.content = content;
        }

        public virtual void Play()
        {
        }
        public virtual void SetAsFirstSibling()
        {
        }
        public void MarkPath()
        {
            paths.Add(Index);
            if (paths.Count > 30)
            {
                paths.RemoveAt(0);
            }
        }

        /// <summary>
        /// Returns -1 when the history is empty. Content treats that value as "no step to undo".
        /// </summary>
        public int GetPreStepIndex()
        {
            if (paths.Count > 0)
            {
                int lastIndex = paths[paths.Count - 1];
                paths.RemoveAt(paths.Count - 1);
                return lastIndex;
            }
            return -1;
        }

        public virtual void SetPosition(int backIndex, float x, float y)
        {
            // Stopping coroutines halts an unfinished slide, so its end-of-move code cannot
            // register the node in another cell after this reposition.
            CancelInvoke();
            StopAllCoroutines();
            content.CurrentNodeMaps[Index] = null;
            Index = backIndex;
            content.CurrentNodeMaps[Index] = this;
            RectTransform rtf = transform as RectTransform;
            rtf.anchoredPosition = new Vector2(x, y);
        }
    }
}
