/*
 * Runs a three-round choice game in which the player moves a cursor over nine slots with the arrow
 * keys and presses Enter to send a mechanical arm to pick a shape. Start draws three distinct
 * target ids, registers the slots as input layer 1 and shows the title. Four seconds later
 * NextGame begins the first round. Each StartGame method fills the slots with three copies of the
 * round's target id plus six other ids, then hands control to AfterGameInit, which turns on choice
 * input. Update routes arrow keys to GetNextInputObject and Enter to OnChoiceGame1, whose arm
 * tweens end in OnAnswerCorrect or OnAnswerError. Those two call NextGame again, which advances,
 * replays or ends the round. Timed steps go through SDelayPlayer, and a hint timer shared by
 * PauseTip, ReTip, Update and DoTipContent highlights the remaining targets after a period of
 * idleness.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using System;
using Solraro;
namespace ETHotfix
{
	/// <summary>
	/// State is shared across tween and timer callbacks through fields. A callback that runs later
	/// reads whatever gameProgress, targetID or currentChoiceTarget hold at that moment, unless it
	/// has copied the value into a local first.
	/// </summary>
	public class GamePrimaryT28L4 : GameBasePanel
	{
		public GameObject title;

		public GameObject gameContent;

		public GameObject cursor1;

		public GameObject ox_spine;

		public GameObject particleArea;

		public STimeStateTracker SDelayPlayer;

		/// <summary>
		/// dizuo1 to dizuo9 are the nine selectable slots, each needing a SkeletonGraphic and a
		/// child named "tip" with an Image. dizuo is a separate object that is repositioned each
		/// round and is used as a parent for itemPreset.
		/// </summary>
		public GameObject dizuo1;
		public GameObject dizuo2;
		public GameObject dizuo3;
		public GameObject dizuo4;
		public GameObject dizuo5;
		public GameObject dizuo6;
		public GameObject dizuo7;
		public GameObject dizuo8;
		public GameObject dizuo9;
		public GameObject dizuo;

		/// <summary>
		/// Four screens shown one after another by prologue, each needing a child named "Image"
		/// that gets the pulsing scale tween.
		/// </summary>
		public GameObject prologue1;
		public GameObject prologue2;
		public GameObject prologue3;
		public GameObject prologue4;

		string gamePrimaryNameString = "GamePrimaryNameT28L4";
		/// <summary>
		/// StopSoundDetal stops the clip with this name, and the last step of prologue plays the
		/// same name.
		/// </summary>
		string gameIntroduceString = "PrimaryIntroduceT28L4_5";
		string choiceObjectString = "T7L4ChoiceItem";
		string introduceString = string.Empty;

		Canvas canvas;

		private Action<bool> onpauseEvent;

		/// <summary>
		/// Three distinct ids from 0 to 3, drawn once in Start and used as targetID by StartGame1,
		/// StartGame2 and StartGame3 in turn.
		/// </summary>
		int game1ID;
		int game2ID;
		int game3ID;

		/// <summary>
		/// Current round number. Outside PK mode NextGame increments it, and any value above 3 ends
		/// the game; RestartGame replays the round it holds.
		/// </summary>
		int gameLayer = 0;

		/// <summary>
		/// Recreated as an empty map at every NextGame call.
		/// </summary>
		Dictionary<GameObject, GameObject> remapCursor;

		//切换游戏设计方式
		bool PKResult = false;
		/// <summary>
		/// Set by OnAnswerError outside PK mode, so the next NextGame call replays the same round
		/// through RestartGame instead of advancing.
		/// </summary>
		bool ReAnswer = false;
		/// <summary>
		/// tip means the idle-hint countdown is running; doTip means the hint has already been
		/// shown for this countdown, which stops Update from counting further.
		/// </summary>
		bool tip = false;
		bool doTip = false;
		float tipCurrentTime = 0;
		Stopwatch stopwatch = new Stopwatch();
		/// <summary>
		/// Seconds of idle time, counted in Update, before DoTipContent runs.
		/// </summary>
		float tipMaxTime = 10;
		/// <summary>
		/// In PK mode NextGame plays exactly one round; the second call sees this flag and reports
		/// PKResult instead of starting another round.
		/// </summary>
		bool playedPK = false;

		/// <summary>
		/// Read in IsPKMode; 1 selects round 1, 2 selects round 2, and any other value selects
		/// round 3.
		/// </summary>
		int pkRound;
		bool isPKModel;

		/// <summary>
		/// targetID must already hold 0 to 3, as set by a StartGame callback, because the initial
		/// -1 has no entry in idAnimMap.
		/// </summary>
		public void PlaySoundDetal () {
        if (SingletonMono<SoundMgr>.Instance != null) SingletonMono<SoundMgr>.Instance.PlayClip(idAnimMap [targetID]);
		}

        public void playSoundChoiceObjectEnter () {
            UnityEngine.Debug.Log ("播放可选物体入场的声音");
		if (SingletonMono<SoundMgr>.Instance != null) SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString);
		}

        public void StopSoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null) SingletonMono<SoundMgr>.Instance.StopClip (gameIntroduceString);
        }
        /// <summary>
        /// Walks up the parent chain until it finds a transform carrying a Canvas and caches it for
        /// later calls. An ancestor with a Canvas is required, because the loop has no exit other
        /// than finding one.
        /// </summary>
        Canvas getCanvas () {

            if (canvas == null)
            {
                Transform parent = gameObject.transform.parent;
                while (true)
                {
                    if (parent.GetComponent<Canvas>() != null)
                    {
                        break;
                    }

                    parent = parent.transform.parent;
                }

                canvas = parent.GetComponent<Canvas>();
                return canvas;
            }
    else
            {
                return canvas;
            }
        }
        /// <summary>
        /// Divides the screen size by the canvas scale factor so the rect covers the whole screen
        /// in canvas units. For example, a 1920x1080 screen with scaleFactor 1.5 gives a sizeDelta
        /// of 1280x720.
        /// </summary>
        void FullScreenTarget(GameObject g)
        {
            RectTransform parentR = g.GetComponent<RectTransform>();
            parentR.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

		/// <summary>
		/// Maps each id 0 to 3 to the voice clip that announces it. That clip is played when a
		/// round starts and when a round is replayed.
		/// </summary>
		Dictionary<int, string> idAnimMap;

		/// <summary>
		/// The nine slots in order; index i receives the i-th entry of the round's shuffled id
		/// list, and index 0 is where the cursor starts in a fresh round.
		/// </summary>
		List<GameObject> toShowList;

		/// <summary>
		/// Tracks, for each slot, whether its shape has already been delivered. It is rebuilt with
		/// all false at each round start, and OnChoiceGame1 and DoTipContent read it.
		/// </summary>
		Dictionary<GameObject, bool> itemUsedMap;
		int targetID = -1;
		int targetIDCount = 0;
		/// <summary>
		/// Counts the delivery in progress within a round, from 1 to 3. Three correct picks are
		/// needed because targetIDCount is 3, and the third one calls OnAnswerCorrect.
		/// </summary>
		int gameProgress = 0;
		GameObject currentChoiceTarget;
		GameObject currentCursor;

		bool isPrologue = false;

		Dictionary<int, string> idAndAnimMap2;

		/// <summary>
		/// Order matters: the id maps and input layers must exist before base.Start, and isPKModel
		/// must be known before ShowTitle schedules NextGame.
		/// </summary>
		protected override void Start()
		{
			//随机选择一次id
			List<int> idl = new List<int> ();
			idl.Add (0);
			idl.Add (1);
			idl.Add (2);
			idl.Add (3);
			// Draws without replacement from [0,1,2,3]. For example, if Range returns 2, then 0,
			// then 1, the list goes [0,1,3] then [1,3] then [1], giving game ids 2, 0 and 3. One
			// of the four ids is never a target.
			int game1IndexId = UnityEngine.Random.Range (0, idl.Count);
			game1ID = idl[game1IndexId];
			idl.RemoveAt (game1IndexId);
			int game2IndexId = UnityEngine.Random.Range (0, idl.Count);
			game2ID = idl[game2IndexId];
			idl.RemoveAt (game2IndexId);
			int game3IndexId = UnityEngine.Random.Range (0, idl.Count);
			game3ID = idl[game3IndexId];
			idl.RemoveAt (game3IndexId);
			idAnimMap = new Dictionary<int, string> ();
			idAnimMap.Add(0,"PrimaryIntroduceT28L4_7");
			idAnimMap.Add(1,"PrimaryIntroduceT28L4_8");
			idAnimMap.Add(2,"PrimaryIntroduceT28L4_9");
			idAnimMap.Add(3,"PrimaryIntroduceT28L4_6");

			idAndAnimMap2 = new Dictionary<int, string>();
			idAndAnimMap2.Add(0,"changfangti_kai");
			idAndAnimMap2.Add(1,"yuanzhu_kai");
			idAndAnimMap2.Add(2,"yuanzhui_kai");
			idAndAnimMap2.Add(3,"zhengfangti_kai");

			InitLayerChecks();


            // All nine slots go into input layer 1. This is the only layer created here, so
            // currentLayer becomes 1 once SetDefaultInputObject runs.
            toShowList = new List<GameObject> { dizuo1, dizuo2, dizuo3, dizuo4, dizuo5, dizuo6, dizuo7, dizuo8, dizuo9 };
			List<GameObject> gamesObject = new List<GameObject> ();
			gamesObject.AddRange (toShowList.ToArray ());
			AddCheckTargets (gamesObject, 1);

			playPrologue = true;

			SDelayPlayer = new STimeStateTracker();

            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                UnityEngine.Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }

            // The two answer-feedback images on ox_spine, found as children "dui" and "cuo", get
            // their own shaders before any answer is shown.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

			// Pausing is done by freezing the global time scale. Resuming sets it back to exactly
			// 1.
			onpauseEvent = (bool ispause) =>
			{
				if (ispause)
				{
					Time.timeScale = 0;
				}
				else
				{
					Time.timeScale = 1;
				}
			};


			RegisterGetPauseEvent(onpauseEvent);

			// isPrologue is cleared and the PK mode is read only after base.Start has run.
			base.Start();

			isPrologue = false;
			isPKModel = IsPKMode();

			ShowTitle();
		}

        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title, starts the background music looping at 0.48 volume and plays the name
        /// clip. After 4 seconds of tracker time it swaps the title for the game content and starts
        /// the first round.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            if (SingletonMono<SoundMgr>.Instance != null) SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            if (SingletonMono<SoundMgr>.Instance != null) SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString);
            SDelayPlayer.DelayDo(() =>
            {
                title.SetActive(false);

                gameContent.SetActive(true);
                //初始化所有游戏状态
                InitAllGameStates();
                //第一个测试游戏
                NextGame();
            }, 4);
        }

        public void InitAllGameStates()
        {
        }

        /// <summary>
        /// Central dispatcher called after the title and after every answer. It replays the round
        /// when ReAnswer is set, plays one chosen round or reports the result in PK mode, and
        /// otherwise steps gameLayer from 1 to 3 before ending with GameOverSendScore.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // If the hint countdown is running, it is restarted from zero so the idle time of the
            // previous round does not carry over.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            if (ReAnswer)
            {
                RestartGame();
            }
            else
            {
                //执行下一个游戏
                if (isPKModel)
                {
                    // The first PK call picks the round from pkRound and re-arms the hint timer.
                    // PauseTip clears any visible hint, and ReTip restarts the countdown.
                    if (!playedPK)
                    {
                        playedPK = true;
                        if (pkRound == 1)
                        {
                            PauseTip();
                            ReTip();
                            gameLayer = 1;
                            StartGame1();
                        }
                        else if (pkRound == 2)
                        {
                            PauseTip();
                            ReTip();
                            gameLayer = 2;
                            StartGame2();
                        }
                        else
                        {
                            PauseTip();
                            ReTip();
                            gameLayer = 3;
                            StartGame3();
                        }
                    }
                    else
                    {
                        if (PKResult)
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        }
                        else
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        }
                    }
                }
                else
                {
                    // Example: after round 3 has been answered correctly, gameLayer becomes 4,
                    // which falls into the final else branch and sends the score.
                    gameLayer += 1;

                    if (gameLayer == 1)
                    {
                        PauseTip();

                        StartGame1();

                    }
                    else if (gameLayer == 2)
                    {
                        PauseTip();
                        StartGame2();
                    }
                    else if (gameLayer == 3)
                    {
                        PauseTip();
                        StartGame3();
                    }
                    else
                    {
                        GameOverSendScore();
                    }

                }
            }
        }

        /// <summary>
        /// Replays the current round without rebuilding the slots. It repeats the prompt clip,
        /// re-enables choice and puts the cursor back on the slot that was last chosen.
        /// </summary>
        public void RestartGame()
        {
            PlaySoundDetal();
            //重置游戏
            ReAnswer = false;
            SetCanChoice();
            PauseTip();

            AfterGameInit(gameLayer,true);
        }

        /// <summary>
        /// Moves the single cursor onto the target and makes it the current choice. The confirm
        /// sound plays only when requested.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (!playEffectChoice)
            {
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }

            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            // The cursor is first placed at the target's world position, then shifted by (100,
            // -30) in its own local space so it sits beside the slot rather than on it.
            currentCursor.transform.localPosition += new Vector3(100,-30,0);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            currentChoiceTarget = defaultTarget;
        }

		//关卡进行进度播放
		public void DoGameProgress () {

		}

		/// <summary>
		/// Finishes setting up a round. It restarts the hint countdown, picks the cursor's starting
		/// slot and finally enables choice input. On a fresh round the cursor starts at
		/// toShowList[0]; when continueGame is true it stays on currentChoiceTarget. The three
		/// layer branches behave identically.
		/// </summary>
		public void AfterGameInit(int gameLayer, bool continueGame = false)
		{
			DoGameProgress ();
			ReTip();
			if (gameLayer == 1)
			{
				if (!continueGame) {
					//设置起始input
					SetDefaultInputObject(toShowList[0]);
					//提示目标
					HightLightTarget(toShowList[0]);
				} else {
					SetDefaultInputObject(currentChoiceTarget);
					HightLightTarget(currentChoiceTarget);
				}
			}
			else if (gameLayer == 2)
			{
				if (!continueGame) {

				//设置起始input
				SetDefaultInputObject(toShowList[0]);
				//提示目标
				HightLightTarget(toShowList[0]);
				} else {
					SetDefaultInputObject(currentChoiceTarget);
					HightLightTarget(currentChoiceTarget);
				}


			}
			else if (gameLayer == 3)
			{

				if (!continueGame) {

				//设置起始input
				SetDefaultInputObject(toShowList[0]);
				//提示目标
				HightLightTarget(toShowList[0]);

				} else {
					SetDefaultInputObject(currentChoiceTarget);
					HightLightTarget(currentChoiceTarget);
				}
			}
			SetCanChoice();
		}

		/// <summary>
		/// Shuffles which object stands at each of the given positions. It records every position,
		/// draws the objects in random order into toShowList and then moves the i-th drawn object
		/// to the i-th recorded position. The list passed in is emptied by the RemoveAt calls.
		/// </summary>
		public void InitRandomList(List<GameObject> gameObjects)
		{
			List<Vector3> vector3s = new List<Vector3>();

			foreach (GameObject gameObject in gameObjects)
			{
				vector3s.Add(gameObject.transform.position);
			}
			toShowList = new List<GameObject>();

			for (int i = gameObjects.Count, index = 0; i > 0; i--, index--, index++)
			{
				int randomIndex = UnityEngine.Random.Range(0, i);
				toShowList.Add(gameObjects [ randomIndex ]);
				gameObjects.RemoveAt(randomIndex);
			}

			for (int i = 0; i < vector3s.Count; i++)
			{
				toShowList[i].transform.position = vector3s[i];
			}
		}

        public Texture2D texChangfangti;
        public Texture2D texYuanzhuti;
        public Texture2D texYuanzhui;
        public Texture2D texZhengfangti;


        public GameObject ti1Ti2Dianchi_texiao;
        public GameObject ti3Dianchi_texiao;

        public GameObject appear1;
        public GameObject appear2;
        public GameObject appear3;
        public GameObject appear4;

        public GameObject dianliang1;
        public GameObject dianliang2;
        public GameObject dianliang3;


        public GameObject jixieShoubi;

        public GameObject fanyingqiOffset;




		/// <summary>
		/// Steps through the four prologue screens, each with its own voice clip, at 0, 9, 15 and
		/// 23 seconds. At 29 seconds it hides the last screen and plays the clip named by
		/// gameIntroduceString. This 29 matches the default waitTime in the StartGame methods.
		/// </summary>
		void prologue () {
			prologue1.SetActive (true);
			var tw = prologue1.transform.Find ("Image");
			// 100 yoyo loops of 0.5 s each keep the image pulsing between its scale and 1.2 for 50
			// seconds.
			tw.transform.DOScale (1.2f, 0.5f).SetLoops (100, LoopType.Yoyo);
			SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT28L4_1");

			SDelayPlayer.DelayDo(() => {
				prologue1.SetActive (false);
				prologue2.SetActive (true);
				var tw2 = prologue2.transform.Find ("Image");
				tw2.transform.DOScale (1.2f, 0.5f).SetLoops (100, LoopType.Yoyo);
				SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT28L4_2");
			}, 9);

			SDelayPlayer.DelayDo(() => {
				prologue2.SetActive (false);
				prologue3.SetActive (true);
				var tw2 = prologue3.transform.Find ("Image");
				tw2.transform.DOScale (1.2f, 0.5f).SetLoops (100, LoopType.Yoyo);
				SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT28L4_3");
			}, 15);

			SDelayPlayer.DelayDo(() => {
				prologue3.SetActive (false);
				prologue4.SetActive (true);
				var tw2 = prologue4.transform.Find ("Image");
				tw2.transform.DOScale (1.2f, 0.5f).SetLoops (100, LoopType.Yoyo);
				SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT28L4_4");
			}, 23);

			SDelayPlayer.DelayDo(() => {
			prologue4.SetActive (false);
				isPrologue = false;
				SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT28L4_5");
			}, 29);
		}

		/// <summary>
		/// Makes the prologue play only once, before the first round outside PK mode.
		/// </summary>
		bool playPrologue = true;

		public GameObject fanyingqi;
		public GameObject itemPreset;
		public GameObject appearSpine;

		bool isReIntroduce = false;
		float reIntroduceTime = 0;

		bool isGameStart = false;

		/// <summary>
		/// Builds round 1 in three timed stages. After waitTime, 29 s when the prologue runs and
		/// 0.5 s otherwise, it resets effects and picks the ids. The slot visuals are then
		/// scheduled with delayTime1, and the round state plus AfterGameInit follow after a further
		/// waitDetalTime.
		/// </summary>
		public void StartGame1()
		{
			float waitDetalTime = 6f;
			float waitTime = 29f;
			// Only the first round played outside PK mode waits out the prologue; any later or PK
			// round starts almost at once.
			if (playPrologue && !isPKModel)
			{
				playPrologue = false;
				prologue ();
			}
			else
			{
				waitDetalTime = 0.5f;
				waitTime = 0.5f;
			}
			// Hides the three dianliang objects and both particle effect objects so that nothing
			// from the previous round stays visible.
			SDelayPlayer.DelayDo(() =>
			{


			dianliang1.SetActive(false);
			dianliang2.SetActive(false);
			dianliang3.SetActive(false);
			ti1Ti2Dianchi_texiao.SetActive(false);
			ti3Dianchi_texiao.SetActive(false);
			isReIntroduce = false;

		PauseTip();
				float delayTime1 = 0;

				List<int> idl = new List<int> ();
				idl.Add (0);
				idl.Add (1);
				idl.Add (2);
				idl.Add (3);

				// The other three ids stay in idl as the pool for the six non-target slots.
				targetID = game1ID;
				idl.Remove (targetID);
				targetIDCount = 3;
				List<int> toshowIDs = new List<int> ();
				for (int i = 0; i < targetIDCount; i++) {
					toshowIDs.Add (targetID);
				}
				// Fills slots 3 to 8 by drawing from the three non-target ids with repetition. An
				// id may therefore appear anywhere from zero to six times, but the target always
				// appears exactly three times.
				for (int i = toshowIDs.Count; i < 9; i++) {
					//idl 顺序 0 1 2 3
					int indexId = UnityEngine.Random.Range (0, idl.Count);
					int otherId = idl [indexId];
					toshowIDs.Add (otherId);
				}
				// Swaps each position with a random one so the three target copies end up at
				// random slots. For example, [2,2,2,0,1,3,0,1,1] might become [0,2,1,1,3,2,0,2,1].
				for (int i = 0; i < toshowIDs.Count; i++) {
					int index = UnityEngine.Random.Range (0, toshowIDs.Count);
					int indexValue = toshowIDs [index];
					toshowIDs [index] = toshowIDs [i];
					toshowIDs [i] = indexValue;
				}
				// fanyingqi is reset to x -812 and slides to x -450 over one second, while dizuo
				// is placed at x 200.
				SDelayPlayer.DelayDo(()=>{
					{
						fanyingqi.transform.localPosition = new Vector3(-812.00f, 0, 0);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T28L4TimukuangRuchang");
						fanyingqi.transform.DOLocalMove (new Vector3(-450f, 0, 0), 1f);
						dizuo.transform.localPosition = new Vector3(200f, 0, 0);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T28L4YuanzhutaiKaiguan");
					}

					{
						for (int i = 0; i < toshowIDs.Count; i++)
						{
							// Each slot plays the animation for its id, and its name is set to the
							// id as a string. OnChoiceGame1, DoTipContent and StopTipContent later
							// recover the id with int.Parse on this name.
							toShowList[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,idAndAnimMap2[toshowIDs[i]],false);
							toShowList[i].name = toshowIDs[i].ToString();

							Image image = toShowList [i].transform.Find ("tip").GetComponent<Image> ();

							int id = toshowIDs [i];
							// The tip sprite and its vertical offset depend on the id. The same
							// four offsets reappear in OnChoiceGame1 to place itemPreset over the
							// slot.
							if (id == 0) {
								image.sprite = Sprite.Create (texChangfangti, new Rect (0, 0, texChangfangti.width, texChangfangti.height), new Vector2 (0.5f, 0.5f));
								image.SetNativeSize ();
								image.transform.localPosition = new Vector3 (2.1f, 91.2f, 0);
							} else if (id == 1) {
								image.sprite = Sprite.Create (texYuanzhuti, new Rect (0, 0, texYuanzhuti.width, texYuanzhuti.height), new Vector2 (0.5f, 0.5f));
								image.SetNativeSize ();
								image.transform.localPosition = new Vector3 (2.1f, 101.9f, 0);
							} else if (id == 2) {
								image.sprite = Sprite.Create (texYuanzhui, new Rect (0, 0, texYuanzhui.width, texYuanzhui.height), new Vector2 (0.5f, 0.5f));
								image.SetNativeSize ();
								image.transform.localPosition = new Vector3 (2.1f, 92.4f, 0);
							} else if (id == 3) {

								image.sprite = Sprite.Create (texZhengfangti, new Rect (0, 0, texZhengfangti.width, texZhengfangti.height), new Vector2 (0.5f, 0.5f));

								image.SetNativeSize ();
								image.transform.localPosition = new Vector3 (2.1f, 74.8f, 0);
							}

						}
					}

				},delayTime1);

				// Every slot starts the round as unused, gameProgress starts at 1 and the target's
				// announcement plays before input is enabled.
				SDelayPlayer.DelayDo(() =>
				{
					itemUsedMap = new Dictionary<GameObject, bool>();

					foreach (GameObject gameObject in toShowList)
					{
						itemUsedMap.Add(gameObject, false);
					}

					gameProgress = 1;

                //播放出去的声音
                SingletonMono<SoundMgr>.Instance.PlayClip(idAnimMap[targetID]);

					AfterGameInit(1);

				}, delayTime1 + waitDetalTime);
			},waitTime);
		}

		/// <summary>
		/// Same three-stage build as StartGame1, but with game2ID as the target and
		/// AfterGameInit(2) at the end.
		/// </summary>
		public void StartGame2()
		{
			float waitDetalTime = 6f;
			float waitTime = 29f;
			if (playPrologue && !isPKModel)
			{
				playPrologue = false;
				prologue ();
			}
			else
			{
				waitDetalTime = 0.5f;
				waitTime = 0.5f;
			}
			SDelayPlayer.DelayDo(() =>
			{
				dianliang1.SetActive(false);
				dianliang2.SetActive(false);
				dianliang3.SetActive(false);
				ti1Ti2Dianchi_texiao.SetActive(false);
				ti3Dianchi_texiao.SetActive(false);

				isReIntroduce = false;

				PauseTip();

				float delayTime1 = 0;

				List<int> idl = new List<int> ();
				idl.Add (0);
				idl.Add (1);
				idl.Add (2);
				idl.Add (3);

				targetID = game2ID;
				idl.Remove (targetID);
				targetIDCount = 3;
				List<int> toshowIDs = new List<int> ();
				for (int i = 0; i < targetIDCount; i++) {
					toshowIDs.Add (targetID);
				}
				for (int i = toshowIDs.Count; i < 9; i++) {
					int indexId = UnityEngine.Random.Range (0, idl.Count);
					int otherId = idl [indexId];
					toshowIDs.Add (otherId);
				}
				for (int i = 0; i < toshowIDs.Count; i++) {
				    int index = UnityEngine.Random.Range (0, toshowIDs.Count);
					int indexValue = toshowIDs [index];
					toshowIDs [index] = toshowIDs [i];
					toshowIDs [i] = indexValue;
				}

				SDelayPlayer.DelayDo(()=>{
					{
						SingletonMono<SoundMgr>.Instance.PlayClip("T28L4TimukuangRuchang");
						fanyingqi.transform.localPosition = new Vector3(-812.00f, 0, 0);
						fanyingqi.transform.DOLocalMove (new Vector3(-450f, 0, 0), 1f);
						dizuo.transform.localPosition = new Vector3(200f, 0, 0);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T28L4YuanzhutaiKaiguan");
					}

					{
						for (int i = 0; i < toshowIDs.Count; i++)
						{
							toShowList[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,idAndAnimMap2[toshowIDs[i]],false);
							toShowList[i].name = toshowIDs[i].ToString();

							Image image = toShowList [i].transform.Find ("tip").GetComponent<Image> ();

							int id = toshowIDs [i];
							if (id == 0) {
								image.sprite = Sprite.Create (texChangfangti, new Rect (0, 0, texChangfangti.width, texChangfangti.height), new Vector2 (0.5f, 0.5f));
								image.SetNativeSize ();
								image.transform.localPosition = new Vector3 (2.1f, 91.2f, 0);
							} else if (id == 1) {
								image.sprite = Sprite.Create (texYuanzhuti, new Rect (0, 0, texYuanzhuti.width, texYuanzhuti.height), new Vector2 (0.5f, 0.5f));
								image.SetNativeSize ();
								image.transform.localPosition = new Vector3 (2.1f, 101.9f, 0);
							} else if (id == 2) {
								image.sprite = Sprite.Create (texYuanzhui, new Rect (0, 0, texYuanzhui.width, texYuanzhui.height), new Vector2 (0.5f, 0.5f));
								image.SetNativeSize ();
								image.transform.localPosition = new Vector3 (2.1f, 92.4f, 0);
							} else if (id == 3) {

								image.sprite = Sprite.Create (texZhengfangti, new Rect (0, 0, texZhengfangti.width, texZhengfangti.height), new Vector2 (0.5f, 0.5f));

								image.SetNativeSize ();
								image.transform.localPosition = new Vector3 (2.1f, 74.8f, 0);
							}

						}
					}
				},delayTime1);

				SDelayPlayer.DelayDo(() =>
				{
					itemUsedMap = new Dictionary<GameObject, bool>();

					foreach (GameObject gameObject in toShowList)
					{
						itemUsedMap.Add(gameObject, false);
					}

					gameProgress = 1;

                //播放出去的声音
                SingletonMono<SoundMgr>.Instance.PlayClip(idAnimMap[targetID]);



					AfterGameInit(2);
				}, delayTime1 + waitDetalTime);
			},waitTime);
		}

		/// <summary>
		/// Same three-stage build as StartGame1, but with game3ID as the target and
		/// AfterGameInit(3) at the end.
		/// </summary>
		public void StartGame3()
		{
			float waitDetalTime = 6f;
			float waitTime = 29f;
			if (playPrologue && !isPKModel)
			{
				playPrologue = false;
				prologue ();
			}
			else
			{
				waitDetalTime = 0.5f;
				waitTime = 0.5f;
			}
			SDelayPlayer.DelayDo(() =>
			{
				dianliang1.SetActive(false);
				dianliang2.SetActive(false);
				dianliang3.SetActive(false);
				ti1Ti2Dianchi_texiao.SetActive(false);
				ti3Dianchi_texiao.SetActive(false);

				isReIntroduce = false;

				PauseTip();

				float delayTime1 = 0;

				List<int> idl = new List<int> ();
				idl.Add (0);
				idl.Add (1);
				idl.Add (2);
				idl.Add (3);

				targetID = game3ID;
				idl.Remove (targetID);
				targetIDCount = 3;
				List<int> toshowIDs = new List<int> ();
				for (int i = 0; i < targetIDCount; i++) {
					toshowIDs.Add (targetID);
				}
				for (int i = toshowIDs.Count; i < 9; i++) {
					int indexId = UnityEngine.Random.Range (0, idl.Count);
					int otherId = idl [indexId];
					toshowIDs.Add (otherId);
				}
				for (int i = 0; i < toshowIDs.Count; i++) {
				    int index = UnityEngine.Random.Range (0, toshowIDs.Count);
					int indexValue = toshowIDs [index];
					toshowIDs [index] = toshowIDs [i];
					toshowIDs [i] = indexValue;
				}

				SDelayPlayer.DelayDo(()=>{
					{
						fanyingqi.transform.localPosition = new Vector3(-812.00f, 0, 0);
						fanyingqi.transform.DOLocalMove (new Vector3(-450f, 0, 0), 1f);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T28L4TimukuangRuchang");
						dizuo.transform.localPosition = new Vector3(200f, 0, 0);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T28L4YuanzhutaiKaiguan");
					}

					{
						for (int i = 0; i < toshowIDs.Count; i++)
						{
							toShowList[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,idAndAnimMap2[toshowIDs[i]],false);
							toShowList[i].name = toshowIDs[i].ToString();

							Image image = toShowList [i].transform.Find ("tip").GetComponent<Image> ();

							int id = toshowIDs [i];
							if (id == 0) {
								image.sprite = Sprite.Create (texChangfangti, new Rect (0, 0, texChangfangti.width, texChangfangti.height), new Vector2 (0.5f, 0.5f));
								image.SetNativeSize ();
								image.transform.localPosition = new Vector3 (2.1f, 91.2f, 0);
							} else if (id == 1) {
								image.sprite = Sprite.Create (texYuanzhuti, new Rect (0, 0, texYuanzhuti.width, texYuanzhuti.height), new Vector2 (0.5f, 0.5f));
								image.SetNativeSize ();
								image.transform.localPosition = new Vector3 (2.1f, 101.9f, 0);
							} else if (id == 2) {
								image.sprite = Sprite.Create (texYuanzhui, new Rect (0, 0, texYuanzhui.width, texYuanzhui.height), new Vector2 (0.5f, 0.5f));
								image.SetNativeSize ();
								image.transform.localPosition = new Vector3 (2.1f, 92.4f, 0);
							} else if (id == 3) {

								image.sprite = Sprite.Create (texZhengfangti, new Rect (0, 0, texZhengfangti.width, texZhengfangti.height), new Vector2 (0.5f, 0.5f));

								image.SetNativeSize ();
								image.transform.localPosition = new Vector3 (2.1f, 74.8f, 0);
							}
						}
					}
				},delayTime1);

				SDelayPlayer.DelayDo(() =>
				{
					itemUsedMap = new Dictionary<GameObject, bool>();

					foreach (GameObject gameObject in toShowList)
					{
						itemUsedMap.Add(gameObject, false);
					}

					gameProgress = 1;

                //播放出去的声音
                SingletonMono<SoundMgr>.Instance.PlayClip(idAnimMap[targetID]);



					AfterGameInit(3);
				}, delayTime1 + waitDetalTime);
			},waitTime);
		}

		bool canChoice = false;

		/// <summary>
		/// Each frame it handles pause, advances SDelayPlayer, runs the repeat-intro timer and
		/// reads arrow and Enter input while choice is enabled. It also counts idle time toward the
		/// hint.
		/// </summary>
		void Update()
		{
			// While paused the cursor is hidden, and the method returns before
			// SDelayPlayer.Update, so the tracker receives no time from this panel until the pause
			// ends.
			if (GetPause())
			{
				if (currentCursor != null && currentCursor.activeSelf)
				{
					currentCursor.SetActive(false);
				}

				return;
			}

			if (currentCursor != null && !currentCursor.activeSelf)
			{
				currentCursor.SetActive(true);
				currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
			}

			SDelayPlayer.Update(Time.deltaTime);

			if (isPrologue)
			{
				return;
			}

			// Subtracting 10 rather than resetting keeps the remainder. For example, a frame that
			// reaches 10.03 s plays the clip and leaves 0.03 s toward the next repeat.
			if (isGameStart) {
				timerCount += Time.deltaTime;
				if (isReIntroduce) {
					reIntroduceTime += Time.deltaTime;
					if (reIntroduceTime > 10) {
						reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
					}
				}
			}

			// Keys pressed in the same frame add up, so Up and Right together ask for a diagonal
			// move. Up and Down together cancel each other, and then nothing happens.
			if (canChoice)
			{
				Vector3 dir = Vector3.zero;

				if (Input.GetKeyDown(KeyCode.UpArrow))
				{
					dir += Vector3.up;
				}

				if (Input.GetKeyDown(KeyCode.DownArrow))
				{
					dir += Vector3.down;
				}

				if (Input.GetKeyDown(KeyCode.RightArrow))
				{
					dir += Vector3.right;
				}

				if (Input.GetKeyDown(KeyCode.LeftArrow))
				{
					dir += Vector3.left;
				}

				//过滤上下左右输入
				if (dir != Vector3.zero)
				{
					// GetNextInputObject returns the current slot when nothing lies in the
					// requested direction, so the select sound and highlight still run in that
					// case.
					GameObject nextController = GetNextInputObject(dir);

					currentChoiceTarget = nextController;
					SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
					HightLightTarget(nextController);
				}

				// Input is locked and the hint is cleared before the choice is handled, so a
				// second Enter cannot start another arm sequence while the tweens run.
				if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
				{
					SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
					SetCannotChoice();
					PauseTip();
					OnChoiceGame1 (currentChoiceTarget);
				}
			}

            // The countdown runs only while tip is on and no hint is showing. isTips, from the
            // base class, must also be true for the hint to fire.
            if (tip&&!doTip)
            {
                tipCurrentTime += Time.deltaTime;
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    //开始提示 
                    doTip = true;
                    DoTipContent();
                }
            }
		}

		/// <summary>
		/// Stops the countdown and removes any visible hint. It is called whenever input is about
		/// to be locked or a round is being rebuilt.
		/// </summary>
		public void PauseTip()
		{
			tip = false;
			doTip = false;
			tipCurrentTime = 0;
			StopTipContent();
		}

		/// <summary>
		/// Restarts the idle countdown from zero without touching any hint already on screen.
		/// </summary>
		public void ReTip()
		{
			tipCurrentTime = 0;
			doTip = false;
			tip = true;
		}

        //游戏1选择目标
        public void OnChoiceGame1(GameObject currentChoiceTarget)
		{
			// Handles Enter on a slot with a chain of tweens. The arm descends and grips a copy of
			// the shape. On a correct pick the copy is carried to fanyingqiOffset; on a wrong one
			// the arm rises and the copy shakes and returns. A slot that has already been used
			// simply re-enables input and does nothing else.
			if (itemUsedMap [currentChoiceTarget]) {
				//不能选择已经使用的物体
				SetCanChoice ();
				return;
			}
			HideAllCursor ();
			SetCannotChoice ();

			// Hides all four appear objects before the arm moves.
			Appear (-1);


			jixieShoubi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"kai",false);

			// The arm is placed at the slot's x and at y 484, the height it always rises back to.
			jixieShoubi.transform.localPosition = new Vector3(currentChoiceTarget.transform.localPosition.x,484.00f,0);

			// Relies on StartGame having renamed each slot to its id.
			int choiceId = int.Parse (currentChoiceTarget.name);
			Spine.AnimationState currentSpineS = currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState;
			currentSpineS.SetAnimation(0,idAndAnimMap2[choiceId],false);
			// Advancing the animation by 1000 seconds jumps it to its final frame, so the slot
			// shows its settled pose at once.
			currentSpineS.Update(1000f);

			currentChoiceTarget.transform.Find("tip").gameObject.SetActive (false);
			//获取ID，播放动画
			bool isCorrect = false;
			if (choiceId == targetID) {
				isCorrect = true;
			}
			//机械手移动 到目标
			//itemPreset拿到机械手上 播放动画 回去 放飞
			itemPreset.transform.parent = dizuo.transform;
			itemPreset.transform.SetAsLastSibling();
			float moveSpeed = 300f;
			float deltaHeight = 170;
			// The arm stops 170 units above the slot for id 3 and 200 units above it for every
			// other id.
			if (choiceId != 3) {
				deltaHeight = 200;
			}
			// The travel time is distance divided by 300 units per second. For example, a slot at
			// local y -100 with id 0 is reached at y 100, a distance of |100 - 484| = 384, which
			// takes 1.28 s. The same moveTime is used for the trip back up.
			float moveTime = Mathf.Abs (currentChoiceTarget.transform.localPosition.y+deltaHeight
				- 484.00f)/moveSpeed;
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L4JixieshouYidong");
			// Once the arm arrives, it plays "guan" half a second later, and itemPreset takes the
			// slot's sprite at the same offset as the slot's tip image.
			jixieShoubi.transform.DOLocalMoveY (currentChoiceTarget.transform.localPosition.y+deltaHeight, moveTime).SetEase(Ease.OutQuad).OnComplete (()=>{
                SingletonMono<SoundMgr>.Instance.StopClip("T28L4JixieshouYidong");
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L4JixieshouZhuaqu");
				SDelayPlayer.DelayDo(() => {
					jixieShoubi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"guan",false);
				},0.5f);

				Image itemImage = itemPreset.GetComponent<Image>();
						if (choiceId == 0) {
							itemImage.sprite = Sprite.Create (texChangfangti, new Rect (0, 0, texChangfangti.width, texChangfangti.height), new Vector2 (0.5f, 0.5f));
							itemImage.SetNativeSize ();
							itemImage.transform.localPosition = currentChoiceTarget.transform.localPosition + new Vector3 (2.1f, 91.2f, 0);
						} else if (choiceId == 1) {
							itemImage.sprite = Sprite.Create (texYuanzhuti, new Rect (0, 0, texYuanzhuti.width, texYuanzhuti.height), new Vector2 (0.5f, 0.5f));
							itemImage.SetNativeSize ();
							itemImage.transform.localPosition = currentChoiceTarget.transform.localPosition + new Vector3 (2.1f, 101.9f, 0);
						} else if (choiceId == 2) {
							itemImage.sprite = Sprite.Create (texYuanzhui, new Rect (0, 0, texYuanzhui.width, texYuanzhui.height), new Vector2 (0.5f, 0.5f));
							itemImage.SetNativeSize ();
							itemImage.transform.localPosition = currentChoiceTarget.transform.localPosition + new Vector3 (2.1f, 92.4f, 0);
						} else if (choiceId == 3) {

							itemImage.sprite = Sprite.Create (texZhengfangti, new Rect (0, 0, texZhengfangti.width, texZhengfangti.height), new Vector2 (0.5f, 0.5f));
							itemImage.SetNativeSize ();
							itemImage.transform.localPosition = currentChoiceTarget.transform.localPosition + new Vector3 (2.1f, 74.8f, 0);
						}
						// One second after the arm arrives, the copy becomes visible and is
						// parented to the arm so it moves with it, and the slot switches to
						// "kong".
						SDelayPlayer.DelayDo(()=>{
						itemPreset.SetActive(true);
						itemPreset.transform.parent = jixieShoubi.transform;

						// The string form of the current track entry is kept so that a wrong
						// answer can restore the slot to this animation later.
						string lastAnimName = currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString();
						currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"kong",false);

						// isCorrect was fixed before the tweens began by comparing the parsed slot
						// id with targetID.
						if (isCorrect) {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T28L4JixieshouYidong");
							jixieShoubi.transform.DOLocalMoveY (484.00f, moveTime).SetEase(Ease.Linear).OnComplete (()=>{
								// The arm jumps to x -663 at the top height, then drops to y 195.
								// placeTime is 289 / 300, about 0.963 s, because 484 - 195 = 289.
								jixieShoubi.transform.localPosition = new Vector3(-663, 484.00f,0);
								float placeTime = Mathf.Abs (-289)/moveSpeed;
								jixieShoubi.transform.DOLocalMoveY (195.00f, placeTime).OnComplete(()=>{
									SingletonMono<SoundMgr>.Instance.StopClip("T28L4JixieshouYidong");
									SetDefaultSpineAnimation(appearSpine);
									// The copy is reparented to fanyingqiOffset and slides over
									// 0.3 s to an offset that depends on its id. Half a second
									// later it is replaced by appearSpine and the matching appear
									// object, since Appear takes the id plus one.
									itemPreset.transform.parent = fanyingqiOffset.transform;
									Vector3 pos = Vector3.zero;
									if (choiceId == 0) {
										pos = new Vector3 (-12.4f,-67.2f, 0);
									} else if (choiceId == 1) {
										pos = new Vector3 (-11.1f,-57.0f, 0);
									} else if (choiceId == 2) {
										pos = new Vector3 (-11.0f,-62.9f, 0);
									} else {
										pos = new Vector3 (-11.9f,-84.5f, 0);
									}
									itemPreset.transform.DOLocalMove (pos, 0.3f);

									SDelayPlayer.DelayDo(()=>{
										itemPreset.SetActive (false);
										if (choiceId == 0) {
											appearSpine.transform.localPosition = new Vector3 (-12.5f, -66.9f, 0);
											Appear (1);
										} else if (choiceId == 1) {
											appearSpine.transform.localPosition = new Vector3 (-11.0f, -57.6f, 0);
											Appear (2);
										} else if (choiceId == 2) {
											appearSpine.transform.localPosition = new Vector3 (-11.0f, -63.3f, 0);
											Appear (3);
										} else {
											appearSpine.transform.localPosition = new Vector3 (-11.0f, -84.2f, 0);
											Appear (4);
										}
										appearSpine.GetComponent<SkeletonGraphic> ().AnimationState.SetAnimation (0, "xiaoshi", false);

										// gameProgress is copied because the arm's return tween
										// can increment it before this 0.3 s callback runs. The
										// copy makes sure the dianliang that lights up matches
										// this delivery.
										var gp = gameProgress;
										SDelayPlayer.DelayDo (() => {
											if (gp == 1) {
												dianliang1.SetActive (true);
											} else if (gp == 2) {
												dianliang2.SetActive (true);
											} else {
												dianliang3.SetActive (true);

											}
										},0.3f);
										// After the first and second deliveries the particle
										// effect is stopped after 1 s and hidden after 2 s through
										// DelayDo components. After the third it keeps playing.
										if (gameProgress != 3) {
                                             SingletonMono<SoundMgr>.Instance.PlayClip("T28L4ZhengqueLizi");
											ti3Dianchi_texiao.SetActive (true);
											ti3Dianchi_texiao.GetComponentInChildren<ParticleSystem> ().Play (true);
											DelayDo (()=>{
												ti3Dianchi_texiao.GetComponentInChildren<ParticleSystem> ().Stop (true);
											},1);
											DelayDo (()=>{
												ti3Dianchi_texiao.SetActive (false);
											},2);
										} else {

                                            SingletonMono<SoundMgr>.Instance.PlayClip("T28L4ZhengqueLizi");
											ti3Dianchi_texiao.SetActive (true);
											ti3Dianchi_texiao.GetComponentInChildren<ParticleSystem> ().Play (true);
										}
									},0.5f);


									// This return tween runs at the same time as the 0.5 s
									// delivery callback. Its completion either finishes the round
									// on the third delivery or marks the slot as used, advances
									// gameProgress and hands control back to the player on the
									// same slot.
									jixieShoubi.transform.DOLocalMoveY (484.00f, placeTime).OnComplete(()=>{
										SingletonMono<SoundMgr>.Instance.StopClip("T28L4JixieshouYidong");


										if (gameProgress == 3) {
											OnAnswerCorrect ();
										} else {
											itemUsedMap [currentChoiceTarget] = true;
											gameProgress += 1;
											currectCount += 1;
                                            if (SingletonMono<SoundMgr>.Instance != null) SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
											isReIntroduce = false;
											reIntroduceTime = 0;
                                             StopSoundDetal();
											SetCanChoice ();
											HightLightTarget (currentChoiceTarget);
											ReTip();
										}
									});

								});
							});
						} else {
							//中途 还原 弄回来
							Vector3 basePosition = itemPreset.transform.position;

							// On a wrong pick the arm rises without delivering anything, and
							// OnAnswerError runs only after it reaches the top.
							SingletonMono<SoundMgr>.Instance.PlayClip("T28L4JixieshouYidong",true);
							jixieShoubi.transform.DOLocalMoveY (484.00f, moveTime).SetEase(Ease.Linear).OnComplete (()=>{
								SingletonMono<SoundMgr>.Instance.StopClip("T28L4JixieshouYidong");
								OnAnswerError ();
							});

							SingletonMono<SoundMgr>.Instance.PlayClip("T28L4CuowuDoudong");
							// The copy shakes for one second, is put back under dizuo and returns
							// over 0.5 s to the world position captured just above.
							itemPreset.transform.DOShakeRotation(1,90,10,90,true).OnComplete(()=>{
								itemPreset.transform.parent = dizuo.transform;
								itemPreset.transform.SetAsLastSibling();
								itemPreset.transform.DOMove(basePosition,0.5f);
							});
							// After 1.5 s the slot is reset to its setup pose, given back the
							// animation recorded in lastAnimName, jumped to its end, and the copy
							// is hidden.
							GameObject g = currentChoiceTarget;
							SDelayPlayer.DelayDo(()=>{
								SetDefaultSpineAnimation(g);
								Spine.AnimationState a = g.GetComponent<SkeletonGraphic> ().AnimationState;
								a.SetAnimation (0, lastAnimName, false);
								a.Update (1000);
								itemPreset.SetActive (false);
							},1.5f);
						}

						},1f);
					});
		}

		/// <summary>
		/// Shows at most one of the four appear objects and enables its BoneFollowerGraphic. Any id
		/// outside 1 to 4, such as the -1 passed from OnChoiceGame1, leaves all four hidden.
		/// </summary>
		public void Appear (int id) {
		    	appear1.SetActive (false);
				appear2.SetActive (false);
				appear3.SetActive (false);
				appear4.SetActive (false);
				if (id == 1) {
					appear1.SetActive (true);
					appear1.GetComponent<BoneFollowerGraphic> ().enabled = true;
				}else if (id == 2) {
					appear2.SetActive (true);
					appear2.GetComponent<BoneFollowerGraphic> ().enabled = true;
				}else if (id == 3) {
					appear3.SetActive (true);
					appear3.GetComponent<BoneFollowerGraphic> ().enabled = true;
				}else if (id == 4) {
					appear4.SetActive (true);
					appear4.GetComponent<BoneFollowerGraphic> ().enabled = true;
				}
		}

		//游戏2选择目标
		public void OnChoiceGame2(GameObject currentChoiceTarget)
		{
			// Only locks choice input; no other behaviour happens for this round type.
			SetCannotChoice();
		}

		//游戏3选择目标
		public void OnChoiceGame3(GameObject currentChoiceTarget)
		{
			SetCannotChoice();
		}

		/// <summary>
		/// Clearing currentCursor also stops Update from showing the cursor again after a pause.
		/// </summary>
		public void HideAllCursor()
		{
			cursor1.SetActive(false);
			currentCursor = null;
		}
		/// <summary>
		/// Ends a round after the third correct delivery. In PK mode it records a win; otherwise it
		/// counts the success and clears ReAnswer. The correct feedback plays at 1 s, and at 2.5 s
		/// the scene fades out, followed 1 s later by NextGame.
		/// </summary>
		public void OnAnswerCorrect()
		{
			isReIntroduce = false;
			reIntroduceTime = 0;
			StopSoundDetal();
			HideAllCursor();
			//结算对象
			//加分，播放动画，
			if (isPKModel)
			{
				PKResult = true;
			}
			else
			{
				currectCount += 1;
				ReAnswer = false;
			}

			float delayTime = 1f;

			SDelayPlayer.DelayDo(() =>
			{
				//播放音效特效之类的
				if (SingletonMono<SoundMgr>.Instance != null)
					SingletonMono<SoundMgr>.Instance.PlayCorrect();

				DoAndDelayShowGameObject (ox_spine, () => { ox_spine.GetComponent<Animator>().Play("dui"); });
			}, delayTime);

			float nextGameDetal = 1.5f;

			SDelayPlayer.DelayDo(() =>
			{
				// No fade-out happens in PK mode or after round 3, because NextGame will not build
				// another round in either case.
				if (gameLayer + 1 <= 3 && !isPKModel)
				{
					DoGameFadeOut ();
				}

				float delayTime2 = 1f;
				//跳转游戏
				SDelayPlayer.DelayDo(() =>
			    {
					NextGame();
				}, delayTime2);

			}, (delayTime + nextGameDetal));
		}

		//新加第一关动画功能
		public void DoGameFadeOut()
		{
            // Reverses the entry tween of the StartGame methods, sliding fanyingqi back to x -812
            // over one second, and plays "guan" on all nine slots.
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L4TimukuangTuichang");
			fanyingqi.transform.DOLocalMove (new Vector3(-812f, 0, 0), 1f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L4YuanzhutaiKaiguan");
			foreach (GameObject o in toShowList) {
				o.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation (0, "guan", false);
			}
		}

		//游戏回答错误
		public void OnAnswerError()
		{

			// In PK mode it records a loss. Otherwise it counts the error and sets ReAnswer so
			// that NextGame replays this round. The next step follows after 1 s, or after 2 s in
			// PK mode.
			StopSoundDetal();
			if (isPKModel)
			{
				PKResult = false;
			}
			else
			{
				errorCount += 1;
				ReAnswer = true;
			}

			SingletonMono<SoundMgr>.Instance.PlayError();
			DoAndDelayShowGameObject(ox_spine, () => { ox_spine.GetComponent<Animator>().Play("cuo"); });
			float gameDetalTime = 1f;
			if (isPKModel)
			{
				gameDetalTime = 2;
			}
			SDelayPlayer.DelayDo(() =>
			{
				//跳转游戏
				NextGame();
			}, gameDetalTime);
		}

		/// <summary>
		/// Holds the looping fade tweens created for a hint so StopTipContent can kill them. It is
		/// null whenever no hint is showing.
		/// </summary>
		List<Tweener> tipTweens = null;

		/// <summary>
		/// Shows the hint for every target-id slot not yet delivered. Each such slot shows its tip
		/// image fading between full and 0.7 alpha, switches to "kong", and the tips sound plays
		/// once.
		/// </summary>
		private void DoTipContent()
		{
            if (tipTweens == null) {
                tipTweens = new List<Tweener> ();
            }
                foreach (GameObject gameObject in toShowList)
                {
                    if (int.Parse(gameObject.name) == targetID && !itemUsedMap[gameObject])
                    {
                        Transform t1 = gameObject.transform.Find("tip");
                        t1.gameObject.SetActive(true);
                        // The colour is reset to opaque white before the infinite yoyo fade
                        // starts, so each hint begins fully visible.
                        t1.GetComponent<Image>().color = Color.white;
                        //添加到TIPS数组，这样可以结束它
                        tipTweens.Add(t1.GetComponent<Image>().DOFade(0.7f, 0.5f).SetLoops(-1, LoopType.Yoyo));
                        Spine.AnimationState s = gameObject.GetComponent<SkeletonGraphic>().AnimationState;
                        s.SetAnimation(0, "kong", false);
                    }
                }


                SingletonMono<SoundMgr>.Instance.PlaySoundTips();

                UnityEngine.Debug.Log("do tip content");
        }

		/// <summary>
		/// Kills every hint tween and restores each slot whose tip is visible: it hides the tip and
		/// jumps the slot to the end of its id animation. Slots whose tip is already hidden are not
		/// touched.
		/// </summary>
		private void StopTipContent()
		{
			if(tipTweens != null)
			{
				for (int i = 0; i < tipTweens.Count; i ++) {
					tipTweens [i].Kill ();
				}
				tipTweens = null;
			}

			foreach (GameObject gameObject in toShowList)
			{
				Transform t1 = gameObject.transform.Find("tip");
				if (t1.gameObject.activeSelf)
				{
					t1.gameObject.SetActive(false);
					Spine.AnimationState s = gameObject.GetComponent<SkeletonGraphic>().AnimationState;
					s.SetAnimation(0, idAndAnimMap2[int.Parse(gameObject.name)], false);
					s.Update(1000);
				}
			}

			UnityEngine.Debug.Log("stop tip content");
		}

		/// <summary>
		/// Only this flag gates arrow and Enter handling in Update.
		/// </summary>
		public void SetCanChoice()
		{
			canChoice = true;
		}

		public void SetCannotChoice()
		{
			canChoice = false;
		}

		/// <summary>
		/// The reset is skipped when the SkeletonGraphic has no skeleton yet.
		/// </summary>
		private void SetDefaultSpineAnimation(GameObject g)
		{
			var spine = g.GetComponent<SkeletonGraphic>();
			if (spine.Skeleton != null)
			{
				spine.Skeleton.SetToSetupPose();
				spine.AnimationState.ClearTracks();
			}
		}
        /// <summary>
        /// A missing DataMgr counts as normal mode. Pk mode also stores the round index, which
        /// NextGame uses to choose the single round to play.
        /// </summary>
        private bool IsPKMode()
        {
            if (SingletonMono<DataMgr>.Instance == null)//由于临时的测试代码原因
            {
                return false;
            }

            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Review:
                case GamePlayModeEnum.DayTask:
                case GamePlayModeEnum.DayTaskRestart:
                    return false;
                case GamePlayModeEnum.Pk:
                    pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Stores the local position each object had the first time it was passed in, and gives
        /// that same stored position to every later call for the object.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            //新功能允许了销毁之后，需要已经缓存销毁对象的位置信息
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            // Each call adds a new DelayPlayer component to the object and leaves the timing and
            // showing to it.
            DelayPlayer d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Like the method above, but no position is recorded or passed.
        /// </summary>
        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Unlike SDelayPlayer, each call adds a DelayPlayer component to this panel's game object,
        /// so these delays are not advanced by the tracker in Update.
        /// </summary>
        DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer d = gameObject.AddComponent<DelayPlayer>();
            return d.DelayDo(action, v);
        }
        /// <summary>
        /// DOTween.KillAll stops every running tween, not only this panel's, before the pause
        /// callback is removed and the tracker's pending states are stopped.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll();
            OtherEx.Clear();
			UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }

        /// <summary>
        /// inputLayerChecks maps a layer number to the objects the cursor can move between on that
        /// layer. lastCheck is the object the cursor is on, and currentLayer is the layer that
        /// holds it.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;
        GameObject lastCheck;
        int currentLayer = -1;
        /// <summary>
        /// Half-angle of the cone searched by GetNextInputObject. At 60 degrees its cosine is 0.5.
        /// </summary>
        float angleOfCheck = 60f;

        void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        //添加一组inputcheck目标
        void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            // Each object is added with AddCheckTarget, which skips objects already on the layer.
            foreach (GameObject gameObject in gameObjects)
            {
                AddCheckTarget(gameObject, layer);
            }
        }


        //添加一个inputcheck目标
        void AddCheckTarget(GameObject gameObject, int layer)
        {

            // The layer's list is created the first time the layer is used.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> gameObjects = inputLayerChecks[layer];

            if (!gameObjects.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer found to contain it and stops searching there.
        /// </summary>
        void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (int i in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[i].Contains(gameObject))
                {
                    inputLayerChecks[i].Remove(gameObject);
                    break;
                }
            }
        }
        /// <summary>
        /// Sum of the absolute components. For example, (3, -4, 0) gives 7, while ChebyshevDistance
        /// gives 4 for the same vector.
        /// </summary>
        float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// For right and left it returns the object with the largest or smallest x, and for the
        /// vertical directions it compares y. The first list entry wins ties, and any other
        /// direction returns null.
        /// </summary>
        GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {

            List<GameObject> gameObjects = inputLayerChecks[layerID];

            if (dir == Vector3.right)
            {
                float tempDeltaValue = gameObjects[0].transform.position.x;
                GameObject result = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float deltaValue = gameObjects[i].transform.position.x;
                    if (deltaValue > tempDeltaValue)
                    {
                        tempDeltaValue = deltaValue;
                        result = gameObjects[i];
                    }
                }

                return result;
            }
            else if (dir == Vector3.left)
            {
                float tempDeltaValue = gameObjects[0].transform.position.x;
                GameObject result = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float deltaValue = gameObjects[i].transform.position.x;
                    if (deltaValue < tempDeltaValue)
                    {
                        tempDeltaValue = deltaValue;
                        result = gameObjects[i];
                    }
                }

                return result;
            }
            else if (dir == Vector3.up)
            {
                float tempDeltaValue = gameObjects[0].transform.position.y;
                GameObject result = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float deltaValue = gameObjects[i].transform.position.y;
                    if (deltaValue < tempDeltaValue)
                    {
                        tempDeltaValue = deltaValue;
                        result = gameObjects[i];
                    }
                }

                return result;
            }
            else if (dir == Vector3.down)
            {
                float tempDeltaValue = gameObjects[0].transform.position.y;
                GameObject result = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float deltaValue = gameObjects[i].transform.position.y;
                    if (deltaValue > tempDeltaValue)
                    {
                        tempDeltaValue = deltaValue;
                        result = gameObjects[i];
                    }
                }

                return result;
            }
            return null;
        }

        /// <summary>
        /// Returns the object on the current layer closest to lastCheck by Chebyshev distance,
        /// leaving out lastCheck itself. A layer with a single object returns null.
        /// </summary>
        GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            float minDis = float.MaxValue;

            GameObject target = null;
            if (gameObjects.Count == 1)
            {
                target = null;
            }
            else
            {
                foreach (GameObject go in gameObjects)
                {
                    if (go != lastCheck)
                    {
                        Vector3 dir = go.transform.position - lastCheck.transform.position;
                        float dis = this.ChebyshevDistance(dir);
                        if (dis < minDis)
                        {
                            minDis = dis;
                            target = go;
                        }
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// The layer becomes the first one that contains g. currentChoiceTarget is set even when no
        /// layer contains it.
        /// </summary>
        void SetDefaultInputObject(GameObject g)
        {
            foreach (int i in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[i].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = i;
                    break;
                }
            }
            currentChoiceTarget = g;
        }

        /// <summary>
        /// When a neighbour exists, the cursor moves to it and the given object is taken out of its
        /// layer. When none exists, nothing changes and null is returned.
        /// </summary>
        GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                HightLightTarget(lastCheck);
                RemoveCheckTarget(gameObject);
            }

            return currentChoiceTarget;
        }

        /// <summary>
        /// Compares squared distances, which gives the same nearest object as true distances
        /// without the square root, and only searches layer 1.
        /// </summary>
        GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 centerP = center.transform.position;
            float minDis = float.MaxValue;

            GameObject target = null;
            List<GameObject> gameObjects = inputLayerChecks[1];

            foreach (GameObject go in gameObjects)
            {
                float dis = Vector3.SqrMagnitude(centerP - go.transform.position);
                if (dis < minDis)
                {
                    minDis = dis;
                    target = go;
                }
            }

            return target;
        }

        /// <summary>
        /// Chooses the closest object whose direction from lastCheck lies within 60 degrees of the
        /// input. If none qualifies, the cursor stays where it is.
        /// </summary>
        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);

            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            // The dot product of two unit vectors is the cosine of the angle between them, so
            // comparing it with cos 60 = 0.5 tests the cone.
            float cosValue = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);

            float minDis = float.MaxValue;

            GameObject target = null;


            foreach (GameObject go in gameObjects)
            {

                if (go != lastCheck)
                {
                    Vector3 deltaDir = go.transform.position - lastCheck.transform.position;

                    Vector3 currentDeltaDir = Vector3.Normalize(deltaDir);

                    float cosValue2 = Vector3.Dot(currentDeltaDir, inputDirection);

                    // For example, with the Right key, a slot at offset (200, 0) gives a dot of 1
                    // and qualifies. A slot at (100, 200) gives 100 / 223.6, about 0.447, and is
                    // skipped even if it is nearer.
                    if (cosValue2 > cosValue)
                    {
                        float dis = Vector3.SqrMagnitude(deltaDir);
                        if (dis < minDis)
                        {
                            minDis = dis;
                            target = go;
                        }
                    }

                }

            }

            if (target != null)
            {
                lastCheck = target;
            }

            // lastCheck is returned in both cases, so the caller always receives a non-null object
            // once a default input object has been set.
            return lastCheck;
        }

        /// <summary>
        /// Deactivates each given object.
        /// </summary>
        void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (GameObject gameObject in gameObjects)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Gives each object's SkeletonGraphic material the Spine premultiplied-alpha shader, the
        /// same one SetDefaultShader sets on a single object.
        /// </summary>
        void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (GameObject gameObject in gameObjects)
            {
                gameObject.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        public void ClearEvents()
        {
            
        }
    }
}
