/*
 * Holds one screen's caves, all hidden in Awake. ShowQuestion hides them all, shows one chosen at
 * random from a prefix whose size depends on the level, and returns it as currentCave.
 */
using UnityEngine;

namespace GamePrimaryT20L4
{ 
    public class QuestionPanel : ObteNor.MonoBehaviourEx
    {
        Cave[] caves;
        [System.NonSerialized] public Cave currentCave;

        bool isRotate = false;
        void Awake()
        {
            caves = transform.GetComponentsInChildren<Cave>();
            HideCaves();
        }

        void HideCaves()
        {
            foreach (var k in caves)
            {
                k.Hide();
            }
        }

        public Cave ShowQuestion(int level)
        {
            foreach (var k in caves)
            {
                k.Hide();
            }

            var max = 0;
      
            isRotate = false;

            // Level 0 picks among caves 0 to 4, level 1 among 0 to 7 and level 2 among 0 to 9,
            // since the int Random.Range excludes max.
            if (level == 0) max = 5;
            else if (level == 1) {
                max = 8;
                isRotate = true;
            }
            else if (level == 2)
            {
                max = 10;
                isRotate = true;
            }
            currentCave = caves[Random.Range(0,max)];
            currentCave.Show();
            return currentCave;
        }
    }

}
