/*
 * Runs a listening round per subject: the title calls InitGame, which builds the cards and slides
 * the board in; when that tween ends PaiMgr flips the cards and calls OnStartGame, which picks a
 * random animal, repeats its sound and enables selection three seconds later. OnAnswer scores the
 * pick; a correct one advances subjectIndex and, outside Pk mode, NextQuestion either ends the
 * game after subject 3 or plays the board's exit tween. isAnswer is the gate shared by the answer
 * handler and the sound loop.
 */
using System;
using System.Collections;
using DG.Tweening;
using ETHotfix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace GamePrimary16_2
{
    public class GamePrimary16_2 : GameBasePanel
    {
        public Transform Root;
        public PaiMgr PaiMgr;
        /// <summary>
        /// Cursor marker that Update keeps 30 units right and 30 down of the selected object;
        /// pausing hides it by scaling it to zero.
        /// </summary>
        public GameObject Finder; //Item Stroke
        public GameObject Ban;

        private DOTweenAnimation banTween;
        private CanvasGroup group;
        /// <summary>
        /// One-based subject number, 1 to 3: it indexes QuestionAmount directly and LevelNames
        /// minus one, and reaching 4 ends the game.
        /// </summary>
        private int subjectIndex; //Subject index
        private int answerIndex;
        private string curSoundName;
        private string curAnswerName;
        /// <summary>
        /// True only while a question is open; OnAnswer ignores clicks when false, and
        /// PlayDongwuSound stops looping once it clears.
        /// </summary>
        private bool isAnswer = false;

        void Awake()
        {
            Finder.SetActive(false);
            group = GetComponent<CanvasGroup>();
            // Cards stay non-interactive until ShowFinder, so clicks during the flip sequence are
            // blocked.
            group.interactable = false;
        }

        protected override void Start()
        {
            base.Start();
            banTween = Ban.GetComponent<DOTweenAnimation>();
            Root.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            Root.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            SoundMgr.Instance.PlayClip("GamePrimaryNameT16L2", false);
            SoundMgr.Instance.PlayGameBGM();
            subjectIndex = GetSubjectIndex();
            // PaiMgr calls OnStartGame once every card has flipped, and OnAnswer with the clicked
            // card.
            this.PaiMgr.OnComplete = OnStartGame;
            this.PaiMgr.OnClick = OnAnswer;
            RegisterGetPauseEvent(GetPauseEvent);
        }

        void GetPauseEvent(bool isPause)
        {
            // Zero time scale stalls WaitForSeconds and Invoke timers, but PlayDongwuSound
            // measures its 15 seconds with DateTime.Now, so paused time still counts toward the
            // tip.
            if (isPause)
            {
                Time.timeScale = 0;
                Finder.transform.localScale = Vector3.zero;
            }
            else
            {
                Time.timeScale = 1;
                Finder.transform.localScale = Vector3.one;
            }
        }

        void Update()
        {
            if (GetPause())
                return;

            timerCount += Time.deltaTime;

            if (EventSystem.current.currentSelectedGameObject != null)
            {
                Finder.GetComponent<RectTransform>().anchoredPosition =
                    EventSystem.current.currentSelectedGameObject.GetComponent<RectTransform>().anchoredPosition +
                    new Vector2(30f, -30f);
            }
        }

        public void OnTitleComplete()
        {
            InitGame();
        }

        public void InitGame()
        {
            Ban.SetActive(true);
            // Cards are created and named before the board tween starts, and the listeners are
            // cleared first so repeated rounds don't stack PaiMgr.Show calls.
            this.PaiMgr.CreateBy(this.subjectIndex);
            banTween.DORestartById("BanIn");
            banTween.onComplete.RemoveAllListeners();
            banTween.onComplete.AddListener(this.PaiMgr.Show);
            SoundMgr.Instance.PlayClip("T16L2BigPicEnter", false);
            SoundMgr.Instance.PlayClip("PrimaryIntroduceT16L2", false);
        }

        public void OnStartGame()
        {
            isAnswer = true;
            // The upper bound is exclusive, so subject 3 gives 0 to 5; for subject 2 and
            // answerIndex 3 the name is "shizi" and the clip "T16L2shizi".
            answerIndex = UnityEngine.Random.Range(0, Common16_2.QuestionAmount[this.subjectIndex]);
            curSoundName = "T16L2" + Common16_2.LevelNames[this.subjectIndex - 1][answerIndex];

            curAnswerName = Common16_2.LevelNames[this.subjectIndex - 1][answerIndex];

            Invoke("ShowFinder", 3);

            StartCoroutine(PlayDongwuSound());
        }


        private void ShowFinder()
        {
            Finder.SetActive(true);
            group.interactable = true;
            EventSystem.current.SetSelectedGameObject(PaiMgr.GetFirstObject());
        }


        /// <summary>
        /// Plays the clip about every 5 seconds while isAnswer holds; once 15 real seconds have
        /// passed, from roughly the fourth play, each pass also plays the tip sound and the card's
        /// hint animation.
        /// </summary>
        IEnumerator PlayDongwuSound()
        {
            var ie = DateTime.Now;
            while (isAnswer)
            {
                SoundMgr.Instance.PlayClip(curSoundName, false);

                if ((DateTime.Now - ie).TotalSeconds >= 15d)
                {
                    SoundMgr.Instance.PlaySoundTips();
                    PaiMgr.ShowTips(this.curAnswerName);
                }

                yield return new WaitForSeconds(5f);
            }
        }

        public void OnAnswer(Pai pai)
        {
            if (!isAnswer)
            {
                return;
            }

            SoundMgr.Instance.PlayEffectConfirm();
            if (pai.Name.Equals(curAnswerName))
            {
                Root.GetComponent<Animator>().Play("dui");
                EventSystem.current.SetSelectedGameObject(PaiMgr.GetFirstObject());
                canvasGroup.interactable = false;
                StartCoroutine(OnPlayAnswerSound());

                Finder.SetActive(false);
                // Clearing the flag stops the sound loop at its next pass and blocks further
                // answers until the next OnStartGame.
                isAnswer = false;
                pai.PlaySureAnimation();
                // Advanced before the Pk return, so in Pk mode NextQuestion is never scheduled
                // from here.
                this.subjectIndex++;
                currectCount++;
                SoundMgr.Instance.PlayEffectCurrect();
                SoundMgr.Instance.PlaySoundCorrect();
                if (GamePlayModeEnum.Pk.Equals(DataMgr.Instance.GamePlayMode))
                {
                    PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Win);
                    return;
                }

                Invoke("NextQuestion", 2f);
            }
            else
            {
                // A wrong pick leaves isAnswer true, so outside Pk mode the player keeps trying on
                // the same question.
                Root.GetComponent<Animator>().Play("cuo");
                errorCount++;
                SoundMgr.Instance.PlayEffectError();
                SoundMgr.Instance.PlaySoundError();
                if (GamePlayModeEnum.Pk.Equals(DataMgr.Instance.GamePlayMode))
                {
                    PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Lose);
                    return;
                }
            }
        }

        IEnumerator OnPlayAnswerSound()
        {
            // Stopping first restarts the clip from its beginning; it is cut off again after two
            // seconds.
            SoundMgr.Instance.StopClip(curSoundName);
            SoundMgr.Instance.PlayClip(curSoundName, false);
            yield return new WaitForSeconds(2f);

            SoundMgr.Instance.StopClip(curSoundName);
        }

        public void NextQuestion()
        {
            // subjectIndex was already incremented, so finishing subject 3 gives 4 and sends the
            // score.
            if (this.subjectIndex > 3)
            {
                GameOverSendScore();
                return;
            }
            EventSystem.current.SetSelectedGameObject(null);
            SoundMgr.Instance.PlayClip("T16L2BigPicExit", false);
            banTween.DORestartById("BanOut");
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // KillAll stops every running DOTween tween, not only this panel's.
            DOTween.KillAll();
        }
    }
}
