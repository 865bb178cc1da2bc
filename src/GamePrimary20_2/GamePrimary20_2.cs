/*
 * Runs the grid path puzzle across a tutorial round and three scored levels. Each round starts
 * when Tiban's exit animation finishes and calls OnInit, which clears the board and schedules
 * OnStartGame. OnStartGame enables input, sets up the selection box and arms a 20-second hint.
 * OnSettle judges the board through MapHelper and plays feedback. It then reports to
 * PkQuestionMgr, sends the score, or after three seconds plays Tiban's exit, which leads back to
 * OnInit.
 */
using System.Collections;
using System.Collections.Generic;
using ETHotfix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GamePrimary20_2{
    public class GamePrimary20_2 : GameBasePanel
    {
        private static GamePrimary20_2 instance;
        public static GamePrimary20_2 Instance => instance;
        public Hutao Hutao;
        public Tiban Tiban;
        public Content Content;
        public Transform FeedbackRoot;
        public SelectBox SelectBox;

        int subjectIndex;

        void Awake()
	    {
            instance=this;
	    }

        protected override void Start()
        {
            base.Start();
            this.Interacatable=false;
            this.SelectBox.SetActive(false);
            this.FeedbackRoot.Find("dui").GetComponent<Image>().material.shader=Shader.Find("UI/drawDui");
            this.FeedbackRoot.Find("cuo").GetComponent<Image>().material.shader=Shader.Find("UI/drawCuo");
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT20L2", false, 1.0f);
            // Outside Pk mode the panel always begins with tutorial round 0.
            this.subjectIndex=this.GetSubjectIndex();
            if(GamePlayModeEnum.Pk!=SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                this.subjectIndex=0;
            }
            // Closes the level loop: every Tiban.Exit ends in OnInit.
            this.Tiban.OnExitFinish=this.OnInit;
            this.RegisterGetPauseEvent(GetPauseEvent);
        }

        public bool bInit;
        private void GetPauseEvent(bool isPause)
        {
            if(this.bInit)
            {
                this.SelectBox.SetActive(!isPause);
            }
            if(isPause)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        // Update is called once per frame
        void Update()
        {
            timerCount += Time.deltaTime;
            // Keeps the highlight frame on whichever UI element the EventSystem has selected.
            if(EventSystem.current.currentSelectedGameObject != null&&this.Interacatable&&this.bInit)
            {
               this.SelectBox.transform.position= EventSystem.current.currentSelectedGameObject.transform.position;
            }
        }

        public void OnInit()
        {
            this.bInit=true;
            // The setter cancels every pending Invoke, which drops a leftover Tips call from the
            // previous round.
            this.Interacatable=true;
            this.Hutao.Enter();
            this.Tiban.Enter();
            this.Content.Clear();
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT20L2_5", false, 1.0f);
            if(subjectIndex==0)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT20L2_1", false, 1.0f);
                var map=MapHelper.GetLevelData(this.subjectIndex);
                this.Content.SetMap(map,MapHelper.CurrentCow);
                // Must come before the Invoke below, or the setter's CancelInvoke would cancel it.
                this.Interacatable=false;
                // The tutorial shows its board at once and waits 7 seconds before input. Later
                // rounds wait 2 seconds and build the board in OnStartGame.
                Invoke("OnStartGame",7);
            }
            else
            {
                Invoke("OnStartGame",2);
            }
        }

        public void OnStartGame()
        {
            this.Interacatable=true;
            if(subjectIndex==0)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT20L2_2", false, 1.0f);
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT20L2_1", false, 1.0f);
                var map=MapHelper.GetLevelData(this.subjectIndex);
                this.Content.SetMap(map,MapHelper.CurrentCow);
            }
            
            this.SelectBox.Init(this.subjectIndex);
            // Armed after the setter above for the same reason; FinishLevel or any later change of
            // Interacatable cancels it.
            Invoke("Tips",20);
        }

        private void Tips()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundTips);
            MapHelper.EndNode.SkeletonNode.TiXing();
        }

        public bool Interacatable
        {
            get
            {
                return this.canvasGroup.interactable;
            }
            set
            {
                // Enter-key input, the canvas group and, once a round is set up, the selection box
                // are switched together.
                SingletonMono<InputMgr>.Instance.enableEnterKey=value;
                this.canvasGroup.interactable=value;
                this.CancelInvoke();
                if(bInit)
                {
                    this.SelectBox.SetActive(value);
                }
            }
        }

        public void FinishLevel()
        {
            this.Interacatable=false;
            this.bInit=false;
        }

        public void OnSettle()
        {
            if(MapHelper.IsPass())
            {
                FeedbackRoot.GetComponent<Animator>().Play("dui");
                this.Hutao.AnswerCorrect();
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
                if(subjectIndex==0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT20L2_3", false, 1.0f);
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                }
                
                // The tutorial counts as neither correct nor wrong. For example, passing rounds 0
                // to 3 gives currectCount 3 and subjectIndex 4, which sends the score.
                if(subjectIndex!=0)
                {
                    this.currectCount++;
                }
                subjectIndex++;
                if(GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    return;
                }
                else
                {
                    if(subjectIndex>3)
                    {
                        GameOverSendScore();
                        return;
                    }
                }
            }
            else
            {
                // A failure leaves subjectIndex unchanged, so the same round is rebuilt and played
                // again.
                FeedbackRoot.GetComponent<Animator>().Play("cuo");
                this.Hutao.AnswerError();
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                SingletonMono<SoundMgr>.Instance.PlaySoundError();
                if(this.subjectIndex!=0)
                {
                    this.errorCount++;
                }
                if(GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    return;
                }
            }
            StartCoroutine(NextLevel(this.subjectIndex));
        }

        IEnumerator NextLevel(int subjectIndex)
        {
            // This wait runs on scaled time, so pausing also delays the transition.
            yield return new WaitForSeconds(3);
            this.Tiban.Exit();
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT20L2_6", false, 1.0f);
            yield return null;
            
        }

        protected override void OnDestroy()
        {
            DG.Tweening.DOTween.KillAll(false);
            base.OnDestroy();
            instance = null;
        }
    }
}
