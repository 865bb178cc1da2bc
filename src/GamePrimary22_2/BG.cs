/*
 * Shows one background panel per level. When the level changes, it slides the new panel up from
 * below and the previous one off the top, both over one second. Once that slide ends, it empties
 * the old panel's "down" child, hides the panel and raises OnSwitchFinish. Init is the only entry
 * point, and lastIndex remembers which panel was shown last.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace GamePrimary22_2
{
    public class BG : MonoBehaviour
    {
        public Action OnSwitchFinish;
        public List<RectTransform> Bgs;

        /// <summary>
        /// -1 means no panel has been shown yet, so the next Init only activates its panel without
        /// any slide or callback.
        /// </summary>
        private int lastIndex = -1;

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        private void DelaySwitchFinish()
        {
            OnSwitchFinish();
        }
        
        public void Init(int index)
        {
            // On the first call OnSwitchFinish is never raised. Repeating the current index takes
            // this branch too, but then clears its "down" children and raises the callback 0.3
            // seconds later.
            if (lastIndex == -1 || lastIndex == index)
            {
                Bgs[index].gameObject.SetActive(true);
                if (OnSwitchFinish != null && lastIndex == index)
                {
                    Clear(lastIndex);
                    // Invoke looks the method up by its string name, so renaming DelaySwitchFinish
                    // would silently break this delayed callback.
                    Invoke("DelaySwitchFinish", 0.3f);
                }
            }
            else 
            {
                RectTransform curr = Bgs[index];
                curr.gameObject.SetActive(true);
                // The new panel starts one 720-unit step below the rest position and tweens to (0,
                // 0) while the old one moves to (0, 720), so the two slide up together.
                curr.anchoredPosition = new Vector2(0, -720);
                DOTween.To(() => { return curr.anchoredPosition; }, (value) => { curr.anchoredPosition = value; }, new Vector2(0, 0), 1);
                RectTransform last = Bgs[lastIndex];
                // Only the outgoing tween carries the completion work, so cleanup and the callback
                // wait the full second of the slide.
                DOTween.To(() => { return last.anchoredPosition; }, (value) => { last.anchoredPosition = value; }, new Vector2(0, 720), 1).OnComplete(() =>
                {
                    RectTransform temp = last.Find("down") as RectTransform;
                    foreach (RectTransform r in temp)
                    {
                        Destroy(r.gameObject);
                    }
                    last.gameObject.SetActive(false);
                    if (OnSwitchFinish != null)
                    { 
                        OnSwitchFinish();
                    }
                });
            }

            // Recorded after both branches, so the next call can compare against the panel now on
            // screen.
            lastIndex = index;
        }

        private void Clear(int index)
        {
            RectTransform temp = Bgs[lastIndex].Find("down") as RectTransform;
            foreach (RectTransform r in temp)
            {
                Destroy(r.gameObject);
            }
        }
    }
}
