/*
 * Runs a three-level symbol-ordering puzzle on a Unity UI panel. Each level shows a shuffled row
 * of question items and a differently shuffled row of answer items. The player swaps pairs of
 * answer items, with the arrow keys plus Enter or by dragging one item onto another, until the
 * answer ids match the question ids position by position. Control goes from Start to ShowTitle to
 * NextGame, which runs StartGameN; StartGameN builds both rows and, once the board animation
 * completes, calls AfterGameInit to register drag handlers and navigation targets and to place the
 * highlight. Every swap ends in OnAnswerCorrect or OnAnswerError, and both lead back into
 * NextGame, which advances the level, re-arms the same level through RestartGame, or reports a PK
 * win or loss.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Solraro;

namespace ETHotfix
{
	/// <summary>
	/// Panel behaviour built on GameBasePanel. Start and the level methods dereference the public
	/// GameObject fields directly, so every one must be assigned before Start runs.
	/// </summary>
	public class GamePrimaryT15L1 : GameBasePanel
	{
		public GameObject title;
		public GameObject gameContent;
		public GameObject cursor1;

		public GameObject ox_spine;
		public GameObject bg;

		public GameObject tishiban;
		public GameObject quesition1;
		public GameObject quesition2;
		public GameObject quesition3;

		public GameObject answer1;
		public GameObject answer2;
		public GameObject answer3;

		public GameObject datiban_spine;
		public GameObject guangbiao;
		public GameObject texiao_anim;
		public GameObject cartoonFireBlue;
		public GameObject risingFire;
		public GameObject particlesystem;
		public GameObject glow;

		/// <summary>
		/// Cached by getCanvas on first use.
		/// </summary>
		Canvas canvas;

		/// <summary>
		/// Extra orthographic camera created in Start that renders only layer 10 into a
		/// RenderTexture.
		/// </summary>
		Camera maskCamera;
		GameObject maskCameraObj;

		/// <summary>
		/// Holds 0 before the first level and 1 to 3 while a level runs. NextGame increments it in
		/// normal mode and sets it from pkRound in PK mode; a value above 3 ends the game.
		/// </summary>
		int gameLayer = 0;
		/// <summary>
		/// Replaced with a new empty dictionary on every NextGame call.
		/// </summary>
		Dictionary<GameObject, GameObject> remapCursor;

		/// <summary>
		/// Set true by OnAnswerCorrect in PK mode; the second PK call to NextGame reads it to
		/// report Win or Lose.
		/// </summary>
		bool PKResult = false;
		/// <summary>
		/// Set by OnAnswerError. When NextGame sees it, it calls RestartGame instead of advancing;
		/// RestartGame clears it and re-arms input on the same level.
		/// </summary>
		bool ReAnswer = false;
		bool playPrologue = true;
		bool tip = false; //开启一键提示
		bool doTip = false; //是否需要进行一键提示
		string introduceString = string.Empty;

		float tipCurrentTime = 0; //一键提示的倒计时
		float tipMaxTime = 10; //一键提示的计时上限

		bool playedPK = false; //是否已经播放PK题文件

		/// <summary>
		/// Answer objects in slot order. AfterGameInit highlights toShowList[0] when a level first
		/// becomes playable.
		/// </summary>
		List<GameObject> toShowList;

		/// <summary>
		/// The answer item under the cursor. Enter passes it to OnChoiceGame1, and AfterGameInit
		/// re-highlights it when a level continues.
		/// </summary>
		GameObject currentChoiceTarget;
		GameObject currentCursor;

		Stopwatch stopwatch = new Stopwatch();
		#region Drag
		/// <summary>
		/// Drag handlers for the current level's answer items: level 1 uses the first four, level 2
		/// five, level 3 all six. The EndDrag closures read these fields when the drag ends, so
		/// each field must be assigned before its item can be dropped.
		/// </summary>
		DragContent dragContent1;
		DragContent dragContent2;
		DragContent dragContent3;
		DragContent dragContent4;
		DragContent dragContent5;
		DragContent dragContent6;
		#endregion
		#region Level 1
		public GameObject quesition1_fuhao1;
		public GameObject quesition1_fuhao2;
		public GameObject quesition1_fuhao3;
		public GameObject quesition1_fuhao4;

		public GameObject answer1_fuhao1;
		public GameObject answer1_fuhao2;
		public GameObject answer1_fuhao3;
		public GameObject answer1_fuhao4;
		bool isPrologue = false;

		/// <summary>
		/// Integer ids of the question row, kept index-aligned with quesitionContents. The level is
		/// solved when answerList equals this list at every index.
		/// </summary>
		List<int> quesitionList;
		/// <summary>
		/// Ids of the answer row. Every exchange swaps them together with answerContents, so index
		/// i in both lists always describes the same slot.
		/// </summary>
		List<int> answerList;
		List<GameObject> quesitionContents;
		List<GameObject> answerContents;
		#endregion
		#region Level 2
		public GameObject quesition2_fuhao1;
		public GameObject quesition2_fuhao2;
		public GameObject quesition2_fuhao3;
		public GameObject quesition2_fuhao4;
		public GameObject quesition2_fuhao5;

		public GameObject answer2_fuhao1;
		public GameObject answer2_fuhao2;
		public GameObject answer2_fuhao3;
		public GameObject answer2_fuhao4;
		public GameObject answer2_fuhao5;

		#endregion
		#region Level 3
		public GameObject quesition3_fuhao1;
		public GameObject quesition3_fuhao2;
		public GameObject quesition3_fuhao3;
		public GameObject quesition3_fuhao4;
		public GameObject quesition3_fuhao5;
		public GameObject quesition3_fuhao6;

		public GameObject answer3_fuhao1;
		public GameObject answer3_fuhao2;
		public GameObject answer3_fuhao3;
		public GameObject answer3_fuhao4;
		public GameObject answer3_fuhao5;
		public GameObject answer3_fuhao6;
		#endregion
		/// <summary>
		/// While true, Update replays introduceString every 10 seconds of unpaused play.
		/// </summary>
		bool isReIntroduce = false;
		float reIntroduceTime = 0;

		bool isGameStart = false;

		/// <summary>
		/// Two-step swap state. 0 means no item is picked yet; 1 means lastChoiceTarget is picked
		/// and the next pick completes the exchange.
		/// </summary>
		int pressProgress;
		GameObject lastChoiceTarget;

		/// <summary>
		/// Gates keyboard navigation and Enter in Update. It is cleared as soon as Enter is
		/// pressed, so one press cannot start two swaps.
		/// </summary>
		bool canChoice = false;

		/// <summary>
		/// PK level number from PkQuestionMgr, filled in by IsPKMode. A value of 1 or 2 selects
		/// that level; any other value selects level 3.
		/// </summary>
		int pkRound;
		bool isPKModel = false;

		/// <summary>
		/// First-seen local position of each object passed to DoAndDelayShowGameObject, so later
		/// calls reuse that position rather than a moved one.
		/// </summary>
		Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

		#region New Tip Content
		/// <summary>
		/// Keyboard navigation groups keyed by an int layer; each level puts all its answer items
		/// into layer 1.
		/// </summary>
		Dictionary<int, List<GameObject>> inputLayerChecks;
		/// <summary>
		/// Origin of keyboard navigation; GetNextInputObject measures directions and distances from
		/// this item.
		/// </summary>
		GameObject lastCheck = null;
		/// <summary>
		/// Stays -1 until SetDefaultInputObject finds the layer holding the starting item.
		/// GetNextInputObject and GetNearestCheckTarget index inputLayerChecks with it, so they
		/// need that call first.
		/// </summary>
		int currentLayer = -1;
		/// <summary>
		/// Half-width in degrees of the cone around an arrow-key direction; only items inside it
		/// count as candidates.
		/// </summary>
		float angleOfCheck = 60;
		#endregion
		public GamePrimaryT15L1()
		{
		}

		/// <summary>
		/// Plays the level introduction clip once; OnAnswerCorrect stops it through StopSoundDetal.
		/// </summary>
		public void PlaySoundDetal()
		{
			SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT15L1", false, 1);
		}
		public void playSoundChoiceObjectEnter()
		{
			UnityEngine.Debug.Log("播放可选物体入场的声音");
			SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1);
		}
		public void StopSoundDetal()
		{
			SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT15L1");
		}
		/// <summary>
		/// Walks up from the parent until it reaches a transform with a Canvas, then caches that
		/// Canvas. The loop has no other exit, so an ancestor with a Canvas is required.
		/// </summary>
		Canvas getCanvas()
		{
			if (canvas == null)
			{
				var tempP = gameObject.transform.parent;
				while (true)
				{
					if (tempP.GetComponent<Canvas>() != null)
					{
						break;
					}
					tempP = tempP.transform.parent;
				}
				canvas = tempP.GetComponent<Canvas>();
				return canvas;
			}
			return canvas;
		}
		/// <summary>
		/// Sizes a RectTransform to cover the screen in canvas units. For a 1920x1080 screen and a
		/// scaleFactor of 1.5 the sizeDelta becomes 1280x720.
		/// </summary>
		void FullScreenTarget(GameObject g)
		{
			var r = g.GetComponent<RectTransform>();
			r.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
		}
		protected override void Start()
		{
			// Removes layer 10 from the main camera so objects on that layer are drawn only by the
			// mask camera. That camera's 1280x720 texture is shown through the RawImage at
			// Game/RenderTexture.
			Camera.main.cullingMask &= ~(1 << 10);
			maskCameraObj = new GameObject();
			maskCamera = maskCameraObj.AddComponent<Camera>();
			maskCamera.orthographic = true;
			maskCamera.orthographicSize = 5;
			// Uses the main camera's position so both cameras frame the same area.
			maskCamera.transform.position = Camera.main.transform.position;
			RenderTexture texture = new RenderTexture(1280, 720, 24, RenderTextureFormat.ARGB32);
			maskCamera.targetTexture = texture;
			transform.Find("Game/RenderTexture").GetComponent<UnityEngine.UI.RawImage>().texture = texture;
			maskCamera.cullingMask = 1 << 10;

			// Replaces the shaders of the tick and cross images with custom ones and gives the
			// effect renderers masked particle shaders.
			ox_spine.transform.Find("dui").GetComponent<UnityEngine.UI.Image>().material.shader = Shader.Find("UI/drawDui");
			ox_spine.transform.Find("cuo").GetComponent<UnityEngine.UI.Image>().material.shader = Shader.Find("UI/drawCuo");

			// Every panel and effect starts hidden; the level methods activate them in sequence.
			datiban_spine.SetActive(false);
			guangbiao.SetActive(false);
			cartoonFireBlue.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended MASK");
			risingFire.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended MASK");
			particlesystem.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended MASK");
			glow.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive MASK");
			
			texiao_anim.SetActive(false);
			quesition1.SetActive(false);
			quesition2.SetActive(false);
			quesition3.SetActive(false);
			answer1.SetActive(false);
			answer2.SetActive(false);
			answer3.SetActive(false);

			base.Start();

			isPrologue = false;
			InitLayerChecks();

			// Must be set before the delayed NextGame in ShowTitle, which branches on isPKModel;
			// IsPKMode also fills in pkRound.
			isPKModel = IsPKMode();
			ShowTitle();
		}
		/// <summary>
		/// Restores the standard premultiplied-alpha Spine shader on one SkeletonGraphic.
		/// </summary>
		void SetDefaultShader(GameObject g)
		{
			g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
		}
		/// <summary>
		/// Shows the title with its name clip and background music. After 4 seconds it swaps to the
		/// game content and starts the first level through NextGame.
		/// </summary>
		public void ShowTitle()
		{
			title.SetActive(true);
			SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
			SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT15L1", false, 1f);
			DelayDo(() =>
			{
				title.SetActive(false);
				gameContent.SetActive(true);
				InitAllGameStates();
				NextGame();
			}, 4f);
		}

		public void InitAllGameStates()
		{
		}



		//检索下一关
		//并播放下一关的语音和动画
		public void NextGame()
		{
			// Runs after the title and after every answer. It marks the game as started, resets
			// the tip countdown if tips are on, and then takes one of three paths. If ReAnswer is
			// set, the same level is re-armed through RestartGame. In PK mode the first call plays
			// the one level chosen by pkRound, and every later call reports PKResult to
			// PkQuestionMgr. Otherwise gameLayer steps through 1, 2 and 3, and a fourth call ends
			// the game with GameOverSendScore.
			isGameStart = true;

			remapCursor = new Dictionary<GameObject, GameObject>();
			//开启了一键提示
			if (tip)
			{
				tipCurrentTime = 0;
				doTip = false;
			}
			if (ReAnswer)
			{
				RestartGame();
				return;
			}
			else if (isPKModel)
			{
				// playedPK makes the PK level play only once; the next call, which comes after the
				// answer, goes to the result branch.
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
				gameLayer++;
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
					return;
				}
			}
		}

		//重新回答
		//并播放重新回答的动画
		public void RestartGame()
		{
			// Clears ReAnswer first so later NextGame calls advance normally, then restarts the
			// tip countdown. It re-enters AfterGameInit for the current level with continueGame
			// true, which keeps the existing drag handlers and the current target instead of
			// adding new ones.
			ReAnswer = false;
			PauseTip();
			ReTip();
			AfterGameInit(gameLayer, true);
		}

		/// <summary>
		/// 依据物体的层级高亮物体
		/// </summary>
		/// <param name="defaultTarget">Default target.</param>
		public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
		{
			// Moves the cursor and the highlight frame onto the target and offsets the cursor by
			// (50,-70) local units from the target's centre. It records the target as
			// currentChoiceTarget and moves it last among its siblings so it draws on top.
			if (playEffectChoice)
			{
				SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
			}

			currentCursor = cursor1;
			currentCursor.transform.position = defaultTarget.transform.position;
			guangbiao.transform.position = defaultTarget.transform.position;
			guangbiao.SetActive(true);
			currentCursor.transform.localPosition += new Vector3(50, -70, 0);
			currentChoiceTarget = defaultTarget;
			defaultTarget.transform.SetAsLastSibling();
		}
		/// <summary>
		/// Returns the item in lst closest to slf, other than slf itself, only when its squared
		/// world distance is below 1. An item 0.6 right and 0.6 up gives 0.72 and is returned; one
		/// at 0.8 and 0.8 gives 1.28 and yields null. An empty list, or one holding only slf, also
		/// yields null.
		/// </summary>
		public GameObject GetNearestGameObjectExceptSelf(List<GameObject> lst, GameObject slf)
		{
			float d = float.MaxValue;
			GameObject target = null;
			for (int i = 0; i < lst.Count; i++)
			{
				if (lst[i] != slf)
				{
					Vector3 p = lst[i].transform.position - slf.transform.position;
					float ds = Vector3.SqrMagnitude(p);
					if (ds < d)
					{
						d = ds;
						target = lst[i];
					}
				}
			}
			if (d < 1)
			{
				return target;
			}
			return null;
		}
		/// <summary>
		/// Dos the game progress.
		/// false 表示重新开始
		/// </summary>
		/// <param name="continueGame">If set to <c>true</c> continue game.</param>
		public void DoGameProgress(bool continueGame)
		{
			// With continueGame false, the first entry into a level, it attaches drag handlers to
			// the level's answer items. With continueGame true it only re-enables auto-return and
			// resets each handler's basePosition to where the item now stands, since swaps move
			// items. Each handler is a two-step pick. BeginDrag picks the dragged item. EndDrag
			// either drops it onto the nearest other answer within 1 world unit, completing a
			// swap, or resets its animation and lets auto-return carry it back.
			if (!continueGame)
			{
				//按钮功能设置
				if (gameLayer == 1)
				{
					//按钮功能设置
					dragContent1 = answer1_fuhao1.AddDragEvent().BeginDrag(() =>
					{
						pressProgress = 0;
						OnDragChoiceGame(answer1_fuhao1, Vector3.zero);
					}).EndDrag(()=>
					{
						// When a drop partner is found, auto-return is turned off so the dragged
						// item stays where the swap tween sends it. The partner is then tweened to
						// the dragged item's starting basePosition.
						var target = GetNearestGameObjectExceptSelf(answerContents, answer1_fuhao1);
						if(target != null)
						{
							dragContent1.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent1.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer1_fuhao1.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
					dragContent2 = answer1_fuhao2.AddDragEvent().BeginDrag(() =>
					{
						pressProgress = 0;
						OnDragChoiceGame(answer1_fuhao2,Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer1_fuhao2);
						if (target != null)
						{
							dragContent2.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent2.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer1_fuhao2.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
					dragContent3 = answer1_fuhao3.AddDragEvent().BeginDrag(() =>
					{
						pressProgress = 0;
						OnDragChoiceGame(answer1_fuhao3,Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer1_fuhao3);
						if (target != null)
						{
							dragContent3.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent3.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer1_fuhao3.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
					dragContent4 = answer1_fuhao4.AddDragEvent().BeginDrag(() =>
					{
						pressProgress = 0;
						OnDragChoiceGame(answer1_fuhao4, Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer1_fuhao4);
						if (target != null)
						{
							dragContent4.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent4.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer1_fuhao4.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
				}
				else if (gameLayer == 2)
				{
					//按钮功能设置
					dragContent1 = answer2_fuhao1.AddDragEvent().BeginDrag(() =>
					{
						OnDragChoiceGame(answer2_fuhao1, Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer2_fuhao1);
						if(target != null)
						{
							dragContent1.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent1.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer2_fuhao1.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
					dragContent2 = answer2_fuhao2.AddDragEvent().BeginDrag(() =>
					{
						OnDragChoiceGame(answer2_fuhao2, Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer2_fuhao2);
						if (target != null)
						{
							dragContent2.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent2.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer2_fuhao2.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
					dragContent3 = answer2_fuhao3.AddDragEvent().BeginDrag(() =>
					{
						OnDragChoiceGame(answer2_fuhao3, Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer2_fuhao3);
						if (target != null)
						{
							dragContent3.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent3.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer2_fuhao3.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
					dragContent4 = answer2_fuhao4.AddDragEvent().BeginDrag(() =>
					{
						OnDragChoiceGame(answer2_fuhao4, Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer2_fuhao4);
						if (target != null)
						{
							dragContent4.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent4.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer2_fuhao4.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
					dragContent5 = answer2_fuhao5.AddDragEvent().BeginDrag(() =>
					{
						OnDragChoiceGame(answer2_fuhao5, Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer2_fuhao5);
						if (target != null)
						{
							dragContent5.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent5.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer2_fuhao5.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
				}
				else if (gameLayer == 3)
				{
					//按钮功能设置
					dragContent1 = answer3_fuhao1.AddDragEvent().BeginDrag(() =>
					{
						OnDragChoiceGame(answer3_fuhao1, Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer3_fuhao1);
						if (target != null)
						{
							dragContent1.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent1.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer3_fuhao1.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
					dragContent2 = answer3_fuhao2.AddDragEvent().BeginDrag(() =>
					{
						OnDragChoiceGame(answer3_fuhao2, Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer3_fuhao2);
						if (target != null)
						{
							dragContent2.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent2.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer3_fuhao2.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
					dragContent3 = answer3_fuhao3.AddDragEvent().BeginDrag(() =>
					{
						OnDragChoiceGame(answer3_fuhao3, Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer3_fuhao3);
						if (target != null)
						{
							dragContent3.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent3.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer3_fuhao3.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
					dragContent4 = answer3_fuhao4.AddDragEvent().BeginDrag(() =>
					{
						OnDragChoiceGame(answer3_fuhao4, Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer3_fuhao4);
						if (target != null)
						{
							dragContent4.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent4.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer3_fuhao4.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
					dragContent5 = answer3_fuhao5.AddDragEvent().BeginDrag(() =>
					{
						OnDragChoiceGame(answer3_fuhao5, Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer3_fuhao5);
						if (target != null)
						{
							dragContent5.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent5.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer3_fuhao5.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
					dragContent6 = answer3_fuhao6.AddDragEvent().BeginDrag(() =>
					{
						OnDragChoiceGame(answer3_fuhao6, Vector3.zero);
					}).EndDrag(() =>
					{
						var target = GetNearestGameObjectExceptSelf(answerContents, answer3_fuhao6);
						if (target != null)
						{
							dragContent6.SetAutoBack(false, 0.2f);
							OnDragChoiceGame(target, dragContent6.basePosition);
						}
						else
						{
							SetDefaultSpineAnimation(answer3_fuhao6.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							pressProgress = 0;
						}
					})
						.SetAutoBack(true, 0.2f)
						.SetCanDrag(true);
				}
			}
			else
			{
				if (gameLayer == 1)
				{
					// Swaps have moved the items, so each stored return point is refreshed from
					// the item's current position. Auto-return, which the last drop turned off, is
					// turned back on.
					dragContent1.SetAutoBack(true, 0.2f).basePosition = answer1_fuhao1.transform.position;
					dragContent2.SetAutoBack(true, 0.2f).basePosition = answer1_fuhao2.transform.position;
					dragContent3.SetAutoBack(true, 0.2f).basePosition = answer1_fuhao3.transform.position;
					dragContent4.SetAutoBack(true, 0.2f).basePosition = answer1_fuhao4.transform.position;
				}
				else if (gameLayer == 2)
				{
					dragContent1.SetAutoBack(true, 0.2f).basePosition = answer2_fuhao1.transform.position;
					dragContent2.SetAutoBack(true, 0.2f).basePosition = answer2_fuhao2.transform.position;
					dragContent3.SetAutoBack(true, 0.2f).basePosition = answer2_fuhao3.transform.position;
					dragContent4.SetAutoBack(true, 0.2f).basePosition = answer2_fuhao4.transform.position;
					dragContent5.SetAutoBack(true, 0.2f).basePosition = answer2_fuhao5.transform.position;
				}
				else if (gameLayer == 3)
				{
					dragContent1.SetAutoBack(true, 0.2f).basePosition = answer3_fuhao1.transform.position;
					dragContent2.SetAutoBack(true, 0.2f).basePosition = answer3_fuhao2.transform.position;
					dragContent3.SetAutoBack(true, 0.2f).basePosition = answer3_fuhao3.transform.position;
					dragContent4.SetAutoBack(true, 0.2f).basePosition = answer3_fuhao4.transform.position;
					dragContent5.SetAutoBack(true, 0.2f).basePosition = answer3_fuhao5.transform.position;
					dragContent6.SetAutoBack(true, 0.2f).basePosition = answer3_fuhao6.transform.position;
				}
			}
		}
		/// <summary>
		/// Enables UI raycasts on the current level's answer images so they receive drag events;
		/// SetCannotDrag is the inverse. Any other gameLayer value changes nothing.
		/// </summary>
		public void SetCanDrag()
		{
			if (gameLayer == 1)
			{
				answer1_fuhao1.GetComponent<Image>().raycastTarget = true;
				answer1_fuhao2.GetComponent<Image>().raycastTarget = true;
				answer1_fuhao3.GetComponent<Image>().raycastTarget = true;
				answer1_fuhao4.GetComponent<Image>().raycastTarget = true;
			}
			else if (gameLayer == 2)
			{
				answer2_fuhao1.GetComponent<Image>().raycastTarget = true;
				answer2_fuhao2.GetComponent<Image>().raycastTarget = true;
				answer2_fuhao3.GetComponent<Image>().raycastTarget = true;
				answer2_fuhao4.GetComponent<Image>().raycastTarget = true;
				answer2_fuhao5.GetComponent<Image>().raycastTarget = true;
			}
			else if (gameLayer == 3)
			{
				answer3_fuhao1.GetComponent<Image>().raycastTarget = true;
				answer3_fuhao2.GetComponent<Image>().raycastTarget = true;
				answer3_fuhao3.GetComponent<Image>().raycastTarget = true;
				answer3_fuhao4.GetComponent<Image>().raycastTarget = true;
				answer3_fuhao5.GetComponent<Image>().raycastTarget = true;
				answer3_fuhao6.GetComponent<Image>().raycastTarget = true;
			}
		}
		public void SetCannotDrag()
		{
			if (gameLayer == 1)
			{
				answer1_fuhao1.GetComponent<Image>().raycastTarget = false;
				answer1_fuhao2.GetComponent<Image>().raycastTarget = false;
				answer1_fuhao3.GetComponent<Image>().raycastTarget = false;
				answer1_fuhao4.GetComponent<Image>().raycastTarget = false;
			}
			else if (gameLayer == 2)
			{
				answer2_fuhao1.GetComponent<Image>().raycastTarget = false;
				answer2_fuhao2.GetComponent<Image>().raycastTarget = false;
				answer2_fuhao3.GetComponent<Image>().raycastTarget = false;
				answer2_fuhao4.GetComponent<Image>().raycastTarget = false;
				answer2_fuhao5.GetComponent<Image>().raycastTarget = false;
			}
			else if (gameLayer == 3)
			{
				answer3_fuhao1.GetComponent<Image>().raycastTarget = false;
				answer3_fuhao2.GetComponent<Image>().raycastTarget = false;
				answer3_fuhao3.GetComponent<Image>().raycastTarget = false;
				answer3_fuhao4.GetComponent<Image>().raycastTarget = false;
				answer3_fuhao5.GetComponent<Image>().raycastTarget = false;
				answer3_fuhao6.GetComponent<Image>().raycastTarget = false;
			}
		}
		/// <summary>
		/// The gameLayer parameter hides the field of the same name; it only selects the branch,
		/// while DoGameProgress reads the field. Every branch behaves the same way. A new level
		/// (continueGame false) starts on toShowList[0], and a continued level stays on
		/// currentChoiceTarget. SetDefaultInputObject runs before HightLightTarget so navigation
		/// has a layer and an origin, and input is enabled last.
		/// </summary>
		public void AfterGameInit(int gameLayer, bool continueGame = false)
		{
			DoGameProgress(continueGame);
			ReTip();
			if (gameLayer == 1)
			{
				if (!continueGame)
				{
					SetDefaultInputObject(toShowList[0]);
					HightLightTarget(toShowList[0]);
				}
				else
				{
					SetDefaultInputObject(currentChoiceTarget);
					HightLightTarget(currentChoiceTarget);
				}
			}
			else if (gameLayer == 2)
			{
				if (!continueGame)
				{
					SetDefaultInputObject(toShowList[0]);
					HightLightTarget(toShowList[0]);
				}
				else
				{
					SetDefaultInputObject(currentChoiceTarget);
					HightLightTarget(currentChoiceTarget);
				}
			}
			else if (gameLayer == 3)
			{
				if (!continueGame)
				{
					SetDefaultInputObject(toShowList[0]);
					HightLightTarget(toShowList[0]);
				}
				else
				{
					SetDefaultInputObject(currentChoiceTarget);
					HightLightTarget(currentChoiceTarget);
				}
			}
			SetCanChoice();
		}
		/// <summary>
		/// 初始化随机列表，乱序显示物体的位置
		/// </summary>
		/// <param name="gameObjects"></param>
		public void InitRandomList(List<GameObject> gameObjects)
		{
			// Reorders the given objects at random while keeping the same set of positions. It
			// captures the positions first, then draws objects one at a time at random from those
			// left, and the i-th drawn object takes the i-th original position. The loop runs once
			// per object (k returns to 0 each pass while i counts down), and the removals empty
			// the caller's list. For A, B, C at p1, p2, p3, drawing C, A, B puts C at p1, A at p2
			// and B at p3.
			List<Vector3> poss = new List<Vector3>();
			foreach (var obj in gameObjects)
			{
				poss.Add(obj.transform.position);
			}
			toShowList = new List<GameObject>();
			for (int i = gameObjects.Count, k = 0; k < i; i--, k--, k++)
			{
				int index = UnityEngine.Random.Range(0, i);
				toShowList.Add(gameObjects[index]);
				gameObjects.RemoveAt(index);
			}
			for (int i = 0; i < poss.Count; i++)
			{
				toShowList[i].transform.position = poss[i];
			}
		}

		void prologue()
		{
		}

		/// <summary>
		/// Plays the sound for one question item appearing.
		/// </summary>
		void PlaySoundItemActive()
		{
			SingletonMono<SoundMgr>.Instance.PlayClip("T15L1FuhaoChuxian", false, 1f);
		}

		/// <summary>
		/// 第一关卡
		/// </summary>
		public void StartGame1()
		{
			// Builds level 1. The four question items are shuffled by five random swaps of two
			// distinct slots, moved off-screen, and brought back one at a time. The four answer
			// items are shuffled the same way until their id order differs from the question
			// order. After 3 seconds the answer board animates in; only when that animation
			// completes are the answers shown, registered for navigation and armed through
			// AfterGameInit(1).
			pressProgress = 0;
			guangbiao.SetActive(false);
			isReIntroduce = false;
			PauseTip();

			//这里出题
			quesitionList = new List<int> { 1, 2, 3, 4 };
			// Ids and objects are swapped together, so quesitionList[i] always names the item in
			// quesitionContents[i].
			quesitionContents = new List<GameObject> { quesition1_fuhao1, quesition1_fuhao2, quesition1_fuhao3, quesition1_fuhao4 };
			// Slot positions are captured before the shuffle. Afterwards the item now at index i
			// is placed in slot i, which is what makes the shuffle visible.
			List<Vector3> baseQuesitionPositions = new List<Vector3>();
			baseQuesitionPositions.Add(quesition1_fuhao1.transform.localPosition);
			baseQuesitionPositions.Add(quesition1_fuhao2.transform.localPosition);
			baseQuesitionPositions.Add(quesition1_fuhao3.transform.localPosition);
			baseQuesitionPositions.Add(quesition1_fuhao4.transform.localPosition);
			// Each pass picks two distinct indices, drawing the second again until it differs, and
			// swaps both lists in step.
			for (int i = 0; i < 5; i++)
			{
				int index = UnityEngine.Random.Range(0, quesitionList.Count);
				while (true)
				{
					int chaIndex = UnityEngine.Random.Range(0, quesitionList.Count);
					if (index != chaIndex)
					{
						var temp = quesitionList[index];
						quesitionList[index] = quesitionList[chaIndex];
						quesitionList[chaIndex] = temp;

						var gameObject = quesitionContents[index];
						quesitionContents[index] = quesitionContents[chaIndex];
						quesitionContents[chaIndex] = gameObject;

						break;
					}
				}
			}

			SingletonMono<SoundMgr>.Instance.PlayClip("T15L1LanseTexiao", false, 1f);
			texiao_anim.SetActive(true);
			texiao_anim.GetComponent<Animator>().Play("lizi_weiyi");
			DelayDo(() =>
			{
				texiao_anim.SetActive(false);
			}, 3f);
			for (int i = 0; i < quesitionContents.Count; i++)
			{
				// An x of float.MaxValue hides the item off-screen without deactivating it. Each
				// delayed step puts one item back in its slot and plays its entry animation, at
				// 0.6, 1.1, 1.6 and 2.1 seconds for the four items.
				quesitionContents[i].transform.localPosition = new Vector3(float.MaxValue, 0 ,0);
				// tid copies i so each delayed closure keeps its own index instead of the loop
				// variable's final value.
				int tid = i;
				DelayDo(() =>
				{
					PlaySoundItemActive();
					var spine = quesitionContents[tid].GetComponentInChildren<Spine.Unity.SkeletonGraphic>();
					spine.AnimationState.SetAnimation(0, "ruchang", false);
					quesitionContents[tid].transform.localPosition = baseQuesitionPositions[tid];
				}, (i + 1)*0.5f + 0.1f);
			}
			quesition1.SetActive(true);
			answerList = new List<int> { 1, 2, 3, 4 };
			answerContents = new List<GameObject> { answer1_fuhao1, answer1_fuhao2, answer1_fuhao3, answer1_fuhao4 };
			List<Vector3> baseAnswerPositions = new List<Vector3>();
			baseAnswerPositions.Add(answer1_fuhao1.transform.localPosition);
			baseAnswerPositions.Add(answer1_fuhao2.transform.localPosition);
			baseAnswerPositions.Add(answer1_fuhao3.transform.localPosition);
			baseAnswerPositions.Add(answer1_fuhao4.transform.localPosition);
			// Shuffles again until at least one id differs from the question id at the same index,
			// so a level never starts already solved.
			while (true)
			{
				for (int i = 0; i < 5; i++)
				{
					int index = UnityEngine.Random.Range(0, answerList.Count);
					while (true)
					{
						int chaIndex = UnityEngine.Random.Range(0, answerList.Count);
						if (index != chaIndex)
						{
							var temp = answerList[index];
							answerList[index] = answerList[chaIndex];
							answerList[chaIndex] = temp;

							var gameObject = answerContents[index];
							answerContents[index] = answerContents[chaIndex];
							answerContents[chaIndex] = gameObject;

							break;
						}
					}
				}
				bool isNotSame = false;
				for (int i = 0; i < answerList.Count; i++)
				{
					if (answerList[i] != quesitionList[i])
					{
						isNotSame = true;
					}
				}
				if (isNotSame)
				{
					break;
				}
			}

			for (int i = 0; i < answerContents.Count; i++)
			{
				answerContents[i].transform.localPosition = baseAnswerPositions[i];
			}
			DelayDo(() =>
			{
				// fun is declared as null before it is assigned so the lambda can refer to itself.
				Spine.AnimationState.TrackEntryDelegate fun = null;
				fun = (val) =>
				{
					datiban_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete -= fun;
					answer1.SetActive(true);
					InitLayerChecks();
					var gameObjects = new List<GameObject>();
					toShowList = new List<GameObject>();
					gameObjects.Add(answerContents[0]);
					gameObjects.Add(answerContents[1]);
					gameObjects.Add(answerContents[2]);
					gameObjects.Add(answerContents[3]);
					AddCheckTargets(gameObjects, 1);
					toShowList.Add(answerContents[0]);
					toShowList.Add(answerContents[1]);
					toShowList.Add(answerContents[2]);
					toShowList.Add(answerContents[3]);
					AfterGameInit(1);
				};
				SingletonMono<SoundMgr>.Instance.PlayClip("T15L1TimukuangTanchu", false, 1f);
				datiban_spine.SetActive(true);
				// The handler is attached to the track entry of the non-looping entry animation,
				// so the answers become interactive only after the board has finished entering.
				datiban_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += fun;
				
				PlaySoundDetal();
			}, 3f);
		}
		/// <summary>
		/// 第二关卡
		/// </summary>
		public void StartGame2()
		{
			// Same flow as StartGame1, with five items per row and a 0.45 second stagger, so items
			// reappear from 0.55 to 2.35 seconds. The ids {1,2,3,3,1} repeat, so the solved check
			// compares ids rather than objects: either item with id 1 fills a slot that needs a 1.
			// A shuffle that only exchanges equal ids still matches and is repeated.
			pressProgress = 0;
			guangbiao.SetActive(false);
			isReIntroduce = false;
			PauseTip();

			//这里出题
			quesitionList = new List<int> { 1, 2, 3, 3, 1 };
			quesitionContents = new List<GameObject> { quesition2_fuhao1, quesition2_fuhao2, quesition2_fuhao3, quesition2_fuhao4, quesition2_fuhao5 };
			List<Vector3> baseQuesitionPositions = new List<Vector3>();
			baseQuesitionPositions.Add(quesition2_fuhao1.transform.localPosition);
			baseQuesitionPositions.Add(quesition2_fuhao2.transform.localPosition);
			baseQuesitionPositions.Add(quesition2_fuhao3.transform.localPosition);
			baseQuesitionPositions.Add(quesition2_fuhao4.transform.localPosition);
			baseQuesitionPositions.Add(quesition2_fuhao5.transform.localPosition);
			for (int i = 0; i < 5; i++)
			{
				int index = UnityEngine.Random.Range(0, quesitionList.Count);
				while (true)
				{
					int chaIndex = UnityEngine.Random.Range(0, quesitionList.Count);
					if (index != chaIndex)
					{
						var temp = quesitionList[index];
						quesitionList[index] = quesitionList[chaIndex];
						quesitionList[chaIndex] = temp;

						var gameObject = quesitionContents[index];
						quesitionContents[index] = quesitionContents[chaIndex];
						quesitionContents[chaIndex] = gameObject;

						break;
					}
				}
			}
			SingletonMono<SoundMgr>.Instance.PlayClip("T15L1LanseTexiao", false, 1f);
			texiao_anim.SetActive(true);
			texiao_anim.GetComponent<Animator>().Play("lizi_weiyi");
			DelayDo(() =>
			{
				texiao_anim.SetActive(false);
			}, 3f);

			for (int i = 0; i < quesitionContents.Count; i++)
			{
				quesitionContents[i].transform.localPosition = new Vector3(float.MaxValue, 0 ,0);
				int tid = i;
				DelayDo(() =>
				{
					PlaySoundItemActive();
					var spine = quesitionContents[tid].GetComponentInChildren<Spine.Unity.SkeletonGraphic>();
					spine.AnimationState.SetAnimation(0, "ruchang", false);
					quesitionContents[tid].transform.localPosition = baseQuesitionPositions[tid];
				}, (i + 1)*0.45f + 0.1f);
			}
			quesition2.SetActive(true);
			answerList = new List<int> { 1, 2, 3, 3, 1 };
			answerContents = new List<GameObject> { answer2_fuhao1, answer2_fuhao2, answer2_fuhao3, answer2_fuhao4, answer2_fuhao5};
			List<Vector3> baseAnswerPositions = new List<Vector3>();
			baseAnswerPositions.Add(answer2_fuhao1.transform.localPosition);
			baseAnswerPositions.Add(answer2_fuhao2.transform.localPosition);
			baseAnswerPositions.Add(answer2_fuhao3.transform.localPosition);
			baseAnswerPositions.Add(answer2_fuhao4.transform.localPosition);
			baseAnswerPositions.Add(answer2_fuhao5.transform.localPosition);
			while (true)
			{
				for (int i = 0; i < 5; i++)
				{
					int index = UnityEngine.Random.Range(0, answerList.Count);
					while (true)
					{
						int chaIndex = UnityEngine.Random.Range(0, answerList.Count);
						if (index != chaIndex)
						{
							var temp = answerList[index];
							answerList[index] = answerList[chaIndex];
							answerList[chaIndex] = temp;

							var gameObject = answerContents[index];
							answerContents[index] = answerContents[chaIndex];
							answerContents[chaIndex] = gameObject;

							break;
						}
					}
				}
				bool isNotSame = false;
				for (int i = 0; i < answerList.Count; i++)
				{
					if (answerList[i] != quesitionList[i])
					{
						isNotSame = true;
					}
				}
				if (isNotSame)
				{
					break;
				}
			}

			for (int i = 0; i < answerContents.Count; i++)
			{
				answerContents[i].transform.localPosition = baseAnswerPositions[i];
			}
			DelayDo(() =>
			{
				Spine.AnimationState.TrackEntryDelegate fun = null;
				fun = (val) =>
				{
					// Same completion handler as level 1, with five answer items.
					datiban_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete -= fun;
					answer2.SetActive(true);
					InitLayerChecks();
					var gameObjects = new List<GameObject>();
					toShowList = new List<GameObject>();
					gameObjects.Add(answerContents[0]);
					gameObjects.Add(answerContents[1]);
					gameObjects.Add(answerContents[2]);
					gameObjects.Add(answerContents[3]);
					gameObjects.Add(answerContents[4]);
					AddCheckTargets(gameObjects, 1);
					toShowList.Add(answerContents[0]);
					toShowList.Add(answerContents[1]);
					toShowList.Add(answerContents[2]);
					toShowList.Add(answerContents[3]);
					toShowList.Add(answerContents[4]);
					AfterGameInit(2);
				};
				SingletonMono<SoundMgr>.Instance.PlayClip("T15L1TimukuangTanchu", false, 1f);
				datiban_spine.SetActive(true);
				datiban_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += fun;

				PlaySoundDetal();
			}, 3f);
		}

		/// <summary>
		/// 第三关卡
		/// </summary>
		public void StartGame3()
		{
			// Same flow as StartGame1, with six distinct ids and a 0.4 second stagger, so items
			// reappear from 0.5 to 2.5 seconds.
			pressProgress = 0;
			guangbiao.SetActive(false);
			isReIntroduce = false;
			PauseTip();
			//这里出题
			quesitionList = new List<int> { 1, 2, 3, 4, 5, 6};
			quesitionContents = new List<GameObject> { quesition3_fuhao1, quesition3_fuhao2, quesition3_fuhao3, quesition3_fuhao4, quesition3_fuhao5, quesition3_fuhao6 };
			List<Vector3> baseQuesitionPositions = new List<Vector3>();
			baseQuesitionPositions.Add(quesition3_fuhao1.transform.localPosition);
			baseQuesitionPositions.Add(quesition3_fuhao2.transform.localPosition);
			baseQuesitionPositions.Add(quesition3_fuhao3.transform.localPosition);
			baseQuesitionPositions.Add(quesition3_fuhao4.transform.localPosition);
			baseQuesitionPositions.Add(quesition3_fuhao5.transform.localPosition);
			baseQuesitionPositions.Add(quesition3_fuhao6.transform.localPosition);
			for (int i = 0; i < 5; i++)
			{
				int index = UnityEngine.Random.Range(0, quesitionList.Count);
				while (true)
				{
					int chaIndex = UnityEngine.Random.Range(0, quesitionList.Count);
					if (index != chaIndex)
					{
						var temp = quesitionList[index];
						quesitionList[index] = quesitionList[chaIndex];
						quesitionList[chaIndex] = temp;

						var gameObject = quesitionContents[index];
						quesitionContents[index] = quesitionContents[chaIndex];
						quesitionContents[chaIndex] = gameObject;

						break;
					}
				}
			}
			SingletonMono<SoundMgr>.Instance.PlayClip("T15L1LanseTexiao", false, 1f);
			texiao_anim.SetActive(true);
			texiao_anim.GetComponent<Animator>().Play("lizi_weiyi");
			DelayDo(() =>
			{
				texiao_anim.SetActive(false);
			}, 3f);
			for (int i = 0; i < quesitionContents.Count; i++)
			{
				quesitionContents[i].transform.localPosition = new Vector3(float.MaxValue, 0 ,0);
				int tid = i;
				DelayDo(() =>
				{
					PlaySoundItemActive();
					var spine = quesitionContents[tid].GetComponentInChildren<Spine.Unity.SkeletonGraphic>();
					spine.AnimationState.SetAnimation(0, "ruchang", false);
					quesitionContents[tid].transform.localPosition = baseQuesitionPositions[tid];
				}, (i + 1)*0.4f + 0.1f);
			}
			quesition3.SetActive(true);
			answerList = new List<int> { 1, 2, 3, 4, 5, 6};
			answerContents = new List<GameObject> { answer3_fuhao1, answer3_fuhao2, answer3_fuhao3, answer3_fuhao4, answer3_fuhao5, answer3_fuhao6 };
			List<Vector3> baseAnswerPositions = new List<Vector3>();
			baseAnswerPositions.Add(answer3_fuhao1.transform.localPosition);
			baseAnswerPositions.Add(answer3_fuhao2.transform.localPosition);
			baseAnswerPositions.Add(answer3_fuhao3.transform.localPosition);
			baseAnswerPositions.Add(answer3_fuhao4.transform.localPosition);
			baseAnswerPositions.Add(answer3_fuhao5.transform.localPosition);
			baseAnswerPositions.Add(answer3_fuhao6.transform.localPosition);
			while (true)
			{
				for (int i = 0; i < 5; i++)
				{
					int index = UnityEngine.Random.Range(0, answerList.Count);
					while (true)
					{
						int chaIndex = UnityEngine.Random.Range(0, answerList.Count);
						if (index != chaIndex)
						{
							var temp = answerList[index];
							answerList[index] = answerList[chaIndex];
							answerList[chaIndex] = temp;

							var gameObject = answerContents[index];
							answerContents[index] = answerContents[chaIndex];
							answerContents[chaIndex] = gameObject;

							break;
						}
					}
				}
				bool isNotSame = false;
				for (int i = 0; i < answerList.Count; i++)
				{
					if (answerList[i] != quesitionList[i])
					{
						isNotSame = true;
					}
				}
				if (isNotSame)
				{
					break;
				}
			}

			for (int i = 0; i < answerContents.Count; i++)
			{
				answerContents[i].transform.localPosition = baseAnswerPositions[i];
			}
			DelayDo(() =>
			{
				Spine.AnimationState.TrackEntryDelegate fun = null;
				fun = (val) =>
				{
					// Same completion handler, with six answer items.
					datiban_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete -= fun;
					answer3.SetActive(true);
					InitLayerChecks();
					var gameObjects = new List<GameObject>();
					toShowList = new List<GameObject>();
					gameObjects.Add(answerContents[0]);
					gameObjects.Add(answerContents[1]);
					gameObjects.Add(answerContents[2]);
					gameObjects.Add(answerContents[3]);
					gameObjects.Add(answerContents[4]);
					gameObjects.Add(answerContents[5]);
					AddCheckTargets(gameObjects, 1);
					toShowList.Add(answerContents[0]);
					toShowList.Add(answerContents[1]);
					toShowList.Add(answerContents[2]);
					toShowList.Add(answerContents[3]);
					toShowList.Add(answerContents[4]);
					toShowList.Add(answerContents[5]);
					AfterGameInit(2);
				};
				SingletonMono<SoundMgr>.Instance.PlayClip("T15L1TimukuangTanchu", false, 1f);
				datiban_spine.SetActive(true);
				datiban_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += fun;

				PlaySoundDetal();
			}, 3f);
		}

		/// <summary>
		/// While paused, hides the cursor and skips everything else; when play resumes, the cursor
		/// is shown again and its animation restarted. During play it advances timerCount, replays
		/// the introduction every 10 seconds when isReIntroduce is set, handles navigation and
		/// Enter when canChoice is set, and runs the tip countdown.
		/// </summary>
		void Update()
		{
			if(GetPause())
			{
				if(currentCursor != null && currentCursor.activeSelf)
				{
					currentCursor.SetActive(false);
				}
				return;
			}
			else
			{
				if (currentCursor != null && !currentCursor.activeSelf)
				{
					currentCursor.SetActive(true);
					currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
				}
			}

			if (isPrologue)
			{
				return;
			}
			if (isGameStart)
			{
				timerCount += Time.deltaTime;
				if (isReIntroduce)
				{
					reIntroduceTime += Time.deltaTime;
					if (reIntroduceTime > 10)
					{
						// Subtracting 10 instead of resetting to zero keeps the overshoot: a
						// replay at 10.02 seconds makes the next one due 9.98 seconds later.
						reIntroduceTime -= 10;
						SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);
					}
				}
			}
			if (canChoice)
			{
				// Arrow presses in the same frame add up. Up plus Right gives (1,1,0), which
				// GetNextInputObject normalizes to a 45-degree diagonal; opposite keys cancel to
				// zero and nothing moves.
				var inputDirection = Vector3.zero;
				if (Input.GetKeyDown(KeyCode.UpArrow))
				{
					inputDirection += Vector3.up;
				}
				if (Input.GetKeyDown(KeyCode.DownArrow))
				{
					inputDirection += Vector3.down;
				}
				if (Input.GetKeyDown(KeyCode.RightArrow))
				{
					inputDirection += Vector3.right;
				}
				if (Input.GetKeyDown(KeyCode.LeftArrow))
				{
					inputDirection += Vector3.left;
				}
				if (inputDirection != Vector3.zero)
				{
					// The returned item becomes the current target and is highlighted even when it
					// is unchanged, so a press with nothing in that direction still plays the
					// select sound.
					var nextTarget = GetNextInputObject(inputDirection);
					currentChoiceTarget = nextTarget;
					SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
					HightLightTarget(nextTarget);
				}

				if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
				{
					SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
					// Input is closed before the choice is handled. It reopens only through
					// AfterGameInit once the pick or swap resolves.
					SetCannotChoice();
					PauseTip();
					//判定游戏通过
					if (gameLayer == 1)
					{
						OnChoiceGame1(currentChoiceTarget);
					}
					else if (gameLayer == 2)
					{
						OnChoiceGame1(currentChoiceTarget);
					}
					else if (gameLayer == 3)
					{
						OnChoiceGame1(currentChoiceTarget);
					}
				}
			}

			// Counts only while tips are on and no tip has been shown yet. When tipMaxTime is
			// reached with isTips set, doTip stops the count, so DoTipContent runs once until
			// ReTip or PauseTip resets it.
			if (tip && !doTip)
			{
				tipCurrentTime += Time.deltaTime;
				if (isTips && tipCurrentTime >= tipMaxTime)
				{
					doTip = true;
					DoTipContent();
				}
			}
		}

		/// <summary>
		/// Turns the tip countdown off and resets it; ReTip restarts it from zero.
		/// </summary>
		public void PauseTip()
		{
			tip = false;
			doTip = false;
			tipCurrentTime = 0;

			StopTipContent();
		}
		public void ReTip()
		{
			tipCurrentTime = 0;
			doTip = false;
			tip = true;
		}

		//Level 1 选中物体的处理
		public void OnChoiceGame1(GameObject currentChoiceTarget)
		{
			// On the first pick (pressProgress 0) it flashes the item, remembers it, and calls
			// OnAnswerError only to re-arm input. That sets ReAnswer, NextGame calls RestartGame,
			// and AfterGameInit re-highlights the same item. A second pick on another item swaps
			// the ids and objects at both indices and tweens the two items into each other's
			// positions over 0.5 seconds. The result is checked when the second item's tween
			// completes.
			SetCannotChoice();
			currentChoiceTarget.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shanshuo", true);
			if (pressProgress == 0)
			{
				pressProgress = 1;
				lastChoiceTarget = currentChoiceTarget;
				OnAnswerError();
			}
			else
			{
				pressProgress = 0;
				if (lastChoiceTarget != currentChoiceTarget)
				{
					SingletonMono<SoundMgr>.Instance.PlayClip("T15L1FuhaoDuihuan", false, 1f);

					var index1 = answerContents.IndexOf(lastChoiceTarget);
					var index2 = answerContents.IndexOf(currentChoiceTarget);
					var temp = answerList[index1];
					answerList[index1] = answerList[index2];
					answerList[index2] = temp;

					var gameObject = answerContents[index1];
					answerContents[index1] = answerContents[index2];
					answerContents[index2] = gameObject;

					// Both destinations are read before either tween starts: the second item goes
					// to the first item's position, and the first goes to where the second stands
					// now.
					var basePosition = lastChoiceTarget.transform.position;
					lastChoiceTarget.transform.SetAsLastSibling();
					currentChoiceTarget.transform.SetAsLastSibling();
					Tweener tweener = null;
					tweener = currentChoiceTarget.transform.DOMove(basePosition, 0.5f).SetEase(Ease.OutQuad);
					lastChoiceTarget.transform.DOMove(currentChoiceTarget.transform.position, 0.5f).SetEase(Ease.OutQuad);

					// Only the second item's tween reports completion; both tweens last 0.5
					// seconds, so they end together.
					tweener.OnComplete(
						() =>
						{
							SetDefaultSpineAnimation(currentChoiceTarget.transform.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							SetDefaultSpineAnimation(lastChoiceTarget.transform.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							// This assigns the captured parameter, not the field. HightLightTarget
							// updates the field two lines later, leaving the cursor on the
							// first-picked item in its new position.
							currentChoiceTarget = lastChoiceTarget;	//交换之前缓存的选择对象
							lastCheck = currentChoiceTarget;
							HightLightTarget(currentChoiceTarget);

							// The flag becomes true if any slot's id differs from the question;
							// the answer is correct only when none differ. With question ids
							// 1,2,3,3,1, an answer row of 1,2,3,3,1 is correct even if the two
							// id-3 items were exchanged.
							bool isTureAnswer = false;
							for (int i = 0; i < answerList.Count; i++)
							{
								if (answerList[i] != quesitionList[i])
								{
									isTureAnswer = true;
								}
							}
							if (!isTureAnswer)
							{
								OnAnswerCorrect();
							}
							else
							{
								OnAnswerError();
							}
						});
				}
				else
				{
					// Picking the same item twice stops its flash and re-arms input without a
					// swap.
					SetDefaultSpineAnimation(currentChoiceTarget.transform.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
					OnAnswerError();
				}
			}
		}
		/// <summary>
		/// Drag version of OnChoiceGame1. BeginDrag calls it with the dragged item and a zero
		/// position; that is the first step, so the position is not used. EndDrag calls it with the
		/// drop partner and the dragged item's stored basePosition; the partner tweens to that
		/// start point and the dragged item to the partner's position. On the first step it
		/// highlights the item directly and does not go through OnAnswerError.
		/// </summary>
		public void OnDragChoiceGame(GameObject currentChoiceTarget, Vector3 basePosition)
		{
			if (pressProgress == 0)
			{
				HightLightTarget(currentChoiceTarget);
				pressProgress = 1;
				currentChoiceTarget.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shanshuo", true);
				lastChoiceTarget = currentChoiceTarget;
			}
			else
			{
				pressProgress = 0;
				if (lastChoiceTarget != currentChoiceTarget)
				{
					currentChoiceTarget.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shanshuo", true);
					lastChoiceTarget.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shanshuo", true);

					var index1 = answerContents.IndexOf(lastChoiceTarget);
					var index2 = answerContents.IndexOf(currentChoiceTarget);
					var temp = answerList[index1];
					answerList[index1] = answerList[index2];
					answerList[index2] = temp;

					var gameObject = answerContents[index1];
					answerContents[index1] = answerContents[index2];
					answerContents[index2] = gameObject;

					var currentPosition = currentChoiceTarget.transform.position;
					lastChoiceTarget.transform.SetAsLastSibling();
					currentChoiceTarget.transform.SetAsLastSibling();
					Tweener tweener = null;
					tweener = currentChoiceTarget.transform.DOMove(basePosition, 0.5f).SetEase(Ease.OutQuad);
					lastChoiceTarget.transform.DOMove(currentPosition, 0.5f).SetEase(Ease.OutQuad);

					tweener.OnComplete(
						() =>
						{
							SetDefaultSpineAnimation(currentChoiceTarget.transform.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							SetDefaultSpineAnimation(lastChoiceTarget.transform.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
							currentChoiceTarget = lastChoiceTarget;	//交换之前缓存的选择对象
							lastCheck = currentChoiceTarget;
							HightLightTarget(currentChoiceTarget);

							bool isTureAnswer = false;
							for (int i = 0; i < answerList.Count; i++)
							{
								if (answerList[i] != quesitionList[i])
								{
									isTureAnswer = true;
								}
							}
							if (!isTureAnswer)
							{
								OnAnswerCorrect();
							}
							else
							{
								OnAnswerError();
							}
						});
				}
				else
				{
					SetDefaultSpineAnimation(currentChoiceTarget.transform.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().gameObject);
					OnAnswerError();
				}
			}
		}

		/// <summary>
		/// Hides the cursor and clears currentCursor, so Update's pause handling leaves it alone
		/// until HightLightTarget sets it again.
		/// </summary>
		public void HideAllCursor()
		{
			cursor1.SetActive(false);
			currentCursor = null;
		}

		/// <summary>
		/// Stops the introduction replay and its clip, hides the cursor, and records the result:
		/// PKResult in PK mode, otherwise currectCount is incremented and ReAnswer cleared. Timed
		/// from the call: at 0.5 seconds the correct sound and the tick animation play. At 2.0
		/// seconds, outside PK mode and below level 3, the board slides out. At 3.0 seconds
		/// NextGame runs.
		/// </summary>
		public void OnAnswerCorrect()
		{
			isReIntroduce = false;
			reIntroduceTime = 0;
			StopSoundDetal();

			HideAllCursor();

			if (isPKModel)
			{
				PKResult = true;
			}
			else
			{
				currectCount++;
				ReAnswer = false;
			}

			var correctTime = 0.5f;
			DelayDo(() =>
			{
				SingletonMono<SoundMgr>.Instance.PlayCorrect();
				ox_spine.GetComponent<Animator>().Play("dui");
			}, correctTime);

			var nextTime = 1.5f;
			DelayDo(() =>
			{
				// gameLayer + 1 <= 3 limits the exit animation to levels 1 and 2.
				if (gameLayer + 1 <= 3 && !isPKModel)
				{
					SingletonMono<SoundMgr>.Instance.PlayClip("T15L1TimukuangTuichang", false, 1f);
					if (gameLayer == 1)
					{
						// The items are copied into locals because NextGame, 1 second later,
						// starts the next level and replaces quesitionContents. The hides, 1.5 to
						// 2.5 seconds after this point, come after that and must still reach the
						// old level's items.
						var g1 = quesitionContents[0];
						var g2 = quesitionContents[1];
						var g3 = quesitionContents[2];
						var g4 = quesitionContents[3];
						DelayDo(()=>
						{
							g1.SetActive(false);
						}, 1.5f);
						DelayDo(()=>
						{
							g2.SetActive(false);
						}, 1.9f);
						DelayDo(()=>
						{
							g3.SetActive(false);
						}, 2.2f);
						DelayDo(()=>
						{
							g4.SetActive(false);
						}, 2.5f);
						// Slides the board down to y -430 over 0.8 seconds, then hides it and sets
						// it back to y -165 so the next level's board starts from there.
						datiban_spine.transform.DOLocalMove(new Vector3(0, -430, 0), 0.8f).OnComplete(() =>
						{
							datiban_spine.SetActive(false);
							datiban_spine.transform.localPosition = new Vector3(0, -165, 0);
							answer1.SetActive(false);
						});
					}
					else
					{
						// This branch covers level 2, whose row has five items.
						var g1 = quesitionContents[0];
						var g2 = quesitionContents[1];
						var g3 = quesitionContents[2];
						var g4 = quesitionContents[3];
						var g5 = quesitionContents[4];
						DelayDo(()=>
						{
							g1.SetActive(false);
						}, 1.5f);
						DelayDo(() =>
						{
							g2.SetActive(false);
						}, 2f);
						DelayDo(() =>
						{
							g3.SetActive(false);
						}, 2.2f);
						DelayDo(() =>
						{
							g4.SetActive(false);
						}, 2.4f);
						DelayDo(() =>
						{
							g5.SetActive(false);
						}, 2.6f);
						datiban_spine.transform.DOLocalMove(new Vector3(0, -430, 0), 0.8f).OnComplete(() =>
						{
							datiban_spine.SetActive(false);
							datiban_spine.transform.localPosition = new Vector3(0, -165, 0);
							answer2.SetActive(false);
						});
					}
				}
				var endTime = 1;
				DelayDo(()=> 
				{
					NextGame();
				}, endTime);
			}, correctTime + nextTime);
		}

		/// <summary>
		/// Sets ReAnswer in both modes and calls NextGame, which therefore re-enters the current
		/// level through RestartGame rather than advancing. It serves both a wrong swap and the
		/// first half of a pick.
		/// </summary>
		public void OnAnswerError()
		{
			if (isPKModel)
			{
				ReAnswer = true;
			}
			else
			{
				ReAnswer = true;
			}
			NextGame();
		}

		#region Tip Content

		/// <summary>
		/// Only logs; runs once each time the tip countdown expires.
		/// </summary>
		void DoTipContent()
		{
			UnityEngine.Debug.Log("do tip content");
		}

		void StopTipContent()
		{
			UnityEngine.Debug.Log("stop tip content");
		}

		#endregion
		/// <summary>
		/// Reopens keyboard choice and turns drag raycasts on for the current level.
		/// </summary>
		public void SetCanChoice()
		{
			canChoice = true;
			SetCanDrag();
		}
		/// <summary>
		/// Closes keyboard choice only; drag raycasts stay as they were.
		/// </summary>
		public void SetCannotChoice()
		{
			canChoice = false;
		}

		#region Common
		/// <summary>
		/// Resets the skeleton to its setup pose and clears all animation tracks, which stops the
		/// looping "shanshuo" flash. Nothing happens when the skeleton is not yet built.
		/// </summary>
		void SetDefaultSpineAnimation(GameObject g)
		{
			Spine.Unity.SkeletonGraphic sg = g.GetComponent<Spine.Unity.SkeletonGraphic>();
			if (sg.Skeleton != null)
			{
				sg.Skeleton.SetToSetupPose();
				sg.AnimationState.ClearTracks();
			}
		}
		/// <summary>
		/// Returns true only for Pk play mode, and in that case also stores the PK level index in
		/// pkRound. Review, daily-task and any other mode return false and play all three levels.
		/// </summary>
		bool IsPKMode()
		{
			switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
			{
				case GamePlayModeEnum.Review:
				case GamePlayModeEnum.DayTask:
				case GamePlayModeEnum.DayTaskRestart:
					return false;
				case GamePlayModeEnum.Pk:
					{
						pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
						return true;
					}
				default:
					return false;
			}
		}
		/// <summary>
		/// Stores g's local position on its first use. It then passes that position and the action
		/// to a new DelayPlayer component on g, so later calls keep using the first position.
		/// </summary>
		void DoAndDelayShowGameObject(GameObject g, Action action)
		{
			if (doAndDelayShowGameObjectDictionary == null)
			{
				doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
			}
			if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
			{
				doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
			}
			var delayPlayer = g.AddComponent<DelayPlayer>();
			delayPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
		}
		/// <summary>
		/// Works like DoAndDelayShowGameObject but passes no stored position.
		/// </summary>
		void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
		{
			var delayPlayer = g.AddComponent<DelayPlayer>();
			delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
		}
		/// <summary>
		/// 添加一个帮助类
		/// </summary>
		/// <param name="action"></param>
		/// <param name="v"></param>
		/// <returns></returns>
		DelayPlayer DelayDo(System.Action action, float v)
		{
			// Each call adds a separate DelayPlayer component to this object, hands it the action
			// and the delay in seconds, and returns what DelayPlayer.DelayDo returns.
			DelayPlayer delayPlayer = gameObject.AddComponent<DelayPlayer>();
			return delayPlayer.DelayDo(action, v);
		}
		#endregion

		/// <summary>
		/// Kills every DOTween tween, not only this panel's. It also destroys the mask camera
		/// object created in Start before unloading unused assets.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			DOTween.KillAll();
			OtherEx.Clear();
			UnityEngine.Object.Destroy(maskCameraObj);
			Resources.UnloadUnusedAssets();
		}

		#region New Tip Content

		/// <summary>
		/// Discards all navigation groups; each level calls it before registering its own answer
		/// items.
		/// </summary>
		void InitLayerChecks()
		{
			inputLayerChecks = new Dictionary<int, List<GameObject>>();
		}
		/// <summary>
		/// 在物体集合中通过指定层级添加检测物体
		/// </summary>
		/// <param name="gameObjects"></param>
		/// <param name="layer"></param>
		void AddCheckTargets(List<GameObject> gameObjects, int layer)
		{
			foreach (var g in gameObjects)
			{
				AddCheckTarget(g, layer);
			}
		}
		/// <summary>
		/// Creates the layer's list on first use and ignores an object already in it, so repeated
		/// registration adds no duplicates.
		/// </summary>
		void AddCheckTarget(GameObject gameObject, int layer)
		{
			if (!inputLayerChecks.ContainsKey(layer))
			{
				inputLayerChecks.Add(layer, new List<GameObject>());
			}
			var gs = inputLayerChecks[layer];
			if (!gs.Contains(gameObject))
			{
				inputLayerChecks[layer].Add(gameObject);
			}
		}
		/// <summary>
		/// 移除检测对象
		/// </summary>
		/// <param name="gameObject"></param>
		void RemoveCheckTarget(GameObject gameObject)
		{
			// Removes the object from the first layer that holds it and stops there.
			foreach (var i in inputLayerChecks.Keys)
			{
				if (inputLayerChecks[i].Contains(gameObject))
				{
					inputLayerChecks[i].Remove(gameObject);
					break;
				}
			}
		}
		/// <summary>
		/// 查询最近的检测物体
		/// 如果只有一个物体在集合当中返回空
		/// 如果多个物体则返回集合内距离最近的非上一个目标的物体
		/// 如果返回的物体为空则表示未取到对象
		/// </summary>
		/// <param name="gameObject"></param>
		/// <returns></returns>
		GameObject GetNearestCheckTarget(GameObject gameObject)
		{
			// Does not use its parameter; it measures from lastCheck within currentLayer. It
			// returns the closest other item by squared distance, or null when the layer holds one
			// item or none.
			var g = inputLayerChecks[currentLayer];
			float minDis = float.MaxValue;
			GameObject retGameObject = null;

			if (g.Count == 1)
			{
				retGameObject = null;
			}
			else
			{
				foreach (var go in g)
				{
					if (go != lastCheck)
					{
						var diff = go.transform.position - lastCheck.transform.position;
						var dis = UnityEngine.Vector3.SqrMagnitude(diff);
						if (dis < minDis)
						{
							minDis = dis;
							retGameObject = go;
						}
					}
				}
			}
			return retGameObject;
		}
		/// <summary>
		/// 设置默认输入方向上的检测物体（第一个）
		/// </summary>
		/// <param name="g"></param>
		void SetDefaultInputObject(GameObject g)
		{
			// Sets lastCheck and currentLayer from the first layer that contains g.
			// currentChoiceTarget becomes g even when no layer holds it; in that case lastCheck
			// and currentLayer keep their previous values.
			foreach (var i in inputLayerChecks.Keys)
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
		/// 用于检测游戏胜利条件的函数
		/// 取该物体最近的目标并将该目标返回作为当前选中目标
		/// 被返回的目标从当前集合中移除
		/// </summary>
		/// <param name="gameObject"></param>
		/// <returns></returns>
		GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
		{
			// On success it highlights the nearest item, makes it the navigation origin, and
			// removes the passed object from its layer. On null nothing else changes.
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
		/// 通过输入方向返回下一个变化的物体
		/// 输入方向垂直的不在范围内的物体不返回
		/// 只有返回不等于输入目标的时候才设置lastCheck
		/// 输入方向误差角度通过angleOfCheck设置
		/// </summary>
		/// <param name="inputDirection">Input direction.</param>
		/// <returns></returns>
		GameObject GetNextInputObject(UnityEngine.Vector3 inputDirection)
		{
			// Among the items of currentLayer other than lastCheck, picks the closest one whose
			// direction from lastCheck lies within angleOfCheck of the input. At 60 degrees the
			// cosine limit is 0.5. Pressing Right, an item at offset (2,1) has dot 0.89 and
			// qualifies, while one at (1,2) has dot 0.45 and is ignored. With no candidate it
			// returns lastCheck unchanged, so the cursor stays where it is.
			inputDirection = UnityEngine.Vector3.Normalize(inputDirection);
			var g = inputLayerChecks[currentLayer];
			//算出弧度
			float minAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
			float minDis = float.MaxValue;
			GameObject retGameObject = null;
			foreach (var go in g)
			{
				if (go != lastCheck)
				{
					var diff = go.transform.position - lastCheck.transform.position;
					var forward = UnityEngine.Vector3.Normalize(diff);
					//每个弧度的差值，根据点积获得
					var dot = UnityEngine.Vector3.Dot(forward, inputDirection);
					//比预期弧度大的时候选用
					if (dot > minAngle)
					{
						var dis = UnityEngine.Vector3.SqrMagnitude(diff);
						if (dis < minDis)
						{
							minDis = dis;
							retGameObject = go;
						}
					}
				}
			}
			if (retGameObject != null)
			{
				lastCheck = retGameObject;
			}
			return lastCheck;
		}

		/// <summary>
		/// Deactivates every object in the list.
		/// </summary>
		void HideGameObjects(List<GameObject> gameObjects)
		{
			foreach (var g in gameObjects)
			{
				g.SetActive(false);
			}
		}
		/// <summary>
		/// Applies the standard premultiplied-alpha Spine shader to each object's SkeletonGraphic.
		/// </summary>
		void SetDefaultShaders(List<GameObject> gameObjects)
		{
			foreach (var g in gameObjects)
			{
				g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
			}
		}
		#endregion
	}
}
