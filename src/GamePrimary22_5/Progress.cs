/*
 * A countdown bar. Init sets the duration and a full fill, and Play starts it. Update drains the
 * image fill linearly from 1 to 0 and, when time runs out, reports failure once to
 * GamePrimary22_5.Instance.
 */
using System;
using GamePrimary22_5;
using UnityEngine;
using UnityEngine.UI;

namespace GamePrimary22_5
{
    public class Progress : MonoBehaviour
    {
        // Start is called before the first frame update

        private float duration;
        private bool isPlay;
        private Image img;
        private float currTimer;
        void Start()
        {
            img = GetComponent<Image>();
        }

        // Update is called once per frame
        void Update()
        {
            if (!isPlay)
            {
                return;
            }
            
            currTimer += Time.deltaTime;
            // With a duration of 10 and 4 s elapsed, the fill is (10 − 4) / 10 = 0.6.
            img.fillAmount = (duration - currTimer) / duration;
            if (currTimer >= duration)
            {
                // isPlay is cleared before reporting, so OnFinish(false) is raised only once per
                // run.
                isPlay = false;
                GamePrimary22_5.Instance.OnFinish(false);
            }
        }

        

        /// <summary>
        /// Init uses img, which is fetched in Start, so it has to run after Start.
        /// </summary>
        public void Init(float duration)
        {
            currTimer = 0f;
            this.duration = duration;
            img.fillAmount = 1;
        }

        public void Play()
        {
            isPlay = true;
        }

        public void Stop()
        {
            isPlay = false;
        }
    }
}
