/*
 * Pulses an Image's green channel while isPlay is set, giving a tinted blink; StopAnima only
 * clears the flag, and the loop ends after its current 0.02-second wait and restores white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GamePrimaryT16L1
{
    public class SelectNumberAnima : MonoBehaviour
    {
        private Image image;

        private bool isPlay;
        private void Awake()
        {
            this.image = this.GetComponent<Image>();
        }

        public void PlayAnima()
        {
            this.isPlay = true;
            StartCoroutine("ColorChange");
        }

        public void StopAnima()
        {
            this.isPlay = false;
        }

        IEnumerator ColorChange()
        {
            // g steps 0.04 every 0.02 seconds between 1 and 0.5; going down takes 13 steps, 1 to
            // 0.48, about a quarter second each way.
            float g = 1;
            bool add = false;
            while (this.isPlay)
            {
                yield return new WaitForSeconds(0.02f);
                
                if (add)
                {
                    g += 0.04f;
                    if (g>=1)
                    {
                        add = false;
                    }
                }
                else
                {
                    g -= 0.04f;
                    if (g <=0.5f)
                    {
                        add = true;
                    }
                }
                
                this.image.color = new Color(1, g, 1,1);
            }
            
            this.image.color = new Color(1, 1, 1, 1);
        }
    }
}
