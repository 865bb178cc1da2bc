/*
 * A draggable number card; clones are marked by isClon, which LtButton uses to decide whether a
 * drag spawns a copy.
 */
using GamePrimaryT16L1;
using UnityEngine;

namespace GameT16L1
{
    public class SelectCard : CardBase
    {
        [System.NonSerialized] public bool isClon = false;
        [System.NonSerialized] public SelectNumberAnima selectNumber;
        AudioSource audio;

        protected override void Awake()
        {
            base.Awake();
            audio = GetComponent<AudioSource>();
            this.button.isCanDray = true;
            this.selectNumber = this.shuzi.GetComponent<SelectNumberAnima>();
        }

        public void PlayAudio(float time)
        {
            // Negative delays are clamped to zero before the sound is scheduled.
            if (time <= 0)
            {
                time = 0;
            }

            Invoke("Audio", time);
        }

        void Audio()
        {
            audio.Play();
        }

        public void MoveToTarget(Vector3 position)
        {
            this.button.MoveToTarget(position);
        }

        public void ResetParent()
        {
            this.transform.SetParent(this.parent);
        }


        /// <summary>
        /// Empty override without a base call, so CardBase's Update does not run for these cards.
        /// </summary>
        protected override void Update()
        {
        }
    }
}
