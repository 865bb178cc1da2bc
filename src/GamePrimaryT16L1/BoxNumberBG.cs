/*
 * Pulses an Image's alpha between about 0.5 and 1 while playing, and returns it to full opacity
 * once stopped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GamePrimaryT16L1
{
    public class BoxNumberBG : MonoBehaviour
    {
        private Image image;
        private bool isPlay;
        
        private void Awake()
        {
            image = GetComponent<Image>();
        }
        
        public void PlayAnima()
        {
            // Already pulsing: returning here keeps a second coroutine from writing the same
            // color.
            if (isPlay)
            {
                return;
            }
            
            isPlay = true;
            StartCoroutine("ColorChange");
        }

        public void StopAnima()
        {
            isPlay = false;
        }

        /// <summary>
        /// Each step, at least 0.02 s apart, moves alpha by 0.04 and turns around at the bounds:
        /// from 1 it takes 13 steps to reach about 0.48, then climbs back. After StopAnima the loop
        /// ends at its next check and alpha is reset to 1.
        /// </summary>
        IEnumerator ColorChange()
        {
            float alpha = 1f;
            bool isAdd = false;
            
            
            while (isPlay)
            {
                yield return new WaitForSeconds(0.02f);
                
                if (isAdd)
                {
                    alpha += 0.04f;
                    if (alpha >= 1f)
                    {
                        isAdd = false;
                    }
                }
                else
                {
                    alpha -= 0.04f;
                    if (alpha <= 0.5f)
                    {
                        isAdd = true;
                    }
                }

                image.color = new Color(1, 1, 1, alpha);
            }
            image.color = new Color(1, 1, 1, 1);
            
        }
    }
}
