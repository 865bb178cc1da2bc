/*
 * Runs a six-button fruit-counting puzzle panel. Each round fills pingguo with how many fruits
 * each button must supply, and every click flies one fruit into the next numbered slot.
 * FixedUpdate drives everything from step counters: it reveals the board, starts the first round,
 * counts down the feedback and reset timers, and after a short delay advances 1→2→3, repeats the
 * stage, or reports a result in Pk mode. The click handlers win when cheak sees every count at
 * zero and lose when runcount reaches levelnum for the current level. OnStart1, OnStart2 and
 * OnStart3 pick a level, empty the slots through initshui and restart the repeating tip clip.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace ETHotfix

{
    public class GamePrimaryT2L1: GameBasePanel
    {
		/// <summary>
		/// button1 to button6 are the answer buttons; button N maps to pingguo[N-1] and to one
		/// fruit child inside each Image_ slot.
		/// </summary>
		public UnityEngine.UI.Button button1;

		public UnityEngine.UI.Button button2;

		public UnityEngine.UI.Button button3;

		public UnityEngine.UI.Button button4;

		public UnityEngine.UI.Button button5;

		public UnityEngine.UI.Button button6;

        /// <summary>
        /// Remembers the button passed in when SetButtonWorking disables input.
        /// </summary>
        public UnityEngine.UI.Button curFoucsButton;



        public UnityEngine.UI.Image image1;

		public UnityEngine.UI.Image image2;

		public UnityEngine.UI.Image image3;

		public UnityEngine.UI.Image image4;

		public UnityEngine.UI.Image image5;

		public UnityEngine.UI.Image image6;






		/// <summary>
		/// Not fetched from rc in Start, so it has to be assigned from outside, for example in the
		/// Inspector, before step 150 hides it.
		/// </summary>
		public UnityEngine.GameObject mask;





		public UnityEngine.UI.Image image_quan;

		public UnityEngine.UI.Image image_que;

		public UnityEngine.GameObject youxi_kaichangdonghua;

		/// <summary>
		/// Name lookup for scene objects, fetched in Start and used by nearly every method
		/// afterwards.
		/// </summary>
		ReferenceCollector rc;

		/// <summary>
		/// Counts fixed steps while not paused. Thresholds 100, 150, 170, 200 and 340 schedule the
		/// intro. OnStart1 to OnStart3 jump it to 900, so those one-time steps never fire again
		/// while the after-170 block keeps running.
		/// </summary>
		public int timerun = 0;

		/// <summary>
		/// Number of slots filled this round. It also names the slot that receives the next fruit
		/// (Image_1 for the first click) and indexes pos as runcount - 1.
		/// </summary>
		public int runcount = 0;

		/// <summary>
		/// Fixed steps left before the tick and cross markers dui and cuo are hidden; set to 150 or
		/// 120 when a round ends.
		/// </summary>
		public int timeover = 0;

		/// <summary>
		/// Fixed steps left before OnOut clears the board; set to 200 when a round ends, so the
		/// markers disappear before the reset.
		/// </summary>
		public int timeout = 0;
		/// <summary>
		/// Seconds to wait after OnOut before the next round or the Pk result; 0 means idle.
		/// FixedUpdate subtracts the step time and acts once the value drops to 0 or below.
		/// </summary>
		public float nextTime = 0;
        /// <summary>
        /// For each button, how many more of its fruit this round still needs: index 0 is button1
        /// through index 5 for button6. Correct clicks decrement their entry; 0 means the button is
        /// no longer wanted.
        /// </summary>
        public int[] pingguo;//苹果数量
        /// <summary>
        /// 1 after a won round, 0 otherwise. It is read when nextTime expires to choose advance or
        /// retry, or Win or Lose in Pk mode.
        /// </summary>
        public int iswin;//是否胜利了
        
        public int[] anser = new int[4];
        /// <summary>
        /// Stage 1, 2 or 3. It chooses which OnStart runs at step 340 and after each round; in Pk
        /// mode Start takes it from PkQuestionMgr.
        /// </summary>
        public int gameType = 1;//游戏类型

        /// <summary>
        /// Level of the current round, used to build the clip name
        /// PrimaryIntroduceT2L1_&lt;level&gt; so the tip can be replayed or stopped.
        /// </summary>
        private int soundIndex;



        /// <summary>
        /// Home positions of slots Image_1 to Image_6, captured in Start before any tween moves
        /// them. Fruit flights end here and OnStart1 to OnStart3 snap the slots back here.
        /// </summary>
        public Vector3[] pos = new Vector3[6];

		/// <summary>
		/// Slots available per level, indexed by curlevel - 1. Each value equals the total of that
		/// level's pingguo. For example, level 4 {0,0,1,1,0,2} sums to 4 = levelnum[3], so filling
		/// every slot without emptying pingguo is a loss.
		/// </summary>
		public int[] levelnum = new int[] { 2,2,2, 4,4,4,5,5,6 };
        /// <summary>
        /// Set by OnStart1 to OnStart3 before the buttons become usable; read only as
        /// levelnum[curlevel - 1].
        /// </summary>
        public int curlevel;
		/// <summary>
		/// Whether the finger object was active when the game was paused; written by HideFinger.
		/// </summary>
		private bool figerViewState = true;

		/// <summary>
		/// Pause callback registered in Start. True hides the finger's Image and records whether
		/// the finger was active; false re-enables the Image. Only the Image component is toggled,
		/// so the finger object keeps its active state and position across a pause.
		/// </summary>
		void HideFinger(bool isp)
		{
			if (isp)
			{
				Debug.Log("隐藏手指");
				if (rc.Get<GameObject>("Finger").activeSelf)
				{
					figerViewState = true;
					rc.Get<GameObject>("Finger").GetComponentInChildren<Image>().enabled = false;
				}
				else
				{
					figerViewState = false;
				}
			}
			else
			{
				if (figerViewState)
				{
					rc.Get<GameObject>("Finger").GetComponentInChildren<Image>().enabled = true;
				}
				else
				{
					rc.Get<GameObject>("Finger").GetComponentInChildren<Image>().enabled = true;
				}
			}
		}
		/// <summary>
		/// Resets the round state, caches the buttons and slot home positions, hides the board
		/// until step 150 and wires one click handler per button. Input stays disabled from here
		/// until FixedUpdate reaches step 340.
		/// </summary>
		protected override void Start()
		{
			base.Start();

			SoundMgr.Instance.PlayGameBGM();//游戏背景音乐

            RegisterGetPauseEvent(HideFinger);//暂停、开始游戏事件通知
            timerun = 0;
			runcount = 0;
			timeover = 0;
			timeout = 0;
			nextTime = 0;
			anser = new int[4];
			gameType = 1;
			// Starting counts; OnStart1 to OnStart3 replace them before any click can be made.
			pingguo = new int[] { 0, 1, 1, 0, 0, 0 };
			iswin = 0;

			rc = this.transform.GetComponent<ReferenceCollector>();
			SoundMgr.Instance.PlayClip("GamePrimaryNameT2L1", false);//游戏说明


			button1 = rc.Get<GameObject>("Button_1").GetComponent<Button>();
			button2 = rc.Get<GameObject>("Button_2").GetComponent<Button>();
			button3 = rc.Get<GameObject>("Button_3").GetComponent<Button>();
			button4 = rc.Get<GameObject>("Button_4").GetComponent<Button>();
			button5 = rc.Get<GameObject>("Button_5").GetComponent<Button>();
			button6 = rc.Get<GameObject>("Button_6").GetComponent<Button>();
            // Disable all six buttons up front so nothing can be clicked during the opening
            // animation.
            SetButtonWorking(false, button1);

            youxi_kaichangdonghua = rc.Get<GameObject>("youxi_kaichangdonghua").GetComponent<GameObject>();


			// Board pieces stay hidden until FixedUpdate reaches step 150.
			rc.Get<GameObject>("Image_lou").SetActive(false);

			rc.Get<GameObject>("Image").SetActive(false);
			rc.Get<GameObject>("Finger").SetActive(false);
			rc.Get<GameObject>("ren").SetActive(false);
			rc.Get<GameObject>("Button_1").SetActive(false);
			rc.Get<GameObject>("Button_3").SetActive(false);
			rc.Get<GameObject>("Button_2").SetActive(false);
			rc.Get<GameObject>("Button_4").SetActive(false);
			rc.Get<GameObject>("Button_6").SetActive(false);
			rc.Get<GameObject>("Button_6").SetActive(false);
			

			button1.Select();

			// Capture the slots' layout positions now, before any click or OnOut tween moves them;
			// every later reset and flight targets these.
			pos[0] = rc.Get<GameObject>("Image_1").transform.localPosition;
			pos[1] = rc.Get<GameObject>("Image_2").transform.localPosition;
			pos[2] = rc.Get<GameObject>("Image_3").transform.localPosition;
			pos[3] = rc.Get<GameObject>("Image_4").transform.localPosition;
			pos[4] = rc.Get<GameObject>("Image_5").transform.localPosition;
			pos[5] = rc.Get<GameObject>("Image_6").transform.localPosition;

			// Click pattern shared by all six buttons, each with its own index and fruit child. It
			// plays the fly sound, fills the next slot with this button's fruit, starts the fruit
			// at the selected button and tweens it home over 1 second. A wanted click decrements
			// its count and wins if cheak finds all counts at zero. Any click that fills the last
			// slot without a win loses.
			button1.onClick.AddListener(() =>
			{
				Debuger.Log("按钮1点击");
				SoundMgr.Instance.PlayClip("T2L1FruitFly", false);
				// A count above zero means this fruit is still wanted; the click uses up one of
				// them.
				if (pingguo[0] > 0)
				{
					pingguo[0]--;
                    runcount++;
					// runcount was just incremented, so the first click of a round fills Image_1
					// and flies to pos[0].
					rc.Get<GameObject>("Image_" + runcount).transform.Find("xiangjiao").gameObject.SetActive(true);
					rc.Get<GameObject>("Image_" + runcount).transform.Find("xiangjiao").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.SetAnimation(0, "daiji", true);
					// The fruit starts at the selected object, the button just clicked, so it
					// appears to fly out of that button.
					rc.Get<GameObject>("Image_" + runcount).transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;

					rc.Get<GameObject>("Image_" + runcount).transform.DOLocalMove(pos[runcount - 1], 1f);
					// Wins only when every count is zero. Example: level 2 {0,0,0,1,0,1} wins on
					// the second click once button4 and button6 have each been used once.
					if (cheak() == true)
					{
                        // The coroutine runs up to its first wait right now, so the buttons are
                        // disabled before this handler returns and no further clicks can land
                        // after the round is decided.
                        StartCoroutine(ViewRightORWrongSymbol(true));
                        // Markers are hidden after 150 fixed steps and the board is cleared after
                        // 200, which also schedules the next round.
                        timeover = 150;
						iswin = 1;
                        

                        timeout = 200;
						// Integer Random.Range excludes its upper bound, so this picks
						// SoundCurrect1 to SoundCurrect11.
						SoundMgr.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12), false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidazhengque", false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.AddAnimation(0, "daiji", true, 2f);
						// Cut off the level's introduction clip so the success sounds are heard.
						SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
                        SoundMgr.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                        currectCount++;

						// Stop the repeating tip clip; the next OnStart restarts it.
						StopTipSoundIInvoke();
					}
					else
					{
						// All slots are full but some counts remain, so the round is lost.
						// Example: level 1 has two slots, and one correct click plus one wrong
						// click reach runcount 2 = levelnum[0] while one count is still 1.
						if (levelnum[curlevel - 1] == runcount)
						{
							StartCoroutine(ViewRightORWrongSymbol(false));
							timeover = 120;
						    iswin = 0;
                            
							timeout = 200;
							// Picks SoundError1 to SoundError5, since the integer upper bound is
							// excluded.
							SoundMgr.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
							rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidacuowu", false);
							rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.AddAnimation(0, "daiji", true, 2f);
                            SoundMgr.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                            errorCount++;
                            // In Pk mode this also reports Lose to PkQuestionMgr after 1.5
                            // seconds.
                            StartCoroutine(DelayQuiteGamePK());


						}
					}

				}
				else
				{
                    // An unwanted fruit still takes a slot but changes no count, so this path can
                    // only end in a loss.
                    runcount++;
					rc.Get<GameObject>("Image_" + runcount).transform.Find("xiangjiao").gameObject.SetActive(true);
					rc.Get<GameObject>("Image_" + runcount).transform.Find("xiangjiao").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.SetAnimation(0, "daiji", true);
					rc.Get<GameObject>("Image_" + runcount).transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
					rc.Get<GameObject>("Image_" + runcount).transform.DOLocalMove(pos[runcount - 1], 1f);
					Debug.Log("kkkkkkkk" + levelnum[gameType - 1] + "fffff" + runcount);
					// Same slot-limit check as the wanted branch: the round ends as lost once
					// runcount reaches the level's slot total.
					if (levelnum[curlevel - 1] == runcount)
					{
						StartCoroutine(ViewRightORWrongSymbol(false));
						timeover = 150;
						iswin = 0;
						timeout = 200;
						SoundMgr.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidacuowu", false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.AddAnimation(0, "daiji", true, 2f);
                        SoundMgr.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                        errorCount++;
                        StartCoroutine(DelayQuiteGamePK());
                    }
				}

			});
			// Same flow as button1, using pingguo[1] and the pingguo fruit child.
			button2.onClick.AddListener(() =>
			{
				Debuger.Log("按钮2点击");
                SoundMgr.Instance.PlayClip("T2L1FruitFly", false);
                if (pingguo[1] > 0)
				{
					pingguo[1]--;
					runcount++;
					rc.Get<GameObject>("Image_" + runcount).transform.Find("pingguo").gameObject.SetActive(true);
					rc.Get<GameObject>("Image_" + runcount).transform.Find("pingguo").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.SetAnimation(0, "daiji", true);
					rc.Get<GameObject>("Image_" + runcount).transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
					rc.Get<GameObject>("Image_" + runcount).transform.DOLocalMove(pos[runcount - 1], 1f);
					if (cheak() == true)
					{
						StartCoroutine(ViewRightORWrongSymbol(true));
						timeover = 150;
						iswin = 1;
                     
						timeout = 200;
						SoundMgr.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12), false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidazhengque", false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.AddAnimation(0, "daiji", true, 2f);
						SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
                        SoundMgr.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                        currectCount++;

						StopTipSoundIInvoke();
					}
					else
					{
						if (levelnum[curlevel - 1] == runcount)
						{
							StartCoroutine(ViewRightORWrongSymbol(false));
							timeover = 150;
							iswin = 0;
                          
							timeout = 200;
							SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
							SoundMgr.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
							rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidacuowu", false);
							rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.AddAnimation(0, "daiji", true, 2f);
                            SoundMgr.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                            errorCount++;
                            StartCoroutine(DelayQuiteGamePK());
                        }
					}
				}
				else
				{
                    runcount++;
					rc.Get<GameObject>("Image_" + runcount).transform.Find("pingguo").gameObject.SetActive(true);
					rc.Get<GameObject>("Image_" + runcount).transform.Find("pingguo").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.SetAnimation(0, "daiji", true);
					rc.Get<GameObject>("Image_" + runcount).transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;

					rc.Get<GameObject>("Image_" + runcount).transform.DOLocalMove(pos[runcount - 1], 1f);
					if (levelnum[curlevel - 1] == runcount)
					{
						StartCoroutine(ViewRightORWrongSymbol(false));
						timeover = 150;
						iswin = 0;
					
						timeout = 200;
						SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
						SoundMgr.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidacuowu", false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.AddAnimation(0, "daiji", true, 2f);
                        SoundMgr.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                        errorCount++;
                        StartCoroutine(DelayQuiteGamePK());
                    }
				}

			});
			// Same flow as button1, using pingguo[2] and the lizi fruit child.
			button3.onClick.AddListener(() =>
			{
				Debuger.Log("按钮3点击");
                SoundMgr.Instance.PlayClip("T2L1FruitFly", false);
                if (pingguo[2] > 0)
				{
					pingguo[2]--;
					runcount++;
					rc.Get<GameObject>("Image_" + runcount).transform.Find("lizi").gameObject.SetActive(true);
					rc.Get<GameObject>("Image_" + runcount).transform.Find("lizi").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.SetAnimation(0, "daiji", true);
					rc.Get<GameObject>("Image_" + runcount).transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
					rc.Get<GameObject>("Image_" + runcount).transform.DOLocalMove(pos[runcount - 1], 1f);
					if (cheak() == true)
					{
						StartCoroutine(ViewRightORWrongSymbol(true));
						timeover = 150;
						iswin = 1;
						
						timeout = 200;
						SoundMgr.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12), false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidazhengque", false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.AddAnimation(0, "daiji", true, 2f);
                        SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
                        SoundMgr.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                        currectCount++;
                        StopTipSoundIInvoke();

                    }
					else
					{
						if (levelnum[curlevel - 1] == runcount)
						{
							StartCoroutine(ViewRightORWrongSymbol(false));
							timeover = 150;
							iswin = 0;
                            
							timeout = 200;
							SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
							SoundMgr.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
							rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidacuowu", false);
							rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.AddAnimation(0, "daiji", true, 2f);
                            SoundMgr.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                            errorCount++;
                            StartCoroutine(DelayQuiteGamePK());
                        }
					}
				}
				else
				{
                    runcount++;
					rc.Get<GameObject>("Image_" + runcount).transform.Find("lizi").gameObject.SetActive(true);
					rc.Get<GameObject>("Image_" + runcount).transform.Find("lizi").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.SetAnimation(0, "daiji", true);
					rc.Get<GameObject>("Image_" + runcount).transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;

					rc.Get<GameObject>("Image_" + runcount).transform.DOLocalMove(pos[runcount - 1], 1f);
					if (levelnum[curlevel - 1] == runcount)
					{
						StartCoroutine(ViewRightORWrongSymbol(false));
						timeover = 150;
						iswin = 0;
						timeout = 200;
						SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
						SoundMgr.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidacuowu", false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.AddAnimation(0, "daiji", true, 2f);
                        SoundMgr.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                        errorCount++;
                        StartCoroutine(DelayQuiteGamePK());
                    }
				}

			});
			// Same flow as button1, using pingguo[3] and the boluo fruit child.
			button4.onClick.AddListener(() =>
			{
				Debuger.Log("按钮4点击");
                SoundMgr.Instance.PlayClip("T2L1FruitFly", false);
                if (pingguo[3] > 0)
				{
					pingguo[3]--;
					runcount++;
					rc.Get<GameObject>("Image_" + runcount).transform.Find("boluo").gameObject.SetActive(true);
					rc.Get<GameObject>("Image_" + runcount).transform.Find("boluo").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.SetAnimation(0, "daiji", true);
					rc.Get<GameObject>("Image_" + runcount).transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
					rc.Get<GameObject>("Image_" + runcount).transform.DOLocalMove(pos[runcount - 1], 1f);
					if (cheak() == true)
					{
						StartCoroutine(ViewRightORWrongSymbol(true));
						timeover = 150;
						iswin = 1;
                        
						timeout = 200;
						SoundMgr.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12), false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidazhengque", false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.AddAnimation(0, "daiji", true, 2f);
						SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
                        SoundMgr.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                        currectCount++;
                        StopTipSoundIInvoke();


                    }
					else
					{
						if (levelnum[curlevel - 1] == runcount)
						{
							StartCoroutine(ViewRightORWrongSymbol(false));
							timeover = 150;
							iswin = 0;
					
							timeout = 200;
							SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
							SoundMgr.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
							rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidacuowu", false);
							rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.AddAnimation(0, "daiji", true, 2f);
                            SoundMgr.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                            errorCount++;
                            StartCoroutine(DelayQuiteGamePK());
                        }
					}

				}
				else
				{
                    runcount++;
					rc.Get<GameObject>("Image_" + runcount).transform.Find("boluo").gameObject.SetActive(true);
					rc.Get<GameObject>("Image_" + runcount).transform.Find("boluo").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.SetAnimation(0, "daiji", true);
					rc.Get<GameObject>("Image_" + runcount).transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
					rc.Get<GameObject>("Image_" + runcount).transform.DOLocalMove(pos[runcount - 1], 1f);
					if (levelnum[curlevel - 1] == runcount)
					{
						StartCoroutine(ViewRightORWrongSymbol(false));
						timeover = 150;
						iswin = 0;
						
						timeout = 200;
						SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
						SoundMgr.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidacuowu", false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.AddAnimation(0, "daiji", true, 2f);
                        SoundMgr.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                        errorCount++;
                        StartCoroutine(DelayQuiteGamePK());
                    }
				}

			});
			// Same flow as button1, using pingguo[4] and the xigua fruit child.
			button5.onClick.AddListener(() =>
			{
                SoundMgr.Instance.PlayClip("T2L1FruitFly", false);
                Debuger.Log("按钮5点击");
				if (pingguo[4] > 0)
				{
					pingguo[4]--;
					runcount++;
					rc.Get<GameObject>("Image_" + runcount).transform.Find("xigua").gameObject.SetActive(true);
					rc.Get<GameObject>("Image_" + runcount).transform.Find("xigua").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.SetAnimation(0, "daiji", true);
					rc.Get<GameObject>("Image_" + runcount).transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
					rc.Get<GameObject>("Image_" + runcount).transform.DOLocalMove(pos[runcount - 1], 1f);
					if (cheak() == true)
					{
						StartCoroutine(ViewRightORWrongSymbol(true));
						timeover = 150;
						iswin = 1;
                      
						timeout = 200;
						SoundMgr.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12), false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidazhengque", false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.AddAnimation(0, "daiji", true, 2f);
						SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
                        SoundMgr.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                        currectCount++;
                        StopTipSoundIInvoke();

                    }
					else
					{
						if (levelnum[curlevel - 1] == runcount)
						{
							StartCoroutine(ViewRightORWrongSymbol(false));
							timeover = 150;
							iswin = 0;
							
							timeout = 200;
							SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
							SoundMgr.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
							rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidacuowu", false);
							rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.AddAnimation(0, "daiji", true, 2f);
                            SoundMgr.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                            errorCount++;
                            StartCoroutine(DelayQuiteGamePK());
                        }
					}
				}
				else
				{
					runcount++;
					rc.Get<GameObject>("Image_" + runcount).transform.Find("xigua").gameObject.SetActive(true);
					rc.Get<GameObject>("Image_" + runcount).transform.Find("xigua").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.SetAnimation(0, "daiji", true);
					rc.Get<GameObject>("Image_" + runcount).transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
					rc.Get<GameObject>("Image_" + runcount).transform.DOLocalMove(pos[runcount - 1], 1f);
					if (levelnum[curlevel - 1] == runcount)
					{
						StartCoroutine(ViewRightORWrongSymbol(false));
						timeover = 120;
						iswin = 0;
						timeout = 200;
						SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
						SoundMgr.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidacuowu", false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.AddAnimation(0, "daiji", true, 2f);
                        SoundMgr.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                        errorCount++;
                        StartCoroutine(DelayQuiteGamePK());
                    }
				}

			});
			// Same flow as button1, using pingguo[5] and the caomei fruit child.
			button6.onClick.AddListener(() =>
			{
				Debuger.Log("按钮6点击");
                SoundMgr.Instance.PlayClip("T2L1FruitFly", false);
                if (pingguo[5] > 0)
				{
					pingguo[5]--;
					runcount++;
					rc.Get<GameObject>("Image_" + runcount).transform.Find("caomei").gameObject.SetActive(true);
					rc.Get<GameObject>("Image_" + runcount).transform.Find("caomei").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.SetAnimation(0, "daiji", true);
					rc.Get<GameObject>("Image_" + runcount).transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
					rc.Get<GameObject>("Image_" + runcount).transform.DOLocalMove(pos[runcount - 1], 1f);
					if (cheak() == true)
					{
						StartCoroutine(ViewRightORWrongSymbol(true));
						timeover = 150;
						iswin = 1;
					
						timeout = 200;
						SoundMgr.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12), false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidazhengque", false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.AddAnimation(0, "daiji", true, 2f);
						SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
                        SoundMgr.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                        currectCount++;
                        StopTipSoundIInvoke();

                    }
					else
					{
						if (levelnum[curlevel - 1] == runcount)
						{
							StartCoroutine(ViewRightORWrongSymbol(false));
							timeover = 150;
							iswin = 0;
						
							timeout = 200;
							SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
							SoundMgr.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
							rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidacuowu", false);
							rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.AddAnimation(0, "daiji", true, 2f);
                            SoundMgr.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                            errorCount++;
                            StartCoroutine(DelayQuiteGamePK());
                        }
					}
				}
				else
				{
					runcount++;
					rc.Get<GameObject>("Image_" + runcount).transform.Find("caomei").gameObject.SetActive(true);
					rc.Get<GameObject>("Image_" + runcount).transform.Find("caomei").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
								.SetAnimation(0, "daiji", true);
					rc.Get<GameObject>("Image_" + runcount).transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
					rc.Get<GameObject>("Image_" + runcount).transform.DOLocalMove(pos[runcount - 1], 1f);
					if (levelnum[curlevel - 1] == runcount)
					{
						StartCoroutine(ViewRightORWrongSymbol(false));
						timeover = 150;
						iswin = 0;
					
						timeout = 200;
						SoundMgr.Instance.StopClip("PrimaryIntroduceT2L1_" + soundIndex);
						SoundMgr.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.SetAnimation(0, "huidacuowu", false);
						rc.Get<GameObject>("ren").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
							.AddAnimation(0, "daiji", true, 2f);
                        SoundMgr.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                        errorCount++;
                        StartCoroutine(DelayQuiteGamePK());
                    }
				}

			});







			// Pk mode takes the stage from PkQuestionMgr; otherwise play begins at stage 1.
			if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
			{
				gameType = PkQuestionMgr.Instance.GetPkGameIndex();
			}
			else
			{
				gameType = 1;
			}
		}
		/// <summary>
		/// Drives the panel's timeline on fixed steps. Pausing freezes timerun, both countdowns and
		/// nextTime, while timerCount still accumulates.
		/// </summary>
		public void FixedUpdate()
		{
            timerCount += Time.deltaTime;
            if (GetPause())
			{
				return;
			}
			timerun++;
			// Step 100: hide the opening animation.
			if (timerun == 100)
			{
				rc.Get<GameObject>("youxi_kaichangdonghua").SetActive(false);
			}
			// Step 150: reveal the buttons, slots and character, drop the mask, reset runcount and
			// play the stage introduction.
			if (timerun == 150)
			{
				rc.Get<GameObject>("Button_1").SetActive(true);
				rc.Get<GameObject>("Button_3").SetActive(true);
				rc.Get<GameObject>("Button_2").SetActive(true);
				rc.Get<GameObject>("Button_4").SetActive(true);
				rc.Get<GameObject>("Button_5").SetActive(true);
				rc.Get<GameObject>("Button_6").SetActive(true);
				rc.Get<GameObject>("Image_lou").SetActive(true);
				rc.Get<GameObject>("Image").SetActive(true);
				rc.Get<GameObject>("ren").SetActive(true);

                // Focus button1 so keyboard or controller navigation has a starting point.
                button1.Select();
				runcount = 0;
				mask.SetActive(false);
				SoundMgr.Instance.PlayClip("PrimaryIntroduceT2L1", false);
            }

            if (timerCount == 170)
            {
                SetButtonWorking(true, button1);
            }

			// From step 171 on, this block runs every unpaused step, including after OnStart moves
			// timerun to 900.
			if (timerun > 170)
			{

				// Arrow keys only play a selection sound here; the navigation itself is handled by
				// the UI event system.
				if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) ||
                    Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
				{
                    SoundMgr.Instance.PlayClip("effectselect", false);
                }

				// Keep the finger pointing at whatever is selected, offset by (50, -50).
				if (null != rc.Get<GameObject>("Finger") && null != EventSystem.current.currentSelectedGameObject)
				{
					rc.Get<GameObject>("Finger").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition + new Vector3(50, -50, 0);
				}
			 
				// Ordering of the countdowns: timeover, 150 steps, reaches zero before timeout,
				// 200 steps, so the markers are hidden first and the board resets afterwards.
				if (timeover > 0)
				{
					timeover--;
					if (timeover == 0)
					{
						rc.Get<GameObject>("dui").SetActive(false);
						rc.Get<GameObject>("cuo").SetActive(false);
					}
				}

				if (timeout > 0)
				{
					timeout--;
					// Reset the round counters, send the fruits off with OnOut and wait 0.5
					// seconds before the next round.
					if (timeout == 0)
					{
						runcount = 0;
						timeover = 0;
						timeout = 0;
						OnOut();
						nextTime = 0.5f;
					}
				}
			}

			// Step 200 plays a one-off clip.
			if (timerun == 200)
			{
				SoundMgr.Instance.PlayClip("T2L2FruitFram", false);
			}


            // Step 340: enable the buttons, show the finger on button1 and start its animation,
            // then begin the round for the current gameType.
            if (timerun == 340)
            {
                SetButtonWorking(true, button1);

                rc.Get<GameObject>("Finger").SetActive(true);
				rc.Get<GameObject>("Finger").transform.localPosition =
				  rc.Get<GameObject>("Button_1").transform.localPosition + new Vector3(50, -50, 0);
				// The Animator bool isPlay starts the finger's hint animation.
				rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);

				if (gameType == 1)
				{
					OnStart1();
				}
				else if (gameType == 2)
				{
					OnStart2();
				}
				else if (gameType == 3)
				{
					OnStart3();
				}
			}

			// When nextTime expires, Pk mode reports the result. Otherwise a win moves the stage
			// 1→2→3 and a win at stage 3 sends the score, while a loss repeats the same stage.
			if (nextTime > 0)
			{
				// Inside FixedUpdate, Time.deltaTime returns the fixed step length, so this counts
				// down in real seconds.
				nextTime -= Time.deltaTime;
				if (nextTime <= 0)
				{
					if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
					{
						if (iswin == 1)
						{
							PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Win);
						}
						else
						{
							PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Lose);
						}
					}
					else
					{
						if (iswin == 1)
						{
							if (gameType == 1)
							{
								OnStart2();
							}
							else if (gameType == 2)
							{
								OnStart3();
							}
							else if (gameType == 3)
							{
								if (!DataMgr.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
								{
									GameOverSendScore();
								}
							}

						}
						else
						{
							if (gameType == 1)
							{
								OnStart1();
							}
							else if (gameType == 2)
							{
								OnStart2();
							}
							else if (gameType == 3)
							{
								OnStart3();
							}
						}
					}


				}
			}




		}


		public void OnSelect(GameObject go)
		{

		}

		public void OnSubmit(GameObject go)
		{

		}




		/// <summary>
		/// Hides all six fruit children in all six slots so a new round starts empty. Each slot
		/// needs every child, because Transform.Find returns null for a missing name.
		/// </summary>
		public void initshui()
		{
			for (int j = 0; j < 6; j++)
			{
				rc.Get<GameObject>("Image_" + (j + 1)).transform.Find("xiangjiao").gameObject.SetActive(false);
				rc.Get<GameObject>("Image_" + (j + 1)).transform.Find("pingguo").gameObject.SetActive(false);
				rc.Get<GameObject>("Image_" + (j + 1)).transform.Find("lizi").gameObject.SetActive(false);
				rc.Get<GameObject>("Image_" + (j + 1)).transform.Find("boluo").gameObject.SetActive(false);
				rc.Get<GameObject>("Image_" + (j + 1)).transform.Find("xigua").gameObject.SetActive(false);
				rc.Get<GameObject>("Image_" + (j + 1)).transform.Find("caomei").gameObject.SetActive(false);
			}
		}
		/// <summary>
		/// Starts a stage-1 round. It refocuses button1, moves timerun past the intro steps, snaps
		/// the slots home, empties them, picks a level and its pingguo layout, and restarts the tip
		/// clip.
		/// </summary>
		public void OnStart1()
		{
			Debuger.Log("游戏1开始");
            button1.Select();
            gameType = 1;
			timerun = 900;
			rc.Get<GameObject>("Image_1").transform.localPosition = pos[0];
			rc.Get<GameObject>("Image_2").transform.localPosition = pos[1];
			rc.Get<GameObject>("Image_3").transform.localPosition = pos[2];
			rc.Get<GameObject>("Image_4").transform.localPosition = pos[3];
			rc.Get<GameObject>("Image_5").transform.localPosition = pos[4];
			rc.Get<GameObject>("Image_6").transform.localPosition = pos[5];
			pingguo = new int[] { 0, 1, 1, 0, 0, 0 };
			initshui();
			// The level selects both the pingguo layout and the clip to play; it also becomes
			// curlevel for the slot-limit check.
			int level = UnityEngine.Random.Range(1, 3);

            curlevel = level;

            if (level == 1)
			{
				pingguo = new int[] { 0, 1, 1, 0, 0, 0 };
			}
			else if (level == 2)
			{
				pingguo = new int[] { 0, 0, 0, 1, 0, 1 };

			}
			else if (level == 3)
			{
				pingguo = new int[] { 1, 0, 0, 0, 1, 0 };
			}
			// Cancel before restarting so only one repeating tip schedule exists at a time.
			StopTipSoundIInvoke();
			SoundMgr.Instance.PlayClip("PrimaryIntroduceT2L1_" + level, false);
            soundIndex = level;

			PlayTipSoundLoop();
		}
		/// <summary>
		/// Stage-2 version of OnStart1; its layouts each need four fruits, matching levelnum
		/// entries of 4.
		/// </summary>
		public void OnStart2()
		{
			Debuger.Log("游戏2开始");
            button1.Select();
            gameType = 2;
			timerun = 900;
			rc.Get<GameObject>("Image_1").transform.localPosition = pos[0];
			rc.Get<GameObject>("Image_2").transform.localPosition = pos[1];
			rc.Get<GameObject>("Image_3").transform.localPosition = pos[2];
			rc.Get<GameObject>("Image_4").transform.localPosition = pos[3];
			rc.Get<GameObject>("Image_5").transform.localPosition = pos[4];
			rc.Get<GameObject>("Image_6").transform.localPosition = pos[5];
			pingguo = new int[] { 0, 0, 0, 1, 1, 0 };
			initshui();
			int level = UnityEngine.Random.Range(4, 6);
            curlevel = level;
			if (level == 4)
			{
				pingguo = new int[] { 0, 0, 1, 1, 0, 2 };
			}
			else if (level == 5)
			{
				pingguo = new int[] { 1, 1, 0, 0, 2, 0 };

			}
			else if (level == 6)
			{
				pingguo = new int[] { 0, 0, 0, 1, 1, 2 };
			}


			StopTipSoundIInvoke();
			SoundMgr.Instance.PlayClip("PrimaryIntroduceT2L1_" + level, false);
            soundIndex = level;
            PlayTipSoundLoop();
		}
		/// <summary>
		/// Stage-3 version of OnStart1; its layouts need five or six fruits, matching levelnum
		/// entries 5 and 6.
		/// </summary>
		public void OnStart3()
		{

			Debuger.Log("游戏3开始");
            button1.Select();
            gameType = 3;
			timerun = 900;
			rc.Get<GameObject>("Image_1").transform.localPosition = pos[0];
			rc.Get<GameObject>("Image_2").transform.localPosition = pos[1];
			rc.Get<GameObject>("Image_3").transform.localPosition = pos[2];
			rc.Get<GameObject>("Image_4").transform.localPosition = pos[3];
			rc.Get<GameObject>("Image_5").transform.localPosition = pos[4];
			rc.Get<GameObject>("Image_6").transform.localPosition = pos[5];
			pingguo = new int[] { 0, 0, 1, 1, 0, 2 };
			initshui();
			int level = UnityEngine.Random.Range(7, 9);

            curlevel = level;

            if (level == 7)
			{
				// Two from button1, two from button2 and one from button6 sum to 5 = levelnum[6].
				pingguo = new int[] { 2, 2, 0, 0, 0, 1 };
			}
			else if (level == 8)
			{
				pingguo = new int[] { 0, 0, 2, 2, 0, 1 };
			}
			else if (level == 9)
			{
				pingguo = new int[] { 0, 2, 0, 2, 2, 0 };
			}
			StopTipSoundIInvoke();
			SoundMgr.Instance.PlayClip("PrimaryIntroduceT2L1_" + level, false);
            soundIndex = level;
            PlayTipSoundLoop();
		}

		/// <summary>
		/// Clears the board after a round. Each slot jumps to 500 units below its home over 1
		/// second, with jump power 1800 and one jump, while DelayViewImage blinks the slots off for
		/// 0.1 seconds. Stage 3 returns without any of this.
		/// </summary>
		public void OnOut()
		{
            Debug.Log("111111111111111111");
			if (gameType == 3)
			{
				return;
			}
			StartCoroutine(DelayViewImage());
			rc.Get<GameObject>("Image_1").transform
				.DOLocalJump(new Vector3(pos[0].x, pos[0].y - 500, pos[0].z), 1800, 1, 1f);
			rc.Get<GameObject>("Image_2").transform
				.DOLocalJump(new Vector3(pos[1].x, pos[1].y - 500, pos[1].z), 1800, 1, 1f);
			rc.Get<GameObject>("Image_3").transform
				.DOLocalJump(new Vector3(pos[2].x, pos[2].y - 500, pos[2].z), 1800, 1, 1f);
			rc.Get<GameObject>("Image_4").transform
				.DOLocalJump(new Vector3(pos[3].x, pos[3].y - 500, pos[3].z), 1800, 1, 1f);
			rc.Get<GameObject>("Image_5").transform
				.DOLocalJump(new Vector3(pos[4].x, pos[4].y - 500, pos[4].z), 1800, 1, 1f);
			rc.Get<GameObject>("Image_6").transform
				.DOLocalJump(new Vector3(pos[5].x, pos[5].y - 500, pos[5].z), 1800, 1, 1f);
		}
		/// <summary>
		/// Deactivates all six slots, waits 0.1 seconds, then reactivates them.
		/// </summary>
		IEnumerator DelayViewImage()
		{
			rc.Get<GameObject>("Image_1").SetActive(false);
			rc.Get<GameObject>("Image_2").SetActive(false);
			rc.Get<GameObject>("Image_3").SetActive(false);
			rc.Get<GameObject>("Image_4").SetActive(false);
			rc.Get<GameObject>("Image_5").SetActive(false);
			rc.Get<GameObject>("Image_6").SetActive(false);
			yield return new WaitForSeconds(.1f);
			rc.Get<GameObject>("Image_1").SetActive(true);
			rc.Get<GameObject>("Image_2").SetActive(true);
			rc.Get<GameObject>("Image_3").SetActive(true);
			rc.Get<GameObject>("Image_4").SetActive(true);
			rc.Get<GameObject>("Image_5").SetActive(true);
			rc.Get<GameObject>("Image_6").SetActive(true);
		}

		/// <summary>
		/// True only when all six counts are zero, meaning every wanted fruit has been placed.
		/// </summary>
		public bool cheak()
		{
			if (pingguo[0] == 0 && pingguo[1] == 0 && pingguo[2] == 0 && pingguo[3] == 0 && pingguo[4] == 0 && pingguo[5] == 0)
			{
				return true;
			}
			return false;
		}

        /// <summary>
        /// Turns all six buttons on or off together. Enabling also selects _curButton unless the
        /// game is paused, so keyboard focus returns; disabling only records _curButton in
        /// curFoucsButton.
        /// </summary>
        private void SetButtonWorking(bool _canWorking, Button _curButton)
        {
            if (_canWorking)
            {
                Debuger.Log("按钮起作用！！！！！！！");
                button1.interactable = true;
                button2.interactable = true;
                button3.interactable = true;
                button4.interactable = true;
                button5.interactable = true;
                button6.interactable = true;

                if (null != _curButton && !GetPause())
                {
                    _curButton.Select();
                }
            }
            else
            {
                Debuger.Log("按钮不起作用！！！！！！！");
                curFoucsButton = _curButton;

                button1.interactable = false;
                button2.interactable = false;
                button3.interactable = false;
                button4.interactable = false;
                button5.interactable = false;
                button6.interactable = false;
            }
        }

        /// <summary>
        /// Disables input, waits 0.5 seconds, then shows the tick (dui, animation O) or the cross
        /// (cuo, animation X) with its effect sound. After another 5 seconds it re-enables all
        /// buttons with button1 selected. The markers themselves are hidden by the timeover
        /// countdown in FixedUpdate.
        /// </summary>
        IEnumerator ViewRightORWrongSymbol(bool _isRight)
        {
            SetButtonWorking(false, button1); 
            yield return new WaitForSeconds(0.5f);
            if (_isRight)
            {
                rc.Get<GameObject>("dui").SetActive(true);
                SoundMgr.Instance.PlayEffectCurrect();
            }
            else
            {
                rc.Get<GameObject>("cuo").SetActive(true);
                SoundMgr.Instance.PlayEffectError();
            }

            if (_isRight)
            {
                rc.Get<GameObject>("dui").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "O",
                    false);
            }
            else
            {
                rc.Get<GameObject>("cuo").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "X",
                    false);
            }

            yield return new WaitForSeconds(5f);
            SetButtonWorking(true, button1);
        }

        /// <summary>
        /// After 1.5 seconds, reports Lose to PkQuestionMgr when in Pk mode; in other modes it does
        /// nothing.
        /// </summary>
        IEnumerator DelayQuiteGamePK()
        {
            yield return new WaitForSeconds(1.5f);
            if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }

        /// <summary>
        /// Replays the current level's tip clip every 10 seconds, first after 10 seconds. The
        /// string must match the PlayTipSound method name exactly for Invoke to find it.
        /// </summary>
        private void PlayTipSoundLoop()
        {
            InvokeRepeating("PlayTipSound", 10f, 10f);
        }

        /// <summary>
        /// Reads soundIndex at each call, so it always plays the clip of the most recently started
        /// level.
        /// </summary>
        private void PlayTipSound()
        {
            SoundMgr.Instance.PlayClip("PrimaryIntroduceT2L1_" + soundIndex, false);

        }

        /// <summary>
        /// Cancels every pending PlayTipSound repeat on this component.
        /// </summary>
        private void StopTipSoundIInvoke()
        {
            CancelInvoke("PlayTipSound");
        }
    }
}
