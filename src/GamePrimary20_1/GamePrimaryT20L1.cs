/*
 * Scrolls a level's background strip and slides between per-level backgrounds. Background keeps
 * its direct child panels in a list. While Play has started it and less than Duration has passed,
 * each fixed step shifts every panel left by Speed and moves any panel that has fully passed x = 0
 * to sit just behind the next panel. Backgrounds gathers the IBackground children in Start and
 * treats child i as level i+1. On Init it either sets up every child or slides the old background
 * out and the new one in, then raises OnInitFinish.
 */
using DG.Tweening;
using ETHotfix;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GamePrimary20_1
{
    public class Background : MonoBehaviour, IBackground
    {
        /// <summary>
        /// Level number this background belongs to; Init compares it with the level passed in to
        /// decide whether this background is shown.
        /// </summary>
        public int Level;
        public float Duration;
        public float CurrentTime;
        /// <summary>
        /// Subtracted from each panel's x once per fixed step, so the scroll rate follows the fixed
        /// timestep rather than the frame rate.
        /// </summary>
        public float Speed;
        public GameObject GameObject => gameObject;
        public RectTransform RectTransform => transform as RectTransform;

        /// <summary>
        /// Direct RectTransform children in hierarchy order; the wrap step in Move chains each
        /// panel behind the one after it in this order.
        /// </summary>
        private List<RectTransform> childs;
        private Vector2 initPos;
        private bool isMove;

        private void Awake()
        {
            initPos = new Vector2(0, 0);
            childs = new List<RectTransform>();
            foreach (RectTransform rect in transform)
            {
                childs.Add(rect);
            }
        }

        private void FixedUpdate()
        {
            Move();
        }

        private void Move()
        {
            // Also clears isMove once time runs out, so nothing moves again until Play is called.
            if (!isMove || CurrentTime >= Duration)
            {
                isMove = false;
                return;
            }
            CurrentTime += Time.fixedDeltaTime;
            for (int i = 0; i < childs.Count; i++)
            {
                // Example with two 1920-wide panels at x 0 and 1920: when panel 0 reaches x -1920,
                // panel 1 sits at 0, so panel 0 is placed at 0 + 1920 and the strip repeats.
                if (childs[i].anchoredPosition.x + childs[i].sizeDelta.x <= initPos.x)
                {
                    int index = (i + 1) % childs.Count;
                    RectTransform next = childs[index];
                    childs[i].anchoredPosition = new Vector2(next.anchoredPosition.x + next.sizeDelta.x, next.anchoredPosition.y);
                }
            }
            foreach (RectTransform rect in transform)
            {
                rect.anchoredPosition -= new Vector2(Speed, 0);
            }
        }

        public void Init(int currentLevel, float speed)
        {
            // Duration comes from this background's own Level field.
            Duration = Helper20_1.CurrentLevelTime(Level);
            Speed = speed;
            // With a 1920-pixel-wide screen the shown background starts at x -960 and every other
            // one waits at +960, where Switch later slides it in from.
            float posX = Level == currentLevel ? -Screen.width / 2f : Screen.width / 2f;
            RectTransform.anchoredPosition = new Vector2(posX, 0);
            gameObject.SetActive(Level == currentLevel);
        }

        public void Play()
        {
            CurrentTime = 0;
            isMove = true;
            transform.SetAsLastSibling();
        }

        public void Stop()
        {
            isMove = false;
        }

        public void Reset()
        {
        }

        public void Switch(bool isFront, Vector2 target)
        {
            if (isFront)
            {
                transform.SetAsLastSibling();
                gameObject.SetActive(true);
            }
            // The 3 second linear tween matches the 3 second Invoke in Backgrounds.Init; on
            // completion the outgoing background (isFront false) is deactivated and the incoming
            // one stays active.
            DOTween.To(() => RectTransform.anchoredPosition, (value) => RectTransform.anchoredPosition = value, target, 3).SetEase(Ease.Linear).OnComplete(() => gameObject.SetActive(isFront));
        }

        /// <summary>
        /// Rebuilds the child list and lays panels side by side from x 0, each at its index times
        /// its own width, e.g. 1920-wide panels land at 0, 1920 and 3840.
        /// </summary>
        public void InspectorRun()
        {
            initPos = new Vector2(0, 0);
            childs = new List<RectTransform>();
            foreach (RectTransform rect in transform)
            {
                int count = childs.Count;
                childs.Add(rect);
                rect.anchoredPosition = new Vector2(initPos.x + rect.sizeDelta.x * count, initPos.y);
            }
        }
    }

    public class Backgrounds : MonoBehaviour
    {
        public System.Action OnInitFinish;
        private int currentLevel;
        /// <summary>
        /// Indexed by level - 1, so child order must match level numbers.
        /// </summary>
        private IBackground[] childs;
        /// <summary>
        /// Zero until the first Init, which marks that no background has been shown yet.
        /// </summary>
        private int lastLevel;

        private void Start()
        {
            // Filled only here, so Init, Play, Stop and Reset need Start to have run first.
            childs = GetComponentsInChildren<IBackground>();
        }
        private void Update()
        {
        }

        public void Init(int currentLevel, float speed)
        {
            this.currentLevel = currentLevel;
            if (lastLevel == 0)
            {
                foreach (var child in childs)
                {
                    child.Init(currentLevel, speed);
                }
                // A zero delay still raises OnInitFinish on a later frame rather than inside this
                // call.
                Invoke("InitFinish", 0);
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T20L1SwitchScene", false);
                // With Screen.width 1920 the old background slides from -960 to -2880, fully off
                // the left; the new one slides from +960 to -960.
                childs[lastLevel - 1].Switch(false, new Vector2(-Screen.width - (Screen.width / 2), 0));
                childs[currentLevel - 1].Switch(true, new Vector2(-Screen.width / 2, 0));
                // Three seconds matches the length of the Switch tweens.
                Invoke("InitFinish", 3);
            }
            lastLevel = currentLevel;
        }

        private void InitFinish()
        {
            OnInitFinish?.Invoke();
        }

        public void Play()
        {
            // Play, Stop and Reset act only on the current level's background.
            childs[currentLevel - 1].Play();
        }

        public void Stop()
        {
            childs[currentLevel - 1].Stop();
        }

        public void Reset()
        {
            childs[currentLevel - 1].Reset();
        }
    }
}
