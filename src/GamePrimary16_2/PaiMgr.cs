/*
 * Owns the card slots: every direct child becomes a pool entry whose button forwards its Pai to
 * OnClick. CreateBy activates and names the first QuestionAmount[index] slots, Show flips them one
 * at a time, and after the last flip OnComplete fires, so both callbacks must be set before use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace GamePrimary16_2
{
    public class PaiMgr : MonoBehaviour
    {
        public Action OnComplete;
        public Action<Pai> OnClick;
        private List<GameObject> pool;
        private List<Pai> alivePool;
        private int curCount; //Timing Call To Show Pai
        private int index; //Subject index

        void Awake()
        {
            this.pool = new List<GameObject>(6);
            this.alivePool = new List<Pai>();

            foreach (Transform t in transform)
            {
                pool.Add(t.gameObject);
                // Each foreach iteration captures its own t, so every listener reports its own
                // card.
                t.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    this.OnClick(t.GetComponent<Pai>());
                });
            }
        }

        public GameObject GetFirstObject()
        {
            return pool[0];
        }

        public void CreateBy(int index)
        {
            this.index = index;

            alivePool.Clear();

            for (int i = 0; i < this.pool.Count; i++)
            {
                // Slots past the subject's count are hidden; for subject 1 only the first four
                // stay active.
                this.pool[i].SetActive(i < Common16_2.QuestionAmount[this.index]);
                if (i < Common16_2.QuestionAmount[this.index])
                {
                    var item = this.pool[i].GetComponent<Pai>();
                    item.Init(Common16_2.LevelNames[this.index - 1][i]);
                    this.alivePool.Add(item);
                }
            }
        }

        public void Show()
        {
            this.curCount = 0;
            // First flip after 1 second, then one every 0.6; six cards flip at 1.0 to 4.0 seconds
            // and OnComplete runs at 6.0.
            this.InvokeRepeating("ShowPai", 1, 0.6f);
        }

        public void ShowTips(string answerName)
        {
            foreach (var item in alivePool)
            {
                if (item.Name.Equals(answerName))
                {
                    item.PlayTipsAnimation();
                    return;
                }
            }
        }

        private void ShowPai()
        {
            this.pool[this.curCount].GetComponent<Pai>().Play();
            this.curCount++;
            if (curCount >= Common16_2.QuestionAmount[this.index])
            {
                CancelInvoke();

                this.Invoke("StartGame", 2f);
            }
        }

        private void StartGame()
        {
            this.OnComplete();
        }
    }
}
