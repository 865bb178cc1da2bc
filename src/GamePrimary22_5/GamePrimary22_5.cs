/*
 * Drives the T22L5 memory game: it starts each level, reacts to its result and moves on. OnInit
 * prepares every Content for subjectIndex and plays the sequence of the matching one. OnStartGame
 * opens input once that show ends. OnFinish shows right or wrong feedback; 1.8 s later the panel
 * either advances subjectIndex or replays the same level. A pass tween's completion calls
 * OnNextLevel to start the next level, and Content reads the static Instance for its Interactable
 * and IsPause checks.
 */
using System.Collections.Generic;
using ETHotfix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace GamePrimary22_5
{
    public class GamePrimary22_5 : GameBasePanel
    {
        static GamePrimary22_5 instance;
        int subjectIndex;
        public Transform FeedbackRoot;
        public List<PassTweenPanel> TiList;
        public List<Content> ContentList;

        public static GamePrimary22_5 Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Sequence length by subjectIndex: level 1 uses 3 nodes, level 2 uses 4 and level 3 uses
        /// 5.
        /// </summary>
        int[] passwords = { 0, 3, 4, 5 };
        public bool IsPause;

        protected void Awake()
        {
            // Set in Awake so that Content instances can reach the panel through Instance before
            // any click.
            instance = this;
        }

        protected override void Start()
        {
            base.Start();

            FeedbackRoot.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            FeedbackRoot.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            foreach (Content content in ContentList)
            {
                if (content != null)
                {
                    content.OnFinish = OnFinish;
                }
            }
            foreach (PassTweenPanel c in TiList)
            {
                if (c != null)
                {
                    c.OnComplete = OnNextLevel;
                }
            }

            //播放背景音乐
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT22L5", false, 1.0f);

            // Input stays closed until OnStartGame, so Content.OnClick ignores clicks during the
            // title and the sequence show.
            Interactable = false;

            subjectIndex = GetSubjectIndex();

            RegisterGetPauseEvent(GetPauseEvent);

            // The 7.4 s delayed introduction plays only when the game starts at level 1.
            if (subjectIndex == 1)
            {
                float delayTime = 7.4f;
                Invoke("PlayIntroduceSound", delayTime);
            }
        }

        void GetPauseEvent(bool isPause)
        {
            // IsPause hides the Content highlight. A time scale of zero also freezes pending
            // Invoke calls and the Content show coroutine.
            IsPause = isPause;
            if (isPause)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        //延迟播放
        private void PlayIntroduceSound()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L5_1", false, 1.0f);
        }

        public bool Interactable
        {
            get { return canvasGroup.interactable; }
            set { canvasGroup.interactable = value; }
        }

        private void Update()
        {
            timerCount += Time.deltaTime;
        }
        protected override void OnDestroy()
        {
            // Kills every DOTween tween, not only this panel's, before the base cleanup.
            DOTween.KillAll();
            base.OnDestroy();
            instance = null;
        }

        public void OnInit()
        {
            foreach (Content content in ContentList)
            {
                if (content != null)
                {
                    // ContentList is indexed by subjectIndex below, so each entry's Level must
                    // equal its list position.
                    content.Init(subjectIndex, passwords[subjectIndex]);
                }
            }
            Debug.Log("开始游戏");
            ContentList[subjectIndex].ShowPassword();
            // The handler is assigned after the coroutine starts. This works because the coroutine
            // yields after flashing the first node, before it invokes OnShowFinish, as long as the
            // sequence has at least one entry.
            ContentList[subjectIndex].OnShowFinish = OnStartGame;
        }

        public void OnStartGame()
        {
            Interactable = true;
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L5_2", false, 1.0f);
            // Selecting the first node starts keyboard or controller navigation there, and
            // Content.Update then moves the highlight onto it.
            EventSystem.current.SetSelectedGameObject(ContentList[subjectIndex].GetFirstObject());
        }

        public void OnFinish(bool success)
        {
            // Input is closed and the Content flags cleared first, so no further clicks count
            // during the 1.8 s feedback.
            Interactable = false;
            ContentList[subjectIndex].SetKuang(false);
            ContentList[subjectIndex].SetInit(false);
            if (success)
            {
                FeedbackRoot.GetComponent<Animator>().Play("dui");
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
                SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                Invoke("OnDelaySuccess", 1.8f);
            }
            else
            {
                FeedbackRoot.GetComponent<Animator>().Play("cuo");
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                SingletonMono<SoundMgr>.Instance.PlaySoundError();
                Invoke("OnDelayLose", 1.8f);
            }
        }

        void OnDelaySuccess()
        {
            // Start wired each pass tween's OnComplete to OnNextLevel. When the tween completes,
            // that handler starts whichever level subjectIndex names at that moment.
            TiList[subjectIndex].PlayPassTween();
            subjectIndex++;
            currectCount++;
            if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
            }
            else
            {
                // Once the third level passes, subjectIndex is 4, and the score is sent 3 s later.
                if (subjectIndex > 3)
                {
                    Invoke("GameOverSendScore", 3.0f);
                }
            }
        }

        void OnDelayLose()
        {
            errorCount++;
            if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
            else
            {
                // subjectIndex is unchanged, so the same level restarts with a newly drawn random
                // sequence.
                Invoke("OnNextLevel", 3.0f);
            }
        }

        void OnNextLevel()
        {
            OnInit();
        }
    }
}
