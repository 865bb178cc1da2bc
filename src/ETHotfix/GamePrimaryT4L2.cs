/*
 * Runs a money-counting game on a UI panel. After an intro, it shows a price, and the player
 * builds a running total with buttons worth 10, 5 and 1. A fifth button clears the total and the
 * fourth submits it. FixedUpdate drives the flow from counters: timerun schedules the reveal, the
 * round start and the moment input opens; timeover reopens input after feedback; moveTime and then
 * nextTime chain a correct answer into the next round. Outside PK mode the rounds run 1, 2, 3 and
 * then the score is sent, while PK mode reports a win or loss to the PK manager. The click
 * handlers and FixedUpdate share prize, answer, isCanEnter and rightNotClick, so both sides must
 * keep these fields consistent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using Spine.Unity;
using System.Collections;

namespace ETHotfix
{
	public class GamePrimaryT4L2 : GameBasePanel
	{
		/// <summary>
		/// The five buttons are filled from the ReferenceCollector in Start. 1 to 3 add 10, 5 and 1
		/// to prize, 4 submits the total and 5 resets it to zero.
		/// </summary>
		public Button button1;
		public Button button2;
		public Button button3;
		public Button button4;
		public Button button5;
		/// <summary>
		/// Supplies every named child object used here, so it is assigned in Start before any
		/// lookup.
		/// </summary>
		private ReferenceCollector rc;
        /// <summary>
        /// Current round number. FixedUpdate's round starter and nextTime branch only act on the
        /// values 1, 2 and 3.
        /// </summary>
        public int gameType = 1;
        /// <summary>
        /// Counts unpaused FixedUpdate steps. Each round start sets it back to 400, so the 400 to
        /// 600 window replays for every round.
        /// </summary>
        public int timerun;
        public int timeout;
        /// <summary>
        /// Steps left before the tick and cross marks are hidden and input is reopened. It is set
        /// to 30 after every submission.
        /// </summary>
        public int timeover;
        /// <summary>
        /// Zero blocks the add and submit handlers; 1 allows them. OnDoing and the end of the
        /// timeover countdown set it to 1.
        /// </summary>
        public int isCanEnter;
        /// <summary>
        /// Seconds left before moving on after a round. It is set to 1 once moveTime runs out.
        /// </summary>
        public float nextTime;
        /// <summary>
        /// Seconds to wait after a correct answer before the round is closed. It is set to 4 on a
        /// correct submission.
        /// </summary>
        public float moveTime;
        /// <summary>
        /// The player's running total. A submission counts as correct only when it equals answer
        /// exactly.
        /// </summary>
        public int prize;
        /// <summary>
        /// The target total drawn at the start of each round and shown on the price tag.
        /// </summary>
        public int answer;
        /// <summary>
        /// Parent of the intro cover. It must have children named "0" to "3" with Image components,
        /// which MengKaiChangAnim looks up by index.
        /// </summary>
        public GameObject mengban;
        /// <summary>
        /// This table and the two after it each hold three rows of four names. Rows with only three
        /// names are padded with an empty string.
        /// </summary>
        public string[,] imageName =
        {
            {"xiongguo", "tumeimei", "yali", "" },
            {"hutao", "xiongguo", "shushu", "" },
            {"tumeimei", "xiongguo", "hutao", "yali" }
        };
        public string[,] imageName2 =
        {
            {"xiangjiao", "pingguo", "caomei", "" },
            {"boluo", "xigua", "putao", "" },
            {"putao", "nihoutao", "pingguo", "boluo" }
        };
        public string[,] imageName3 =
        {
            {"pingguo", "xiangjiao", "caomei", "lizi" },
            {"pingguo", "boluo", "xigua", "putao" },
            {"putao", "pingguo", "boluo", "nihoutao" }
        };
        public string curimageName = "";

        /// <summary>
        /// Builds a two-step sequence for the mengban child named by whichOne. First the child
        /// moves to local Y = end over startDuration with an elastic ease. Then its Image fades to
        /// zero alpha almost at once after endDelay. Start and endDuration are not read.
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration,
            float startDelay = 0, float endDelay = 4f, int times = 1)
        {
            var sequence = DOTween.Sequence();
            var tweenmengbangIn = mengban.transform.Find(whichOne + "").DOLocalMoveY(end, startDuration).SetEase(Ease.InOutElastic).SetLoops(times).SetAutoKill(false).SetDelay(startDelay);
            var tweenmengbangOut = mengban.transform.Find(whichOne + "").GetComponent<Image>().DOFade(0, 0.001f).SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);

            // Appending the move and then the fade orders them, so the fade is counted after the
            // move's duration.
            sequence.Append(tweenmengbangIn);
            sequence.Append(tweenmengbangOut);
        }
        /// <summary>
        /// Fades the mengban image itself to zero after 4.2 s, in line with the four panel calls in
        /// Start.
        /// </summary>
        public void FadeMengBanAnim()
        {
            var sequence = DOTween.Sequence();
            var tweenmengbangIn = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f).SetDelay(4.2f);
            sequence.Append(tweenmengbangIn);
        }
        /// <summary>
        /// Records that HideFinger(true) hid the finger. A later false call then re-shows it only
        /// in that case.
        /// </summary>
        private bool hidenState = false;
        /// <summary>
        /// Passed to RegisterGetPauseEvent in Start. With true it hides the finger hint and marks
        /// it. With false it re-shows the finger and restarts its "isPlay" animation, but only if
        /// this method hid it and it is still inactive.
        /// </summary>
        void HideFinger(bool isHide)
        {
            if (isHide)
            {
                hidenState = true;
                rc.Get<GameObject>("Finger").SetActive(false);
            }
            else
            {
                if (hidenState)
                {
                    if (!rc.Get<GameObject>("Finger").activeSelf)
                    {
                        hidenState = false;
                        rc.Get<GameObject>("Finger").SetActive(true);
                        rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    }
                }
            }
        }
		/// <summary>
		/// Sets up the panel. It plays music, runs the intro cover, resets all counters, hides the
		/// play area until FixedUpdate reveals it at step 260, wires the five buttons, and picks
		/// the starting round.
		/// </summary>
		protected override void Start()
		{
            base.Start();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            RegisterGetPauseEvent(HideFinger);
            FadeMengBanAnim();
            // Each panel starts its move at startDelay, moves for 2 s, then waits endDelay. That
            // gives 0+2+2.2, 0.4+2+1.8, 0.8+2+1.4 and 1.2+2+1, all equal to 4.2, which matches
            // FadeMengBanAnim's delay.
            MengKaiChangAnim(0, 1000, 0, 2, 0.5f, 0, 2.2f);
            MengKaiChangAnim(1, 1000, 0, 2, 0.5f, 0.4f, 1.8f);
            MengKaiChangAnim(2, 1000, 0, 2, 0.5f, 0.8f, 1.4f);
            MengKaiChangAnim(3, 1000, 0, 2, 0.5f, 1.2f, 1f);
            this.timerun = 0;
            this.timeout = 0;
            this.timeover = 0;
            this.gameType = 1;
            this.isCanEnter = 0;
            this.nextTime = 0;
            this.moveTime = 0;
            this.prize = 0;
            this.answer = 0;
            this.rc = transform.GetComponent<ReferenceCollector>();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT4L2");
            this.button1 = this.rc.Get<GameObject>("Button_1").GetComponent<Button>();
            this.button2 = this.rc.Get<GameObject>("Button_2").GetComponent<Button>();
            this.button3 = this.rc.Get<GameObject>("Button_3").GetComponent<Button>();
            this.button4 = this.rc.Get<GameObject>("Button_4").GetComponent<Button>();
            this.button5 = this.rc.Get<GameObject>("Button_5").GetComponent<Button>();
            var lab = this.rc.Get<GameObject>("Text").GetComponent<Text>();
            // The concatenation reads left to right, so the label becomes "0:00".
            lab.text = "0:" + 0 + 0;
			rc.Get<GameObject>("Text").SetActive(false);
			rc.Get<GameObject>("shouyintai").SetActive(false);
			rc.Get<GameObject>("hutao_spine").SetActive(false);
			rc.Get<GameObject>("yuan_spine").SetActive(false);
			rc.Get<GameObject>("anniu_spine").SetActive(false);
			rc.Get<GameObject>("Finger").SetActive(false);
			// Coin buttons 1 to 3 each use their own spine track (0, 1, 2). Coins of different
			// values can therefore animate at once, and ClearTrack restarts a repeated coin from
			// its start.
			this.button1.GetComponent<Button>().onClick.AddListener(() =>
			{
			    if (isCanEnter == 0)
			    {
			        return;
			    }

			    this.prize += 10;
			    SingletonMono<SoundMgr>.Instance.PlayClip("T4L2FlyMoney");
			    this.rc.Get<GameObject>("yuan_spine").GetComponent<SkeletonGraphic>().AnimationState.ClearTrack(0);
			    this.rc.Get<GameObject>("yuan_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"10yuan",false);
            });
			this.button2.GetComponent<Button>().onClick.AddListener(() =>
			{
				if (isCanEnter == 0)
				{
					return;
				}

                this.prize += 5;
                SingletonMono<SoundMgr>.Instance.PlayClip("T4L2FlyMoney");
                this.rc.Get<GameObject>("yuan_spine").GetComponent<SkeletonGraphic>().AnimationState.ClearTrack(1);
                this.rc.Get<GameObject>("yuan_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(1, "5yuan", false);
            });
			this.button3.GetComponent<Button>().onClick.AddListener(() =>
			{
			    if (isCanEnter == 0)
			    {
			        return;
			    }

			    this.prize += 1;
			    SingletonMono<SoundMgr>.Instance.PlayClip("T4L2FlyMoney");
			    this.rc.Get<GameObject>("yuan_spine").GetComponent<SkeletonGraphic>().AnimationState.ClearTrack(2);
			    this.rc.Get<GameObject>("yuan_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(2,"1yuan",false);
            });
			this.button4.GetComponent<Button>().onClick.AddListener(() =>
			{
                if (isCanEnter == 0)
                {
                    return;
                }

                // After a correct answer rightNotClick stays true until OnStart2 or OnStart3
                // clears it, so a second submit in the same round does nothing.
                if (rightNotClick) return;

                SingletonMono<SoundMgr>.Instance.PlayClip("T4L2ButtonClick");
                this.rc.Get<GameObject>("anniu_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "OK", false);
                // Exact comparison. For example, with answer 11, adding 10 and 1 succeeds, while
                // adding 10, 1 and 1 (total 12) fails.
                if (this.prize == this.answer)
                {
                    // The panel stops taking clicks until the next OnStart re-enables it.
                    // Meanwhile moveTime = 4 lets FixedUpdate close the round after four seconds.
                    transform.GetComponent<CanvasGroup>().interactable = false;
                    rightNotClick = true;
                    this.rc.Get<GameObject>("hutao_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                    this.rc.Get<GameObject>("hutao_spine").GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 2f);
                    this.moveTime = 4;
                    this.isCanEnter = 0;
                    this.timeover = 30;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    this.rc.Get<GameObject>("dui").SetActive(true);
                    this.rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));

					currectCount++;
				}
				else
				{
					errorCount++;
                    this.isCanEnter = 0;
					// A wrong submission resets the total and starts the 30-step feedback. Outside
					// PK mode the same round then reopens for another try with the same answer.
					this.prize = 0;
					this.rc.Get<GameObject>("hutao_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
					this.rc.Get<GameObject>("hutao_spine").GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 2f);
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
					this.rc.Get<GameObject>("cuo").SetActive(true);
					this.rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    this.timeover = 30;
                    // Only in PK mode does this coroutine do anything: after 1.5 s it reports a
                    // loss.
                    StartCoroutine(DelayQuiteGamePK());
                }
            });
			// Clearing skips the isCanEnter check, so it resets prize even while input is closed.
			this.button5.GetComponent<Button>().onClick.AddListener(() =>
			{
                SingletonMono<SoundMgr>.Instance.PlayClip("T4L2ButtonClick");
                this.prize = 0;
                this.rc.Get<GameObject>("anniu_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "qingling", false);
                this.rc.Get<GameObject>("anniu_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "qingling", false);
            });

            // In PK mode the PK manager's index chooses which round FixedUpdate starts at step
            // 260. Otherwise the game always begins with round 1.
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                this.gameType = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
            }
            else
            {
                this.gameType = 1;
            }
		}
        /// <summary>
        /// The game clock. Nothing advances while paused. Timed steps read Time.deltaTime, which in
        /// FixedUpdate is the fixed step length.
        /// </summary>
        public void FixedUpdate()
        {
            if (GetPause())
            {
                return;
            }
            this.timerun++;
            // Because every OnStart sets timerun to 400, the value 260 is reached only once, which
            // reveals the play area and starts the first round.
            if (timerun == 260)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT4L2");
                rc.Get<GameObject>("Text").SetActive(true);
                rc.Get<GameObject>("Finger").SetActive(true);
                rc.Get<GameObject>("shouyintai").SetActive(true);
                rc.Get<GameObject>("hutao_spine").SetActive(true);
                rc.Get<GameObject>("yuan_spine").SetActive(true);
                rc.Get<GameObject>("anniu_spine").SetActive(true);
                rc.Get<GameObject>("Finger").SetActive(true);
                this.rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
                rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
                if (this.gameType == 1)
                {
                    this.OnStart1();
                }
                else if (this.gameType == 2)
                {
                    this.OnStart2();
                }
                else if (this.gameType == 3)
                {
                    this.OnStart3();
                }
                this.rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            }
            // From step 401 on, the finger hint follows the currently selected UI object, offset
            // by (50, -50).
            if (this.timerun > 400)
			{
				var go = EventSystem.current.currentSelectedGameObject;
				rc.Get<GameObject>("Finger").transform.localPosition = go.transform.localPosition + new Vector3(50, -50, 0);
			}
            // 200 steps after each round start (400 to 600), input opens. At Unity's default 0.02
            // s step that is 4 s.
            if (this.timerun == 600)
            {
                this.OnDoing();
            }
            if (this.timerun > 600)
            {
                var lab = this.rc.Get<GameObject>("Text").GetComponent<Text>();
                // For example, a prize of 16 displays as "16.00".
                lab.text = "" + this.prize + ".00";
                if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("effectselect");
                }
                // Only counts while input is open, after step 600. Once moveTime expires, rounds 1
                // and 2 are hidden by OnCloseAll. Round 3 stays on screen and just starts the
                // one-second nextTime wait.
                if (this.moveTime > 0)
                {

                    this.moveTime -= Time.deltaTime;
                    if (this.moveTime <= 0)
                    {
                        if (this.gameType == 1 || this.gameType == 2)
                        {
                            this.OnCloseAll();
                            this.nextTime = 1;
                        }
                        else
                        {
                            this.nextTime = 1;
                        }
                    }
                }
            }
            // Counts down in steps, not seconds. At zero it hides both marks and sets isCanEnter
            // back to 1.
            if (this.timeover > 0)
            {
                this.timeover--;
                if (this.timeover == 0)
                {
                    this.rc.Get<GameObject>("dui").SetActive(false);
                    this.rc.Get<GameObject>("cuo").SetActive(false);
                    this.isCanEnter = 1;
                }
            }
            // When nextTime expires, PK mode reports a win. Otherwise round 1 leads to round 2,
            // round 2 to round 3, and round 3 sends the score.
            if (this.nextTime > 0)
            {
                this.nextTime -= Time.deltaTime;
                if (this.nextTime <= 0)
                {
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }
                    else if (this.gameType == 1)
                    {
                        this.OnStart2();
                    }
                    else if (this.gameType == 2)
                    {
                        this.OnStart3();
                    }
                    else if(this.gameType == 3)
                    {
                        if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
                        {
                            this.GameOverSendScore();
                        }
                    }
                }
            }
            // Adds the elapsed time of every unpaused fixed step.
            timerCount += Time.deltaTime;
        }
        /// <summary>
        /// Set on a correct answer to block repeat submits. Cleared by OnStart2 and OnStart3.
        /// </summary>
        private bool rightNotClick = false;
        private IEnumerator DelayQuiteGamePK()
        {
            yield return new WaitForSeconds(1.5f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }
        /// <summary>
        /// Plays the tip sound and scales go toward 1.5 with a ping-pong loop of 1 s after a 0.1 s
        /// delay. It does nothing while paused or when isTips is false.
        /// </summary>
        public void OnItween(GameObject go)
        {
            if (GetPause())
            {
                return;
            }
            if (!this.isTips)
            {
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            Hashtable hash = new Hashtable();
            hash.Add("scale", new Vector3(1.5f, 1.5f, 1));
            hash.Add("x", 1);
            hash.Add("y", 1);
            hash.Add("z", 1);
            hash.Add("time", 1f);
            hash.Add("delay", 0.1f);
            hash.Add("easeType", iTween.EaseType.easeInOutExpo);
            hash.Add("loopType", iTween.LoopType.pingPong);
            iTween.ScaleTo(go, hash);
        }
        /// <summary>
        /// Resets prize and answer, then hides the three spine objects and the current round's "ti"
        /// object, e.g. "ti2" when gameType is 2.
        /// </summary>
        public void OnCloseAll()
        {
            this.prize = 0;
            this.answer = 0;
			this.rc.Get<GameObject>("hutao_spine").SetActive(false);
			this.rc.Get<GameObject>("yuan_spine").SetActive(false);
			this.rc.Get<GameObject>("anniu_spine").SetActive(false);
            this.rc.Get<GameObject>("ti" + this.gameType).SetActive(false);
        }
        /// <summary>
        /// Called once timerun reaches 600, which lets the click handlers act.
        /// </summary>
        public void OnDoing()
        {
            this.isCanEnter = 1;
        }
        //数钱
        public void OnStart1()
        {
            // Starts round 1 with an answer from Random.Range(3, 10), i.e. 3 to 9, shown on the
            // price tag. Setting timerun to 400 keeps input closed until step 600.
            transform.GetComponent<CanvasGroup>().interactable = true;
            this.rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            this.gameType = 1;
            this.timeout = 0;
            this.timerun = 400;
			this.rc.Get<GameObject>("hutao_spine").SetActive(true);
			this.rc.Get<GameObject>("yuan_spine").SetActive(true);
			this.rc.Get<GameObject>("anniu_spine").SetActive(true);
            this.rc.Get<GameObject>("ti1").SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT4L2");
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L2ComeOutGoods");
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L2ShowPeople");
            this.answer = UnityEngine.Random.Range(3, 10);
            var t = this.rc.Get<GameObject>("hutao_spine").GetComponent<SkeletonGraphic>();
            var y = this.rc.Get<GameObject>("yuan_spine").GetComponent<SkeletonGraphic>();
            var a = this.rc.Get<GameObject>("anniu_spine").GetComponent<SkeletonGraphic>();
            var o = this.rc.Get<GameObject>("ti1").transform.Find("daoju").GetComponent<SkeletonGraphic>();
            // The tag text must be set from answer because the submit handler checks prize against
            // that same value.
            this.rc.Get<GameObject>("ti1").transform.Find("jiagepai").transform.Find("Text").gameObject.GetComponent<Text>().text = "" + this.answer;
            t.AnimationState.SetAnimation(0, "daiji", true);
            y.AnimationState.SetAnimation(0, "ruchang", false);
            a.AnimationState.SetAnimation(0, "ruchang", false);
            o.AnimationState.SetAnimation(0,"ruchang",false);
        }
        //数钱
        public void OnStart2()
        {
            // Starts round 2. It repeats round 1's setup with ti2 and an answer of 3 to 14, and
            // also clears rightNotClick from the previous correct answer.
            transform.GetComponent<CanvasGroup>().interactable = true;
            this.rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            this.rightNotClick = false;
            this.gameType = 2;
            this.timeout = 0;
            this.timerun = 400;
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT4L2");
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L2ComeOutGoods");
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L2ShowPeople");
            this.rc.Get<GameObject>("hutao_spine").SetActive(true);
            this.rc.Get<GameObject>("yuan_spine").SetActive(true);
            this.rc.Get<GameObject>("anniu_spine").SetActive(true);
            this.rc.Get<GameObject>("ti2").SetActive(true);
            this.answer = UnityEngine.Random.Range(3, 15);
            var t = this.rc.Get<GameObject>("hutao_spine").GetComponent<SkeletonGraphic>();
            var y = this.rc.Get<GameObject>("yuan_spine").GetComponent<SkeletonGraphic>();
            var a = this.rc.Get<GameObject>("anniu_spine").GetComponent<SkeletonGraphic>();
            var o = this.rc.Get<GameObject>("ti2").transform.Find("daoju").GetComponent<SkeletonGraphic>();
            this.rc.Get<GameObject>("ti2").transform.Find("jiagepai").transform.Find("Text").gameObject.GetComponent<Text>().text = "" + this.answer;
            t.AnimationState.SetAnimation(0, "daiji", true);
            y.AnimationState.SetAnimation(0, "ruchang", false);
            a.AnimationState.SetAnimation(0, "ruchang", false);
            o.AnimationState.SetAnimation(0, "ruchang", false);
        }
        //数钱
        public void OnStart3()
        {
            // Starts round 3. Two tags show separate prices i and j, and the answer is their sum.
            transform.GetComponent<CanvasGroup>().interactable = true;
            this.rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            this.rightNotClick = false;
            this.gameType = 3;
            this.timeout = 0;
            this.timerun = 400;
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT4L2");
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L2ComeOutGoods");
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L2ShowPeople");
            this.rc.Get<GameObject>("hutao_spine").SetActive(true);
            this.rc.Get<GameObject>("yuan_spine").SetActive(true);
            this.rc.Get<GameObject>("anniu_spine").SetActive(true);
            this.rc.Get<GameObject>("ti3").SetActive(true);
            // Random.Range excludes its upper bound, so i and j each fall in 1 to 8. For example,
            // i = 4 and j = 7 give answer 11, reachable as 10 + 1 or 5 + 5 + 1.
            var i = UnityEngine.Random.Range(1, 9);
            var j = UnityEngine.Random.Range(1, 9);
            this.answer = j + i;
            var t = this.rc.Get<GameObject>("hutao_spine").GetComponent<SkeletonGraphic>();
            var y = this.rc.Get<GameObject>("yuan_spine").GetComponent<SkeletonGraphic>();
            var a = this.rc.Get<GameObject>("anniu_spine").GetComponent<SkeletonGraphic>();
            var o = this.rc.Get<GameObject>("ti3").transform.Find("daoju").GetComponent<SkeletonGraphic>();
            this.rc.Get<GameObject>("ti3").transform.Find("jiagepai1").transform.Find("Text").gameObject.GetComponent<Text>().text = "" + i;
            this.rc.Get<GameObject>("ti3").transform.Find("jiagepai2").transform.Find("Text").gameObject.GetComponent<Text>().text = "" + j;
            t.AnimationState.SetAnimation(0, "daiji", true);
            y.AnimationState.SetAnimation(0, "ruchang", false);
            a.AnimationState.SetAnimation(0, "ruchang", false);
            o.AnimationState.SetAnimation(0, "ruchang", false);
        }
    }
}
