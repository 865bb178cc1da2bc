/*
 * Base panel that gathers helpers its subclasses call. These include a timed title sequence with
 * sound and restarted tweens, and a single pending callback that the subclass must tick from its
 * own update. It also provides right/wrong feedback, a blink fade, and a pointer finger that
 * follows the selected UI object. Interaction is switched through the canvasGroup inherited from
 * GameBasePanel.
 */
using System;
using DG.Tweening;
using ETHotfix;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameSyvanex
{
    public class GameSyvanexBasePnl: GameBasePanel
    {
        public Transform title;
        public SkeletonGraphic oxSpine;
        public Image blink;
        public Transform finger;
        public GameObject ox_spine;
        
        /// <summary>
        /// Holds only one pending callback; Waiting overwrites it.
        /// </summary>
        private Action waitingEvent;

        protected int subjectIndex = 1;

        private float timer;
        private float waiting = 5f;
        private bool isCountTime;
        
        /// <summary>
        /// Hooks the spine completion handler and hides the O/X spine, swaps in the shaders for the
        /// dui and cuo images, and starts the finger animation. Each part is skipped when its
        /// reference is unassigned.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            if (null != oxSpine)
            {
                oxSpine.AnimationState.Complete += OnOXSpineComplete;
                oxSpine.gameObject.SetActive(false);
            }

            if (ox_spine)
            {
                ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
                ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            }
            
            if (finger)
            {
                var animator = finger.GetComponentInChildren<Animator>();
                if (animator)
                {
                    animator.SetBool("isPlay", true);
                }
            }
        }

        protected void PlayO()
        {
            ox_spine.GetComponent<Animator>().Play("dui");
        }

        protected void PlayX()
        {
            ox_spine.GetComponent<Animator>().Play("cuo");
        }
        
        /// <summary>
        /// Runs for every completed spine track entry but reacts only to the O and X animations. It
        /// clears the track and hides the object, so the feedback disappears after one play.
        /// </summary>
        private void OnOXSpineComplete(TrackEntry entry)
        {
            if ("O".Equals(entry.animation.name) || "X".Equals(entry.animation.name))
            {
                if (null != oxSpine)
                {
                    oxSpine.AnimationState.ClearTrack(0);
                    oxSpine.gameObject.SetActive(false);
                }
            }
        }

        protected void SetInteratable(bool isInteratable)
        {
            if (canvasGroup)
            {
                canvasGroup.interactable = isInteratable;
            }
        }

        protected bool GetGamePnlInteratable()
        {
            return canvasGroup.interactable;
        }
        
        /// <summary>
        /// Plays the name clip and restarts every title tween. After time seconds it plays the
        /// intro clip, hides the title and calls callBack. The null == this test uses Unity's
        /// destroyed-object equality, so a panel destroyed during the delay skips the rest.
        /// </summary>
        public void ShowTitle(int unit, int lv, Action callBack, float time = 5f)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT" + unit + "L" + lv, false, 1f);
            title.gameObject.SetActive(true);
            var tweens = title.GetComponentsInChildren<DOTweenAnimation>();
            foreach (var temp in tweens)
            {
                temp.DORestart(false);
            }

            SingletonMono<GameTool>.Instance.DelaySeconds(time, () =>
            {
                if (null == this)
                {
                    return;
                }
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT" + unit + "L" + lv, false, 1f);
                title.gameObject.SetActive(false);
                callBack?.Invoke();
            });
        }
        
        /// <summary>
        /// Same sequence as ShowTitle, but without the intro clip after the delay.
        /// </summary>
        public void ShowGameTitle(int unit, int lv, Action callBack, float time = 5f)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT" + unit + "L" + lv, false, 1f);
            title.gameObject.SetActive(true);
            var tweens = title.GetComponentsInChildren<DOTweenAnimation>();
            foreach (var temp in tweens)
            {
                temp.DORestart(false);
            }

            SingletonMono<GameTool>.Instance.DelaySeconds(time, () =>
            {
                if (null == this)
                {
                    return;
                }
                title.gameObject.SetActive(false);
                callBack?.Invoke();
            });
        }
        
        /// <summary>
        /// Arms the countdown. Calling it again replaces the callback and restarts the count from
        /// zero.
        /// </summary>
        protected void Waiting(float waitTime, Action callBack)
        {
            timer = 0f;
            waiting = waitTime;
            isCountTime = true;
            waitingEvent = callBack;
        }
        
        /// <summary>
        /// The subclass must call this every frame. It fires once the elapsed time strictly exceeds
        /// waiting; with a null callback it keeps counting and never fires.
        /// </summary>
        protected void CountingTimeUpdate()
        {
            if (!isCountTime)
            {
                return;
            }
            timer += Time.deltaTime;
            if (timer > waiting && waitingEvent != null)
            {
                waitingEvent.Invoke();
                isCountTime = false;
                timer = 0f;
            }
        }

        /// <summary>
        /// Fades blink in over 0.8 s; 1 s after the start it fades out over 1 s.
        /// </summary>
        public void PlayBlink()
        {
            if (null != blink)
            {
                blink.DOFade(1, 0.8f);
                SingletonMono<GameTool>.Instance.DelaySeconds(1f, () =>
                {
                    blink.DOFade(0, 1f);
                });
            }
        }

        [Obsolete]
        protected void PlayOXSpine(int type)
        {
            oxSpine.gameObject.SetActive(true);
            string animName = type == 0 ? "O" : "X";
            oxSpine.AnimationState.SetAnimation(0, animName, false);
        }

        protected void PlayResultImg(bool isWin)
        {
            
        }
        
        /// <summary>
        /// Does nothing while the panel is not interactable. Otherwise it moves the finger under
        /// the selected object's child named finger and shows it. With nothing selected the finger
        /// is hidden, and a selected object without that child leaves it where it was.
        /// </summary>
        protected void FingerPointer()
        {
            if (!GetGamePnlInteratable())
            {
                return;
            }
            
            var obj = Singleton<UITool>.Instance.GetCurrentSelectedGameObject();
            if (obj && finger)
            {
                var fingerAdd = obj.transform.Find("finger");
                if (fingerAdd)
                {
                    finger.SetParent(fingerAdd);
                    finger.localPosition = Vector3.zero;
                    finger.localScale = Vector3.one;
                }
            }
            else if (finger)
            {
                finger.localScale = Vector3.zero;
            }
        }

        /// <summary>
        /// Besides this panel's own coroutines, also asks GameTool to stop its coroutines.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            StopAllCoroutines();
            SingletonMono<GameTool>.Instance.MyStopAllCoroutine();
        }
    }
}
