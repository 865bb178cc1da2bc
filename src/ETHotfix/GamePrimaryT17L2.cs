/*
 * Runs a three-level tile-rotation puzzle on a 3x3 board. Each level picks one of three prepared
 * boards and scrambles its nine tiles by random quarter turns. The player turns tiles by clicking
 * them, or by moving a cursor with the arrow keys and pressing Enter, until every tile that counts
 * for the solution sits in an accepted orientation. A solved board plays the character's walk
 * animation; the handlers at the end then call OnAnswerCorrect, which advances through NextGame.
 * Per-tile state lives in parallel id-keyed dictionaries that each StartGame method rebuilds.
 */
using DG.Tweening;
using RotateMode = DG.Tweening.RotateMode;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Solraro;
using Random = UnityEngine.Random;

namespace ETHotfix
{
	/// <summary>
	/// isPause, isTips, currectCount, errorCount, timerCount and GameOverSendScore are not declared
	/// here and come from GameBasePanel.
	/// </summary>
	public class GamePrimaryT17L2 : GameBasePanel
	{
		public GameObject title;
		public GameObject gameContent;
		public GameObject cursor1;
		public GameObject ox_spine;
		public GameObject bg;
		public GameObject daolu;
		public GameObject kuang;
		public GameObject rukou;
		public GameObject chukou;
		private Canvas canvas;
		public GameObject caidai;
		/// <summary>
		/// Current level: 0 before the first NextGame and 1 to 3 while playing. In normal mode a
		/// value past 3 ends the session; in PK mode it is set directly from pkRound.
		/// </summary>
		private int gameLayer = 0;
		private Dictionary<GameObject, GameObject> remapCursor;
		private bool PKResult;
		private bool ReAnswer;
		[Header("轮点轮到提示")]
		private bool isPrologue = false;//是否是开场白
		[Header("是否有轻点轮到提醒10秒")]
		private float tipMaxTime = 10f;//轻点轮到提醒10秒
		/// <summary>
		/// Idle-hint timer. tip arms the countdown, tipCurrentTime counts up in Update, and doTip
		/// latches so DoTipContent fires once per arming.
		/// </summary>
		private bool tip;
		private bool doTip;
		private float tipCurrentTime;
		private bool playedPK = false;
		/// <summary>
		/// True only until the first StartGame call, which then waits 4 s so the board appears
		/// after the 4 s title card.
		/// </summary>
		private bool isFirstStart = true;
		/// <summary>
		/// The nine tiles of the current board in id order 1 to 9. toShowList[0] (tile 1) is where
		/// the cursor starts on a fresh level.
		/// </summary>
		private List<GameObject> toShowList;
		/// <summary>
		/// While true, Update replays introduceString every isReIntroduceTimeWindow seconds. The
		/// StartGame delayed callbacks and OnAnswerCorrect turn it off.
		/// </summary>
		private bool isReIntroduce;
		private float reIntroduceTime;
		private bool isGameStart;
		private bool canChoice;
		/// <summary>
		/// PK level number from PkQuestionMgr, read only in PK mode: 1 and 2 pick those levels, and
		/// any other value picks level 3.
		/// </summary>
		private int pkRound;
		private bool isPKModel;
		public GameObject prologue_tumeimei;
		public GameObject p1;
		public GameObject p2;
		public GameObject p3;
		public GameObject p4;
		public GameObject p5;
		public GameObject p6;
		public GameObject p7;
		public GameObject p8;
		public GameObject p9;
		public GameObject prologueObj;
		public GameObject game1_1_Obj;
		public GameObject game1_2_Obj;
		public GameObject game1_3_Obj;
		public GameObject game2_1_Obj;
		public GameObject game2_2_Obj;
		public GameObject game2_3_Obj;
		public GameObject game3_1_Obj;
		public GameObject game3_2_Obj;
		public GameObject game3_3_Obj;
		public GameObject renwu_Tumeimei;
		public GameObject renwu_Xiongguo;
		public GameObject renwu_Hutao;
		/// <summary>
		/// Tile id to quarter-turn state in the range 1 to 4. A value of 1 is the state that always
		/// counts as correct.
		/// </summary>
		private Dictionary<int, int> idValueMap;
		private Dictionary<GameObject, int> gameObjectIdMap;
		private Dictionary<int, GameObject> idGameObjectMap;
		/// <summary>
		/// Tile id to whether that tile is checked when deciding success. Tiles mapped to false may
		/// end up in any orientation.
		/// </summary>
		private Dictionary<int, bool> idUsefulMap;
		/// <summary>
		/// Tile id to whether state 3, half a turn from state 1, is also accepted for that tile.
		/// </summary>
		private Dictionary<int, bool> idReflectMap;
		/// <summary>
		/// Guards against starting a second rotation while one is still animating, so idValueMap
		/// changes in step with the visible turns.
		/// </summary>
		private Dictionary<GameObject, bool> gameObjectIsTweening;
		/// <summary>
		/// The prologue plays only on the first StartGame1 outside PK mode; the delayed callback
		/// clears this so it never repeats.
		/// </summary>
		private bool playPrologue = true;
		private string gameIDString = string.Empty;//当前游戏的ID
		public void PlaySoundDetal()
		{
			SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT17L2");
		}
		public void playSoundChoiceObjectEnter(){
			Debug.Log("播放可选物体入场的声音");
			SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
		}

