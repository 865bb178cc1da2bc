/*
 * Runs one level of a memory sequence game. It picks a random sequence of child Node indices,
 * flashes those nodes one by one, then gathers the player's node clicks and reports through
 * OnFinish whether they match. Init decides whether this instance is the active level, and
 * ShowPassword must follow it to play the sequence. The kuang highlight follows the selected node
 * only after the show ends and bInit is set. The panel's Interactable and IsPause flags gate both
 * the clicks and the highlight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GamePrimary22_5
{
    public class Content : MonoBehaviour
    {
        public int Level;
        public float Interval = 1.1f;

        public System.Action<bool> OnFinish;
        public System.Action OnShowFinish;

        /// <summary>
        /// Filled in hierarchy order. Password values are indices into this array, so the index a
        /// Node reports must equal its position here.
        /// </summary>
        private Node[] nodes;
        private List<int> passwords;
        private int passwordCount;

        private List<int> currentPasswords;

        private Progress progress;
        private RectTransform kuang;
        private GameObject liang;
        private bool bInit;

        void Awake()
        {
            passwords = new List<int>();
            currentPasswords = new List<int>();
            nodes = GetComponentsInChildren<Node>();
            progress = GetComponentInChildren<Progress>();

            kuang = transform.Find("kuang") as RectTransform;
            liang = transform.Find("liang").gameObject;
            kuang.gameObject.SetActive(false);

            foreach (Node node in nodes)
            {
                // Every child node reports its presses to this instance's OnClick.
                node.OnClick = OnClick;
            }
        }

        public void SetKuang(bool active = false)
        {
             kuang.gameObject.SetActive(active);
        }

        public void SetInit(bool init = false)
        {
            bInit = init;
        }

        void Update()
        {
            // Keeps kuang 4 units above the selected node while tracking is on. The last statement
            // hides kuang while paused or before the show has finished.
            if (EventSystem.current.currentSelectedGameObject != null && !GamePrimary22_5.Instance.IsPause && bInit)
            {
                var rectTransform = EventSystem.current.currentSelectedGameObject.transform as RectTransform;
                kuang.anchoredPosition = rectTransform.anchoredPosition + new Vector2(0, 4);
            }
            kuang.gameObject.SetActive(!GamePrimary22_5.Instance.IsPause && bInit);
        }

        void OnClick(int psw)
        {
            if (!GamePrimary22_5.Instance.Interactable)
            {
                return;
            }

            currentPasswords.Add(psw);
            // Input is judged once as many clicks as the sequence length have arrived. Example:
            // with passwords {2,0,2}, clicks 2,0,1 differ at index 2 and report false.
            // currentPasswords is cleared only in Init.
            if (currentPasswords.Count >= passwordCount)
            {
                bool bPass = true;
                for (int i = 0; i < passwordCount; ++i)
                {
                    if (currentPasswords[i] != passwords[i])
                    {
                        bPass = false;
                        break;
                    }
                }

                kuang.gameObject.SetActive(false);
                bInit = false;
                progress.Stop();
                OnFinish(bPass);
            }
        }

        public void Init(int level, int passwordCount)
        {
            // Only the instance whose Level equals the requested level sets itself up; every other
            // instance just turns liang off.
            if (Level != level)
            {
                liang.SetActive(false);
                return;
            }

            kuang.gameObject.SetActive(false);
            liang.SetActive(true);
            progress.Init(25f);

            passwords.Clear();
            currentPasswords.Clear();
            this.passwordCount = passwordCount;
            for (int i = 0; i < passwordCount; ++i)
            {
                // The integer Random.Range excludes its max, so values run from 0 to
                // nodes.Length-1, and repeats are allowed.
                int r = Random.Range(0, nodes.Length);
                passwords.Add(r);
            }
        }

        public void ShowPassword()
        {
            StartCoroutine(StartShow());
        }

        IEnumerator StartShow()
        {
            for (int i = 0; i < passwords.Count; ++i)
            {
                nodes[passwords[i]].ShowPassword();
                // WaitForSeconds follows Time.timeScale, so a pause (timeScale 0) halts the show.
                yield return new WaitForSeconds(Interval);
            }
            progress.Play();
            OnShowFinish();
            yield return new WaitForSeconds(0.5f);
            // The half-second wait keeps the highlight hidden briefly after the show, before
            // Update starts tracking the selection.
            bInit = true;
        }

        public GameObject GetFirstObject()
        {
            return nodes[0].gameObject;
        }

        public void EndLevel()
        {
            bInit = false;
        }
    }
}
