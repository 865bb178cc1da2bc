/*
 * Runs a three-stage picking game on a Unity UI panel. Each stage plays its entry animations and
 * shows three shuffled choices; the player moves a highlight with the arrow keys and confirms with
 * Enter. Each stage has two gaps, and per-stage lists of init and check actions are indexed by a
 * progress counter. A correct first answer runs the second gap's init, and a correct second answer
 * goes through ToNextGame back into NextGame. NextGame is the hub: it retries after a wrong
 * answer, advances gameLayer in normal play until GameOverSendScore, or in PK mode plays one round
 * and reports a win or loss. Timed steps run through DelayDo and DOTween callbacks, while Update
 * drives input, pausing and an idle hint timer.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace ETHotfix {
	public class GamePrimaryT8L2 : GameBasePanel {

		public GameObject title;

		public GameObject gameContent;

		public GameObject cursor1;

		public GameObject cursor2;

		public GameObject cursor3;

		public GameObject ox_spine;

		public GameObject blackboard;

		public GameObject choice1_Stage1;

		public GameObject choice2_Stage1;

		public GameObject choice3_Stage1;

		public GameObject choice1_Stage2;

		public GameObject choice2_Stage2;

		public GameObject choice3_Stage2;

		public GameObject choice1_Stage3;

		public GameObject choice2_Stage3;

		public GameObject choice3_Stage3;

		public GameObject stage1;

		public GameObject yu_Stage1;

		public GameObject yumi_Stage1;

		public GameObject cursor1_Stage1;

		public GameObject cursor2_Stage1;


		public GameObject stage2;

		public GameObject yuan_Stage2;

		public GameObject fang_Stage2;

		public GameObject cursor1_Stage2;

		public GameObject cursor2_Stage2;

		public GameObject stage3;

		/// <summary>
		/// Index into initsStage1 and checksStage1: 0 for the first gap, 1 after its correct
		/// answer; the other two progress fields do the same for stages 2 and 3.
		/// </summary>
		private int stage1Progress;

		private int stage2Progress;

		private int stage3Progress;

		/// <summary>
		/// Current stage, 1 to 3. In normal play NextGame increments it and a value of 4 ends the
		/// game, while PK mode sets it once from pkRound.
		/// </summary>
		private int gameLayer;

		private Dictionary<GameObject, GameObject> remapCursor;

		/// <summary>
		/// Set in PK mode by OnAnswerCorrect or OnAnswerError and read by NextGame to report Win or
		/// Lose.
		/// </summary>
		private bool PKResult;

		/// <summary>
		/// Set after a wrong answer outside PK mode so that the next NextGame call only reopens
		/// input for the same gap instead of advancing.
		/// </summary>
		private bool ReAnswer;

		/// <summary>
		/// tip switches the idle hint timer on; doTip latches once the hint has played, so
		/// DoTipContent runs at most once per timer run.
		/// </summary>
		private bool tip;

		private bool doTip;

		private float tipCurrentTime;

		private bool playedPK;

		private bool isGameStart;

		/// <summary>
		/// The current stage's three choices in shuffled order; slot i drives cursor i+1 in
		/// HightLightTarget and the entry order in the StartGame methods.
		/// </summary>
		private List<GameObject> toShowList;

		/// <summary>
		/// Choice that Enter submits; set by HightLightTarget and arrow navigation, and compared by
		/// every Check method.
		/// </summary>
		private GameObject currentChoiceTarget;

		/// <summary>
		/// Selection cursor shown for the highlighted choice; Update hides it during a pause and
		/// restores it afterwards.
		/// </summary>
		private GameObject currentCursor;

		/// <summary>
		/// Seconds of idle time before the hint animation plays.
		/// </summary>
		private float tipMaxTime = 15;

		/// <summary>
		/// Init and check actions per stage, filled in Start; index 0 handles the first gap and
		/// index 1 the second, chosen by the matching progress field.
		/// </summary>
		private List<System.Action> initsStage1;

		private List<System.Action> initsStage2;

		private List<System.Action> initsStage3;

		private List<System.Action> checksStage1;

		private List<System.Action> checksStage2;

		private List<System.Action> checksStage3;

		public GameObject regou_Stage3;

		public GameObject jichi_Stage3;

		public GameObject cursor1_Stage3;

		public GameObject cursor2_Stage3;

		private bool canChoice;

		private int pkRound;

		/// <summary>
		/// Set once in Start from IsPKMode.
		/// </summary>
		private bool isPKModel;

		/// <summary>
		/// First-seen local position of each object passed to DoAndDelayShowGameObject; created
		/// lazily on first use.
		/// </summary>
		private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

		//关卡输入
		private Dictionary<int, List<GameObject>> inputLayerChecks;

		/// <summary>
		/// Key of inputLayerChecks used for arrow navigation; stays -1 until SetDefaultInputObject
		/// finds the highlighted choice.
		/// </summary>
		private int currentLayer = -1;

		/// <summary>
		/// Half-width in degrees of the cone in which GetNextInputObject accepts a neighbour.
		/// </summary>
		private float angleOfCheck = 60;

		/// <summary>
		/// Choice that arrow navigation starts from; GetNextInputObject returns it unchanged when
		/// no neighbour lies in the cone.
		/// </summary>
		private GameObject lastCheck;

		public void PlaySoundEnter() {
			SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter", false, 1);
		}
		public void PlaySoundQuit() {
			SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicQuit", false, 1);
		}
		public void PlaySoundDetal() {
			SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT8L2", false, 1);
		}
		public void playSoundChoiceObjectEnter() {
			Debug.Log("播放可选物体入场的声音");
			SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1);
		}
		public void StopSoundDetal() {
			SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT8L2");
		}

		/// <summary>
		/// Builds the action lists before anything can index them. Also creates inputLayerChecks,
		/// which InitAllGameStates fills only after ShowTitle's 4-second delay. isPKModel and
		/// pkRound are set here too, before that delayed NextGame reads them.
		/// </summary>
		protected override void Start() {
			base.Start();
			SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT8L2", false, 1);
			checksStage1 = new List<System.Action>();
			checksStage1.Add(Check_Stage1_1);
			checksStage1.Add(Check_Stage1_2);

			initsStage1 = new List<System.Action>();
			initsStage1.Add(Init_Stage1_1);
			initsStage1.Add(Init_Stage1_2);

			checksStage2 = new List<System.Action>();
			checksStage2.Add(Check_Stage2_1);
			checksStage2.Add(Check_Stage2_2);

			initsStage2 = new List<System.Action>();
			initsStage2.Add(Init_Stage2_1);
			initsStage2.Add(Init_Stage2_2);

			checksStage3 = new List<System.Action>();
			checksStage3.Add(Check_Stage3_1);
			checksStage3.Add(Check_Stage3_2);

			initsStage3 = new List<System.Action>();
			initsStage3.Add(Init_Stage3_1);
			initsStage3.Add(Init_Stage3_2);

			SetDefaultShader(stage1);
			SetDefaultShader(stage2);
			SetDefaultShader(stage3);
			SetDefaultShader(cursor1_Stage1);
			SetDefaultShader(cursor2_Stage1);


			InitLayerChecks();
			isPKModel = IsPKMode();
			ShowTitle();
		}

		/// <summary>
		/// Replaces the SkeletonGraphic material's shader with the premultiplied-alpha Spine shader
		/// found by name; used on the three stage roots and the two stage 1 cursors.
		/// </summary>
		void SetDefaultShader(GameObject g) {
			g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
		}

		/// <summary>
		/// Shows the title for 4 seconds while the background music starts, then swaps to the game
		/// content, registers the navigable choices and enters the first round through NextGame.
		/// </summary>
		public void ShowTitle() {
			title.SetActive(true);
			//显示盖子
			SingletonMono<SoundMgr>.Instance.PlayGameBGM();
			DelayDo(() => {
				title.SetActive(false);
				gameContent.SetActive(true);
				InitAllGameStates();
				this.NextGame();
			}, 4);
		}

		//游戏开始前
		public void InitAllGameStates() {
			// Registers each stage's three choices under its stage number, so arrow navigation
			// only moves between choices of the same stage.
			AddCheckTarget(choice1_Stage1, 1);
			AddCheckTarget(choice2_Stage1, 1);
			AddCheckTarget(choice3_Stage1, 1);

			AddCheckTarget(choice1_Stage2, 2);
			AddCheckTarget(choice2_Stage2, 2);
			AddCheckTarget(choice3_Stage2, 2);

			AddCheckTarget(choice1_Stage3, 3);
			AddCheckTarget(choice2_Stage3, 3);
			AddCheckTarget(choice3_Stage3, 3);
		}

		//进行游戏
		public void NextGame() {
			// Starts the timer counted in Update. NextGame is called at start, after each wrong
			// answer and after each finished stage.
			isGameStart = true;
			remapCursor = new Dictionary<GameObject, GameObject>();

			// Restarts a running idle timer so time from the previous step does not carry over.
			if (tip) {
				tipCurrentTime = 0;
				doTip = false;
			}

			// A wrong answer in normal play returns here; the same gap stays active because its
			// progress counter was not advanced.
			if (ReAnswer) {
				RestartGame();
				return;
			}

			// PK mode runs a single stage. The first call plays the round from pkRound (1, 2, or
			// anything else as 3). The next call, after a final correct answer or any wrong one,
			// hands the result to PkQuestionMgr.
			if (isPKModel) {
				if (!playedPK) {
					playedPK = true;
					//播放之前的题目
					if (pkRound == 1) {
						PauseTip();
						ReTip();
						this.gameLayer = 1;
						StartGame1();
					} else if (pkRound == 2) {
						PauseTip();
						ReTip();
						this.gameLayer = 2;
						StartGame2();
					} else {
						PauseTip();
						ReTip();
						this.gameLayer = 3;
						StartGame3();
					}
				} else {
					//播放当前pk题目
					if (PKResult) {
						SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
					} else {
						SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
					}
				}
			} else {
				// Normal play walks through stages 1, 2 and 3; the fourth call reaches gameLayer
				// 4, which ends the game and sends the score.
				this.gameLayer++;
				if (gameLayer == 1) {
					PauseTip();
					ReTip();
					StartGame1();
				} else if (gameLayer == 2) {
					PauseTip();
					ReTip();
					StartGame2();
				} else if (gameLayer == 3) {
					PauseTip();
					ReTip();
					StartGame3();
				} else {
					GameOverSendScore();
				}
			}
		}

		/// <summary>
		/// Reopens input and restarts the idle timer; the highlight and progress from the wrong
		/// attempt are kept.
		/// </summary>
		public void RestartGame() {
			ReAnswer = false;
			SetCanChoice();
			PauseTip();
			ReTip();

		}

		//进行选择
		public void HightLightTarget(GameObject defaultTarget) {
			// Resets every choice of the current stage to scale 1, enlarges the chosen one to 1.2
			// and shows the cursor matching its slot in toShowList, so cursors 1 to 3 follow the
			// shuffled order. For example, if toShowList is [choice3, choice1, choice2],
			// highlighting choice1 shows cursor2.
			SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
			//取消所有物体的选中状态
			if (gameLayer == 1) {
				choice1_Stage1.transform.localScale = new Vector3(1, 1, 1);
				choice2_Stage1.transform.localScale = new Vector3(1, 1, 1);
				choice3_Stage1.transform.localScale = new Vector3(1, 1, 1);
			}
			if (gameLayer == 2) {
				choice1_Stage2.transform.localScale = new Vector3(1, 1, 1);
				choice2_Stage2.transform.localScale = new Vector3(1, 1, 1);
				choice3_Stage2.transform.localScale = new Vector3(1, 1, 1);
			}
			if (gameLayer == 3) {
				choice1_Stage3.transform.localScale = new Vector3(1, 1, 1);
				choice2_Stage3.transform.localScale = new Vector3(1, 1, 1);
				choice3_Stage3.transform.localScale = new Vector3(1, 1, 1);
			}

			defaultTarget.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			if (defaultTarget == toShowList[0]) {
				cursor2.SetActive(false);
				cursor3.SetActive(false);
				cursor1.SetActive(true);
				currentCursor = cursor1;
				cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
			} else if (defaultTarget == toShowList[1]) {
				cursor1.SetActive(false);
				cursor3.SetActive(false);
				cursor2.SetActive(true);
				currentCursor = cursor2;

				cursor2.GetComponentInChildren<Animator>().SetBool("isPlay", true);
			} else if (defaultTarget == toShowList[2]) {
				cursor1.SetActive(false);
				cursor2.SetActive(false);
				cursor3.SetActive(true);
				currentCursor = cursor3;
				cursor3.GetComponentInChildren<Animator>().SetBool("isPlay", true);
			}


			this.currentChoiceTarget = defaultTarget;
			// Moving it to the last sibling draws the enlarged choice above the others in the UI.
			defaultTarget.transform.SetAsLastSibling();
		}

		/// <summary>
		/// Called 0.7 s after each gap's cursor animation starts. It restarts the idle timer and
		/// puts navigation and the highlight on the first shuffled choice. Only then does it let
		/// Update accept input.
		/// </summary>
		public void AfterGameInit(int gameLayer) {
			ReTip();
			if (gameLayer == 1) {
				SetDefaultInputObject(toShowList[0]);
				HightLightTarget(toShowList[0]);
			} else if (gameLayer == 2) {
				SetDefaultInputObject(toShowList[0]);
				HightLightTarget(toShowList[0]);
			} else if (gameLayer == 3) {
				SetDefaultInputObject(toShowList[0]);
				HightLightTarget(toShowList[0]);
			}
			SetCanChoice();
		}

		/// <summary>
		/// Shuffles the given objects into toShowList, then moves them onto the original positions
		/// in list order. The on-screen slots therefore stay fixed while the choice in each slot
		/// changes. The argument list is emptied in the process.
		/// </summary>
		public void InitRandomList(List<GameObject> gameObjects) {
			List<Vector3> vector3s = new List<Vector3>();
			foreach (var item in gameObjects) {
				vector3s.Add(item.transform.position);
			}
			toShowList = new List<GameObject>();
			// j counts the objects still unpicked. In the loop header, i-- and i++ cancel out, so
			// the loop ends once RemoveAt has emptied gameObjects. With 3 objects it picks from
			// Range(0,3), then Range(0,2), then Range(0,1), which always yields index 0.
			int j = gameObjects.Count;
			for (int i = 0; i < gameObjects.Count; j--, i--, i++) {
				int v = UnityEngine.Random.Range(0, j);
				toShowList.Add(gameObjects[v]);
				gameObjects.RemoveAt(v);
			}

			// Slot i takes the position the i-th object had before shuffling; for example, if
			// choice3 came out first, it moves to where choice1 stood.
			for (int i = 0; i < vector3s.Count; i++) {
				toShowList[i].transform.position = vector3s[i];
			}
		}

		/// <summary>
		/// Hides the stage 1 pictures, cursors and choices and slides the blackboard in. After the
		/// stage's entry animation ends it shows cursor 1, then cursor 2 after 0.5 s. One second
		/// after the entry, the shuffled choices appear at 0, 0.5 and 1 s, and the first gap's init
		/// runs at 1.5 s.
		/// </summary>
		public void StartGame1() {
			PlaySoundDetal();
			//先把物体顺序打乱
			InitRandomList(new List<GameObject>() { choice1_Stage1, choice2_Stage1, choice3_Stage1 });

			yu_Stage1.SetActive(false);
			yumi_Stage1.SetActive(false);
			cursor1_Stage1.SetActive(false);
			cursor2_Stage1.SetActive(false);

			foreach (GameObject g in toShowList) {
				g.SetActive(false);
			}

			//播放进入光标，然后播放物体进入
			if (!blackboard.activeSelf)
			{
				// Only a hidden blackboard is placed at x 1000 before the slide, so a blackboard
				// already showing from an earlier stage slides from where it is to x 346.
				blackboard.transform.localPosition = new Vector3(1000, 0, 0);
				blackboard.SetActive(true);
			}
			blackboard.transform.DOLocalMove(new Vector3(346, 0, 0), 1).SetEase(Ease.OutQuint).OnComplete(() =>
				{
				});
			DoAndDelayShowGameObject(stage1, () => {
				PlaySoundEnter();
				stage1.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
				{
					SingletonMono<SoundMgr>.Instance.PlayClip("T8L2Du", false, 1);
					cursor1_Stage1.SetActive(true);
					DelayDo(() => {
						SingletonMono<SoundMgr>.Instance.PlayClip("T8L2Du", false, 1);
						cursor2_Stage1.SetActive(true);
					}, 0.5f);
					DelayDo(() => {
						var chuxian = "ruchang";
						DoAndDelayShowGameObject(toShowList[0], () => {
							playSoundChoiceObjectEnter();
							toShowList[0].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += delegate {

								};
						});
						DelayDo(() => {
							DoAndDelayShowGameObject(toShowList[1], () => {
								playSoundChoiceObjectEnter();
								toShowList[1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += delegate {

									};
							});
						}, 0.5f);
						DelayDo(() => {
							DoAndDelayShowGameObject(toShowList[2], () => {
								playSoundChoiceObjectEnter();
								toShowList[2].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += delegate {

									};
							});
						}, 1f);
						DelayDo(() => {
							initsStage1[0].Invoke();
						}, 1.5f);
					}, 1);
				};
			});


		}

		/// <summary>
		/// Same sequence as StartGame1, using stage 2's pictures, cursors and choices.
		/// </summary>
		public void StartGame2() {
			PlaySoundDetal();
			//先把物体顺序打乱
			InitRandomList(new List<GameObject>() { choice1_Stage2, choice2_Stage2, choice3_Stage2 });

			yuan_Stage2.SetActive(false);
			fang_Stage2.SetActive(false);
			cursor1_Stage2.SetActive(false);
			cursor2_Stage2.SetActive(false);

			foreach (GameObject g in toShowList) {
				g.SetActive(false);
			}

			//播放进入光标，然后播放物体进入
			if (!blackboard.activeSelf)
			{
				blackboard.transform.localPosition = new Vector3(1000, 0, 0);
				blackboard.SetActive(true);
			}
			blackboard.transform.DOLocalMove(new Vector3(346, 0, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
			});
			DoAndDelayShowGameObject(stage2, () => {
				PlaySoundEnter();
				stage2.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate
				{
					SingletonMono<SoundMgr>.Instance.PlayClip("T8L2Du", false, 1);

					cursor1_Stage2.SetActive(true);
					DelayDo(() => {
						SingletonMono<SoundMgr>.Instance.PlayClip("T8L2Du", false, 1);
						cursor2_Stage2.SetActive(true);
					}, 0.5f);
					DelayDo(() => {
						var chuxian = "ruchang";
						DoAndDelayShowGameObject(toShowList[0], () => {
							playSoundChoiceObjectEnter();
							toShowList[0].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += delegate {

								};
						});
						DelayDo(() => {
							DoAndDelayShowGameObject(toShowList[1], () => {
								playSoundChoiceObjectEnter();
								toShowList[1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += delegate {

									};
							});
						}, 0.5f);
						DelayDo(() => {
							DoAndDelayShowGameObject(toShowList[2], () => {
								playSoundChoiceObjectEnter();
								toShowList[2].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += delegate {

									};
							});
						}, 1f);
						DelayDo(() => {
							initsStage2[0].Invoke();
						}, 1.5f);
					}, 1);
				};
			});
		}


		/// <summary>
		/// Starts the looping cursor animation for the first gap. The cursor is already active from
		/// StartGame1, so this uses the variant that passes no stored position. Input opens 0.7 s
		/// later through AfterGameInit.
		/// </summary>
		public void Init_Stage1_1() {
			DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(cursor1_Stage1, () => {
				cursor1_Stage1.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "guangbiao", true);
				SingletonMono<SoundMgr>.Instance.PlayClip("T8L2Xuxian", false, 1);
				float time = 0.7f;
				DelayDo(() => {
					AfterGameInit(1);
				}, time);
			});
		}

		/// <summary>
		/// Reached from Check_Stage1_1 2 s after the first correct answer, then waits 1 s more. It
		/// returns the first cursor to its setup pose, loops the second one and reopens input.
		/// </summary>
		public void Init_Stage1_2() {
			DelayDo(() => {
				DoAndDelayShowGameObject(cursor2_Stage1, () => {
					SetDefaultSpineAnimation(cursor1_Stage1);
					cursor2_Stage1.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "guangbiao", true);
					SingletonMono<SoundMgr>.Instance.PlayClip("T8L2Xuxian", false, 1);
					float time = 0.7f;
					DelayDo(() => {
						AfterGameInit(1);
					}, time);

				});
			}, 1);
		}

		/*游戏2*/
		public void Init_Stage2_1() {
			// Stage 2 counterpart of Init_Stage1_1, reached through initsStage2[0].
			DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(cursor1_Stage2, () => {
				cursor1_Stage2.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "guangbiao", true);
				SingletonMono<SoundMgr>.Instance.PlayClip("T8L2Xuxian", false, 1);
				float time = 0.7f;
				DelayDo(() => {
					AfterGameInit(2);
				}, time);
			});
		}

		/// <summary>
		/// Stage 2 counterpart of Init_Stage1_2, run after the first stage 2 gap is answered
		/// correctly.
		/// </summary>
		public void Init_Stage2_2() {
			DelayDo(() => {
				DoAndDelayShowGameObject(cursor2_Stage2, () => {
					SetDefaultSpineAnimation(cursor1_Stage2);
					cursor2_Stage2.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "guangbiao", true);
					SingletonMono<SoundMgr>.Instance.PlayClip("T8L2Xuxian", false, 1);
					float time = 0.7f;
					DelayDo(() => {
						AfterGameInit(2);
					}, time);
				});
			}, 1);
		}

		/*游戏3*/
		public void Init_Stage3_1() {
			// Stage 3 counterpart of Init_Stage1_1, reached through initsStage3[0].
			DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(cursor1_Stage3, () => {
				cursor1_Stage3.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "guangbiao", true);
				SingletonMono<SoundMgr>.Instance.PlayClip("T8L2Xuxian", false, 1);
				float time = 0.7f;
				DelayDo(() => {
					AfterGameInit(3);
				}, time);
			});
		}

		/// <summary>
		/// Stage 3 counterpart of Init_Stage1_2, run after the first stage 3 gap is answered
		/// correctly.
		/// </summary>
		public void Init_Stage3_2() {
			DelayDo(() => {
				DoAndDelayShowGameObject(cursor2_Stage3, () => {
					SetDefaultSpineAnimation(cursor1_Stage3);
					cursor2_Stage3.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "guangbiao", true);
					SingletonMono<SoundMgr>.Instance.PlayClip("T8L2Xuxian", false, 1);
					Debug.Log("......");
					float time = 0.7f;
					DelayDo(() => {
						AfterGameInit(3);
					}, time);
				});
			}, 1);
		}

		/// <summary>
		/// First stage 1 gap: choice2_Stage1 is the answer. Either way, a copy of the highlighted
		/// choice flies to (-480, 171) over 1 s, shrinking from the 1.2 highlight scale to 1 and
		/// turning about 21 degrees, while the original stays in its slot.
		/// </summary>
		public void Check_Stage1_1() {
			if (currentChoiceTarget == choice2_Stage1) {
				//进行答题正确逻辑判定
				OnAnswerCorrect();
				//填入食物
				GameObject flyObj = GameObject.Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
				flyObj.transform.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutExpo);
				SetDefaultSpineAnimation(flyObj);
				// On a hit the copy gives way to the picture yu_Stage1. Two seconds after the
				// answer, progress moves to 1 and the second gap's init runs.
				flyObj.transform.DOLocalMove(new Vector3(-480, 171, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
					yu_Stage1.SetActive(true);
					GameObject.Destroy(flyObj);
				}).SetEase(Ease.OutQuint);
				flyObj.transform.DOLocalRotate(new Vector3(0, 0, 20 + 1.286f), 1).SetEase(Ease.OutQuint);
				DelayDo(() => {
					stage1Progress = 1;
					initsStage1[stage1Progress].Invoke();
				}, 2);
			} else {
				// On a miss the copy plays the wrong-answer animation where it lands.
				// OnAnswerError then chooses between a retry and a PK loss, and the copy is
				// destroyed 1 s later.
				GameObject flyObj = GameObject.Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
				flyObj.transform.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutExpo);
				SetDefaultSpineAnimation(flyObj);
				flyObj.transform.DOLocalMove(new Vector3(-480, 171, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
					flyObj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate {
						OnAnswerError();
						GameObject.Destroy(flyObj, 1);
					};
				}).SetEase(Ease.OutQuint);
				flyObj.transform.DOLocalRotate(new Vector3(0, 0, 20 + 1.286f), 1).SetEase(Ease.OutQuint);
			}
		}

		/// <summary>
		/// Second stage 1 gap: choice1_Stage1 is the answer, and the copy flies to (-736, -87)
		/// turning 169 degrees. A hit shows yumi_Stage1 and calls ToNextGame 2 s later; a miss
		/// follows the same path as in Check_Stage1_1.
		/// </summary>
		public void Check_Stage1_2() {
			if (currentChoiceTarget == choice1_Stage1) {
				//进行答题正确逻辑判定
				OnAnswerCorrect();
				//填入食物
				GameObject flyObj = GameObject.Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
				flyObj.transform.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutExpo);
				SetDefaultSpineAnimation(flyObj);
				flyObj.transform.DOLocalMove(new Vector3(-736, -87, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
					yumi_Stage1.SetActive(true);
					GameObject.Destroy(flyObj);
				}).SetEase(Ease.OutQuint);
				flyObj.transform.DOLocalRotate(new Vector3(0, 0, 20 + 147 + 2), 1).SetEase(Ease.OutQuint);
				DelayDo(() => {
					ToNextGame();

				}, 2);
			} else {
				GameObject flyObj = GameObject.Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
				flyObj.transform.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutExpo);
				SetDefaultSpineAnimation(flyObj);
				flyObj.transform.DOLocalMove(new Vector3(-736, -87, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
					flyObj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate {
						OnAnswerError();
						GameObject.Destroy(flyObj, 1);
					};
				}).SetEase(Ease.OutQuint);
				flyObj.transform.DOLocalRotate(new Vector3(0, 0, 20 + 147 + 2), 1).SetEase(Ease.OutQuint);
			}
		}

		/*游戏2*/
		public void Check_Stage2_1() {
			// First stage 2 gap: choice2_Stage2 is the answer, flying to (-661, 164) with an 80
			// degree turn. A hit shows yuan_Stage2 and starts the second gap 2 s later.
			if (currentChoiceTarget == choice2_Stage2) {
				//进行答题正确逻辑判定
				OnAnswerCorrect();
				//填入食物
				GameObject flyObj = GameObject.Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
				flyObj.transform.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutExpo);
				SetDefaultSpineAnimation(flyObj);
				flyObj.transform.DOLocalMove(new Vector3(-661, 164, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
					yuan_Stage2.SetActive(true);
					GameObject.Destroy(flyObj);
				}).SetEase(Ease.OutQuint);
				flyObj.transform.DOLocalRotate(new Vector3(0, 0, 80), 1).SetEase(Ease.OutQuint);
				DelayDo(() => {
					stage2Progress = 1;
					initsStage2[stage2Progress].Invoke();
				}, 2);
			} else {
				GameObject flyObj = GameObject.Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
				flyObj.transform.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutExpo);
				SetDefaultSpineAnimation(flyObj);
				flyObj.transform.DOLocalMove(new Vector3(-661, 164, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
					flyObj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate {
						OnAnswerError();
						GameObject.Destroy(flyObj, 1);
					};
				}).SetEase(Ease.OutQuint);
				flyObj.transform.DOLocalRotate(new Vector3(0, 0, 80), 1).SetEase(Ease.OutQuint);
			}
		}

		/// <summary>
		/// Second stage 2 gap: choice1_Stage2 is the answer, flying to (-470, -170) and turning
		/// -100 degrees. A hit shows fang_Stage2 and leaves the stage through ToNextGame.
		/// </summary>
		public void Check_Stage2_2() {
			if (currentChoiceTarget == choice1_Stage2) {
				//进行答题正确逻辑判定
				OnAnswerCorrect();
				//填入食物
				GameObject flyObj = GameObject.Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
				flyObj.transform.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutExpo);
				SetDefaultSpineAnimation(flyObj);
				flyObj.transform.DOLocalMove(new Vector3(-470, -170, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
					fang_Stage2.SetActive(true);
					GameObject.Destroy(flyObj);
				}).SetEase(Ease.OutQuint);
				flyObj.transform.DOLocalRotate(new Vector3(0, 0, -100), 1).SetEase(Ease.OutQuint);
				DelayDo(() => {
					ToNextGame();

				}, 2);
			} else {
				GameObject flyObj = GameObject.Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
				flyObj.transform.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutExpo);
				SetDefaultSpineAnimation(flyObj);
				flyObj.transform.DOLocalMove(new Vector3(-470, -170, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
					flyObj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate {
						OnAnswerError();
						GameObject.Destroy(flyObj, 1);
					};
				}).SetEase(Ease.OutQuint);
				flyObj.transform.DOLocalRotate(new Vector3(0, 0, -100), 1).SetEase(Ease.OutQuint);
			}
		}

		/// <summary>
		/// First stage 3 gap: choice3_Stage3 is the answer, flying to (-764, 8) and turning 140
		/// degrees. A hit shows regou_Stage3.
		/// </summary>
		public void Check_Stage3_1() {
			if (currentChoiceTarget == choice3_Stage3) {
				//进行答题正确逻辑判定
				OnAnswerCorrect();
				//填入食物
				GameObject flyObj = GameObject.Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
				flyObj.transform.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutExpo);
				SetDefaultSpineAnimation(flyObj);
				flyObj.transform.DOLocalMove(new Vector3(-764, 8, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
					regou_Stage3.SetActive(true);
					GameObject.Destroy(flyObj);
				}).SetEase(Ease.OutQuint);
				flyObj.transform.DOLocalRotate(new Vector3(0, 0, 160 - 20), 1).SetEase(Ease.OutQuint);
				DelayDo(() => {
					stage3Progress = 1;
					initsStage3[stage3Progress].Invoke();
				}, 2);
			} else {
				GameObject flyObj = GameObject.Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
				flyObj.transform.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutExpo);
				SetDefaultSpineAnimation(flyObj);
				flyObj.transform.DOLocalMove(new Vector3(-764, 8, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
					flyObj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate {
						OnAnswerError();
						GameObject.Destroy(flyObj, 1);
					};
				}).SetEase(Ease.OutQuint);
				flyObj.transform.DOLocalRotate(new Vector3(0, 0, 160 - 20), 1).SetEase(Ease.OutQuint);
			}
		}

		/// <summary>
		/// Second stage 3 gap: choice2_Stage3 is the answer, flying to (-738, -85) and turning 168
		/// degrees. A hit shows jichi_Stage3 and calls ToNextGame, which in normal play then ends
		/// the game.
		/// </summary>
		public void Check_Stage3_2() {
			if (currentChoiceTarget == choice2_Stage3) {
				//进行答题正确逻辑判定
				OnAnswerCorrect();
				//填入食物 
				GameObject flyObj = GameObject.Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
				flyObj.transform.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutExpo);
				SetDefaultSpineAnimation(flyObj);
				flyObj.transform.DOLocalMove(new Vector3(-738, -85, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
					jichi_Stage3.SetActive(true);
					GameObject.Destroy(flyObj);
				}).SetEase(Ease.OutQuint);
				flyObj.transform.DOLocalRotate(new Vector3(0, 0, 168), 1).SetEase(Ease.OutQuint);
				DelayDo(() => {
					ToNextGame();

				}, 2);
			} else {
				GameObject flyObj = GameObject.Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
				flyObj.transform.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutExpo);
				SetDefaultSpineAnimation(flyObj);
				flyObj.transform.DOLocalMove(new Vector3(-738, -85, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
					flyObj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate {
						OnAnswerError();
						GameObject.Destroy(flyObj, 1);
					};
				}).SetEase(Ease.OutQuint);
				flyObj.transform.DOLocalRotate(new Vector3(0, 0, 168), 1).SetEase(Ease.OutQuint);
			}
		}

		/// <summary>
		/// Same sequence as StartGame1 for stage 3, except the enter sound plays with the third
		/// choice rather than when the stage appears.
		/// </summary>
		public void StartGame3() {
			PlaySoundDetal();
			//先把物体顺序打乱
			InitRandomList(new List<GameObject>() { choice1_Stage3, choice2_Stage3, choice3_Stage3 });

			regou_Stage3.SetActive(false);
			jichi_Stage3.SetActive(false);
			cursor1_Stage3.SetActive(false);
			cursor2_Stage3.SetActive(false);

			foreach (GameObject g in toShowList) {
				g.SetActive(false);
			}
			//播放进入光标，然后播放物体进入
			if (!blackboard.activeSelf)
			{
				blackboard.transform.localPosition = new Vector3(1000, 0, 0);
				blackboard.SetActive(true);
			}
			blackboard.transform.DOLocalMove(new Vector3(346, 0, 0), 1).SetEase(Ease.OutQuint).OnComplete(() => {
				});
			DoAndDelayShowGameObject(stage3, () => {
				stage3.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += delegate {
					SingletonMono<SoundMgr>.Instance.PlayClip("T8L2Du", false, 1);
					cursor1_Stage3.SetActive(true);
					DelayDo(() => {
						SingletonMono<SoundMgr>.Instance.PlayClip("T8L2Du", false, 1);
						cursor2_Stage3.SetActive(true);
					}, 0.5f);
					DelayDo(() => {
						var chuxian = "ruchang";
						DoAndDelayShowGameObject(toShowList[0], () => {
							playSoundChoiceObjectEnter();
							toShowList[0].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += delegate {

							};
						});
						DelayDo(() => {
							DoAndDelayShowGameObject(toShowList[1], () => {
								playSoundChoiceObjectEnter();
								toShowList[1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += delegate {

								};
							});
						}, 0.5f);
						DelayDo(() => {
							PlaySoundEnter();
							DoAndDelayShowGameObject(toShowList[2], () => {
								playSoundChoiceObjectEnter();
								toShowList[2].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += delegate {
								};
							});
						}, 1f);
						DelayDo(() => {
							initsStage3[0].Invoke();
						}, 1.5f);
					}, 1);
				};
			});


		}


		private void Update() {
			// While paused, the active cursor is hidden; on resume it is shown again with its
			// Animator restarted.
			if (GetPause()) {
				if (currentCursor != null) {
					if (currentCursor.activeSelf) {
						currentCursor.SetActive(false);
					}
				}
				return;
			}

			if (currentCursor != null) {
				if (!currentCursor.activeSelf) {
					currentCursor.SetActive(true);
					currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
				}
			}

			if (isGameStart) {
				// timerCount is inherited and grows only after the first NextGame call.
				timerCount += Time.deltaTime;
			}

			if (canChoice) {
				//inputManager获取上下左右
				Vector3 inputDirection = Vector3.zero;
				if (Input.GetKeyDown(KeyCode.UpArrow)) {
					inputDirection += new Vector3(0, 1, 0);
				}
				if (Input.GetKeyDown(KeyCode.DownArrow)) {
					inputDirection += new Vector3(0, -1, 0);
				}
				if (Input.GetKeyDown(KeyCode.RightArrow)) {
					inputDirection += new Vector3(1, 0, 0);
				}
				if (Input.GetKeyDown(KeyCode.LeftArrow)) {
					inputDirection += new Vector3(-1, 0, 0);
				}
				if (inputDirection != Vector3.zero) {
					GameObject currentTarget = GetNextInputObject(inputDirection);
					currentChoiceTarget = currentTarget;
					HightLightTarget(currentTarget);
				}

				// Confirming closes input and stops the hint before the check runs, so a second
				// Enter cannot fire during the answer animation. RestartGame or the next
				// AfterGameInit reopens input.
				if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter)) {
					SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
					SetCannotChoice();
					PauseTip();
					// The check is picked by stage and gap progress; for example, stage 2 with
					// stage2Progress 1 runs Check_Stage2_2.
					if (gameLayer == 1) {
						OnChoiceGame1(currentChoiceTarget);
					} else if (gameLayer == 2) {
						OnChoiceGame2(currentChoiceTarget);
					} else if (gameLayer == 3) {
						OnChoiceGame3(currentChoiceTarget);
					}
				}
			}


			// The hint plays once after tipMaxTime idle seconds, and only while the inherited
			// isTips is set; PauseTip and ReTip reset the count.
			if (tip && !doTip) {
				tipCurrentTime += Time.deltaTime;
				if (isTips && tipCurrentTime >= tipMaxTime) {
					doTip = true;
					DoTipContent();
				}
			}
		}

		/// <summary>
		/// Stops the idle timer and returns every choice to its setup pose, which also ends a
		/// looping hint animation.
		/// </summary>
		public void PauseTip() {
			tip = false;
			doTip = false;
			tipCurrentTime = 0;
			StopTipContent();
		}

		/// <summary>
		/// Restarts the idle count from zero without touching animations.
		/// </summary>
		public void ReTip() {
			tipCurrentTime = 0;
			doTip = false;
			tip = true;
		}

		public void OnChoiceGame1(GameObject currentChoiceTarget) {
			// Runs the stage 1 check for the current gap; the check compares the
			// currentChoiceTarget field.
			checksStage1[stage1Progress].Invoke();
		}

		public void OnChoiceGame2(GameObject currentChoiceTarget) {
			checksStage2[stage2Progress].Invoke();
		}

		public void OnChoiceGame3(GameObject currentChoiceTarget) {
			checksStage3[stage3Progress].Invoke();
		}

		/// <summary>
		/// Hides the three selection cursors and clears currentCursor so Update stops showing one
		/// again.
		/// </summary>
		public void HideAllCursor() {
			cursor1.SetActive(false);
			cursor2.SetActive(false);
			cursor3.SetActive(false);
			currentCursor = null;
		}

		public void OnAnswerCorrect() {
			// Counts the hit in the inherited currectCount; state becomes 0 for a stage's first
			// gap and 1 for its second.
			this.currectCount++;
			int state = 0;
			if (gameLayer == 1) {
				if (stage1Progress == 1) {
					state = 1;
				}
			} else if (gameLayer == 2) {
				if (stage2Progress == 1) {
					state = 1;
				}
			} else {
				if (stage3Progress == 1) {
					state = 1;
				}
			}

			StopSoundDetal();
			HideAllCursor();

			// In normal play ReAnswer is cleared so the next NextGame advances; in PK mode
			// PKResult records the win.
			if (isPKModel) {
				PKResult = true;
			} else {
				ReAnswer = false;
			}

			float v = 1f;
			// One second later, the gap cursor just answered is moved to float.MaxValue, far out
			// of view. A first gap plays the correct sounds. A second gap plays PlayCorrect and
			// the ox_spine "O" animation, then hides ox_spine.
			DelayDo(() => {
				if (gameLayer == 1)
				{
					if (stage1Progress == 0)
					{
						cursor1_Stage1.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
					}
					else
					{
						cursor2_Stage1.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
					}
				}
				else if (gameLayer == 2)
				{
					if (stage2Progress == 0)
					{
						cursor1_Stage2.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
					}
					else
					{
						cursor2_Stage2.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
					}
				}
				else
				{
					if (stage3Progress == 0)
					{
						cursor1_Stage3.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
					}
					else
					{
						cursor2_Stage3.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
					}
				}

				if (state == 0)
				{
					SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
					SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
				}
				else
				{
					SingletonMono<SoundMgr>.Instance.PlayCorrect();
					DoAndDelayShowGameObject(ox_spine, () => {
						ox_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false).Complete += delegate {
							ox_spine.SetActive(false);
						};
					});
				}
			}, v);
		}

		/// <summary>
		/// Plays the exit animation on every active choice of all three stages and deactivates each
		/// one when its animation finishes.
		/// </summary>
		private void HideAllChoice() {
			if (choice1_Stage1.activeSelf) {
				choice1_Stage1.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += delegate {
					choice1_Stage1.SetActive(false);
				};
			}
			if (choice2_Stage1.activeSelf) {
				choice2_Stage1.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += delegate {
					choice2_Stage1.SetActive(false);

				};
			}
			if (choice3_Stage1.activeSelf) {
				choice3_Stage1.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += delegate {
					choice3_Stage1.SetActive(false);
				};
			}

			if (choice1_Stage2.activeSelf) {
				choice1_Stage2.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += delegate {
					choice1_Stage2.SetActive(false);

				};
			}
			if (choice2_Stage2.activeSelf) {
				choice2_Stage2.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += delegate {
					choice2_Stage2.SetActive(false);
				};
			}
			if (choice3_Stage2.activeSelf) {
				choice3_Stage2.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += delegate {
					choice3_Stage2.SetActive(false);

				};
			}

			if (choice1_Stage3.activeSelf) {
				choice1_Stage3.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += delegate {
					choice1_Stage3.SetActive(false);

				};
			}
			if (choice2_Stage3.activeSelf) {
				choice2_Stage3.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += delegate {
					choice2_Stage3.SetActive(false);

				};
			}
			if (choice3_Stage3.activeSelf) {
				choice3_Stage3.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += delegate {
					choice3_Stage3.SetActive(false);
				};
			}
		}

		/// <summary>
		/// In normal play below stage 3, the choices vanish and, 0.5 s later, the stage slides to y
		/// -1000 over 1 s and is deactivated; x comes from stage1's local position for every stage.
		/// Stage 3 and PK mode skip this. NextGame follows 1 s later in every case, so from
		/// gameLayer 3 the next call reaches 4 and GameOverSendScore.
		/// </summary>
		private void ToNextGame() {
			//进入下一个gamelayer
			if (gameLayer + 1 <= 3 && !isPKModel) {
				HideAllChoice();
				GameObject g;
				if (gameLayer == 1) {
					g = stage1;
				} else if (gameLayer == 2) {
					g = stage2;
				} else {
					g = stage3;
				}

				PlaySoundQuit();

				DelayDo(() => {
					g.transform.DOLocalMove(new Vector3(stage1.transform.localPosition.x, -1000, 0), 1).SetEase(Ease.OutCirc).OnComplete(() => {
						g.SetActive(false);
					});
				}, 0.5f);
			}
			float v = 1f;
			DelayDo(() => {
				NextGame();
			}, v);
		}

		public void OnAnswerError() {
			// Stops the spoken prompt before the error sound plays.
			StopSoundDetal();
			int state = 0;
			if (gameLayer == 1) {
				if (stage1Progress == 1) {
					state = 1;
				}
			} else if (gameLayer == 2) {
				if (stage2Progress == 1) {
					state = 1;
				}
			} else {
				if (stage3Progress == 1) {
					state = 1;
				}
			}

			// Outside PK mode the miss is counted in errorCount, and ReAnswer makes NextGame retry
			// after 1 s. In PK mode PKResult is false, and NextGame reports a loss after 2 s.
			if (isPKModel) {
				ReAnswer = false;
				PKResult = false;
			} else {
				//不是pk答错了可以再次选择
				this.errorCount++;
				ReAnswer = true;
			}

			SingletonMono<SoundMgr>.Instance.PlayError();
			float v = 1;
			if (isPKModel) {
				v = 2;
			}

			DelayDo(() => {
				this.NextGame();
			}, v);
		}

		/// <summary>
		/// Loops the hint animation on the expected answer of the current gap: choice2 then choice1
		/// in stages 1 and 2, and choice3 then choice2 in stage 3, matching the checks.
		/// </summary>
		private void DoTipContent() {
			//播放提示动画
			SingletonMono<SoundMgr>.Instance.PlaySoundTips();
			string donghua = "daantixing";
			if (gameLayer == 1) {
				if (stage1Progress == 0) {
					choice2_Stage1.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, donghua, true);
				} else {
					choice1_Stage1.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, donghua, true);
				}
			} else if (gameLayer == 2) {
				if (stage2Progress == 0) {
					choice2_Stage2.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, donghua, true);
				} else {
					choice1_Stage2.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, donghua, true);
				}
			} else if (gameLayer == 3) {
				if (stage3Progress == 0) {
					choice3_Stage3.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, donghua, true);
				} else {
					choice2_Stage3.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, donghua, true);
				}
			}

			Debug.Log("do tip content");

		}

		private void StopTipContent() {
			// Resets all nine choices, not only the current stage's, so no hint animation survives
			// a stage change.
			SetDefaultSpineAnimation(choice1_Stage1);
			SetDefaultSpineAnimation(choice2_Stage1);
			SetDefaultSpineAnimation(choice3_Stage1);

			SetDefaultSpineAnimation(choice1_Stage2);
			SetDefaultSpineAnimation(choice2_Stage2);
			SetDefaultSpineAnimation(choice3_Stage2);

			SetDefaultSpineAnimation(choice1_Stage3);
			SetDefaultSpineAnimation(choice2_Stage3);
			SetDefaultSpineAnimation(choice3_Stage3);
			Debug.Log("stop tip content");
		}

		public void SetCanChoice() {
			// Update reads canChoice each frame before accepting arrow or Enter input.
			canChoice = true;
		}

		public void SetCannotChoice() {
			canChoice = false;
		}

		private void SetDefaultSpineAnimation(GameObject g) {
			// Returns the Spine object to its setup pose and clears its tracks; skipped while its
			// skeleton is not built yet.
			var s = g.GetComponent<Spine.Unity.SkeletonGraphic>();
			if (s.Skeleton != null) {
				s.Skeleton.SetToSetupPose();
				s.AnimationState.ClearTracks();
			}
		}

		/// <summary>
		/// True only when DataMgr reports Pk mode, in which case the round to play is stored in
		/// pkRound. Review, DayTask, DayTaskRestart and any other mode give false.
		/// </summary>
		private bool IsPKMode() {
			bool v = false;
			if (v) {
				pkRound = 1;
				return true;
			} else {
				switch (SingletonMono<DataMgr>.Instance.GamePlayMode) {
					case GamePlayModeEnum.Review:
					case GamePlayModeEnum.DayTask:
					case GamePlayModeEnum.DayTaskRestart:
						return false;
					case GamePlayModeEnum.Pk:
						pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Stores an object's local position the first time it passes through here and hands that
		/// same position to a new DelayPlayer on every later call, so later moves do not change
		/// what is passed. Each call adds a fresh DelayPlayer component to the object.
		/// </summary>
		private void DoAndDelayShowGameObject(GameObject g, System.Action action) {
			if (doAndDelayShowGameObjectDictionary == null)
			{
				doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
			}

			if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
			{
				doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
			}
			Solraro.DelayPlayer delayPlayer = g.AddComponent<Solraro.DelayPlayer>();
			delayPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
		}

		/// <summary>
		/// Variant that passes no stored position; used for the gap cursors that StartGame has
		/// already made active.
		/// </summary>
		private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action) {
			Solraro.DelayPlayer delayPlayer = g.AddComponent<Solraro.DelayPlayer>();
			delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
		}

		/// <summary>
		/// Each call adds a new DelayPlayer to this panel's GameObject and returns it.
		/// </summary>
		private Solraro.DelayPlayer DelayDo(System.Action action, float v) {
			Solraro.DelayPlayer delayPlayer = this.gameObject.AddComponent<Solraro.DelayPlayer>();
			return delayPlayer.DelayDo(action, v);
		}

		protected override void OnDestroy() {
			base.OnDestroy();
			// KillAll(false) kills every running DOTween tween without completing it, including
			// any still moving this panel's objects.
			DOTween.KillAll(false);
		}

		/// <summary>
		/// 关卡输入逻辑
		/// </summary>
		private void InitLayerChecks() {
			// Maps stage number to the choices that arrow navigation can move between; filled by
			// AddCheckTarget.
			inputLayerChecks = new Dictionary<int, List<GameObject>>();
		}

		/// <summary>
		/// Adds a choice under a stage, creating the list on first use and ignoring duplicates.
		/// </summary>
		private void AddCheckTarget(GameObject gameObject, int layer) {
			if (!inputLayerChecks.ContainsKey(layer)) {
				inputLayerChecks.Add(layer, new List<GameObject>());
			}
			var list = inputLayerChecks[layer];
			if (!list.Contains(gameObject)) {
				inputLayerChecks[layer].Add(gameObject);
			}
		}

		/// <summary>
		/// Makes g the navigation start and selects the stage list that contains it; if no list
		/// contains it, both values stay as they were.
		/// </summary>
		private void SetDefaultInputObject(GameObject g) {
			foreach (var layerKey in inputLayerChecks.Keys) {
				if (inputLayerChecks[layerKey].Contains(g)) {
					lastCheck = g;
					currentLayer = layerKey;
					break;
				}
			}
		}

		//情况为，只考虑夹角小于60度内的情况下临近的节点
		private GameObject GetNextInputObject(Vector3 inputDirection) {
			// Among the other choices of the current stage, keeps those whose direction from
			// lastCheck is within 60 degrees of the input (dot product above cos 60 = 0.5) and
			// picks the nearest by squared distance. For example, pressing Right accepts a
			// neighbour 200 units right and one 100 right and 150 up (dot 0.55, about 56 degrees).
			// It picks the second, at squared distance 32500 against 40000.
			inputDirection = Vector3.Normalize(inputDirection);
			var list = inputLayerChecks[currentLayer];
			float costheta = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
			float distance = float.MaxValue;
			GameObject nextCheck = null;
			foreach (var item in list) {
				if (item != lastCheck) {
					Vector3 dif = item.transform.position - lastCheck.transform.position;
					Vector3 checkDirectionNornalized = Vector3.Normalize(dif);
					float dot = Vector3.Dot(checkDirectionNornalized, inputDirection);
					if (dot > costheta) {
						float itemDistance = Vector3.SqrMagnitude(dif);
						if (itemDistance < distance) {
							distance = itemDistance;
							nextCheck = item;
						}
					}
				}
			}
			// With no candidate, lastCheck is returned again, so the highlight stays where it was.
			if (nextCheck != null) {
				lastCheck = nextCheck;
			}
			return lastCheck;
		}
	}
}