		string introduceString = string.Empty;
		public void StopSoundDetal()
		{
			SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT17L2");
		}
		/// <summary>
		/// Walks up the parents until one has a Canvas, then caches it. An ancestor with a Canvas
		/// is required: the loop has no other stop.
		/// </summary>
		Canvas getCanvas()
		{
			if (canvas == null)
			{
				var t = gameObject.transform.parent;
				while (t.GetComponent<Canvas>() == null)
				{
					t = t.transform.parent;
				}
				canvas = t.GetComponent<Canvas>();
				return canvas;
			}
			return canvas;
		}
		/// <summary>
		/// Converts screen pixels to canvas units. For example, a 1920x1080 screen at scaleFactor 2
		/// gives a 960x540 sizeDelta, which fills the screen.
		/// </summary>
		private void FullScreenTarget(GameObject g)
		{
			var rect = g.GetComponent<RectTransform>();
			rect.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
		}
		/// <summary>
		/// Duration in seconds of the 90-degree tween each player turn plays.
		/// </summary>
		public float rotateSpeed = 0.2f;
		/// <summary>
		/// Hides and stops the ribbon particles, and assigns shaders to the ribbon and to the right
		/// and wrong marks before the base panel starts.
		/// </summary>
		protected override void Start()
		{
			//初始化frame动画
			caidai.SetActive(false);
			caidai.GetComponent<ParticleSystem>().Stop();
			caidai.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended Area");
			ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
			ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
			base.Start();
			isPrologue = false;
			// isPKModel and pkRound must be set before ShowTitle, because ShowTitle calls NextGame
			// at once and NextGame branches on both.
			InitLayerChecks();
			isPKModel = IsPKMode();
			ShowTitle();
		}
		private void SetDefaultShader(GameObject g)
		{
			g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
		}
		/// <summary>
		/// Starts music and the title clip, then starts the first level under the title. The title
		/// is hidden after 4 s, the same delay StartGame uses on the first start.
		/// </summary>
		public void ShowTitle()
		{
			title.SetActive(true);
			SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2");
			SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT17L2");
			gameContent.SetActive(true);
			InitAllGameStates();
			NextGame();
			DelayDo(() =>
			{
				title.SetActive(false);
			}, 4);

		}
		public void InitAllGameStates()
		{
		}
		/// <summary>
		/// Key into inputLayerChecks used by keyboard navigation. It stays -1 until
		/// SetDefaultInputObject finds the target's layer, so navigation must not run before
		/// AfterGameInit.
		/// </summary>
		private int currentLayer = -1;//-1表示当前不在轮盘内
		/// <summary>
		/// Central level switch, called at startup and after every answer. A pending retry replays
		/// the current level. PK mode plays one level and then reports the result. Normal mode
		/// steps gameLayer from 1 to 3 and then sends the score.
		/// </summary>
		public void NextGame()
		{
			isGameStart = true;
			remapCursor = new Dictionary<GameObject, GameObject>();
			// Restart the hint countdown only if it was armed, so a paused hint stays paused.
			if (tip)
			{
				tipCurrentTime = 0f;
				doTip = false;
			}
			// Set by OnAnswerError in normal mode; the same level is reopened instead of
			// advancing.
			if (ReAnswer)
			{
				RestartGame();
			}
			else
			{
				if (isPKModel)
				{
					// First call in PK mode starts the level; playedPK makes the next call report
					// the result instead.
					if (playedPK == false)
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
						// Second PK call: PKResult was set by OnAnswerCorrect or OnAnswerError and
						// goes to PkQuestionMgr as Win or Lose.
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
					// For example, gameLayer 0 becomes 1 and starts level 1; after level 3 it
					// becomes 4 and ends the session.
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
		/// Reopens the current board without rebuilding it, keeping the tiles' orientations and the
		/// cursor on the last chosen tile (continueGame true).
		/// </summary>
		public void RestartGame()
		{
			PlaySoundDetal();
			ReAnswer = false;
			SetCanChoice();
			PauseTip();
			ReTip();
			AfterGameInit(gameLayer, true);
		}
		/// <summary>
		/// Moves cursor1 onto the target and makes it the current choice. Enter and clicks act on
		/// currentChoiceTarget.
		/// </summary>
		public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
		{
			if (playEffectChoice)
			{
				SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
			}
			if (gameLayer == 1)
			{
			}
			if (gameLayer == 2)
			{
			}
			if (gameLayer == 3)
			{
			}
			currentCursor = cursor1;
			currentCursor.transform.position = defaultTarget.transform.position;
			currentCursor.SetActive(true);
			currentChoiceTarget = defaultTarget;
		}
		public void DoGameProgress()
		{
		}
		private GameObject currentChoiceTarget;
		private GameObject currentCursor;
		/// <summary>
		/// Half-width in degrees of the cone GetNextInputObject searches along an arrow key's
		/// direction.
		/// </summary>
		private float angleOfCheck = 60f;
		/// <summary>
		/// Places the cursor and then enables input. A fresh level starts at toShowList[0]; a retry
		/// keeps currentChoiceTarget. SetDefaultInputObject runs first so lastCheck and
		/// currentLayer are valid before arrow keys are read. The gameLayer parameter hides the
		/// field.
		/// </summary>
		public void AfterGameInit(int gameLayer, bool continueGame = false)
		{
			DoGameProgress();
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
			// Input is enabled only after the cursor and navigation state are ready.
			SetCanChoice();
		}
		/// <summary>
		/// Shuffles by repeatedly taking a random remaining element. For example, with 3 items
		/// Range(0,3), then Range(0,2), then Range(0,1) pick the order. The caller's list is
		/// emptied by RemoveAt.
		/// </summary>
		public void InitRandomList(List<GameObject> gameObjects)
		{
			List<Vector3> vectors = new List<Vector3>();
			foreach (GameObject g in gameObjects)
			{
				vectors.Add(g.transform.position);
			}
			toShowList = new List<GameObject>();
			for (int i = gameObjects.Count; i > 0; i--)
			{
				int x = Random.Range(0, i);
				toShowList.Add(gameObjects[x]);
				gameObjects.RemoveAt(x);
			}
			// The original positions are given back in their old order, so the objects trade
			// places while the set of slots stays the same.
			for (int i = 0; i < vectors.Count; i++)
			{
				toShowList[i].transform.position = vectors[i];
			}
		}
		/// <summary>
		/// Hides entrance and exit and plays the prologue animator at 1.5x. After 2.5 s, p3 and p6
		/// to p9 loop their highlight animation.
		/// </summary>
		private void prologue()
		{
			rukou.SetActive(false);
			chukou.SetActive(false);
			prologueObj.SetActive(true);
			SingletonMono<SoundMgr>.Instance.PlayClip("T17L2Prologue");
			prologueObj.GetComponent<Animator>().Play("enter");
			prologueObj.GetComponent<Animator>().speed = 1.5f;
			DelayDo(() =>
			{
				p3.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", true);
				p6.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", true);
				p7.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", true);
				p8.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", true);
				p9.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", true);
			}, 2.5f);
		}
		/// <summary>
		/// Needs board children named "1" to "9". Builds the object-to-id map, its inverse, and a
		/// cleared tweening flag for each tile.
		/// </summary>
		private void InitGameObjectIdMap(GameObject t)
		{
			gameObjectIdMap = new Dictionary<GameObject, int>();
			gameObjectIdMap.Add(t.transform.Find("1").gameObject, 1);
			gameObjectIdMap.Add(t.transform.Find("2").gameObject, 2);
			gameObjectIdMap.Add(t.transform.Find("3").gameObject, 3);
			gameObjectIdMap.Add(t.transform.Find("4").gameObject, 4);
			gameObjectIdMap.Add(t.transform.Find("5").gameObject, 5);
			gameObjectIdMap.Add(t.transform.Find("6").gameObject, 6);
			gameObjectIdMap.Add(t.transform.Find("7").gameObject, 7);
			gameObjectIdMap.Add(t.transform.Find("8").gameObject, 8);
			gameObjectIdMap.Add(t.transform.Find("9").gameObject, 9);
			idGameObjectMap = new Dictionary<int, GameObject>();
			gameObjectIsTweening = new Dictionary<GameObject, bool>();
			// The inverse map lets the id-keyed tables (state, counts, reflect) find their
			// GameObject.
			foreach (GameObject g in gameObjectIdMap.Keys)
			{
				idGameObjectMap.Add(gameObjectIdMap[g], g);
				gameObjectIsTweening.Add(g, false);
			}
		}
		/// <summary>
		/// Every tile starts in state 1 before RandomIDMap scrambles it.
		/// </summary>
		private void InitIDValueMap()
		{
			idValueMap = new Dictionary<int, int>();
			idValueMap.Add(1, 1);
			idValueMap.Add(2, 1);
			idValueMap.Add(3, 1);
			idValueMap.Add(4, 1);
			idValueMap.Add(5, 1);
			idValueMap.Add(6, 1);
			idValueMap.Add(7, 1);
			idValueMap.Add(8, 1);
			idValueMap.Add(9, 1);
		}
		/// <summary>
		/// Turns each tile by 1 to 3 quarter turns at once (duration 0) and adds that count to its
		/// state. For example, rotateValue 2 takes state 1 to 3 and rotates the tile 180 degrees
		/// clockwise about world z.
		/// </summary>
		private void RandomIDMap()
		{
			foreach (int i in idGameObjectMap.Keys)
			{
				// Random.Range with int bounds excludes the upper bound, so this yields 1, 2 or 3;
				// a tile is never left in its starting state.
				int rotateValue = Random.Range(1, 4);
				int value = idValueMap[i];
				value += rotateValue;
				if (value >= 5)
				{
					value -= 5;
				}
				idValueMap[i] = value;
				GameObject g = idGameObjectMap[i];
				g.transform.DORotate(-90 * rotateValue * Vector3.forward, 0, RotateMode.WorldAxisAdd);
			}
		}
		/// <summary>
		/// The click is attached to the tile's child SkeletonGraphic object. A click turns the tile
		/// and moves the cursor there, so mouse and keyboard share one current target.
		/// </summary>
		private void AddClickEvent(GameObject g)
		{
			OtherEx.AddClickEvent(g.GetComponentInChildren<SkeletonGraphic>().gameObject).OnClick(() =>
			{
				// Clicks are ignored while paused, before AfterGameInit enables choice, after a
				// solve disables it, and during the prologue.
				bool pass = false;
				if (isPause)
				{
					pass = true;
				}
				if (!canChoice)
				{
					pass = true;
				}
				if (pass)
				{
					return;
				}
				if (isPrologue)
				{
					return;
				}
				SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
				OnChoiceGame1(g);
				lastCheck = g;
				currentChoiceTarget = g;
				HightLightTarget(g);
			});
		}
		/// <summary>
		/// Picks one of three level-1 boards and loads its tables, scrambles it, and registers the
		/// tiles for navigation and clicks. On the first run outside PK mode it plays the prologue
		/// before the character enters. Input is enabled only later, through
		/// OnEndMoveCharacterEnterGame calling AfterGameInit.
		/// </summary>
		public void StartGame1()
		{
			rukou.SetActive(true);
			chukou.SetActive(true);
			// Random.Range(1, 4) gives 1, 2 or 3, one per prepared board.
			int index = Random.Range(1, 4);
			if (index == 1)
			{
				gameIDString = "game1_1";
				game1_1_Obj.SetActive(true);
				InitGameObjectIdMap(game1_1_Obj);
				InitIDValueMap();
				idUsefulMap = new Dictionary<int, bool>();
				idUsefulMap.Add(1, false);
				idUsefulMap.Add(2, false);
				idUsefulMap.Add(3, true);
				idUsefulMap.Add(4, false);
				idUsefulMap.Add(5, false);
				idUsefulMap.Add(6, true);
				idUsefulMap.Add(7, true);
				idUsefulMap.Add(8, true);
				idUsefulMap.Add(9, true);
				idReflectMap = new Dictionary<int, bool>();
				idReflectMap.Add(1, false);
				idReflectMap.Add(2, false);
				idReflectMap.Add(3, false);
				idReflectMap.Add(4, false);
				idReflectMap.Add(5, false);
				idReflectMap.Add(6, true);
				idReflectMap.Add(7, true);
				idReflectMap.Add(8, true);
				idReflectMap.Add(9, false);
				RandomIDMap();
			}
			else if (index == 2)
			{
				gameIDString = "game1_2";
				game1_2_Obj.SetActive(true);
				InitGameObjectIdMap(game1_2_Obj);
				InitIDValueMap();
				idUsefulMap = new Dictionary<int, bool>();
				idUsefulMap.Add(1, false);
				idUsefulMap.Add(2, true);
				idUsefulMap.Add(3, true);
				idUsefulMap.Add(4, false);
				idUsefulMap.Add(5, true);
				idUsefulMap.Add(6, false);
				idUsefulMap.Add(7, true);
				idUsefulMap.Add(8, true);
				idUsefulMap.Add(9, false);
				idReflectMap = new Dictionary<int, bool>();
				idReflectMap.Add(1, false);
				idReflectMap.Add(2, false);
				idReflectMap.Add(3, true);
				idReflectMap.Add(4, false);
				idReflectMap.Add(5, true);
				idReflectMap.Add(6, false);
				idReflectMap.Add(7, true);
				idReflectMap.Add(8, false);
				idReflectMap.Add(9, false);
				RandomIDMap();
			}
			else if (index == 3)
			{
				gameIDString = "game1_3";
				game1_3_Obj.SetActive(true);
				InitGameObjectIdMap(game1_3_Obj);
				InitIDValueMap();
				idUsefulMap = new Dictionary<int, bool>();
				idUsefulMap.Add(1, true);
				idUsefulMap.Add(2, true);
				idUsefulMap.Add(3, true);
				idUsefulMap.Add(4, true);
				idUsefulMap.Add(5, false);
				idUsefulMap.Add(6, false);
				idUsefulMap.Add(7, true);
				idUsefulMap.Add(8, false);
				idUsefulMap.Add(9, false);
				idReflectMap = new Dictionary<int, bool>();
				idReflectMap.Add(1, false);
				idReflectMap.Add(2, true);
				idReflectMap.Add(3, true);
				idReflectMap.Add(4, true);
				idReflectMap.Add(5, false);
				idReflectMap.Add(6, false);
				idReflectMap.Add(7, false);
				idReflectMap.Add(8, false);
				idReflectMap.Add(9, false);
				RandomIDMap();
			}
			// All nine tiles are listed in id order, whichever board was chosen.
			toShowList = new List<GameObject>(new GameObject[]{ idGameObjectMap[1],idGameObjectMap[2],idGameObjectMap[3],idGameObjectMap[4],
				idGameObjectMap[5],idGameObjectMap[6],idGameObjectMap[7],idGameObjectMap[8],idGameObjectMap[9]});
			// Navigation targets are reset so tiles from a previous board do not stay selectable;
			// every tile goes into layer 1.
			InitLayerChecks();
			AddCheckTargets(new List<GameObject>(new GameObject[]{ idGameObjectMap[1],idGameObjectMap[2],idGameObjectMap[3],idGameObjectMap[4],
				idGameObjectMap[5],idGameObjectMap[6],idGameObjectMap[7],idGameObjectMap[8],idGameObjectMap[9]}), 1);
			foreach (GameObject g in toShowList)
			{
				AddClickEvent(g);
			}
			// The delay is 4 s on the first start only, matching the title card, and 0 afterwards.
			float delayTime = 0;
			if (isFirstStart)
			{
				delayTime = 4;
				isFirstStart = false;
			}
			// During the prologue the entrance and exit are hidden and the prologue pieces p1 to
			// p9 play their entrance in place of the board tiles.
			if (!isPKModel && playPrologue)
			{
				rukou.SetActive(false);
				chukou.SetActive(false);
				prologueObj.SetActive(true);
				SingletonMono<SoundMgr>.Instance.PlayClip("T17L2LumianDaoluTanchu");
				p1.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
				p2.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
				p3.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
				p4.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
				p5.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
				p6.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
				p7.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
				p8.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
				p9.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
			}
			else
			{
				foreach (GameObject g in toShowList)
				{
					g.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
				}
			}
			// playPrologue is still true here only on the first non-PK run; clearing it inside
			// this callback keeps the prologue to one run. isPrologue blocks Update and clicks for
			// the 9 s wait.
			DelayDo(() =>
			{
				isReIntroduce = false;
				PauseTip();
				float prologueDelayTime = 0;
				if (!isPKModel && playPrologue)
				{
					rukou.SetActive(false);
					chukou.SetActive(false);
					playPrologue = false;
					isPrologue = true;
					prologueDelayTime = 9;
					prologue();
				}
				// When no prologue runs, prologueDelayTime stays 0 and the character enters
				// without waiting.
				DelayDo(() =>
				{
					// Outside PK mode the tiles replay their entrance here, with one clip per
					// tile, because during the prologue the p1 to p9 pieces were animated in their
					// place.
					if (!isPKModel)
					{
						foreach (GameObject g in toShowList)
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T17L2LumianDaoluTanchu");
							g.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
						}
					}
					isPrologue = false;
					prologueObj.SetActive(false);
					rukou.SetActive(true);
					chukou.SetActive(true);
					PlaySoundDetal();
					renwu_Tumeimei.SetActive(true);
					renwu_Tumeimei.GetComponent<Animator>().Play("gameEnter");
				}, prologueDelayTime);
			}, delayTime);
		}
		/// <summary>
		/// Same setup as StartGame1 with the level-2 boards and character, and without the
		/// prologue. Tile entrance animations and click events start at once.
		/// </summary>
		public void StartGame2()
		{
			rukou.SetActive(true);
			chukou.SetActive(true);
			isPrologue = false;
			prologueObj.SetActive(false);
			rukou.SetActive(true);
			chukou.SetActive(true);
			int index = Random.Range(1, 4);
			if (index == 1)
			{
				gameIDString = "game2_1";
				game2_1_Obj.SetActive(true);
				InitGameObjectIdMap(game2_1_Obj);
				InitIDValueMap();
				idUsefulMap = new Dictionary<int, bool>();
				idUsefulMap.Add(1, false);
				idUsefulMap.Add(2, true);
				idUsefulMap.Add(3, true);
				idUsefulMap.Add(4, true);
				idUsefulMap.Add(5, true);
				idUsefulMap.Add(6, false);
				idUsefulMap.Add(7, true);
				idUsefulMap.Add(8, false);
				idUsefulMap.Add(9, false);
				idReflectMap = new Dictionary<int, bool>();
				idReflectMap.Add(1, false);
				idReflectMap.Add(2, false);
				idReflectMap.Add(3, true);
				idReflectMap.Add(4, false);
				idReflectMap.Add(5, false);
				idReflectMap.Add(6, false);
				idReflectMap.Add(7, false);
				idReflectMap.Add(8, false);
				idReflectMap.Add(9, false);
				RandomIDMap();
			}
			else if (index == 2)
			{
				gameIDString = "game2_2";
				game2_2_Obj.SetActive(true);
				InitGameObjectIdMap(game2_2_Obj);
				InitIDValueMap();
				idUsefulMap = new Dictionary<int, bool>();
				idUsefulMap.Add(1, false);
				idUsefulMap.Add(2, false);
				idUsefulMap.Add(3, true);
				idUsefulMap.Add(4, true);
				idUsefulMap.Add(5, true);
				idUsefulMap.Add(6, true);
				idUsefulMap.Add(7, true);
				idUsefulMap.Add(8, true);
				idUsefulMap.Add(9, true);
				idReflectMap = new Dictionary<int, bool>();
				idReflectMap.Add(1, false);
				idReflectMap.Add(2, false);
				idReflectMap.Add(3, false);
				idReflectMap.Add(4, false);
				idReflectMap.Add(5, false);
				idReflectMap.Add(6, true);
				idReflectMap.Add(7, false);
				idReflectMap.Add(8, false);
				idReflectMap.Add(9, false);
				RandomIDMap();
			}
			else if (index == 3)
			{
				gameIDString = "game2_3";
				game2_3_Obj.SetActive(true);
				InitGameObjectIdMap(game2_3_Obj);
				InitIDValueMap();
				idUsefulMap = new Dictionary<int, bool>();
				idUsefulMap.Add(1, true);
				idUsefulMap.Add(2, true);
				idUsefulMap.Add(3, true);
				idUsefulMap.Add(4, true);
				idUsefulMap.Add(5, true);
				idUsefulMap.Add(6, false);
				idUsefulMap.Add(7, true);
				idUsefulMap.Add(8, true);
				idUsefulMap.Add(9, false);
				idReflectMap = new Dictionary<int, bool>();
				idReflectMap.Add(1, false);
				idReflectMap.Add(2, true);
				idReflectMap.Add(3, true);
				idReflectMap.Add(4, false);
				idReflectMap.Add(5, false);
				idReflectMap.Add(6, false);
				idReflectMap.Add(7, true);
				idReflectMap.Add(8, false);
				idReflectMap.Add(9, false);
				RandomIDMap();
			}
			toShowList = new List<GameObject>(new GameObject[]{ idGameObjectMap[1],idGameObjectMap[2],idGameObjectMap[3],idGameObjectMap[4],
				idGameObjectMap[5],idGameObjectMap[6],idGameObjectMap[7],idGameObjectMap[8],idGameObjectMap[9]});
			InitLayerChecks();
			AddCheckTargets(new List<GameObject>(new GameObject[]{ idGameObjectMap[1],idGameObjectMap[2],idGameObjectMap[3],idGameObjectMap[4],
				idGameObjectMap[5],idGameObjectMap[6],idGameObjectMap[7],idGameObjectMap[8],idGameObjectMap[9]}), 1);
			float delayTime = 0;
			if (isFirstStart)
			{
				delayTime = 4;
				isFirstStart = false;
			}
			// The entrance clip is played once for each of the nine tiles.
			foreach (GameObject g in toShowList)
			{
				SingletonMono<SoundMgr>.Instance.PlayClip("T17L2LumianDaoluTanchu");
				g.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
				AddClickEvent(g);
			}
			// The nested call has a 0 s delay; the intro sound and the character's "gameEnter" run
			// after the outer delay, which is 4 s only on the first start.
			DelayDo(() =>
			{
				isReIntroduce = false;
				PauseTip();
				float enterDelayTime = 0;
				DelayDo(() =>
				{
					PlaySoundDetal();
					renwu_Xiongguo.SetActive(true);
					renwu_Xiongguo.GetComponent<Animator>().Play("gameEnter");
				}, enterDelayTime);
			}, delayTime);
		}
		/// <summary>
		/// Same structure as StartGame2, using the level-3 boards and the third character.
		/// </summary>
		public void StartGame3()
		{
			rukou.SetActive(true);
			chukou.SetActive(true);
			isPrologue = false;
			prologueObj.SetActive(false);
			rukou.SetActive(true);
			chukou.SetActive(true);
			int index = Random.Range(1, 4);
			if (index == 1)
			{
				gameIDString = "game3_1";
				game3_1_Obj.SetActive(true);
				InitGameObjectIdMap(game3_1_Obj);
				InitIDValueMap();
				idUsefulMap = new Dictionary<int, bool>();
				idUsefulMap.Add(1, true);
				idUsefulMap.Add(2, true);
				idUsefulMap.Add(3, true);
				idUsefulMap.Add(4, true);
				idUsefulMap.Add(5, true);
				idUsefulMap.Add(6, true);
				idUsefulMap.Add(7, true);
				idUsefulMap.Add(8, true);
				idUsefulMap.Add(9, true);
				idReflectMap = new Dictionary<int, bool>();
				idReflectMap.Add(1, false);
				idReflectMap.Add(2, false);
				idReflectMap.Add(3, false);
				idReflectMap.Add(4, true);
				idReflectMap.Add(5, true);
				idReflectMap.Add(6, true);
				idReflectMap.Add(7, false);
				idReflectMap.Add(8, false);
				idReflectMap.Add(9, false);
				RandomIDMap();
			}
			else if (index == 2)
			{
				gameIDString = "game3_2";
				game3_2_Obj.SetActive(true);
				InitGameObjectIdMap(game3_2_Obj);
				InitIDValueMap();
				idUsefulMap = new Dictionary<int, bool>();
				idUsefulMap.Add(1, true);
				idUsefulMap.Add(2, true);
				idUsefulMap.Add(3, true);
				idUsefulMap.Add(4, true);
				idUsefulMap.Add(5, true);
				idUsefulMap.Add(6, true);
				idUsefulMap.Add(7, true);
				idUsefulMap.Add(8, true);
				idUsefulMap.Add(9, true);
				idReflectMap = new Dictionary<int, bool>();
				idReflectMap.Add(1, false);
				idReflectMap.Add(2, true);
				idReflectMap.Add(3, true);
				idReflectMap.Add(4, false);
				idReflectMap.Add(5, true);
				idReflectMap.Add(6, false);
				idReflectMap.Add(7, true);
				idReflectMap.Add(8, true);
				idReflectMap.Add(9, false);
				RandomIDMap();
			}
			else if (index == 3)
			{
				gameIDString = "game3_3";
				game3_3_Obj.SetActive(true);
				InitGameObjectIdMap(game3_3_Obj);
				InitIDValueMap();
				idUsefulMap = new Dictionary<int, bool>();
				idUsefulMap.Add(1, false);
				idUsefulMap.Add(2, true);
				idUsefulMap.Add(3, true);
				idUsefulMap.Add(4, false);
				idUsefulMap.Add(5, true);
				idUsefulMap.Add(6, true);
				idUsefulMap.Add(7, true);
				idUsefulMap.Add(8, true);
				idUsefulMap.Add(9, true);
				idReflectMap = new Dictionary<int, bool>();
				idReflectMap.Add(1, false);
				idReflectMap.Add(2, false);
				idReflectMap.Add(3, true);
				idReflectMap.Add(4, false);
				idReflectMap.Add(5, false);
				idReflectMap.Add(6, false);
				idReflectMap.Add(7, true);
				idReflectMap.Add(8, true);
				idReflectMap.Add(9, false);
				RandomIDMap();
			}
			toShowList = new List<GameObject>(new GameObject[]{ idGameObjectMap[1],idGameObjectMap[2],idGameObjectMap[3],idGameObjectMap[4],
				idGameObjectMap[5],idGameObjectMap[6],idGameObjectMap[7],idGameObjectMap[8],idGameObjectMap[9]});
			InitLayerChecks();
			AddCheckTargets(new List<GameObject>(new GameObject[]{ idGameObjectMap[1],idGameObjectMap[2],idGameObjectMap[3],idGameObjectMap[4],
				idGameObjectMap[5],idGameObjectMap[6],idGameObjectMap[7],idGameObjectMap[8],idGameObjectMap[9]}), 1);
			float delayTime = 0;
			if (isFirstStart)
			{
				delayTime = 4;
				isFirstStart = false;
			}
			foreach (GameObject g in toShowList)
			{
				SingletonMono<SoundMgr>.Instance.PlayClip("T17L2LumianDaoluTanchu");
				g.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
				AddClickEvent(g);
			}
			DelayDo(() =>
			{
				isReIntroduce = false;
				PauseTip();
				float enterDelayTime = 0;
				DelayDo(() =>
				{
					PlaySoundDetal();
					renwu_Hutao.SetActive(true);
					renwu_Hutao.GetComponent<Animator>().Play("gameEnter");
				}, enterDelayTime);
			}, delayTime);
		}
		/// <summary>
		/// Seconds between repeats of the intro clip while isReIntroduce is set.
		/// </summary>
		const float isReIntroduceTimeWindow = 10f;
		/// <summary>
		/// Per frame: timers and the repeated intro, keyboard navigation and confirm while choice
		/// is enabled, and the idle hint. The pause and the prologue skip the whole frame.
		/// </summary>
		private void Update()
		{
			if (GetPause())
			{
				return;
			}
			if (isPrologue)
			{
				return;
			}
			if (isGameStart)
			{
				// timerCount counts only after NextGame has set isGameStart.
				timerCount += Time.deltaTime;
				if (isReIntroduce)
				{
					reIntroduceTime += Time.deltaTime;
					if (reIntroduceTime > isReIntroduceTimeWindow)
					{
						// Subtracting the window instead of zeroing keeps the repeat on a steady
						// 10 s rhythm even when a frame overshoots it.
						reIntroduceTime -= isReIntroduceTimeWindow;
						SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
					}
				}
			}
			// Each arrow key adds its axis, so two keys in one frame give a diagonal. For example,
			// Up and Right give (1,1,0), which GetNextInputObject normalizes.
			if (canChoice)
			{
				Vector3 inputDirection = Vector3.zero;
				if (UnityEngine.Input.GetKeyDown(KeyCode.UpArrow))
				{
					inputDirection += Vector3.up;
				}
				if (UnityEngine.Input.GetKeyDown(KeyCode.DownArrow))
				{
					inputDirection += Vector3.down;
				}
				if (UnityEngine.Input.GetKeyDown(KeyCode.RightArrow))
				{
					inputDirection += Vector3.right;
				}
				if (UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow))
				{
					inputDirection += Vector3.left;
				}
				// When no tile lies in the searched direction, GetNextInputObject returns the
				// current tile, so the cursor stays put but the select sound still plays.
				if (inputDirection != Vector3.zero)
				{
					GameObject newTarget = GetNextInputObject(inputDirection);
					currentChoiceTarget = newTarget;
					SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
					HightLightTarget(newTarget);
				}
				// Every level uses the same rotation handler; when gameLayer is outside 1 to 3,
				// Enter only plays the sound and pauses the hint.
				if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
				{
					SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
					PauseTip();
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
			// The hint fires once, tipMaxTime seconds after ReTip armed it, and only when the base
			// panel's isTips is set.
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
		/// Disarms the hint countdown and stops any hint on screen. ReTip must be called to arm it
		/// again.
		/// </summary>
		public void PauseTip()
		{
			tip = false;
			doTip = false;
			tipCurrentTime = 0f;
			StopTipContent();
		}
		/// <summary>
		/// Arms the hint countdown from zero.
		/// </summary>
		public void ReTip()
		{
			tipCurrentTime = 0f;
			doTip = false;
			tip = true;
		}
		/// <summary>
		/// Turns the tile a quarter turn clockwise and advances its state, then checks the whole
		/// board. Input on a tile that is still turning is ignored. On success it disables input
		/// and plays the character's route animation, the state named by gameIDString, then the
		/// correct feedback.
		/// </summary>
		public void OnChoiceGame1(GameObject currentChoiceTarget)
		{
			if (!gameObjectIsTweening[currentChoiceTarget])
			{
				gameObjectIsTweening[currentChoiceTarget] = true;
				GameObject tempObj = currentChoiceTarget;
				// Moving the tile to last sibling draws it above its neighbours while it turns.
				tempObj.transform.SetAsLastSibling();
				SingletonMono<SoundMgr>.Instance.PlayClip("T17L2DaoluXuanzhuan");
				// The tween turns about the panel's forward axis for rotateSpeed seconds; its
				// completion clears the tweening flag and lets the tile turn again.
				currentChoiceTarget.transform.DORotate(-90 * transform.forward, rotateSpeed, RotateMode.WorldAxisAdd).OnComplete(() =>
				{
					gameObjectIsTweening[tempObj] = false;
				});
				int id = gameObjectIdMap[currentChoiceTarget];
				int value = idValueMap[id];
				// States cycle 1 to 2 to 3 to 4 and back to 1. For example, state 4 becomes 5,
				// which wraps to 1.
				value++;
				if (value >= 5)
				{
					value -= 4;
				}
				idValueMap[id] = value;
				//判断能否完成
				bool success = true;
				// Success requires every tile in idUsefulMap to be in state 1, or in state 3 when
				// its reflect flag is set. The first failing tile ends the scan. Tiles not marked
				// useful are never checked.
				foreach (int key in idValueMap.Keys)
				{
					if (idUsefulMap[key])
					{
						int i = 0;
						var rValue = idValueMap[key];
						// For example, a useful tile in state 3 with reflect false leaves i at 0
						// and fails the board, while the same tile with reflect true passes.
						if (rValue == 1)
						{
							i++;
						}
						else if (rValue == 3)
						{
							if (idReflectMap[key])
							{
								i++;
							}
						}
						else
						{
						}
						if (i == 0)
						{
							success = false;
							break;
						}
					}
				}
				// Input is disabled at once so no more turns happen during the win sequence.
				if (success)
				{
					SetCannotChoice();
					//传送新角色
					if (gameLayer == 1)
					{
						renwu_Tumeimei.GetComponent<Animator>().Play(gameIDString);
						renwu_Tumeimei.GetComponent<Animator>().speed = 1.5f;
					}
					else if (gameLayer == 2)
					{
						renwu_Xiongguo.GetComponent<Animator>().Play(gameIDString);
						renwu_Xiongguo.GetComponent<Animator>().speed = 1.5f;
					}
					else if (gameLayer == 3)
					{
						renwu_Hutao.GetComponent<Animator>().Play(gameIDString);
						renwu_Hutao.GetComponent<Animator>().speed = 1.5f;
					}
					// The correct sound, the mark and the ribbon start 0.5 s after the route
					// animation; the ribbon stops emitting at 2 s and is hidden at 4 s.
					float waitingDelayTime = 0.5f;
					DelayDo(() =>
					{
						SingletonMono<SoundMgr>.Instance.PlayCorrect();
						ox_spine.GetComponent<Animator>().Play("dui");
						caidai.SetActive(true);
						caidai.GetComponent<ParticleSystem>().Play();
						DelayDo(() =>
						{
							caidai.GetComponent<ParticleSystem>().Stop();
						}, 2);
						DelayDo(() =>
						{
							caidai.SetActive(false);
						}, 4);
					}, waitingDelayTime);
				}
			}
		}
		/// <summary>
		/// These two handlers only disable input; Update and the click handler call OnChoiceGame1
		/// instead.
		/// </summary>
		public void OnChoiceGame2(GameObject currentChoiceTarget)
		{
			SetCannotChoice();
		}
		public void OnChoiceGame3(GameObject currentChoiceTarget)
		{
			SetCannotChoice();
		}
		public void HideAllCursor()
		{
			cursor1.SetActive(false);
			currentCursor = null;
		}
		/// <summary>
		/// Stops the intro loop and hides the cursor, records the result, then advances through
		/// NextGame. In PK mode only PKResult changes; otherwise the base counter rises and any
		/// pending retry is cleared.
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
				// currectCount belongs to the base panel.
				currectCount++;
				ReAnswer = false;
			}
			float delayTime = 0;
			if (gameLayer == 3)
			{
			}
			DelayDo(() =>
			{
				NextGame();
			}, delayTime);

		}
		public void DoGameFadeOut()
		{
			if (gameLayer == 1)
			{
			}
			else if (gameLayer == 2)
			{
			}
			else if (gameLayer == 3)
			{
			}
		}
		/// <summary>
		/// Records a wrong answer and plays the wrong mark. In normal mode ReAnswer makes NextGame
		/// replay the same board; in PK mode NextGame reports Lose, because playedPK is already
		/// set.
		/// </summary>
		public void OnAnswerError()
		{
			StopSoundDetal();
			if (isPKModel)
			{
				PKResult = false;
			}
			else
			{
				errorCount++;
				ReAnswer = true;
			}
			SingletonMono<SoundMgr>.Instance.PlayError();
			ox_spine.GetComponent<Animator>().Play("cuo");
			// Feedback is shown for 1 s before moving on, or for 2 s in PK mode.
			float delayTime = 1;
			if (isPKModel)
			{
				delayTime = 2;
			}
			DelayDo(() =>
			{
				NextGame();
			}, delayTime);
		}
		/// <summary>
		/// Called once by Update when the idle hint expires; it only logs.
		/// </summary>
		private void DoTipContent()
		{
			if (gameLayer == 1)
			{
			}
			else if (gameLayer == 2)
			{
			}
			else if (gameLayer == 3)
			{
			}
			Debug.Log("do tip content");
		}
		private void StopTipContent()
		{
			Debug.Log("stop tip content");
		}
		public void SetCanChoice()
		{
			canChoice = true;
		}
		public void SetCannotChoice()
		{
			canChoice = false;
		}
		/// <summary>
		/// Resets a Spine graphic to its setup pose with no tracks. A graphic whose Skeleton is
		/// null is left alone.
		/// </summary>
		private void SetDefaultSpineAnimation(GameObject g)
		{
			SkeletonGraphic sg = g.GetComponent<SkeletonGraphic>();
			if (sg.Skeleton != null)
			{
				sg.Skeleton.SetToSetupPose();
				sg.AnimationState.ClearTracks();
			}
		}
		/// <summary>
		/// Chooses PK mode from DataMgr's play mode. Only Pk returns true, and it also loads
		/// pkRound. Review, the day-task modes and any other mode return false.
		/// </summary>
		private bool IsPKMode()
		{
			bool playPKMode = false;
			if (!playPKMode)
			{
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
			else
			{
				pkRound = 1;
				return true;
			}
		}
		/// <summary>
		/// First-seen localPosition of each object; later calls pass this stored position even if
		/// the object has moved since.
		/// </summary>
		private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
		/// <summary>
		/// Each call adds a new DelayPlayer component to g and hands it the object, its first
		/// recorded position and the action.
		/// </summary>
		private void DoAndDelayShowGameObject(GameObject g, System.Action action)
		{
			if (doAndDelayShowGameObjectDictionary == null)
			{
				doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
			}
			if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
			{
				doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
			}
			DelayPlayer dp = g.AddComponent<DelayPlayer>();
			dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
		}
		private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
		{
			DelayPlayer dp = g.AddComponent<DelayPlayer>();
			dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
		}
		/// <summary>
		/// Each call adds a new DelayPlayer to this panel and passes it the action and the delay v
		/// in seconds; every timed step in this class goes through here.
		/// </summary>
		private DelayPlayer DelayDo(System.Action action, float v)
		{
			DelayPlayer dp = gameObject.AddComponent<DelayPlayer>();
			return dp.DelayDo(action, v);
		}
		/// <summary>
		/// DOTween.KillAll(false) stops all active tweens without completing them, so OnComplete
		/// callbacks, including the one that clears gameObjectIsTweening, do not run.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			DOTween.KillAll(false);
			OtherEx.Clear();
		}
		#region 事件函数
		public void ClearEvents()
		{
		}
		/// <summary>
		/// The prologue character loops "zou" when this is called and switches to looping "daiji"
		/// in OnAnimationEnd.
		/// </summary>
		public void OnAnimationBegin()
		{
			prologue_tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
		}
		public void OnAnimationEnd()
		{
			prologue_tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
		}
		/// <summary>
		/// characterType 1, 2 and 3 select the characters that StartGame1, StartGame2 and
		/// StartGame3 show; other values do nothing.
		/// </summary>
		public void OnBeginMoveCharacterEnterGame(int characterType)
		{
			if (characterType == 1)
			{
				renwu_Tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
			}
			else if (characterType == 2)
			{
				renwu_Xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
			}
			else if (characterType == 3)
			{
				renwu_Hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
			}
		}
		/// <summary>
		/// Puts the character into the idle loop, then opens the current level for input through
		/// AfterGameInit. This is where a fresh level first becomes playable, with the cursor on
		/// tile 1.
		/// </summary>
		public void OnEndMoveCharacterEnterGame(int characterType)
		{
			if (characterType == 1)
			{
				renwu_Tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
			}
			else if (characterType == 2)
			{
				renwu_Xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
			}
			else if (characterType == 3)
			{
				renwu_Hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
			}
			AfterGameInit(gameLayer);
		}
		/// <summary>
		/// Starts the character's walk loop for the win route.
		/// </summary>
		public void OnBeginMoveGameContext(int characterType)
		{
			if (characterType == 1)
			{
				renwu_Tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
			}
			else if (characterType == 2)
			{
				renwu_Xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
			}
			else if (characterType == 3)
			{
				renwu_Hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
			}
			// Every tile counted for the solution loops "huidazhengque" while the character walks.
			foreach (int key in idUsefulMap.Keys)
			{
				if (idUsefulMap[key])
				{
					idGameObjectMap[key].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", true);
				}
			}
		}
		/// <summary>
		/// When the walk ends the character idles and the level counts as answered correctly, which
		/// leads to NextGame.
		/// </summary>
		public void OnEndMoveGameContext(int characterType)
		{
			if (characterType == 1)
			{
				renwu_Tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
			}
			else if (characterType == 2)
			{
				renwu_Xiongguo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
			}
			else if (characterType == 3)
			{
				renwu_Hutao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
			}
			OnAnswerCorrect();
		}
		#endregion
		#region 链表检测点

		/// <summary>
		/// Navigation targets grouped by layer number. The StartGame methods put all nine tiles in
		/// layer 1.
		/// </summary>
		private Dictionary<int, List<GameObject>> inputLayerChecks;
		/// <summary>
		/// Tile the keyboard cursor is on; directional searches measure from it.
		/// </summary>
		private GameObject lastCheck;
		private void InitLayerChecks()
		{
			inputLayerChecks = new Dictionary<int, List<GameObject>>();
		}
		void AddCheckTargets(List<GameObject> gameObjects, int layer)
		{
			foreach (GameObject g in gameObjects)
			{
				AddCheckTarget(g, layer);
			}
		}
		/// <summary>
		/// Creates the layer's list when it is first used, and skips an object already in it.
		/// </summary>
		void AddCheckTarget(GameObject gameObject, int layer)
		{
			if (!inputLayerChecks.ContainsKey(layer))
			{
				inputLayerChecks.Add(layer, new List<GameObject>());
			}
			List<GameObject> checks = inputLayerChecks[layer];
			if (!checks.Contains(gameObject))
			{
				inputLayerChecks[layer].Add(gameObject);
			}
		}
		/// <summary>
		/// Removes the object from the first layer list that holds it.
		/// </summary>
		void RemoveCheckTarget(GameObject gameObject)
		{
			foreach (int key in inputLayerChecks.Keys)
			{
				if (inputLayerChecks[key].Contains(gameObject))
				{
					inputLayerChecks[key].Remove(gameObject);
					break;
				}
			}
		}
		/// <summary>
		/// Returns the target in currentLayer closest to lastCheck, excluding lastCheck itself; the
		/// argument is not used in the search. With a single target it returns null.
		/// </summary>
		GameObject GetNearestCheckTarget(GameObject gameObject)
		{
			List<GameObject> checks = inputLayerChecks[currentLayer];
			float minSqrt = float.MaxValue;
			GameObject ret = null;

			if (checks.Count == 1)//只有一个目标的情况下
			{
				ret = null;
			}
			else
			{
				foreach (GameObject g in checks)
				{
					if (g != lastCheck)
					{
						Vector3 dis = g.transform.position - lastCheck.transform.position;
						float dis2 = Vector3.SqrMagnitude(dis);
						if (dis2 < minSqrt)
						{
							minSqrt = dis2;
							ret = g;
						}
					}
				}
			}
			return ret;
		}
		void SetDefaultInputObject(GameObject g)
		{
			foreach (int layer in inputLayerChecks.Keys)
			{
				if (inputLayerChecks[layer].Contains(g))
				{
					lastCheck = g;
					currentLayer = layer;
					break;
				}
			}
			currentChoiceTarget = g;
		}
		/// <summary>
		/// Moves the cursor to the target nearest lastCheck and then drops the given object from
		/// navigation. When no target is found, nothing is removed and null is returned.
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
		/// Squared distances are compared, which picks the same nearest tile without a square root.
		/// A tile at center itself, at distance 0, wins.
		/// </summary>
		GameObject GetNearestInputObject(GameObject center)
		{// 传入一个点返回第1层最近的那一个可输入的物体
			Vector3 centerPos = center.transform.position;
			float minDis = float.MaxValue;
			GameObject ret = null;
			List<GameObject> l = inputLayerChecks[1];
			foreach (GameObject g in l)
			{
				float currentDis = Vector3.SqrMagnitude(centerPos - g.transform.position);
				if (currentDis < minDis)
				{
					minDis = currentDis;
					ret = g;
				}
			}
			return ret;
		}
		/// <summary>
		/// Finds the tile nearest lastCheck whose direction lies within angleOfCheck of the input
		/// direction, and makes it lastCheck. When none qualifies, lastCheck is returned unchanged.
		/// </summary>
		GameObject GetNextInputObject(Vector3 inputDirection)
		{
			inputDirection = Vector3.Normalize(inputDirection);
			List<GameObject> checks = inputLayerChecks[currentLayer];
			// cos(60 degrees) is 0.5. For example, pressing Right with a tile at offset (100, 50)
			// gives a dot of about 0.89, which is accepted; a tile at (0, 100) gives 0 and is
			// rejected.
			float limitAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
			float minSqrt = float.MaxValue;
			GameObject ret = null;
			foreach (GameObject g in checks)
			{
				if (g != lastCheck)
				{
					Vector3 dis = g.transform.position - lastCheck.transform.position;
					var nor = Vector3.Normalize(dis);
					var angleDetal = Vector3.Dot(nor, inputDirection);
					if (angleDetal > limitAngle)
					{
						float dis2 = Vector3.SqrMagnitude(dis);
						if (dis2 < minSqrt)
						{
							minSqrt = dis2;
							ret = g;
						}
					}
				}
			}
			// lastCheck changes only when a tile was found in the cone.
			if (ret != null)
			{
				lastCheck = ret;
			}
			return lastCheck;
		}
		void HideGameObjects(List<GameObject> gameObjects)
		{
			foreach (GameObject g in gameObjects)
			{
				g.SetActive(false);
			}
		}
		/// <summary>
		/// Gives each object's SkeletonGraphic material the premultiplied-alpha Spine shader, as
		/// SetDefaultShader does for a single object.
		/// </summary>
		void SetDefaultShaders(List<GameObject> gameObjects)
		{
			foreach (GameObject g in gameObjects)
			{
				g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
			}
		}
		#endregion
	}
}
