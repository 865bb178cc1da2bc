/*
 * Base panel for a mini-game: subclasses fill the OnStart, GameUpdate, Pause and CancelPause hooks
 * while this class handles start-up, pausing, input locking, correct/error feedback, the title
 * intro and score hand-off. Start leaves input locked through CloseCtrl. After that, Update ties
 * button interactivity to the DragMask object each frame, so DragMask visibility is what locks or
 * unlocks the buttons during play. Pausing arrives through the event registered in Start, which
 * freezes time scale and hides particle-layer renderers. JudgePK forwards PK results, and
 * SendScore cancels pending delays and restores time scale.
 */
using System.Collections.Generic;
using DG.Tweening;
using ETHotfix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace ObteNor
{
    public class GamePrimary : GameBasePanel
    {
        public GameObject game;
        public GameObject DragMask;
        public Transform title;
        public GameObject oxSpine;
        public Image blink;
        public bool isStartPause;
        private bool isHideButton;
        private GameObject selected;

        /// <summary>
        /// Renderers on the GameParticle layer, gathered once in Start and faded out while paused.
        /// </summary>
        List<CanvasRenderer> canvas = new List<CanvasRenderer>();

        public GamePrimary()
        {

        }

        void InitCanvas()
        {
            // Without includeInactive only renderers under active objects are found, so ones
            // activated later are never faded.
            CanvasRenderer[] canvases = transform.GetComponentsInChildren<CanvasRenderer>();
            foreach (CanvasRenderer c in canvases)
            {
                if (c.gameObject.layer == LayerMask.NameToLayer("GameParticle"))
                {
                    canvas.Add(c);
                }
            }
        }

        void ShowCanvas()
        {
            foreach (CanvasRenderer c in canvas)
            {
                c.SetAlpha(1);
            }
        }
        /// <summary>
        /// Alpha 0 hides them without deactivating anything, so ShowCanvas can bring them back at
        /// alpha 1.
        /// </summary>
        void HideCanvas()
        {
            foreach (CanvasRenderer c in canvas)
            {
                c.SetAlpha(0);
            }

        }

        protected override void Start()
        {
            InitCanvas();
            game.SetActive(true);
            // canvasGroup must be set before CloseCtrl below, because HideButton writes its
            // interactable flag.
            canvasGroup = gameObject.GetComponent<CanvasGroup>();
            RegisterGetPauseEvent(PauseGame);
            base.Start();
            // Needs children named exactly dui and cuo under oxSpine; each image's material gets
            // its own drawing shader.
            oxSpine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            oxSpine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            oxSpine.gameObject.SetActive(false);
            // Update runs game logic only while this is true, and it is set only after the setup
            // above.
            isStartPause = true;
            // Input starts locked until OpenCtrl runs.
            CloseCtrl();
            OnStart();
        }

        void PauseGame(bool isPause)
        {
            if (isPause)
            {
                // Time scale 0 also halts WaitForSeconds, so Delay callbacks wait until the game
                // resumes.
                Time.timeScale = 0;
                HideCanvas();
                Pause();
            }
            else
            {
                Time.timeScale = 1;
                ShowCanvas();
                CancelPause();
            }
        }

        protected virtual void Pause()
        {

        }

        protected virtual void CancelPause()
        {

        }

        protected virtual void OnStart()
        {

        }


        /// <summary>
        /// 显示title
        /// </summary>
        /// <param name="unit">游戏名称单元</param>
        /// <param name="callBack">显示title过后回调</param>
        /// <param name="time">显示title的时间</param>

        public void ShowTitle(int unit, int lv, System.Action callBack, float time = 5f)
        {
            // The clip name is built from both numbers, e.g. unit 3, lv 2 gives
            // GamePrimaryNameT3L2; it plays after 1.5 s on this object's coroutine and is dropped
            // if SendScore stops coroutines first.
            Delay(1.5f, () =>
            {
                SoundMgr.Instance.PlayClip($"GamePrimaryNameT{unit}L{lv}");
            });

            title.gameObject.SetActive(true);
            DOTweenAnimation[] animations = title.GetComponentsInChildren<DOTweenAnimation>();
            for (int i = 0; i < animations.Length; i++)
            {
                // DORestart replays each animation from its start, so showing the title again
                // repeats the intro.
                animations[i].DORestart();
            }
            GameTool.Instance.DelaySeconds(time, () =>
            {
                // Unity's == reports a destroyed object as null, so this skips hiding and the
                // callback if the panel was destroyed during the wait.
                if (null == this) return;
                title.gameObject.SetActive(false);
                callBack?.Invoke();
            });
        }



        /// <summary>
        /// 显示黑屏效果
        /// </summary>
        public void PlayBlink()
        {
            if (null != blink)
            {
                // Fades to full black over 0.8 s, holds about 0.2 s, then fades back out over 1 s.
                blink.DOFade(1, 0.8f);
                GameTool.Instance.DelaySeconds(1f, () =>
                {
                    blink.DOFade(0, 1f);
                });
            }

        }

        protected void PlayOXSpine(int type)
        {
            oxSpine.gameObject.SetActive(true);
            // Any type other than 0 plays the cuo state.
            string karmon = type == 0 ? "dui" : "cuo";
            oxSpine.GetComponent<Animator>().Play(karmon);
        }

        protected void PlayOX(int type)
        {
            // Type 0 counts as correct; every other value plays the error sounds and increments
            // errorCount.
            if (type == 0)
            {
                PlaySoundCorrect();
                currectCount++;
            }
            else
            {
                PlaySoundError();
                errorCount++;
            }
            PlayOXSpine(type);
        }

        /// <summary>
        /// 播放正确音效
        /// </summary>
        protected virtual void PlaySoundCorrect()
        {
            SoundMgr.Instance.PlayClip(SoundEnum.soundCurrect);
            SoundMgr.Instance.PlayClip(SoundEnum.effectCurrect);
        }

        /// <summary>
        /// 播放错误音效
        /// </summary>
        protected virtual void PlaySoundError()
        {
            SoundMgr.Instance.PlayClip(SoundEnum.soundError);
            SoundMgr.Instance.PlayClip(SoundEnum.effectError);
        }


        private void Update()
        {
            // Both must hold: the base panel is not paused and start-up has finished.
            if (!GetPause() && isStartPause)
            {
                // timerCount uses scaled delta time, so it stops growing at time scale 0.
                timerCount += Time.deltaTime;
                GameUpdate();
                // An active DragMask means input is locked; the isHideButton flag makes each
                // switch happen once rather than every frame.
                if (DragMask.gameObject.activeSelf)
                {
                    if (!isHideButton)
                    {
                        HideButton();
                    }
                }
                else
                {
                    if (isHideButton)
                    {
                        ShowButton();
                    }
                }
            }
            else
            {
                // While paused, or before Start has run, buttons are forced non-interactive.
                if (!isHideButton)
                {
                    HideButton();
                }
            }
        }
        public virtual void GameUpdate()
        {

        }

        /// <summary>
        /// 是否暂停游戏
        /// </summary>
        public bool isPauseGame
        {
            get
            {
                return GetPause();
            }
        }

        /// <summary>
        /// 延时回调
        /// </summary>
        protected void Delay(float time, System.Action action)
        {
            // StopAllCoroutines in SendScore cancels any callback still waiting here.
            StartCoroutine(IeDelay(time, action));
        }

        System.Collections.IEnumerator IeDelay(float time, System.Action action)
        {
            yield return new WaitForSeconds(time);
            action?.Invoke();
        }

        /// <summary>
        /// 是否是胜利后进行了游戏跳转
        /// </summary>
        /// <returns></returns>
        public bool JudgePK(bool isWin = true)
        {
            // Outside PK mode nothing changes and false is returned; in PK mode input is unlocked
            // before the next game is requested.
            if (GamePlayModeEnum.Pk.Equals(DataMgr.Instance.GamePlayMode))
            {
                OpenCtrl();
                if (isWin)
                {
                    PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Win);//传入当前胜利的结果
                }
                else
                {
                    PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Lose);//传入当前失败的结果
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// 游戏积分
        /// </summary>
        public void SendScore()
        {
            StopAllCoroutines();//如果处于倒计时等待，则关闭这个等待
            EventSystem.current.sendNavigationEvents = true;
            GameOverSendScore();
            // Normal time is restored last, so a game ended while paused does not leave time
            // frozen.
            Time.timeScale = 1;
        }

        /// <summary>
        /// OpenCtrl and CloseCtrl pair the Enter key, DragMask visibility and button interactivity;
        /// Update keeps interactivity in line with DragMask afterward.
        /// </summary>
        public virtual void OpenCtrl()
        {
            SingletonMono<InputMgr>.Instance.enableEnterKey = true;
            DragMask.gameObject.SetActive(false);
            ShowButton();
        }

        public virtual void CloseCtrl()
        {
            SingletonMono<InputMgr>.Instance.enableEnterKey = false;
            DragMask.gameObject.SetActive(true);
            HideButton();
        }

        void HideButton()
        {
            // isHideButton mirrors interactable so Update can tell whether a change is needed.
            isHideButton = true;
            canvasGroup.interactable = false;
        }

        void ShowButton()
        {
            isHideButton = false;
            canvasGroup.interactable = true;
        }



    }
}
