/*
 * Runs a keyboard-driven 3×3 picture puzzle over three stages. Each stage maps nine slot indices
 * to picture objects in solved order, scrambles them with animated random swaps, and then lets the
 * player pick a tile and a partner tile to swap until every slot holds its own picture again.
 * Start shows the title for four seconds and then calls NextGame, the shared re-entry point.
 * NextGame either re-enables input inside the current stage while ReAnswer is set, or advances
 * gameLayer; in PK mode it starts the round chosen by the PK manager and later reports a win or a
 * loss. Update moves the cursor to the nearest registered candidate inside a 60-degree cone and
 * sends Enter to the current stage's OnChoiceGame handler, which leads to OnAnswerCorrect once all
 * slots match. All timing is chained through DelayDo and DOTween callbacks.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Solraro;
using Debug = UnityEngine.Debug;

namespace ETHotfix
{
	public class GamePrimaryT9L1:GameBasePanel
	{
		//计时
		private Stopwatch stopwatch= new Stopwatch();

		/// <summary>
		/// Cursor that HightLightTarget moves onto the focused tile. SetHightLightCorsor points it
		/// at hightLightCursor1, and HightLightTarget assigns it on demand if it is still null.
		/// </summary>
		private GameObject hightLightCursor;
		public GameObject title;
		//开始界面、公共界面、结束界面
		public GameObject gameContent;

		public GameObject ox_spine;
		public GameObject stage1Root;
		public GameObject stage2Root;
		public GameObject stage3Root;

		public GameObject picture1stage1;
		public GameObject picture2stage1;
		public GameObject picture3stage1;
		public GameObject picture4stage1;
		public GameObject picture5stage1;
		public GameObject picture6stage1;
		public GameObject picture7stage1;
		public GameObject picture8stage1;
		public GameObject picture9stage1;

		public GameObject picture1stage2;
		public GameObject picture2stage2;
		public GameObject picture3stage2;
		public GameObject picture4stage2;
		public GameObject picture5stage2;
		public GameObject picture6stage2;
		public GameObject picture7stage2;
		public GameObject picture8stage2;
		public GameObject picture9stage2;

		public GameObject picture1stage3;
		public GameObject picture2stage3;
		public GameObject picture3stage3;
		public GameObject picture4stage3;
		public GameObject picture5stage3;
		public GameObject picture6stage3;
		public GameObject picture7stage3;
		public GameObject picture8stage3;
		public GameObject picture9stage3;
		
		public GameObject frameKuang;
		/// <summary>
		/// hightLightCursor1 follows the focus. hightLightCursor2 is parked on the first picked
		/// tile while a partner is chosen, and is hidden again on the second pick.
		/// </summary>
		public GameObject hightLightCursor1;
		public GameObject hightLightCursor2;

		/// <summary>
		/// Shown and moved into place only after frameKuang has finished sliding in at the start of
		/// a stage.
		/// </summary>
		public GameObject xiongguo;
		public GameObject xuxian;

		/// <summary>
		/// Reference images. cankao1 is hidden when stage 1 is solved; cankao2 and cankao3 blink
		/// and are then hidden a few seconds after their stage finishes scrambling.
		/// </summary>
		public GameObject cankao1;
		public GameObject cankao2;
		public GameObject cankao3;
		

		/// <summary>
		/// First and second tiles of the pair being swapped. currentChoice1 is set on the first
		/// Enter and nextChoice2 on the second.
		/// </summary>
		private GameObject currentChoice1;
		public GameObject nextChoice2;
		
		/// <summary>
		/// When true, neighboor allows only the up to four orthogonal grid neighbours as swap
		/// partners; when false, any of the other eight slots is allowed. Both the initializer and
		/// Awake set it to false.
		/// </summary>
		private bool moveLimit=false;

		/// <summary>
		/// Number of swaps still to perform in the running scramble. RandomSetsStageN sets it and
		/// nextRandomSetsStageN counts it down.
		/// </summary>
		private int randomCount=1;

		/// <summary>
		/// 1 while the player picks the first tile, 2 while the player picks its partner.
		/// </summary>
		private int choiceState=1;

		/// <summary>
		/// Stage number from 1 to 3. Outside PK mode NextGame increments it, and a value above 3
		/// ends the game; PK mode sets it directly from pkRound. Update reads it to choose the
		/// OnChoiceGame handler.
		/// </summary>
		private int gameLayer;
		
		/// <summary>
		/// Key into inputLayerChecks that GetNextInputObject searches. StartGameN sets it to the
		/// stage number, and SetDefaultInputObject can switch it.
		/// </summary>
		private int currentLayer = -1;

		private Dictionary<GameObject,GameObject> remapCursor;

		/// <summary>
		/// Maps slot index 0–8 (row-major) to the picture object now standing in that slot.
		/// StartGameN fills it in solved order, with slot k holding picture k+1; the scramble and
		/// the player's swaps exchange values. A stage is solved when every slot again holds its
		/// own picture.
		/// </summary>
		private Dictionary<int, GameObject> stage1Sets;
		private Dictionary<int, GameObject> stage2Sets;
		private Dictionary<int, GameObject> stage3Sets;

		/// <summary>
		/// Result handed to PkQuestionMgr on the NextGame call after a PK round. OnAnswerCorrect
		/// sets it to true and OnAnswerError sets it to false.
		/// </summary>
		private bool PKResult=false;

		/// <summary>
		/// While true, the next NextGame call only re-enables input in the same stage instead of
		/// advancing. Every intermediate pick sets it, and so does an error outside PK mode;
		/// RestartGame clears it.
		/// </summary>
		private bool ReAnswer=false;
		// 小提示
		private bool tip;
		/// <summary>
		/// Idle hint. While tip is on and the hint hasn't fired, Update adds frame time to
		/// tipCurrentTime and fires DoTipContent once it reaches tipMaxTime seconds.
		/// </summary>
		private bool doTip;
		private float tipCurrentTime = 0f;
		private float tipMaxTime = 15f;

		// PK
		private bool playedPK;
		/// <summary>
		/// Set by the first NextGame call. From then on, Update adds to timerCount on every
		/// unpaused frame.
		/// </summary>
		private bool isGameStart = false;

		/// <summary>
		/// Tiles in slot order after a scramble. AfterGameInit focuses its first entry, which is
		/// whichever picture ended up in slot 0.
		/// </summary>
		private List<GameObject> toShowList;

		/// <summary>
		/// Tile that Enter acts on. Arrow navigation and HightLightTarget update it.
		/// </summary>
		private GameObject currentChoiceTarget;

		/// <summary>
		/// Half-angle in degrees of the cone that GetNextInputObject searches. 60 gives a cosine
		/// threshold of 0.5.
		/// </summary>
		private float angleOfCheck = 60f;

		/// <summary>
		/// Gates all input in Update. It is cleared on each Enter and set again through RestartGame
		/// or AfterGameInit, so input stays off while swaps animate.
		/// </summary>
		private bool canChoice;
		/// <summary>
		/// PK round index from PkQuestionMgr. 1 and 2 select stages 1 and 2; any other value
		/// selects stage 3.
		/// </summary>
		private int pkRound;
		private bool isPKModel = false;
		
		/// <summary>
		/// Records the localPosition each object had when it was first shown through
		/// DoAndDelayShowGameObject. Every later call for that object passes this stored value to
		/// DelayPlayer.
		/// </summary>
		private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

		/// <summary>
		/// Navigation candidates per layer. InitLayerChecks rebuilds it whenever the set of
		/// reachable tiles changes: at stage start, after a first pick and after a second pick.
		/// </summary>
		private Dictionary<int, List<GameObject>> inputLayerChecks;
		/// <summary>
		/// Object that the keyboard search measures from. GetNextInputObject moves it to the chosen
		/// candidate.
		/// </summary>
		private GameObject lastCheck;

		/// <summary>
		/// Plays the stage instructions. StopSoundDetal cuts them off as soon as an answer is
		/// judged.
		/// </summary>
		public void PlaySoundDetal()
		{
			SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT9L1", false);
		}

		public void playSoundChoiceObjectEnter()
		{
			Debug.Log("播放可选物体入场的声音");
			SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
		}

		/// <summary>
		/// Hides both cursors before the first frame, so neither one shows until HightLightTarget
		/// or a first pick turns it on.
		/// </summary>
		public void Awake()
		{
		
			moveLimit = false;
			hightLightCursor1.SetActive(false);
			hightLightCursor2.SetActive(false);
		}

		public void StopSoundDetal()
		{
			SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT9L1");
		}

		/// <summary>
		/// IsPKMode must run before ShowTitle, because the delayed NextGame four seconds later
		/// reads isPKModel and pkRound. InitLayerChecks makes inputLayerChecks non-null before any
		/// stage registers tiles.
		/// </summary>
		protected override void Start()
		{
			base.Start();
			InitLayerChecks();
			isPKModel = IsPKMode();
			ShowTitle();
		}

		/// <summary>
		/// Replaces the shader of the SkeletonGraphic's material with the premultiplied-alpha Spine
		/// UI shader, looked up by name. g must carry a SkeletonGraphic component.
		/// </summary>
		private void SetDefaultShader(GameObject g)
		{
			SkeletonGraphic animation = g.GetComponent<SkeletonGraphic>();
			animation.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
		}

		/// <summary>
		/// Shows the title, with background music and the name clip, for four seconds. It then
		/// swaps to the game content and starts the first stage through NextGame.
		/// </summary>
		public void ShowTitle()
		{
			title.SetActive(true);
			
			SingletonMono<SoundMgr>.Instance.PlayGameBGM();
			SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT9L1");
			
			DelayDo(() =>
            {
	            title.SetActive(false);
	            gameContent.SetActive(true);
	            NextGame();
            }, 4f);
		}

		/// <summary>
		/// Called after the title, after each pick or swap, and after each answer. The ReAnswer
		/// check comes before the stage logic, so picks inside a stage never advance gameLayer or
		/// end a PK round.
		/// </summary>
		public void NextGame()
		{
			isGameStart = true;
			remapCursor = new Dictionary<GameObject, GameObject>();
			// 小提示
			if (tip)
			{
				// A running hint timer restarts from zero on every call.
				tipCurrentTime = 0;
				doTip = false;
			}

			// Intermediate turn: turn input back on in the same stage and stop here.
			if (ReAnswer)
			{
				RestartGame();
				return;
			}

			// PK
			if (isPKModel)
			{
				// In PK mode only the first call starts a stage, and the stage comes from pkRound
				// rather than from counting up.
				if (!playedPK)
				{
					// PK结果
					playedPK = true;
					if (pkRound == 1)
					{
						this.PauseTip();
						this.ReTip();
						gameLayer = 1;
						// 第一个PK开始

						StartGame1();
					}
					else if (pkRound == 2)
					{
						this.PauseTip();
						this.ReTip();
						gameLayer = 2;
						StartGame2();
					}
					else
					{
						this.PauseTip();
						this.ReTip();
						gameLayer = 3;
						StartGame3();
					}
				}
				else
				{
					// The later PK call comes after OnAnswerCorrect or OnAnswerError and hands the
					// result to the PK manager instead of starting another stage.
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
				// Outside PK mode, each advancing call moves to the next stage. Example: after the
				// title, gameLayer goes from 0 to 1 and StartGame1 runs. The fourth advancing
				// call, after stage 3 is solved, makes gameLayer 4 and sends the score.
				gameLayer++;
				if (gameLayer==1)
				{
					this.PauseTip();
					this.ReTip();
					StartGame1();
				}
				else if (gameLayer == 2)
				{
					this.PauseTip();
					this.ReTip();
					StartGame2();
				}
				else if (gameLayer == 3)
				{
					this.PauseTip();
					this.ReTip();
					StartGame3();
				}
				else
				{
					GameOverSendScore();
				}
			}
		}

		/// <summary>
		/// Places nine objects on a row-major grid in local space. Columns sit at x −504, −210 and
		/// 84, and rows at y 287, −7 and −301, a pitch of 294 in both axes. gs[k] lands in slot k,
		/// which matches the solved mapping that StartGameN builds. gs must hold at least nine
		/// entries.
		/// </summary>
		public void SetDefaultPosition(List<GameObject> gs)
		{
			gs[0].transform.localPosition = new Vector3(-504f,287,0);
			gs[1].transform.localPosition = new Vector3(-210f,287,0);
			gs[2].transform.localPosition = new Vector3(84f,287,0);
			gs[3].transform.localPosition = new Vector3(-504f,-7,0);
			gs[4].transform.localPosition = new Vector3(-210f,-7,0);
			gs[5].transform.localPosition = new Vector3(84f,-7,0);
			gs[6].transform.localPosition = new Vector3(-504f,-301f,0);
			gs[7].transform.localPosition = new Vector3(-210f,-301f,0);
			gs[8].transform.localPosition = new Vector3(84f,-301f,0);
		}
		/// <summary>
		/// Leaves the stage and tile state alone; it only turns input back on and restarts the hint
		/// timer. NextGame takes this path while ReAnswer is set.
		/// </summary>
		public void RestartGame()
		{
			ReAnswer = false;
			SetCanChoice();
			this.PauseTip();
			this.ReTip();
		}
		
		/// <summary>
		/// Moves focus to a tile. The tile becomes currentChoiceTarget and is drawn above its
		/// siblings. The cursor is activated and copied to the tile's localPosition, which lines up
		/// only while cursor and tile share a parent space. The cursor is raised last, so it draws
		/// over the tile it has just raised.
		/// </summary>
		public void HightLightTarget(GameObject defaultTarget)
		{
			SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
			currentChoiceTarget = defaultTarget;
			// 调整物体为最上层
			defaultTarget.transform.SetAsLastSibling();
			
			if (hightLightCursor == null)
			{
				SetHightLightCorsor();
			}
			if (!hightLightCursor.activeSelf)
			{
				hightLightCursor.SetActive(true);
			}
			hightLightCursor.transform.localPosition = defaultTarget.transform.localPosition;
			// 调整光标为最上层.
			hightLightCursor.transform.SetAsLastSibling();
		}
		
		/// <summary>
		/// Finishes stage setup after the scramble. It restarts the hint timer and focuses
		/// toShowList[0] on a fresh start, or the remembered currentChoiceTarget when continueGame
		/// is true, then enables input. The gameLayer parameter hides the field of the same name.
		/// For values other than 1–3, focusing is skipped but input is still enabled.
		/// </summary>
		public void AfterGameInit(int gameLayer,bool continueGame=false)
		{
			this.ReTip();

			if (gameLayer==1)
			{
				// 设置起始坐标
				if (!continueGame)
				{
					SetDefaultInputObject(toShowList[0]);
					HightLightTarget(toShowList[0]);
				}else
				{
					SetDefaultInputObject(currentChoiceTarget);
					HightLightTarget(currentChoiceTarget);
				}
			}else if (gameLayer==2)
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
			else if (gameLayer==3)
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
			
			this.SetCanChoice();
		}

		
		
		
		
		/// <summary>
		/// Shuffles which object stands at which spot. It records the objects' world positions in
		/// list order, draws the objects one by one at random into toShowList, and then gives the
		/// k-th drawn object the k-th recorded position. The draws empty the list that was passed
		/// in.
		/// </summary>
		public void InitRandomList(List<GameObject> gameObjects)
		{
			List<Vector3> poses = new List<Vector3>();
			foreach (var item in gameObjects)
			{
				poses.Add(item.transform.position);
			}

			toShowList = new List<GameObject>();
			int length =gameObjects.Count;
			
			// i stays 0 while length shrinks on each pass, so the loop runs Count times. Each draw
			// picks only from the objects not yet taken.
			for (int i = 0; i < length; length--)
			{
				int randomIndex = UnityEngine.Random.Range(0, length);
				toShowList.Add(gameObjects[randomIndex]);
				gameObjects.RemoveAt(randomIndex);
			}

			for (int i = 0; i < poses.Count; i++)
			{
				toShowList[i].transform.position = poses[i];
			}
		}

		/// <summary>
		/// Takes and returns 1-based slot numbers (1–9, row-major), while the stage dictionaries
		/// are 0-based, so callers pass index + 1 and subtract 1 from each result. The slot itself
		/// is never in the result, so any swap built from it exchanges two different slots.
		/// </summary>
		private List<int> neighboor(int i)
		{
			List<int> res = new List<int>();
			if (moveLimit)
			{
				// With moveLimit, only orthogonal neighbours count. Slot 5 gives 2, 8, 4 and 6.
				// Corner slot 1 gives only 4 and 2: 1 − 3 is not above 0, and 1 % 3 == 1 marks the
				// left column. i % 3 == 0 marks the right column.
				int n = 9;
				// 1 2 3
				// 4 5 6
				// 7 8 9
				if (i-3>0)
				{
					res.Add(i-3);
				}

				if (i+3<=n)
				{
					res.Add(i+3);
				}

				if (i%3!=1)
				{
					res.Add(i-1);
				}

				if (i%3!=0)
				{
					res.Add(i+1);
				}
			}
			else
			{
				// Without moveLimit every other slot is a partner. For slot 5 the result is 1–4
				// and 6–9.
				res = new List<int> {1, 2, 3, 4, 5, 6, 7, 8, 9};
				res.Remove(i);
			}

			return res;
		}

		private Action onRandomSetsStage3;

		/// <summary>
		/// Starts the stage-3 scramble and stores the callback that nextRandomSetsStage3 invokes
		/// after the last swap animation.
		/// </summary>
		public void RandomSetsStage3(Action callback)
		{
			randomCount = 1;
			while (true)
			{
				// Range(5, 11) yields 5 to 10, and only odd draws are kept, so the count is 5, 7
				// or 9. Each swap is a transposition of two different slots. An odd number of
				// transpositions is an odd permutation, so the scramble can never leave the grid
				// in solved order.
				randomCount = UnityEngine.Random.Range(5, 11);
				if (randomCount % 2 == 1)
				{
					break;
				}
			}

			onRandomSetsStage3 = callback;
			nextRandomSetsStage3();
		}

		/// <summary>
		/// Performs one swap per call and chains the next one through the second tween's OnComplete
		/// plus 0.1 s, so swaps run strictly one after another. Each swap takes about 0.3 s; for
		/// example, 7 swaps take roughly 2.1 s before the callback runs.
		/// </summary>
		private void nextRandomSetsStage3()
		{
			if (randomCount > 0)
			{
				Debug.Log(randomCount);
				randomCount--;
				int index = UnityEngine.Random.Range(0,9);
				
				List<int> res = neighboor(index + 1);
				int massCount = UnityEngine.Random.Range(0, res.Count);
				
				// g1 and g2 are read before the dictionary values are exchanged, so they still
				// name the two objects whose on-screen positions get swapped.
				GameObject g1 = stage3Sets[index];
				GameObject g2 = stage3Sets[res[massCount] - 1];

				GameObject temp = stage3Sets[index];
				stage3Sets[index] = stage3Sets[res[massCount]-1];
				stage3Sets[res[massCount]-1] = temp;
				
				// Both positions are captured before either tween starts. Each object then moves
				// to the other's spot over 0.2 s.
				Vector3 pos1 = g1.transform.localPosition;
				Vector3 pos2 =g2.transform.localPosition;

				SingletonMono<SoundMgr>.Instance.PlayClip("T9L1MV");
				
				// Both moving tiles are raised to the top of the sibling order, so they pass over
				// the other tiles while moving.
				g1.transform.SetAsLastSibling();
				g2.transform.SetAsLastSibling();

				g1.transform.DOLocalMove(pos2, 0.2f).SetEase(Ease.OutQuint);

				g2.transform.DOLocalMove(pos1, 0.2f).SetEase(Ease.OutQuint).OnComplete(
					() =>
					{
						this.DelayDo(() =>
						{
							nextRandomSetsStage3();
						},0.1f);
					}
				);
			}
			else
			{
				// Runs once, when the count reaches zero. The callback then builds toShowList from
				// the scrambled slots.
				onRandomSetsStage3.Invoke();
			}
		}
		
		private Action onRandomSetsStage2;
		
		/// <summary>
		/// The same scramble as RandomSetsStage3, over stage2Sets: 5, 7 or 9 swaps, so stage 2
		/// never starts already solved.
		/// </summary>
		public void RandomSetsStage2(Action callback)
		{
			randomCount = 1;
			while (true)
			{
				randomCount = UnityEngine.Random.Range(5, 11);
				if (randomCount % 2 == 1)
				{
					break;
				}
			}

			onRandomSetsStage2 = callback;
			nextRandomSetsStage2();
		}

		/// <summary>
		/// One chained swap over stage2Sets. The slot values are exchanged first, then the two
		/// captured objects tween to each other's positions, and the next call follows 0.1 s after
		/// the move completes.
		/// </summary>
		private void nextRandomSetsStage2()
		{
			if (randomCount > 0)
			{
				Debug.Log(randomCount);
				randomCount--;
				int index = UnityEngine.Random.Range(0,9);
				
				List<int> res = neighboor(index + 1);
				int massCount = UnityEngine.Random.Range(0, res.Count);
				
				GameObject g1 = stage2Sets[index];
				GameObject g2 = stage2Sets[res[massCount] - 1];

				// 随机交换键值对
				GameObject temp = stage2Sets[index];
				stage2Sets[index] = stage2Sets[res[massCount]-1];
				stage2Sets[res[massCount]-1] = temp;
				
				Vector3 pos1 = g1.transform.localPosition;
				Vector3 pos2 =g2.transform.localPosition;

				SingletonMono<SoundMgr>.Instance.PlayClip("T9L1MV");
				
				g1.transform.SetAsLastSibling();
				g2.transform.SetAsLastSibling();

				g1.transform.DOLocalMove(pos2, 0.2f).SetEase(Ease.OutQuint);

				g2.transform.DOLocalMove(pos1, 0.2f).SetEase(Ease.OutQuint).OnComplete(
					() =>
					{
						this.DelayDo(() =>
						{
							nextRandomSetsStage2();
						},0.1f);
					}
				);
			}
			else
			{
				onRandomSetsStage2.Invoke();
			}
		}

		private Action onRandomSetsStage1;
		
		/// <summary>
		/// The same scramble as RandomSetsStage3, over stage1Sets, with an odd swap count so stage
		/// 1 never starts already solved.
		/// </summary>
		public void RandomSetsStage1(Action callback)
		{
			randomCount = 1;
			while (true)
			{
				randomCount = UnityEngine.Random.Range(5, 11);
				if (randomCount % 2 == 1)
				{
					break;
				}
			}

			onRandomSetsStage1 = callback;
			nextRandomSetsStage1();
		}
		
		
		/// <summary>
		/// One chained swap over stage1Sets. It reads both objects before exchanging their slots,
		/// animates them for 0.2 s, and invokes onRandomSetsStage1 once randomCount reaches zero.
		/// </summary>
		private void nextRandomSetsStage1()
		{
			if (randomCount > 0)
			{
				randomCount--;
				int index = UnityEngine.Random.Range(0,9);
				
				List<int> res = neighboor(index + 1);
				int massCount = UnityEngine.Random.Range(0, res.Count);
				
				GameObject g1 = stage1Sets[index];
				GameObject g2 = stage1Sets[res[massCount] - 1];

				// 随机交换键值对
				GameObject temp = stage1Sets[index];
				stage1Sets[index] = stage1Sets[res[massCount]-1];
				stage1Sets[res[massCount]-1] = temp;
				
				Vector3 pos1 = g1.transform.localPosition;
				Vector3 pos2 =g2.transform.localPosition;


				SingletonMono<SoundMgr>.Instance.PlayClip("T9L1MV");
				
				g1.transform.SetAsLastSibling();
				g2.transform.SetAsLastSibling();

				Debug.Log("///");
				g1.transform.DOLocalMove(pos2, 0.2f).SetEase(Ease.OutQuint);

				g2.transform.DOLocalMove(pos1, 0.2f).SetEase(Ease.OutQuint).OnComplete(
					() =>
					{
						this.DelayDo(() =>
						{
							nextRandomSetsStage1();
						},0.1f);
					}
				);
			}
			else
			{
				onRandomSetsStage1.Invoke();
			}
		}

		
		/// <summary>
		/// Sets up stage 1. It resets navigation and choice state, brings in the frame the first
		/// time, fills stage1Sets in solved order, shows stage1Root and scrambles after
		/// gameFirstDelay. The scramble's callback registers all nine tiles for navigation, plays
		/// the instructions and calls AfterGameInit(1).
		/// </summary>
		public void StartGame1()
		{
			InitLayerChecks();
			choiceState = 1;
			SetHightLightCorsor();
			currentLayer = 1;
			
			// 场景切换，时间停顿
			float gameFirstDelay = 0f;
			
			// 框入场
			if (!frameKuang.activeSelf)
			{
				// The frame enters only while it is inactive, which adds two seconds before the
				// scramble. The frame's slide from y 1000 to −11 takes one second, and xiongguo's
				// move then takes another.
				gameFirstDelay = 2f;
				bool hasFrameKuangRing = true;
				if (hasFrameKuangRing)
				{
					// 动画: 篮子 入场
					frameKuang.transform.localPosition = new Vector3(-210.49f,1000f,0);
					// frameKuang is placed above the screen first and then activated through
					// DelayPlayer, whose callback runs the slide. xiongguo and xuxian appear only
					// when the slide completes.
					DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(frameKuang, () =>
					{
						frameKuang.transform.DOLocalMove(new Vector3(-210.49f,-11f,0),1f).SetEase(Ease.OutQuint).OnComplete(()=>
						{
							xiongguo.SetActive(true);
							xiongguo.transform.DOLocalMove(new Vector3(0f,0f,0),1f).SetEase(Ease.OutQuad);
							xuxian.SetActive(true);
						});
					});
				}
				else
				{
					frameKuang.SetActive(true);
				}
			}
			
			
			

			// Slot k holds picture k+1. This is the solved order that the final check in
			// OnChoiceGame1 compares against.
			stage1Sets = new Dictionary<int, GameObject>();
			stage1Sets.Add(0, picture1stage1);
			stage1Sets.Add(1, picture2stage1);
			stage1Sets.Add(2, picture3stage1);
			stage1Sets.Add(3, picture4stage1);
			stage1Sets.Add(4, picture5stage1);
			stage1Sets.Add(5, picture6stage1);
			stage1Sets.Add(6, picture7stage1);
			stage1Sets.Add(7, picture8stage1);
			stage1Sets.Add(8, picture9stage1);
			
			// stage1Root is shown half a second before the scramble, so the tiles are visible
			// before they start moving.
			this.DelayDo(() =>
			{
				stage1Root.SetActive(true);
			}, gameFirstDelay-0.5f);
			
			this.DelayDo(() =>
			{
				RandomSetsStage1(()=>
				{
					// Reads the scrambled slots in order, so toShowList[0] is whichever picture
					// ended in slot 0; it becomes the first focused tile.
					toShowList = new List<GameObject>();
					for (int i = 0; i < 9; i++)
					{
						AddCheckTarget(stage1Sets[i],1);
						toShowList.Add(stage1Sets[i]);
					}
					this.PlaySoundDetal();
					AfterGameInit(1);
				});
			}, gameFirstDelay);
		}
		
		
		
		/// <summary>
		/// The same sequence as StartGame1, over stage2Sets and stage2Root. In addition, the
		/// cankao2 reference image blinks and is hidden six seconds after the scramble finishes.
		/// </summary>
		public void StartGame2()
		{
			InitLayerChecks();
			
			choiceState = 1;
			currentLayer = 2;
			SetHightLightCorsor();
			
			// 场景切换，时间停顿
			float gameFirstDelay = 0f;
			
			// 框入场
			if (!frameKuang.activeSelf)
			{
				gameFirstDelay = 2f;
				bool hasFrameKuangRing = true;
				if (hasFrameKuangRing)
				{
					// 动画: 篮子 入场
					frameKuang.transform.localPosition = new Vector3(-210.49f,1000f,0);
					DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(frameKuang, () =>
					{
						frameKuang.transform.DOLocalMove(new Vector3(-210.49f,-11f,0),1f).SetEase(Ease.OutQuint).OnComplete(()=>
						{
							xiongguo.SetActive(true);
							xiongguo.transform.DOLocalMove(new Vector3(0f,0f,0),1f).SetEase(Ease.OutQuad);
							xuxian.SetActive(true);
						});
					});
				}
				else
				{
					frameKuang.SetActive(true);
				}
			}
			
			
			stage2Sets = new Dictionary<int, GameObject>();
			stage2Sets.Add(0, picture1stage2);
			stage2Sets.Add(1, picture2stage2);
			stage2Sets.Add(2, picture3stage2);
			stage2Sets.Add(3, picture4stage2);
			stage2Sets.Add(4, picture5stage2);
			stage2Sets.Add(5, picture6stage2);
			stage2Sets.Add(6, picture7stage2);
			stage2Sets.Add(7, picture8stage2);
			stage2Sets.Add(8, picture9stage2);
			
			this.DelayDo(() =>
			{
				stage2Root.SetActive(true);
			}, gameFirstDelay-0.5f);

			this.DelayDo(() =>
			{
				RandomSetsStage2(()=>
				{
					toShowList = new List<GameObject>();
					for (int i = 0; i < 9; i++)
					{
						AddCheckTarget(stage2Sets[i],2);
						toShowList.Add(stage2Sets[i]);
					}
					
					// 参考图相关
					this.DelayDo(() =>
					{
						// Four yoyo loops of 0.25 s drive m through 1→0→1→0→1 over one second, and
						// each update writes it into the material's alpha. The DelayDo of 1 s then
						// deactivates cankao2 as the blinking ends.
						Material material =  cankao2.GetComponent<Image>().material;
						float m = 1;
						Color color =material.color;
						DOTween.To(() => { return m; }, (v) => { m = v; }, 0f, 0.25f).OnUpdate(() =>
						{
							material.color = new Color(color.r,color.g,color.b,m); 
						}).SetLoops(4,LoopType.Yoyo);
						this.DelayDo(()=>
						{
							cankao2.SetActive(false);
						},1f);
					},6f);
					this.PlaySoundDetal();
					AfterGameInit(2);
				});
			}, gameFirstDelay);
		}
		
		/// <summary>
		/// The same sequence as StartGame2, over stage3Sets, except that xiongguo's entry move
		/// lasts two seconds and cankao3 blinks three seconds after the scramble.
		/// </summary>
		public void StartGame3()
		{
			InitLayerChecks();
			
			choiceState = 1;
			SetHightLightCorsor();
			currentLayer = 3;
			// 场景切换，时间停顿
			float gameFirstDelay = 0f;
			
			// 框入场
			if (!frameKuang.activeSelf)
			{
				gameFirstDelay = 2f;
				bool hasFrameKuangRing = true;
				if (hasFrameKuangRing)
				{
					// 动画: 篮子 入场
					frameKuang.transform.localPosition = new Vector3(-210.49f,1000f,0);
					DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(frameKuang, () =>
					{
						frameKuang.transform.DOLocalMove(new Vector3(-210.49f,-11f,0),1f).SetEase(Ease.OutQuint).OnComplete(()=>
						{
							xiongguo.SetActive(true);
							xiongguo.transform.DOLocalMove(new Vector3(0f,0f,0),2f).SetEase(Ease.OutQuad);
							xuxian.SetActive(true);
						});
					});
				}
				else
				{
					frameKuang.SetActive(true);
				}
			}
			
			
			stage3Sets = new Dictionary<int, GameObject>();
			stage3Sets.Add(0, picture1stage3);
			stage3Sets.Add(1, picture2stage3);
			stage3Sets.Add(2, picture3stage3);
			stage3Sets.Add(3, picture4stage3);
			stage3Sets.Add(4, picture5stage3);
			stage3Sets.Add(5, picture6stage3);
			stage3Sets.Add(6, picture7stage3);
			stage3Sets.Add(7, picture8stage3);
			stage3Sets.Add(8, picture9stage3);
			
			this.DelayDo(() =>
			{
				stage3Root.SetActive(true);
			}, gameFirstDelay-0.5f);
			this.DelayDo(() =>
			{
				RandomSetsStage3(()=>
				{
					toShowList = new List<GameObject>();
					for (int i = 0; i < 9; i++)
					{
						AddCheckTarget(stage3Sets[i],3);
						toShowList.Add(stage3Sets[i]);
					}
					
					// 参考图相关
					this.DelayDo(() =>
					{
						// The same one-second blink as in stage 2, applied to cankao3's material
						// before the object is deactivated.
						Material material =  cankao3.GetComponent<Image>().material;
						float m = 1;
						Color color =material.color;
						DOTween.To(() => { return m; }, (v) => { m = v; }, 0f, 0.25f).OnUpdate(() =>
						{
							material.color = new Color(color.r,color.g,color.b,m); 
						}).SetLoops(4,LoopType.Yoyo);
						this.DelayDo(()=>
						{
							cankao3.SetActive(false);
						},1f);
					},3f);

					this.PlaySoundDetal();
					AfterGameInit(3);
				});
			}, gameFirstDelay);
		}
		
		
		
		
		/// <summary>
		/// Both choice states use hightLightCursor1 as the moving cursor; the first pick is marked
		/// separately by hightLightCursor2.
		/// </summary>
		private void SetHightLightCorsor()
		{
			hightLightCursor = hightLightCursor1;
		}

		/// <summary>
		/// On each frame, unless paused, it advances the play timer, handles arrow navigation and
		/// Enter while canChoice is set, and then runs the idle-hint timer.
		/// </summary>
		private void Update()
		{
			if (GetPause())
			{
				return;
			}

			if (isGameStart)
			{
				timerCount += Time.deltaTime;
			}

			if (canChoice)
			{
				// Directions pressed in the same frame add up. Up+Right searches diagonally, and
				// opposite keys cancel to zero, which skips navigation for that frame.
				Vector3 current = Vector3.zero;

				if (Input.GetKeyDown(KeyCode.UpArrow))
				{
					current += Vector3.up;
				}

				if (Input.GetKeyDown(KeyCode.DownArrow))
				{
					current += Vector3.down;
				}

				if (Input.GetKeyDown(KeyCode.RightArrow))
				{
					current += Vector3.right;
				}

				if (Input.GetKeyDown(KeyCode.LeftArrow))
				{
					current += Vector3.left;
				}

				if (current != Vector3.zero)
				{
					// GetNextInputObject returns lastCheck unchanged when nothing lies inside the
					// cone, so at a grid edge the highlight stays where it is.
					GameObject currentNext = GetNextInputObject(current);
					currentChoiceTarget = currentNext;
					this.HightLightTarget(currentNext);
				}
				if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
				{
					// Input is turned off before dispatch so further Enter presses are ignored
					// while a pick or swap is processed. The handlers turn it back on through
					// NextGame.
					SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
					this.SetCannotChoice();
					// 小提示
					this.PauseTip();
					if (gameLayer == 1)
					{
						OnChoiceGame1(currentChoiceTarget);
					}else if (gameLayer == 2)
					{
						OnChoiceGame2(currentChoiceTarget);
					}else if (gameLayer == 3)
					{
						OnChoiceGame3(currentChoiceTarget);
					}
					
				}
			}
			
			// 小提示、
			if (tip && !doTip)
			{
				tipCurrentTime += Time.deltaTime;
				// isTips comes from the base panel. With tipMaxTime at 15, the hint fires after 15
				// s without a reset, and doTip keeps it from firing again until PauseTip or ReTip
				// clears it.
				if (isTips && tipCurrentTime >= tipMaxTime)
				{
					doTip = true;
					this.DoTipContent();
				}
			}

		}

		/// <summary>
		/// Stops the hint timer and any hint being shown. Called on every Enter and before every
		/// stage starts.
		/// </summary>
		public void PauseTip()
		{
			this.tip = false;
			this.doTip = false;
			this.tipCurrentTime = 0;
			this.StopTipContent();
		}

		/// <summary>
		/// Restarts the hint timer from zero and arms it again.
		/// </summary>
		public void ReTip()
		{
			this.tipCurrentTime = 0;
			this.doTip = false;
			this.tip = true;
		}

		/// <summary>
		/// Handles Enter in stage 1. In state 1 it records the first tile and narrows navigation to
		/// that tile plus its allowed partners. In state 2 it cancels if the same tile was picked
		/// again; otherwise it swaps the two tiles and checks whether all nine slots are solved.
		/// </summary>
		public void OnChoiceGame1(GameObject currentChoiceTarget)
		{
			if (choiceState == 1)
			{
				currentChoice1 = currentChoiceTarget;
				choiceState = 2;
				SetHightLightCorsor();

				// Finds the slot of the chosen tile. index stays 0 if the tile is not in
				// stage1Sets.
				int index = 0;
				for (int i = 0; i < 9; i++)
				{
					if (stage1Sets[i] == currentChoiceTarget)
					{
						index = i;
						break;
					}
				}
				
				// 改变光标位置
				hightLightCursor2.transform.position = hightLightCursor1.transform.position;
				// hightLightCursor2 is placed at hightLightCursor1's world position and stays
				// there to mark the first pick while hightLightCursor1 moves on.
				hightLightCursor2.SetActive(true);

				
				// Only the picked tile and its partner slots from neighboor are registered, so the
				// cursor can reach nothing else. neighboor returns 1-based slots, hence the − 1
				// below.
				InitLayerChecks();
				// 开放增减图的选项
				List<int> nextGameObjectRemapindex= neighboor(index + 1);
				List<GameObject> nextGameObjects = new List<GameObject>();
				nextGameObjects.Add(currentChoiceTarget);
				for (int i = 0; i < nextGameObjectRemapindex.Count; i++)
				{
					nextGameObjects.Add(stage1Sets[nextGameObjectRemapindex[i] - 1]);
				}
				
				foreach (var item in nextGameObjects)
				{
					AddCheckTarget(item, 1);
				}
				
				// Navigation resumes from the picked tile. ReAnswer makes NextGame re-enable input
				// without changing the stage.
				this.currentChoiceTarget = currentChoiceTarget;
				lastCheck = currentChoiceTarget;
				ReAnswer = true;
				NextGame();
			}
			else
			{
				// Second pick: the marker is hidden and all nine tiles become reachable again.
				hightLightCursor2.SetActive(false);
				InitLayerChecks();
				for (int i = 0; i < stage1Sets.Count; i++)
				{
					AddCheckTarget(stage1Sets[i], 1);
				}

				// this.currentChoiceTarget is the field, while the bare currentChoiceTarget below
				// is the parameter that hides it. So the field goes back to the first pick, and
				// nextChoice2 receives the tile just picked.
				this.currentChoiceTarget = currentChoice1;
				lastCheck = currentChoice1;
				this.SetDefaultInputObject(currentChoice1);
				
				// 图片被选中默认返回一倍
				nextChoice2 = currentChoiceTarget;
				currentChoice1.transform.localScale = new Vector3(1f, 1f, 1f);

				// Picking the first tile again cancels the pair: choiceState returns to 1 and no
				// swap happens.
				if (nextChoice2 == currentChoice1)
				{
					choiceState = 1;
					SetHightLightCorsor();
					
					this.currentChoiceTarget = currentChoice1;
					ReAnswer = true;
					NextGame();
				}
				else
				{
					// Both slots are looked up before any value changes. The loop has no break
					// because it searches for two objects.
					int index = 0;
					int nextChoiceIndex = 0;
					for (int i = 0; i < 9; i++)
					{
						if (stage1Sets[i] == currentChoice1)
						{
							index = i;
						}
						if (stage1Sets[i] == nextChoice2)
						{
							nextChoiceIndex = i;
						}
					}

					// The dictionary is updated before the animation starts, so the check in the
					// callback sees the new order.
					stage1Sets[index] = nextChoice2;
					stage1Sets[nextChoiceIndex] = currentChoice1;

					Vector3 targetPos = currentChoice1.transform.localPosition;
					Vector3 nextPos = nextChoice2.transform.localPosition;
					// 位置切换
					// 调整位置为最上层
					currentChoice1.transform.SetAsLastSibling();
					nextChoice2.transform.SetAsLastSibling();
					
					// The swap animates over 0.5 s, and the check runs 0.1 s after the second
					// tween completes. Input stays off until the check decides what happens next.
					currentChoice1.transform.DOLocalMove(nextPos, 0.5f).SetEase(Ease.OutQuint);
					nextChoice2.transform.DOLocalMove(targetPos, 0.5f).SetEase(Ease.OutQuint).OnComplete(
						() =>
						{
							this.DelayDo(() =>
							{
								// 因为可能检索到了部分正确情况，所以要保证均为正确情况才能
								bool res = false;

								// Only a full match of all nine slots counts as solved. Any other
								// order returns to choiceState 1 for another swap.
								if (stage1Sets[0] == picture1stage1 &&
								    stage1Sets[1] == picture2stage1 &&
								    stage1Sets[2] == picture3stage1 &&
								    stage1Sets[3] == picture4stage1 &&
								    stage1Sets[4] == picture5stage1 &&
								    stage1Sets[5] == picture6stage1 &&
								    stage1Sets[6] == picture7stage1 &&
								    stage1Sets[7] == picture8stage1 &&
								    stage1Sets[8] == picture9stage1)
								{
									res = true;
								}
								
								if (!res)
								{
									choiceState = 1;
									SetHightLightCorsor();
									ReAnswer = true;
									NextGame();
								}
								else
								{
									OnAnswerCorrect();
								}
							}, 1*0.1f);
						});
				}
			}
		}
		
		/// <summary>
		/// The stage-2 counterpart of OnChoiceGame1, over stage2Sets. On the second pick it does
		/// not call SetDefaultInputObject, and on a cancel it does not call SetHightLightCorsor.
		/// </summary>
		public void OnChoiceGame2(GameObject currentChoiceTarget)
		{

			if (choiceState == 1)
			{
				currentChoice1 = currentChoiceTarget;
				
				// 改变光标位置
				hightLightCursor2.transform.position = hightLightCursor1.transform.position;
				hightLightCursor2.SetActive(true);
				
				choiceState = 2;
				SetHightLightCorsor();
				// index stays 0 if the tile is not found in stage2Sets.
				int index = 0;
				for (int i = 0; i < 9; i++)
				{
					if (stage2Sets[i] == currentChoiceTarget)
					{
						index = i;
						break;
					}
				}
				// 开放增减图的选项
				InitLayerChecks();
				// Partners come from neighboor's 1-based slots and are converted back to 0-based
				// keys.
				List<int> nextGameObjectRemapindex= neighboor(index + 1);
				List<GameObject> nextGameObjects = new List<GameObject>();
				nextGameObjects.Add(currentChoiceTarget);
				for (int i = 0; i < nextGameObjectRemapindex.Count; i++)
				{
					nextGameObjects.Add(stage2Sets[nextGameObjectRemapindex[i] - 1]);
				}
				
				foreach (var item in nextGameObjects)
				{
					AddCheckTarget(item, 2);
				}
				
				this.currentChoiceTarget = currentChoiceTarget;
				lastCheck = currentChoiceTarget;
				ReAnswer = true;
				NextGame();
				
			}
			else
			{
				hightLightCursor2.SetActive(false);
				InitLayerChecks();
				for (int i = 0; i < stage2Sets.Count; i++)
				{
					AddCheckTarget(stage2Sets[i], 2);
				}

				this.currentChoiceTarget = currentChoice1;
				lastCheck = currentChoice1;
				// The bare name is the parameter hiding the field, so this is the tile just
				// picked, while the field was reset to the first pick above.
				nextChoice2 = currentChoiceTarget;
				currentChoice1.transform.localScale = new Vector3(1f, 1f, 1f);

				if (nextChoice2 == currentChoice1)
				{
					choiceState = 1;
					
					this.currentChoiceTarget = currentChoice1;
					ReAnswer = true;
					NextGame();
				}
				else
				{
					hightLightCursor2.SetActive(false);
					int index = 0;
					int nextChoiceIndex = 0;
					for (int i = 0; i < 9; i++)
					{
						if (stage2Sets[i] == currentChoice1)
						{
							index = i;
						}
						if (stage2Sets[i] == nextChoice2)
						{
							nextChoiceIndex = i;
						}
					}

					// The slots are exchanged before the tweens start, so the delayed check sees
					// the final order.
					stage2Sets[index] = nextChoice2;
					stage2Sets[nextChoiceIndex] = currentChoice1;

					Vector3 targetPos = currentChoice1.transform.localPosition;
					Vector3 nextPos = nextChoice2.transform.localPosition;
					// 位置切换
					// 调整位置为最上层
					currentChoice1.transform.SetAsLastSibling();
					nextChoice2.transform.SetAsLastSibling();
					
					currentChoice1.transform.DOLocalMove(nextPos, 0.5f).SetEase(Ease.OutQuint);
					nextChoice2.transform.DOLocalMove(targetPos, 0.5f).SetEase(Ease.OutQuint).OnComplete(
						() =>
						{
							this.DelayDo(() =>
							{
								
								// 因为可能检索到了部分正确情况，所以要保证均为正确情况才能
								bool res = false;
								if (stage2Sets[0] == picture1stage2 &&
								    stage2Sets[1] == picture2stage2 &&
								    stage2Sets[2] == picture3stage2 &&
								    stage2Sets[3] == picture4stage2 &&
								    stage2Sets[4] == picture5stage2 &&
								    stage2Sets[5] == picture6stage2 &&
								    stage2Sets[6] == picture7stage2 &&
								    stage2Sets[7] == picture8stage2 &&
								    stage2Sets[8] == picture9stage2)
								{
									res = true;
								}
								else
								{
									// On a mismatch, every slot and the name of the picture in it
									// are logged.
									foreach (var item in stage2Sets.Keys)
									{
										Debug.Log(item + "   " + stage2Sets[item].name);
									}
										Debug.Log(res);
								}

								if (!res)
								{
									
									choiceState = 1;
									SetHightLightCorsor();
									ReAnswer = true;
									NextGame();
								}
								else
								{
									OnAnswerCorrect();
								}
							}, 1*0.1f);
						});
				}
			}
		}
		
		/// <summary>
		/// The stage-3 counterpart of OnChoiceGame2, over stage3Sets, with the same two-state flow:
		/// pick, cancel or swap, then check.
		/// </summary>
		public void OnChoiceGame3(GameObject currentChoiceTarget)
		{

			if (choiceState == 1)
			{
				// 改变光标位置
				hightLightCursor2.transform.position = hightLightCursor1.transform.position;
				hightLightCursor2.SetActive(true);
				
				currentChoice1 = currentChoiceTarget;
				choiceState = 2;
				SetHightLightCorsor();
				int index = 0;
				for (int i = 0; i < 9; i++)
				{
					if (stage3Sets[i] == currentChoiceTarget)
					{
						index = i;
						break;
					}
				}
				// 开放增减图的选项
				InitLayerChecks();
				// Restricts navigation to the picked tile and its neighboor partners, converted
				// from 1-based slots to 0-based keys.
				List<int> nextGameObjectRemapindex= neighboor(index + 1);
				List<GameObject> nextGameObjects = new List<GameObject>();
				nextGameObjects.Add(currentChoiceTarget);
				for (int i = 0; i < nextGameObjectRemapindex.Count; i++)
				{
					nextGameObjects.Add(stage3Sets[nextGameObjectRemapindex[i] - 1]);
				}
				
				foreach (var item in nextGameObjects)
				{
					AddCheckTarget(item, 3);
				}
				
				this.currentChoiceTarget = currentChoiceTarget;
				lastCheck = currentChoiceTarget;
				ReAnswer = true;
				NextGame();
				
			}
			else
			{
				hightLightCursor2.SetActive(false);
				InitLayerChecks();
				for (int i = 0; i < stage3Sets.Count; i++)
				{
					AddCheckTarget(stage3Sets[i], 3);
				}

				this.currentChoiceTarget = currentChoice1;
				lastCheck = currentChoice1;
				// The bare currentChoiceTarget is the parameter, so nextChoice2 is the second tile
				// picked.
				nextChoice2 = currentChoiceTarget;
				currentChoice1.transform.localScale = new Vector3(1f, 1f, 1f);

				if (nextChoice2 == currentChoice1)
				{
					choiceState = 1;
					
					this.currentChoiceTarget = currentChoice1;
					ReAnswer = true;
					NextGame();
				}
				else
				{
					hightLightCursor2.SetActive(false);
					int index = 0;
					int nextChoiceIndex = 0;
					for (int i = 0; i < 9; i++)
					{
						if (stage3Sets[i] == currentChoice1)
						{
							index = i;
						}
						if (stage3Sets[i] == nextChoice2)
						{
							nextChoiceIndex = i;
						}
					}

					// The values for both slots are exchanged before the 0.5 s move, so the check
					// 0.1 s after it reads the new layout.
					stage3Sets[index] = nextChoice2;
					stage3Sets[nextChoiceIndex] = currentChoice1;

					Vector3 targetPos = currentChoice1.transform.localPosition;
					Vector3 nextPos = nextChoice2.transform.localPosition;
					// 位置切换
					// 调整位置为最上层
					currentChoice1.transform.SetAsLastSibling();
					nextChoice2.transform.SetAsLastSibling();
					
					currentChoice1.transform.DOLocalMove(nextPos, 0.5f).SetEase(Ease.OutQuint);
					nextChoice2.transform.DOLocalMove(targetPos, 0.5f).SetEase(Ease.OutQuint).OnComplete(
						() =>
						{
							this.DelayDo(() =>
							{
								// 因为可能检索到了部分正确情况，所以要保证均为正确情况才能
								bool res = false;

								if (stage3Sets[0] == picture1stage3 &&
								    stage3Sets[1] == picture2stage3 &&
								    stage3Sets[2] == picture3stage3 &&
								    stage3Sets[3] == picture4stage3 &&
								    stage3Sets[4] == picture5stage3 &&
								    stage3Sets[5] == picture6stage3 &&
								    stage3Sets[6] == picture7stage3 &&
								    stage3Sets[7] == picture8stage3 &&
								    stage3Sets[8] == picture9stage3)
								{
									res = true;
								}
								// Any slot out of place sends the player back to choiceState 1 in
								// the same stage.
								if (!res)
								{
									
									choiceState = 1;
									SetHightLightCorsor();
									ReAnswer = true;
									NextGame();
								}
								else
								{
									OnAnswerCorrect();
								}
							}, 1*0.1f);
						});
				}
			}
		}

		/// <summary>
		/// Hides both the moving cursor and the first-pick marker.
		/// </summary>
		public void HideAllCursor()
		{
			hightLightCursor1.SetActive(false);
			hightLightCursor2.SetActive(false);
		}
		/// <summary>
		/// Runs once all nine slots match. Timeline from the call: at 1 s the correct sound plays
		/// and the ox_spine "O" animation starts, hiding itself on completion. At 2.5 s the stage
		/// transition runs, and NextGame follows 1 s later, or 4.5 s later when a flip transition
		/// runs.
		/// </summary>
		public void OnAnswerCorrect()
		{
			this.currectCount++;
			this.StopSoundDetal();
			this.HideAllCursor();
			// In PK mode only the result is stored, and the following NextGame reports it. Outside
			// PK mode, clearing ReAnswer lets NextGame advance gameLayer.
			if (isPKModel)
			{
				PKResult = true;
			}
			else
			{
				ReAnswer = false;
			}
			float oTime =1f;
			this.DelayDo(()=>
			{
				SingletonMono<SoundMgr>.Instance.PlayCorrect();
				DoAndDelayShowGameObject(ox_spine, () =>
				{
					ox_spine.GetComponent<SkeletonGraphic>().AnimationState
						.SetAnimation(0, "O", false).Complete += delegate(Spine.TrackEntry entry)
					{
						ox_spine.SetActive(false);
					};
				});
			
			}, oTime);
			
			// 场景切换的时间
			float gameTime =1.5f;

			
			
			// 全局选择完后，延迟时间，场景切换
			this.DelayDo(()=>
			{
				float duiDelay = 1f;
				// The flip transition runs only between stages outside PK mode. After stage 3, or
				// in PK mode, the default 1 s delay leads straight to NextGame.
				if (gameLayer+1 <=3 && !isPKModel)
				{
					// 4.5 s covers the staggered flips: the last one starts at 4 s and runs for
					// stime, 0.5 s.
					duiDelay = 4.5f;
					float stime = 0.5f;
					
					if (gameLayer == 1)
					{
						// The next stage's root is shown under the old tiles, so its pictures can
						// flip in over them.
						cankao1.SetActive(false);
						// 切换时间
						stage2Root.SetActive(true);
						
						
						

						// 起始目标角度
                        Vector3 targetEluer = new Vector3(0, 180, 0);
                        // Each new picture starts turned 180° about Y and adds another 180°
                        // (LocalAxisAdd), ending face-on at 360°. The old picture turns away by
                        // the same amount.
                        Vector3 targetEluer2 = new Vector3(0, 180, 0);
                        
                        // The stage-2 pictures are put on the solved grid here, so that
                        // StartGame2's mapping of slot k to picture k+1 matches what is on screen
                        // before it scrambles.
                        picture1stage2.transform.eulerAngles = new Vector3(0, 180, 0);
						// 位置对调
						SetDefaultPosition(new List<GameObject>{picture1stage2,picture2stage2,picture3stage2,picture4stage2,picture5stage2,picture6stage2,picture7stage2,picture8stage2,picture9stage2});
						// Flips for slots 1 to 9 start at 0, 0.25, 1, 1.5, 2, 2.5, 3, 3.5 and 4 s,
						// each with its own clip.
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");
							
							picture1stage2.transform.DOLocalRotate(targetEluer2, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								// The new tile's scale is reset to 1 when it finishes turning.
								picture1stage2.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture1stage1.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);

							// With linear ease, a 180° turn over 0.5 s reaches 90° at 0.25 s, when
							// the old tile is edge-on. Hiding it at that moment does not show.
							this.DelayDo(() =>
							{
								picture1stage1.SetActive(false);
							}, 0.25f);
						},0f);
						// 动画
						picture2stage2.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture2stage2.transform.DOLocalRotate(targetEluer2, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture2stage2.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture2stage1.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							
							this.DelayDo(() =>
							{
								picture2stage1.SetActive(false);
							}, 0.25f);
						},0.25f);
						// 动画
						picture3stage2.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture3stage2.transform.DOLocalRotate(targetEluer2, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture3stage2.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture3stage1.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							
							this.DelayDo(() =>
							{
								picture3stage1.SetActive(false);
							}, 0.25f);
						},1f);
						// 动画
						picture4stage2.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture4stage2.transform.DOLocalRotate(targetEluer2, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture4stage2.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture4stage1.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							
							this.DelayDo(() =>
							{
								picture4stage1.SetActive(false);
							}, 0.25f);
						},1.5f);
						// 动画
						picture5stage2.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture5stage2.transform.DOLocalRotate(targetEluer2, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture5stage2.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture5stage1.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							
							this.DelayDo(() =>
							{
								picture5stage1.SetActive(false);
							}, 0.25f);
						},2f);
						// 动画
						picture6stage2.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture6stage2.transform.DOLocalRotate(targetEluer2, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture6stage2.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture6stage1.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							this.DelayDo(() =>
							{
								picture6stage1.SetActive(false);
							}, 0.25f);
						},2.5f);
						// 动画
						picture7stage2.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture7stage2.transform.DOLocalRotate(targetEluer2, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture7stage2.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture7stage1.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							this.DelayDo(() =>
							{
								picture7stage1.SetActive(false);
							}, 0.25f);
						},3f);
						// 动画
						picture8stage2.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture8stage2.transform.DOLocalRotate(targetEluer2, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture8stage2.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture8stage1.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							this.DelayDo(() =>
							{
								picture8stage1.SetActive(false);
							}, 0.25f);
						},3.5f);
						// 动画
						picture9stage2.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture9stage2.transform.DOLocalRotate(targetEluer2, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture9stage2.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture9stage1.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							this.DelayDo(() =>
							{
								picture9stage1.SetActive(false);
							}, 0.25f);
						},4f);
						
					}else if (gameLayer == 2)
					{
						SetDefaultPosition(new List<GameObject>{picture1stage2,picture2stage2,picture3stage2,picture4stage2,picture5stage2,picture6stage2,picture7stage2,picture8stage2,picture9stage2});

						// 切换时间
						stage3Root.SetActive(true);
						
						
						// 起始目标角度
                        Vector3 targetEluer = new Vector3(0, 180, 0);
                        
                        // The same staggered flip as above, with stage-3 pictures replacing
                        // stage-2 ones. A single angle serves as both the starting offset and the
                        // turn amount.
                        picture1stage3.transform.eulerAngles = new Vector3(0, 180, 0);
						// 动画
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture1stage3.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture1stage3.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture1stage2.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							
							this.DelayDo(() =>
							{
								picture1stage2.SetActive(false);
							}, 0.25f);
						},0f);
						// 动画
						picture2stage3.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture2stage3.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture2stage3.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture2stage2.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							
							this.DelayDo(() =>
							{
								picture2stage2.SetActive(false);
							}, 0.25f);
						},0.25f);
						// 动画
						picture3stage3.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture3stage3.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture3stage3.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture3stage2.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							
							this.DelayDo(() =>
							{
								picture3stage2.SetActive(false);
							}, 0.25f);
						},1f);
						// 动画
						picture4stage3.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture4stage3.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture4stage3.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture4stage2.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							
							this.DelayDo(() =>
							{
								picture4stage2.SetActive(false);
							}, 0.25f);
						},1.5f);
						// 动画
						picture5stage3.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture5stage3.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture5stage3.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture5stage2.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							
							this.DelayDo(() =>
							{
								picture5stage2.SetActive(false);
							}, 0.25f);
						},2f);
						// 动画
						picture6stage3.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture6stage3.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture6stage3.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture6stage2.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							
							this.DelayDo(() =>
							{
								picture6stage2.SetActive(false);
							}, 0.25f);
						},2.5f);
						// 动画
						picture7stage3.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture7stage3.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture7stage3.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture7stage2.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							
							this.DelayDo(() =>
							{
								picture7stage2.SetActive(false);
							}, 0.25f);
						},3f);
						// 动画
						picture8stage3.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture8stage3.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture8stage3.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture8stage2.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							
							this.DelayDo(() =>
							{
								picture8stage2.SetActive(false);
							}, 0.25f);
						},3.5f);
						// 动画
						picture9stage3.transform.eulerAngles = new Vector3(0, 180, 0);
						this.DelayDo(() =>
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T9L1GD");

							picture9stage3.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(
								Ease.Linear).OnComplete(() =>
							{
								picture9stage3.transform.localScale = new Vector3(1f, 1f, 1f);
							});
							picture9stage2.transform.DOLocalRotate(targetEluer, stime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
							
							this.DelayDo(() =>
							{
								picture9stage2.SetActive(false);
							}, 0.25f);
						},4f);
					}
				}

				// Depending on state, NextGame starts the next stage, reports the PK result or
				// sends the score.
				this.DelayDo(() =>
				{
					NextGame();
				}, duiDelay);
				
			}, oTime+gameTime);
		}

		/// <summary>
		/// Plays the wrong-answer feedback. It stops the instructions and records the failure:
		/// PKResult false in PK mode, otherwise errorCount and ReAnswer, so the stage is retried.
		/// It then shows the "X" animation and calls NextGame one second later.
		/// </summary>
		public void OnAnswerError()
		{
			this.StopSoundDetal();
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
			
			DoAndDelayShowGameObject(ox_spine, () =>
			{
				ox_spine.GetComponent<SkeletonGraphic>().AnimationState
					.SetAnimation(0, "X", false).Complete += delegate(Spine.TrackEntry entry)
				{
					ox_spine.SetActive(false);
				};
			});
			
			this.DelayDo(() =>
			{
				NextGame();
			}, 1f);
		}
		
		private void DoTipContent()
		{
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
		/// Returns a SkeletonGraphic to its setup pose and clears all animation tracks. Does
		/// nothing while the skeleton is not built.
		/// </summary>
		private void SetDefaultSpineAnimation(GameObject g)
		{
			SkeletonGraphic animation = g.GetComponent<SkeletonGraphic>();
			if (animation.Skeleton != null)
			{
				animation.Skeleton.SetToSetupPose();
				animation.AnimationState.ClearTracks();
			}
		}

		/// <summary>
		/// Only GamePlayMode Pk turns PK mode on, and it also loads pkRound from PkQuestionMgr.
		/// Review, the two day-task modes and any mode not listed return false.
		/// </summary>
		private bool IsPKMode()
		{
			bool defaultMode = false;
			if (!defaultMode)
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
				}
			}
			else
			{
				pkRound = 3;
				return true;
			}
			return false;
		}

		/// <summary>
		/// 延迟显示物体，可以解决物体一显式就出现旋转的问题(根本是因为unity渲染的问题)，在延迟后使用
		/// </summary>
		/// <param name="g"></param>
		/// <param name="action"></param>
		private void DoAndDelayShowGameObject(GameObject g, Action action)
		{
			// The stored position is the one g has on its first call, and later calls pass that
			// same position to DelayPlayer. Each call adds a new DelayPlayer component to g.
			if (doAndDelayShowGameObjectDictionary == null)
			{
				doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
			}

			if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
			{
				doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
			}
			DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
			delayPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
		}

		private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
		{
			// Like DoAndDelayShowGameObject but without a stored position. Each call adds a new
			// DelayPlayer component to g.
			DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
			delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
		}

		/// <summary>
		/// Schedules action after v seconds by adding a new DelayPlayer to the panel's GameObject
		/// on every call. It returns whatever the DelayPlayer's own DelayDo returns.
		/// </summary>
		private DelayPlayer DelayDo(Action action, float v)
		{
			DelayPlayer player = this.gameObject.AddComponent<DelayPlayer>();
			return player.DelayDo(action, v);
		}

		/// <summary>
		/// DOTween.KillAll stops every active tween in the app, not only this panel's, so nothing
		/// started here keeps animating objects after the panel is destroyed.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			DOTween.KillAll();
		}


		/// <summary>
		/// Replaces the dictionary instead of clearing it, dropping every registered candidate on
		/// all layers.
		/// </summary>
		private void InitLayerChecks()
		{
			inputLayerChecks = new Dictionary<int, List<GameObject>>();
		}
		
		/// <summary>
		/// Creates the list for a layer on first use and ignores duplicates, so registering the
		/// same tile twice does no harm.
		/// </summary>
		private void AddCheckTarget(GameObject gameObject,int layer)
		{
			if (!inputLayerChecks.ContainsKey(layer))
			{
				inputLayerChecks.Add(layer,new List<GameObject>());
			}

			List<GameObject> list = inputLayerChecks[layer];
			if (!list.Contains(gameObject))
			{
				inputLayerChecks[layer].Add(gameObject);
			}
		}

		/// <summary>
		/// Makes g the search origin and switches to the first layer that contains it. If no layer
		/// contains g, nothing changes.
		/// </summary>
		private void SetDefaultInputObject(GameObject g)
		{
			foreach (var layer in inputLayerChecks.Keys)
			{
				if (inputLayerChecks[layer].Contains(g))
				{
					lastCheck = g;
					currentLayer = layer;
					break;
				}
			}
		}

		/// <summary>
		/// Picks the nearest candidate in the current layer that lies within angleOfCheck of the
		/// input direction, measured from lastCheck in world space. Example: pressing Right, a
		/// neighbour at offset (d, 0) has cosine 1 and a diagonal one at (d, d) about 0.707; both
		/// pass 0.5, but d² beats 2d². A tile straight up has cosine 0 and is ignored.
		/// </summary>
		private GameObject GetNextInputObject(Vector3 inputDirection)
		{
			// currentLayer must be a key registered through AddCheckTarget, and lastCheck must be
			// set. StartGameN, the scramble callback and AfterGameInit do both before input is
			// enabled.
			inputDirection = Vector3.Normalize(inputDirection);
			//只对当前层的选项进行检测
			List<GameObject> checkBox = inputLayerChecks[currentLayer];
			// cos 60° is 0.5. The comparison below is strict, so a candidate at exactly 60° is
			// excluded.
			float cos = Mathf.Cos((float) (angleOfCheck * Math.PI / 180));
			float length = float.MaxValue;
			GameObject result = null;
			foreach (var object1 in checkBox)
			{
				// Skips the origin itself, whose zero offset has no direction.
				if (object1 == lastCheck)
				{
					continue;
				}

				Vector3 vec1 = object1.transform.position - lastCheck.transform.position;
				Vector3 vec2 = Vector3.Normalize(vec1);
				float cosvalue = Vector3.Dot(vec2, inputDirection);
				// value>cos本身判定了方向正确
				if (cosvalue > cos)
				{
					// Squared lengths avoid a square root and keep the same order.
					float vecLength = Vector3.SqrMagnitude(vec1);
					if (vecLength < length)
					{
						length = vecLength;
						result = object1;
					}
				}
			}

			// With no candidate, lastCheck, and so the returned object, stay unchanged.
			if (result != null)
			{
				lastCheck = result;
			}

			return lastCheck;
		}
	}
}
