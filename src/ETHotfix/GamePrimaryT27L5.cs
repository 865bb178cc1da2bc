/*
 * Runs a three-round survival minigame on a UI panel. A ship in the center turns by arrow keys or
 * by a drag direction from a round input area and fires a stream of lasers, while enemies are
 * spawned on a 700-unit circle and given a speed. Start builds the input handling and the pause
 * hook, then ShowTitle waits 4 seconds and calls NextGame, which picks StartGame1, 2 or 3 by
 * gameLayer. Each StartGame sets that round's timings after a 1-second delay and turns on
 * isGameStart, after which Update drives input, laser and enemy spawning and the win check, and
 * HitADiji, TryGameOver and TryWarning react when other code calls them with an enemy.
 * OnAnswerCorrect and OnAnswerError both end in NextGame, so gameLayer and the PK flags decide
 * whether the next round, a replay, a PK report or the final score follows.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using DG.Tweening;
using Debug = UnityEngine.Debug;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;

namespace ETHotfix
{
	public  class GamePrimaryT27L5 : GameBasePanel
	{
		#region DesignerSetup

		public GameObject title;
		public GameObject gameContent;
		public GameObject cursor1;
		public GameObject ox_spine;
		public GameObject particleArea;

		/// <summary>
		/// Charge bar cells; AddStrength lights powerItems[strength-1], so a full charge needs at
		/// least ten entries.
		/// </summary>
		public List<GameObject> powerItems;

		#endregion

		#region SDynamicFunction

		private string gamePrimaryNameString = "GamePrimaryNameT27L5";
		private string gameIntroduceString = "PrimaryIntroduceT27L5";
		private string choiceObjectString = "T7L4ChoiceItem";

		public void PlaySoundDetal ()
		{
			SingletonMono<SoundMgr>.Instance.PlayClip (this.gameIntroduceString);
		}

		public void playSoundChoiceObjectEnter ()
		{
			Debug.Log ("播放可选物体入场的声音");
			SingletonMono<SoundMgr>.Instance.PlayClip (choiceObjectString);
		}

		public void StopSoundDetal ()
		{
			SingletonMono<SoundMgr>.Instance.StopClip (this.gameIntroduceString);
		}

		#endregion

		#region EnvObjects

		Stopwatch stopwatch = new Stopwatch ();

		/// <summary>
		/// Seconds the tip timer must run in Update before DoTipContent is called.
		/// </summary>
		float tipMaxTime = 10;
		/// <summary>
		/// Ticked only from Update while not paused, so every delayed step scheduled on it waits
		/// during a pause; Start replaces it with a fresh instance.
		/// </summary>
		public STimeStateTracker SDelayPlayer;
		Canvas canvas;

		#region 电量
		/// <summary>
		/// Charge level from 0 to 10; AddStrength caps it and OnChoiceGame1 spends it only when it
		/// is exactly 10.
		/// </summary>
		int strength = 0;
		/// <summary>
		/// Looping pulse on changeTitle; killed before a new one starts so only one runs.
		/// </summary>
		Tween tween;

		/// <summary>
		/// Divides the screen pixel size by the canvas scale factor to get canvas units, e.g.
		/// 1920x1080 at scale 1.5 gives 1280x720.
		/// </summary>
		void FullScreenTarget (GameObject g)
		{
			RectTransform rt = g.GetComponent<RectTransform> ();
			rt.sizeDelta = new Vector2 (Screen.width, Screen.height)/ getCanvas().scaleFactor;
		}

		public GameObject chargeTitle;
		public GameObject changeTitle;
		public Image red;
		/// <summary>
		/// Red overlay flash; TryWarning kills it before starting another so flashes do not
		/// overlap.
		/// </summary>
		Tweener warningTween;

		/// <summary>
		/// Walks up from the parent until a transform carrying a Canvas is found and caches it; the
		/// walk only ends by finding one, so such an ancestor must exist.
		/// </summary>
		Canvas getCanvas () {
			if (canvas == null) {
				Transform parent = this.gameObject.transform.parent;
				while (true) {
					if (parent.GetComponent<Canvas> () != null) {
						break;
					}
					parent = parent.transform.parent;
				}
				canvas = parent.GetComponent<Canvas> ();
				return canvas;
			} else {
				return canvas;
			}
		}

		/// <summary>
		/// Empties the charge bar, shows the charging title instead of the full-charge title and
		/// stops its pulse; round starts, the fade-out and a spent super shot all call this.
		/// </summary>
		void ResetStrength () {
			strength = 0;
			for (int i = 0; i < powerItems.Count; i++) {
				powerItems[i].SetActive(false);
			}
			if(changeTitle != null) {
				changeTitle.SetActive(false);
			}
			if(chargeTitle != null) {
				chargeTitle.SetActive(true);
			}
			if(tween != null) {
				tween.Kill(false);
			}
		}

		/// <summary>
		/// Increments charge and lights the matching cell. Going from 9 to 10 lights powerItems[9],
		/// swaps the titles and starts the pulse; a call at 10 raises it to 11, clamps back to 10
		/// and returns before indexing, so no cell past index 9 is read.
		/// </summary>
		void AddStrength () {
			strength++;
			if (strength > 10) {
				strength = 10;
				return;
			} else if (strength == 10) {
				if(changeTitle != null) {
					changeTitle.SetActive(true);
					if(tween != null) {
						tween.Kill(false);
					}
					// Scale is reset before the yoyo so every pulse runs from 0.7 to 0.8.
					changeTitle.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
					tween = changeTitle.transform.DOScale(0.8f, 0.25f).SetLoops(-1, LoopType.Yoyo);
				}
				if(chargeTitle != null) {
					chargeTitle.SetActive(false);
				}
			}
			powerItems[strength-1].SetActive(true);
		}

		#endregion

		/// <summary>
		/// Current round 1 to 3; NextGame increments it outside PK mode, OnAnswerError steps it
		/// back so the same round replays, and a value past 3 ends the game.
		/// </summary>
		int gameLayer = 0;

		/// <summary>
		/// Recreated empty at each NextGame.
		/// </summary>
		Dictionary<GameObject,GameObject> remapCursor;

		#endregion
		/// <summary>
		/// Set by OnAnswerCorrect or OnAnswerError in PK mode and read by the second NextGame call
		/// to report win or loss.
		/// </summary>
		bool PKResult;
		/// <summary>
		/// When true, NextGame replays the current round through RestartGame instead of advancing;
		/// both answer handlers clear it outside PK mode.
		/// </summary>
		bool ReAnswer = false;

		//此为最外层的点击区域。
		RoundContent roundContent;
		//游戏主动给的提示。

		#region Tips

		//给标题开关用的。
		bool tip = false;

		//是否执行了提示。
		bool doTip = false;

		//提示计时器
		float tipCurrentTime = 0.0f;

		#endregion

		//激光碰到敌机消失
		public void HitADiji (GameObject diji) {
			// Charge is added on every call, before the membership check, so a call for an enemy
			// already taken out of the list still adds charge.
			AddStrength ();
			// Taking the enemy out of enemys and stripping its colliders keeps it from being
			// counted or hit again during its 1-second explosion before Destroy.
			if(enemys.Contains(diji)) {
				enemys.Remove(diji);
				diji.GetComponent<Spine.Unity.SkeletonGraphic> ().AnimationState.SetAnimation (0, "baozha", false);
				BoxCollider2D[] boxCollider2Ds = diji.GetComponents<BoxCollider2D>();
				for (int i = 0; i < boxCollider2Ds.Length; i++) {
					Destroy(boxCollider2Ds[i]);
				}
				SDelayPlayer.DelayDo(() => {
					Destroy (diji);
				}, 1f);
				SingletonMono<SoundMgr>.Instance.PlayClip ("T27L5Baozha", false, 0.5f);
			}
			// Win path: the round time has passed and the last tracked enemy is gone; clearing
			// isGameStart first lets OnAnswerCorrect run only once even if Update meets the same
			// state.
			if(currentSpeedTime > maxSpeedTime && enemys.Count == 0 && isGameStart) {
				isGameStart = false;
				OnAnswerCorrect ();
			}
		}

		/// <summary>
		/// Explodes the given enemy like HitADiji but without charge, then, if the round is still
		/// running, fails it: the ring flashes red over three yoyo loops, the ship plays its
		/// failure animation after 1 second and OnAnswerError runs after 1.5 seconds.
		/// </summary>
		public void TryGameOver (GameObject diji) {
			if(enemys.Contains(diji)) {
				enemys.Remove(diji);
				diji.GetComponent<Spine.Unity.SkeletonGraphic> ().AnimationState.SetAnimation (0, "baozha", false);
				BoxCollider2D[] boxCollider2Ds = diji.GetComponents<BoxCollider2D>();
				for (int i = 0; i < boxCollider2Ds.Length; i++) {
					Destroy(boxCollider2Ds[i]);
				}
				SDelayPlayer.DelayDo(() => {
					Destroy (diji);
				}, 1f);
				SingletonMono<SoundMgr>.Instance.PlayClip ("T27L5Baozha", false, 0.5f);
			}
			// Clearing isGameStart first means another enemy arriving during the failure sequence
			// only explodes and does not start a second failure.
			if(isGameStart) {
				isGameStart = false;
				neiquan.DOColor(Color.red, 0.5f).SetLoops(3, LoopType.Yoyo);
				SDelayPlayer.DelayDo(() => {
					feichuan.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shibai", false);
				}, 1f);
				SDelayPlayer.DelayDo(() => {
					SingletonMono<SoundMgr>.Instance.PlayClip ("T27L5Baozha", false, 0.5f);
					OnAnswerError ();	
				}, 1.5f);
			}
		}

		/// <summary>
		/// Restarts the red overlay flash: alpha goes 0, 0.5, 0, 0.5, 0 over four 0.5-second yoyo
		/// loops and ends transparent. The alarm clip starts only if it is not already playing, so
		/// repeated warnings do not stack sound.
		/// </summary>
		public void TryWarning () {
			if(warningTween != null) {
				warningTween.Kill();
			}
			red.color = new Color (1, 0, 0, 0);
			warningTween = red.DOFade(0.5f, 0.5f).SetLoops (4, LoopType.Yoyo);
			if(!SingletonMono<SoundMgr>.Instance.isPlaying("T27L5Jingbao")) {
				SingletonMono<SoundMgr>.Instance.PlayClip ("T27L5Jingbao", false);
			}
		}

		/// <summary>
		/// Order matters here: SDelayPlayer must exist and isPKModel must be set before ShowTitle,
		/// whose delayed NextGame uses both.
		/// </summary>
		protected override void Start () {
			// Drag directions from the round area point the ship directly; they are ignored while
			// paused, while input is closed or during the prologue, and pressing starts disabled
			// until SetCanChoice.
			roundContent = particleArea.AddRoundAreaEvent()
			.OnDirection((dir, length)=>{
				bool returnTag = false;
				if(isPause) {
					returnTag = true;
				}
				if(!canChoice) {
					returnTag = true;
				}
				if(returnTag) {return;}
				if(isPrologue) { return; }
				feichuan.transform.up = dir;
			})
			.SetCanPress(false);

			// The ring's idle cyan, restored at every round start and after a failure.
			neiquan.color = new Color(11 / 255f, 177 / 255f, 196 / 255f);
			//此为默认的SDelayPlayer定时器。
			SDelayPlayer = new STimeStateTracker();
			if (particleArea.GetComponent<MaskArea2> () == null) {
				Debug.LogError ("particleArea.GetComponent<MaskArea2> () == null");
			}
			ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
			ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
			// Pausing also sets Time.timeScale to 0, which stops deltaTime-driven timers and
			// scaled tweens until resumed.
			onpauseEvent = (ispause) =>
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
			base.Start ();
			// Cleared after base.Start so the direction callback and Update run their game logic
			// from here on.
			isPrologue = false;
			InitLayerChecks();
			isPKModel = IsPKMode ();
			ShowTitle ();
		}

		#region ShaderTools

		void SetDefaultShader (GameObject g) {
			g.GetComponent<Spine.Unity.SkeletonGraphic> ().material.shader = Shader.Find ("Spine/SkeletonGraphic (Premultiply Alpha)");
		}

		#endregion

		#region Game1
		//显示StartGame
		public void ShowTitle () {
			// Shows the title with music and the name clip for 4 seconds, then swaps to the game
			// content and enters the first NextGame.
			title.SetActive (true);
			SingletonMono<SoundMgr>.Instance.PlayBGM ("BGMGame1/BGMGame2", true, 0.48f);
			SingletonMono<SoundMgr>.Instance.PlayClip (this.gamePrimaryNameString);
			SDelayPlayer.DelayDo (() => {
				title.SetActive (false);
				gameContent.SetActive (true);
				InitAllGameStates ();
				NextGame ();
			}, 4f);
		}

		//初始化游戏
		public void InitAllGameStates () {

		}
		#endregion

		/// <summary>
		/// Decides what follows a finished round. In PK mode the first call plays the single round
		/// given by pkRound (1, 2, anything else becomes 3) and the second call reports PKResult to
		/// PkQuestionMgr; otherwise gameLayer advances, 1 to 3 start rounds and 4 sends the score.
		/// </summary>
		public void NextGame () {
			remapCursor = new Dictionary<GameObject, GameObject> ();
			// The tip timer is restarted only if tips were running.
			if (tip) {
				tipCurrentTime = 0;
				doTip = false;
			}
			if (ReAnswer) {
				RestartGame ();
			} else {
				#region PKModel
				if (isPKModel) {
					if (!playedPK) {
						playedPK = true;
						if (pkRound == 1) {
							PauseTip ();
							ReTip ();
							gameLayer = 1;
							StartGame1 ();
						} else if (pkRound == 2) {
							PauseTip ();
							ReTip ();
							gameLayer = 2;
							StartGame2 ();
						} else {
							PauseTip ();
							ReTip ();
							gameLayer = 3;
							StartGame3 ();
						}
					} else {
						if (PKResult) {
							SingletonMono<PkQuestionMgr>.Instance.NextGame (PkResultTypeEnum.Win);
						} else {
							SingletonMono<PkQuestionMgr>.Instance.NextGame (PkResultTypeEnum.Lose);
						}
					}
				} else {
				#endregion
					// Example: after failing round 2, OnAnswerError drops gameLayer to 1 and this
					// increment brings it back to 2, so StartGame2 replays.
					gameLayer++;
					if (gameLayer == 1) {
						PauseTip (); // 此为最顶层游戏状态变化时的提示器，有继续游戏的开始和游戏过程中介绍的暂停。
						StartGame1 ();
					} else if (gameLayer == 2) {
						PauseTip ();
						StartGame2 ();
					} else if (gameLayer == 3) {
						PauseTip ();
						StartGame3 ();
					} else {
						GameOverSendScore ();
					}
				}
			}
		}

		/// <summary>
		/// Replays the intro clip and reopens input on the current gameLayer without resetting the
		/// round timings.
		/// </summary>
		public void RestartGame () {
			PlaySoundDetal ();
			ReAnswer = false;
			SetCanChoice ();
			PauseTip ();
			ReTip ();
			AfterGameInit (gameLayer, true);
		}

		/// <summary>
		/// Moves cursor1 onto the target, records it as the current choice and makes it the last
		/// sibling so it draws above its siblings; the confirm sound plays only when asked.
		/// </summary>
		public void HightLightTarget (GameObject defaultTarget, bool playEffectChoice = false) {
			if (playEffectChoice) {
				SingletonMono<SoundMgr>.Instance.PlayEffectConfirm ();
			} else {
			}

			if (gameLayer == 1) {

			}

			if (gameLayer == 2) {

			}

			if (gameLayer == 3) {

			}
			currentCursor = cursor1;
			currentCursor.transform.position = defaultTarget.transform.position;
			currentChoiceTarget = defaultTarget;
			defaultTarget.transform.SetAsLastSibling ();
		}

		public void DoGameProgress () {

		}

		/// <summary>
		/// Final step of each round start: restarts the tip timer and opens input.
		/// </summary>
		public void AfterGameInit (int gameLayer, bool continueGame = false) {
			DoGameProgress ();
			ReTip ();
			SetCanChoice ();
		}

		/// <summary>
		/// Shuffles which object stands where: positions are recorded in list order, objects are
		/// drawn at random into toShowList, and the i-th drawn object moves to the i-th recorded
		/// position. The passed list is emptied by the draw. Example: A, B, C at p0, p1, p2 drawn
		/// as C, A, B end with C at p0, A at p1 and B at p2.
		/// </summary>
		public void InitRandomList (List<GameObject> gameObjects) {
			List<Vector3> dirs = new List<Vector3> ();
			foreach (GameObject g in gameObjects) {
				dirs.Add (g.transform.position);
			}
			toShowList = new List<GameObject> ();
			// i-- and i++ cancel, so i stays 0 and the loop runs once per element while count
			// falls to 0, keeping the random index inside the shrinking list.
			for (int count = gameObjects.Count, i = 0; i < count; count--, i--, i++) {
				int randomIndex = UnityEngine.Random.Range (0, count);
				toShowList.Add (gameObjects[randomIndex]);
				gameObjects.RemoveAt (randomIndex);
			}
			for (int i = 0; i < dirs.Count; i++) {
				toShowList[i].transform.position = dirs[i];
			}
		}

		bool playPrologue = true;

		void prologue () {

		}

		#region game1
		bool playedPK;

		List<GameObject> toShowList;

		GameObject currentChoiceTarget;

		GameObject currentCursor;

		bool isPrologue;
		public GameObject feichuan;
		/// <summary>
		/// Base turning rate for held keys in RotateUniverseBoard; addOnSpeed adds up to
		/// maxAddOnSpeed on top.
		/// </summary>
		float rotateSpeed = 240f;
		float maxAddOnSpeed = 120f;
		float currentSpwanEnemyTime;
		float currentMaxSpwanEnemyTime;
		float maxSpwanEnemyTime;
		float minSpwanEnemyTime;

		/// <summary>
		/// Round length in seconds; enemies spawn only before it and the round can be won only
		/// after it.
		/// </summary>
		float maxSpeedTime = 30;
		float currentSpeedTime = 0;
		string introduceString = string.Empty;
		bool isReIntroduce = false;
		float reIntroduceTime = 0;
		Vector3 lastDir = Vector3.zero;
		bool isGameStart;
		bool isHolding;
		float currentHodingTime = 0;
		/// <summary>
		/// Hold threshold in seconds that separates a tap, turned 30 degrees on release, from
		/// continuous turning.
		/// </summary>
		float maxHodingTime = 0.2f;
		bool hasHold;
		float addOnSpeed;
		/// <summary>
		/// Spawn radius in enemyRoot local units.
		/// </summary>
		float dis = 700;
		public Transform enemyRoot;
		public List<GameObject> enemysPrefab;
		/// <summary>
		/// Live enemies of the round; created on first spawn, shrunk by hits and failures, and
		/// pruned of destroyed entries in Update.
		/// </summary>
		List<GameObject> enemys;
		float maxDijiMoveTime = 10;
		float minDijiMoveTime = 7;

		public GameObject jiguang;
		public GameObject firePoint;
		float maxSpwanTime = 0.3f;
		float currentSpwanTime;
		float bulletMoveTime = 0.5f;

		public GameObject strengthEffect;

		/// <summary>
		/// Resets charge, ring color and ship pose, blinks the ship in (alpha 0 to 1 over three
		/// yoyo loops, ending visible) and plays the intro; one second later it sets the round
		/// timings and starts the round. Rounds 2 and 3 differ from this only in those numbers.
		/// </summary>
		public void StartGame1 () {
			ResetStrength();
			neiquan.color = new Color(11 / 255f, 177 / 255f, 196 / 255f);
			feichuan.transform.rotation = Quaternion.identity;
			feichuan.GetComponent<Spine.Unity.SkeletonGraphic> ().AnimationState.SetAnimation (0, "daiji", true);
			feichuan.GetComponent<Spine.Unity.SkeletonGraphic> ().color = new Color (1, 1, 1, 0);
			feichuan.GetComponent<Spine.Unity.SkeletonGraphic>().DOFade(1, 0.5f).SetLoops(3, LoopType.Yoyo);
			isReIntroduce = false;
			PauseTip ();
			PlaySoundDetal ();
			float spaceTime = 1f;
			SDelayPlayer.DelayDo (() => {
				// Round 1: a laser every 0.16 s, enemies travel 10 to 15 s and spawn every 1 to
				// 1.5 s.
				maxSpwanTime = 0.16f;
				// Starting the counter at the interval makes the first laser fire on the next
				// frame.
				currentSpwanTime = maxSpwanTime;

				bulletMoveTime = 1f;
				minDijiMoveTime = 10;
				maxDijiMoveTime = 15;
				minSpwanEnemyTime = 1;
				maxSpwanEnemyTime = 1.5f;
				// The first spawn interval is drawn now and the counter starts full, so the first
				// enemy appears on the first Update frame that adds time.
				currentMaxSpwanEnemyTime = UnityEngine.Random.Range(minSpwanEnemyTime, maxSpwanEnemyTime);
				currentSpwanEnemyTime = currentMaxSpwanEnemyTime;
				currentSpeedTime = 0;
				maxSpeedTime = 30;
				isGameStart = true;
				// Looping laser sound; both OnAnswerCorrect and OnAnswerError stop it.
				SingletonMono<SoundMgr>.Instance.PlayClip("T27L5JiguangLianxu", true);
				AfterGameInit (1, false);

			}, spaceTime);
		}

		public GameObject gongxiGuoguan;
		#endregion

		#region game2

		public void StartGame2 () {
			ResetStrength();
			neiquan.color = new Color(11 / 255f, 177 / 255f, 196 / 255f);
			feichuan.transform.rotation = Quaternion.identity;
			feichuan.GetComponent<Spine.Unity.SkeletonGraphic> ().AnimationState.SetAnimation (0, "daiji", true);
			feichuan.GetComponent<Spine.Unity.SkeletonGraphic> ().color = new Color (1, 1, 1, 0);
			feichuan.GetComponent<Spine.Unity.SkeletonGraphic>().DOFade(1, 0.5f).SetLoops(3, LoopType.Yoyo);
			isReIntroduce = false;
			PauseTip ();
			PlaySoundDetal ();
			float spaceTime = 1f;
			SDelayPlayer.DelayDo (() => {
				// Round 2: a laser every 0.17 s, enemies travel 8 to 9 s and spawn every 0.6 to 1
				// s.
				maxSpwanTime = 0.17f;
				currentSpwanTime = maxSpwanTime;

				bulletMoveTime = 1f;
				minDijiMoveTime = 8;
				maxDijiMoveTime = 9;
				minSpwanEnemyTime = 0.6f;
				maxSpwanEnemyTime = 1f;
				currentMaxSpwanEnemyTime = UnityEngine.Random.Range(minSpwanEnemyTime, maxSpwanEnemyTime);
				currentSpwanEnemyTime = currentMaxSpwanEnemyTime;
				currentSpeedTime = 0;
				maxSpeedTime = 30;
				isGameStart = true;
				SingletonMono<SoundMgr>.Instance.PlayClip("T27L5JiguangLianxu", true);
				AfterGameInit (2, false);

			}, spaceTime);
		}

		#endregion
		#region game3

		public void StartGame3 () {
			ResetStrength();
			neiquan.color = new Color(11 / 255f, 177 / 255f, 196 / 255f);
			feichuan.transform.rotation = Quaternion.identity;
			feichuan.GetComponent<Spine.Unity.SkeletonGraphic> ().AnimationState.SetAnimation (0, "daiji", true);
			feichuan.GetComponent<Spine.Unity.SkeletonGraphic> ().color = new Color (1, 1, 1, 0);
			feichuan.GetComponent<Spine.Unity.SkeletonGraphic>().DOFade(1, 0.5f).SetLoops(3, LoopType.Yoyo);
			isReIntroduce = false;
			PauseTip ();
			PlaySoundDetal ();
			float spaceTime = 1f;
			SDelayPlayer.DelayDo (() => {
				// Round 3: a laser every 0.18 s, the same 8 to 9 s travel, spawns every 0.3 to 0.6
				// s.
				maxSpwanTime = 0.18f;
				currentSpwanTime = maxSpwanTime;

				bulletMoveTime = 1f;
				minDijiMoveTime = 8;
				maxDijiMoveTime = 9;
				minSpwanEnemyTime = 0.3f;
				maxSpwanEnemyTime = 0.6f;
				currentMaxSpwanEnemyTime = UnityEngine.Random.Range(minSpwanEnemyTime, maxSpwanEnemyTime);
				currentSpwanEnemyTime = currentMaxSpwanEnemyTime;
				currentSpeedTime = 0;
				maxSpeedTime = 30;
				isGameStart = true;
				SingletonMono<SoundMgr>.Instance.PlayClip("T27L5JiguangLianxu", true);
				AfterGameInit (3, false);

			}, spaceTime);
		}
		public GameObject tiaozhanShibai;
		public Image black;
		public Image neiquan;

		#endregion

		#region game1
		/// <summary>
		/// Turns the ship about Z by rotateID times a step. With angle 0 the step is (rotateSpeed +
		/// addOnSpeed) × 0.017 degrees per call, not scaled by deltaTime: 240 × 0.017 = 4.08
		/// degrees with no bonus, up to 360 × 0.017 = 6.12 at the 120 cap. Any other angle turns by
		/// exactly that many degrees, such as the 30-degree tap.
		/// </summary>
		public void RotateUniverseBoard (int rotateID, int angle = 0) {
			if (angle == 0) {
				feichuan.transform.Rotate (Vector3.forward * rotateID * (rotateSpeed + addOnSpeed) * 0.017f, Space.Self);

			} else {
				feichuan.transform.Rotate (Vector3.forward * rotateID * angle, Space.Self);
			}
		}
		#endregion

		/// <summary>
		/// Gates keyboard input in Update and drag input in the round area; SetCanChoice and
		/// SetCannotChoice keep it in step with roundContent.
		/// </summary>
		bool canChoice = false;

		/// <summary>
		/// While paused it hides the cursor and returns before ticking SDelayPlayer, so scheduled
		/// actions wait; on resume the cursor is shown and its animator restarted.
		/// </summary>
		void Update () {
			if(GetPause()) {
				if(currentCursor != null && currentCursor.activeSelf) {
					currentCursor.SetActive(false);
				}
				return;
			} else {
				if(currentCursor != null && !currentCursor.activeSelf) {
					currentCursor.SetActive(true);
					currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
				}
			}
			SDelayPlayer.Update (Time.deltaTime);
			if (isPrologue) { return; }
			#region TimerCount
			if (isGameStart) {
				timerCount += Time.deltaTime;
				// Replays introduceString every 10 seconds; subtracting 10 rather than zeroing
				// keeps the overshoot for the next period.
				if (isReIntroduce) {
					reIntroduceTime += Time.deltaTime;
					if (reIntroduceTime > 10) {
						reIntroduceTime -= 10;
						SingletonMono<SoundMgr>.Instance.PlayClip (introduceString);
					}
				}
			}

			#endregion
			// 此为点击操作中心，将同时控制玩家能否点击跳过游戏。
			if (canChoice) {
				#region KeyboardInput
				// ud is the turn sign: right arrow gives -1 and left gives 1, and right wins when
				// both are held.
				int ud = 0;
				Vector3 dir = Vector3.zero;
				if (Input.GetKey (KeyCode.RightArrow)) {
					dir += Vector3.right;
					ud = -1;
				} else if (Input.GetKey (KeyCode.LeftArrow)) {
					dir += Vector3.left;
					ud = 1;
				}
				Vector3 dir2 = Vector3.zero;
				// Release handling: a release before the hold threshold counts as a tap and turns
				// 30 degrees; a release after a hold only clears hasHold.
				if (Input.GetKeyUp (KeyCode.RightArrow)) {
					dir2 += Vector3.right;
					ud = -1;
				} else if (Input.GetKeyUp (KeyCode.LeftArrow)) {
					dir2 += Vector3.left;
					ud = 1;
				}
				if (dir2 != Vector3.zero) {
					isHolding = false;
					currentHodingTime = 0;
					if (!hasHold) {
						if(ud!=0) {
							RotateUniverseBoard (ud, 30);
						}
					} else {
						hasHold = false;
					}
				} else {
					// Holding needs the same direction as the previous frame, so the first pressed
					// frame only resets the hold state. While held, addOnSpeed grows 60 per second
					// to its 120 cap in 2 seconds, and continuous turning starts once the hold
					// passes 0.2 seconds.
					if(dir != Vector3.zero && dir == lastDir) {
						isHolding = true;
						addOnSpeed += Time.deltaTime * 60;
						if(addOnSpeed > maxAddOnSpeed)	{
							addOnSpeed = maxAddOnSpeed;
						}
						currentHodingTime += Time.deltaTime;
						if(currentHodingTime > maxHodingTime) {
							hasHold = true;
							if(ud!=0) {
								RotateUniverseBoard (ud,0);
							}
						} else {						
						}
					} else {
						isHolding = false;
						currentHodingTime = 0;
						addOnSpeed = 0;
					}
				}
				lastDir = dir;
				// Enter fires the super shot, which acts only at full charge.
				if (SingletonMono<InputMgr>.Instance.GetKeyDown (KeyCodeInput.Enter)) {
					OnChoiceGame1();

				}
				#endregion
			}

			// The tip fires once per timer run; doTip blocks repeats until PauseTip or ReTip reset
			// it.
			if (tip && !doTip) {
				tipCurrentTime += Time.deltaTime;
				#region TitleTip
				if (isTips && tipCurrentTime >= tipMaxTime) {
					doTip = true;
					DoTipContent ();
				}

				#endregion
			}
			if(isGameStart) {
				currentSpeedTime += Time.deltaTime;
				// After the round time, the round is won as soon as the list is empty; until then
				// destroyed enemies, which compare equal to null, are removed, with i stepped back
				// after each RemoveAt so the shifted next entry is not skipped.
				if(currentSpeedTime > maxSpeedTime) {
					if(enemys.Count == 0) {
						if(isGameStart) {
							isGameStart = false;
							OnAnswerCorrect ();		
						}
					} else {
						for (int i = 0; i < enemys.Count; i++) {
							if(enemys[i] == null) {
								enemys.RemoveAt(i);
								i-=1;
							}
						}
					}
				}
				// Lasers fire on a fixed interval and keep firing after enemy spawning stops.
				currentSpwanTime += Time.deltaTime;
				if(currentSpwanTime > maxSpwanTime) {
					currentSpwanTime = 0;
					SpwanBullet();
				}
				// Each spawn draws a new random interval within the round's range.
				if(currentSpeedTime < maxSpeedTime) {
					currentSpwanEnemyTime += Time.deltaTime;
					if(currentSpwanEnemyTime > currentMaxSpwanEnemyTime) {
						currentMaxSpwanEnemyTime = UnityEngine.Random.Range(minSpwanEnemyTime, maxSpwanEnemyTime);
						currentSpwanEnemyTime = 0;
						SpwanEnemy();
					}
				}
			}
		}
		/// <summary>
		/// Random.Range(0,3) on ints gives 0, 1 or 2: 1 spawns two enemies at angles from 1 to
		/// about π and from 4 to about 2π radians, 2 spawns three in 0 to 1.5, 2 to 3.5 and 4 to
		/// 5.5, and 0 spawns one anywhere. Each sits at (cos a, sin a) × 700 under enemyRoot,
		/// points its right axis along that outward vector and is added to enemys.
		/// </summary>
		public void SpwanEnemy () {
			if(enemys == null) {
				enemys = new List<GameObject>();
			}
			int switchCount = UnityEngine.Random.Range(0,3);
			if(switchCount == 1) {
				float number = UnityEngine.Random.Range(1.0f, 3.1415925f);
				float upDis1 = Mathf.Cos(number) * dis;
				float leftDis1 = Mathf.Sin(number) * dis;

				int enemyNumber1 = UnityEngine.Random.Range(0,enemysPrefab.Count);
				GameObject g = UnityEngine.GameObject.Instantiate(enemysPrefab[enemyNumber1], enemyRoot);
				g.transform.localPosition = new Vector3(upDis1, leftDis1, 0);
				g.transform.right	= new Vector3(upDis1, leftDis1);
				float moveTime1 = UnityEngine.Random.Range(minDijiMoveTime, maxDijiMoveTime);
				// Speed is 720 divided by a travel time drawn from the round's range: 8 seconds
				// gives 90 and 10 seconds gives 72.
				float speed1 = 720/moveTime1;
				g.GetComponent<T27L5Diji>().StartMove(speed1);
				g.GetComponent<Spine.Unity.SkeletonGraphic> ().AnimationState.SetAnimation (0, "daiji", true);
				enemys.Add(g);

				float number1 = UnityEngine.Random.Range(4f, 6.283185f);
				float upDis = Mathf.Cos(number1) * dis;
				float leftDis = Mathf.Sin(number1) * dis;

				int enemyNumber = UnityEngine.Random.Range(0,enemysPrefab.Count);
				GameObject g1 = UnityEngine.GameObject.Instantiate(enemysPrefab[enemyNumber], enemyRoot);
				g1.transform.localPosition = new Vector3(upDis, leftDis, 0);
				g1.transform.right	= new Vector3(upDis, leftDis);
				float moveTime = UnityEngine.Random.Range(minDijiMoveTime, maxDijiMoveTime);
				float speed = 720/moveTime;
				g1.GetComponent<T27L5Diji>().StartMove(speed);
				g1.GetComponent<Spine.Unity.SkeletonGraphic> ().AnimationState.SetAnimation (0, "daiji", true);
				enemys.Add(g1);
			} else if (switchCount == 2) {
				float number = UnityEngine.Random.Range(0, 1.5f);
				float upDis1 = Mathf.Cos(number) * dis;
				float leftDis1 = Mathf.Sin(number) * dis;

				int enemyNumber1 = UnityEngine.Random.Range(0,enemysPrefab.Count);
				GameObject g = UnityEngine.GameObject.Instantiate(enemysPrefab[enemyNumber1], enemyRoot);
				g.transform.localPosition = new Vector3(upDis1, leftDis1, 0);
				g.transform.right	= new Vector3(upDis1, leftDis1);
				float moveTime1 = UnityEngine.Random.Range(minDijiMoveTime, maxDijiMoveTime);
				float speed1 = 720/moveTime1;
				g.GetComponent<T27L5Diji>().StartMove(speed1);
				g.GetComponent<Spine.Unity.SkeletonGraphic> ().AnimationState.SetAnimation (0, "daiji", true);
				enemys.Add(g);

				float number2 = UnityEngine.Random.Range(2, 3.5f);
				float upDis2 = Mathf.Cos(number2) * dis;
				float leftDis2 = Mathf.Sin(number2) * dis;

				int enemyNumber2 = UnityEngine.Random.Range(0,enemysPrefab.Count);
				GameObject g2 = UnityEngine.GameObject.Instantiate(enemysPrefab[enemyNumber2], enemyRoot);
				g2.transform.localPosition = new Vector3(upDis2, leftDis2, 0);
				g2.transform.right	= new Vector3(upDis2, leftDis2);
				float moveTime2 = UnityEngine.Random.Range(minDijiMoveTime, maxDijiMoveTime);
				float speed2 = 720/moveTime2;
				g2.GetComponent<T27L5Diji>().StartMove(speed2);
				g2.GetComponent<Spine.Unity.SkeletonGraphic> ().AnimationState.SetAnimation (0, "daiji", true);
				enemys.Add(g2);

				float number1 = UnityEngine.Random.Range(4f, 5.5f);
				float upDis = Mathf.Cos(number1) * dis;
				float leftDis = Mathf.Sin(number1) * dis;

				int enemyNumber = UnityEngine.Random.Range(0,enemysPrefab.Count);
				GameObject g1 = UnityEngine.GameObject.Instantiate(enemysPrefab[enemyNumber], enemyRoot);
				g1.transform.localPosition = new Vector3(upDis, leftDis, 0);
				g1.transform.right	= new Vector3(upDis, leftDis);
				float moveTime = UnityEngine.Random.Range(minDijiMoveTime, maxDijiMoveTime);
				float speed = 720/moveTime;
				g1.GetComponent<T27L5Diji>().StartMove(speed);
				g1.GetComponent<Spine.Unity.SkeletonGraphic> ().AnimationState.SetAnimation (0, "daiji", true);
				enemys.Add(g1);
			} else {
				float number4 = UnityEngine.Random.Range(0, 6.283185f);
				float upDis4 = Mathf.Cos(number4) * dis;
				float leftDis4 = Mathf.Sin(number4) * dis;

				int enemyNumber4 = UnityEngine.Random.Range(0,enemysPrefab.Count);
				GameObject g4 = UnityEngine.GameObject.Instantiate(enemysPrefab[enemyNumber4], enemyRoot);
				g4.transform.localPosition = new Vector3(upDis4, leftDis4, 0);
				g4.transform.right	= new Vector3(upDis4, leftDis4);
				float moveTime4 = UnityEngine.Random.Range(minDijiMoveTime, maxDijiMoveTime);
				float speed4 = 720/moveTime4;
				g4.GetComponent<T27L5Diji>().StartMove(speed4);
				g4.GetComponent<Spine.Unity.SkeletonGraphic> ().AnimationState.SetAnimation (0, "daiji", true);
				enemys.Add(g4);
			}
		}

		/// <summary>
		/// Clones the laser template beside it, puts the clone at the fire point facing the ship's
		/// heading, moves it 1000 units along that heading over bulletMoveTime and destroys it at
		/// the end unless it is already gone.
		/// </summary>
		public void SpwanBullet () {
			GameObject newJiguang =	GameObject.Instantiate (jiguang, jiguang.transform.parent);
			newJiguang.transform.position = firePoint.transform.position;
			newJiguang.transform.up = feichuan.transform.up;
			Vector3 localPos = newJiguang.transform.localPosition + newJiguang.transform.up * 1000;
			newJiguang.transform.DOLocalMove(localPos, bulletMoveTime, false).OnComplete(()=>{
				if(newJiguang != null) {
					Destroy(newJiguang);
				}
			});
		}

		/// <summary>
		/// Turns the tip timer off and stops any tip; ReTip turns it back on from zero.
		/// </summary>
		public void PauseTip () {
			tip = false;
			doTip = false;
			tipCurrentTime = 0;
			StopTipContent ();
		}

		public void ReTip () {
			tipCurrentTime = 0;
			doTip = false;
			tip = true;
		}

		/// <summary>
		/// Spends a full charge: plays the burst sound and particles for 2 seconds, empties the bar
		/// and calls Repel on every enemy still alive. Below 10 nothing happens.
		/// </summary>
		public void OnChoiceGame1() {
			if(strength == 10) {
				SingletonMono<SoundMgr>.Instance.PlayClip ("T27L5Tanchu", false, 1.0f);
				strengthEffect.SetActive(true);
				strengthEffect.GetComponent<ParticleSystem>().Play(true);
				SDelayPlayer.DelayDo(() => {
					strengthEffect.SetActive(false);
				}, 2);
				ResetStrength();

				for (int i = 0; i < enemys.Count; i++) {
					if(enemys[i] != null) {
						enemys[i].GetComponent<T27L5Diji>().Repel();
					}
				}

			}
		}

		public void OnChoiceGame2 (GameObject currentChoiceTarget) {
			SetCannotChoice ();
		}

		public void OnChoiceGame3 (GameObject currentChoiceTarget) {
			SetCannotChoice ();
		}

		/// <summary>
		/// Clearing currentCursor stops Update from showing a cursor again on resume.
		/// </summary>
		public void HideAllCursor () {
			cursor1.SetActive (false);

			currentCursor = null;
		}

		/// <summary>
		/// Stops the laser sound, closes input, hides the cursor and records the win (PKResult in
		/// PK mode, currectCount otherwise). The banner shows for 2 seconds; after 2.5 seconds the
		/// fade-out runs if a later round exists outside PK mode, and 1 second after that NextGame
		/// continues, 3.5 seconds in total.
		/// </summary>
		public void OnAnswerCorrect () {
			SingletonMono<SoundMgr>.Instance.StopClip("T27L5JiguangLianxu");
			SetCannotChoice ();
			isReIntroduce = false;
			reIntroduceTime = 0;
			StopSoundDetal ();
			HideAllCursor ();
			if (isPKModel) {
				PKResult = true;
			} else {
				currectCount++;
				ReAnswer = false;
			}
			float waitTime = 1;
			SingletonMono<SoundMgr>.Instance.PlayClip ("T20L5PassLevel");
			gongxiGuoguan.SetActive(true);
			gongxiGuoguan.GetComponent<DOTweenAnimation>().DORestart(false);
			DelayDo (() => {
				gongxiGuoguan.SetActive(false);
			},2f);
			float delayCulResultTime = 1.5f;
			SDelayPlayer.DelayDo (() => {
				// Example: after round 3, gameLayer + 1 is 4, so there is no fade-out and NextGame
				// goes on to the score.
				if (gameLayer + 1 <= 3) {
					if (!isPKModel) {
						DoGameFadeOut ();
					}
				}

				float delayNextGame = 1f;
				SDelayPlayer.DelayDo (() => {
					NextGame ();
				}, delayNextGame);

			}, waitTime + delayCulResultTime);
		}

		/// <summary>
		/// Only empties the charge bar; the per-round branches do nothing.
		/// </summary>
		public void DoGameFadeOut () {
			ResetStrength();
			if(gameLayer == 1) {

			} else if (gameLayer == 2) {
			} else if (gameLayer == 3) {
			}
		}

		/// <summary>
		/// Records the failure and shows its banner for 2 seconds; after 1 second the screen fades
		/// to black over 1 second, and under black the ship is hidden, every enemy destroyed and
		/// the ring recolored. Black then fades out and gameLayer steps back so NextGame replays
		/// the same round; in PK mode playedPK is already set, so NextGame reports a loss instead.
		/// </summary>
		public void OnAnswerError () {
			SingletonMono<SoundMgr>.Instance.StopClip("T27L5JiguangLianxu");
			SetCannotChoice ();
			StopSoundDetal ();
			if (isPKModel) {
				PKResult = false;
			} else {
				errorCount++;
				ReAnswer = false;
			}
			SingletonMono<SoundMgr>.Instance.PlayClip ("T20L5FailLevel");
			tiaozhanShibai.SetActive(true);
			tiaozhanShibai.GetComponent<DOTweenAnimation>().DORestart(false);
			DelayDo (() => {
				tiaozhanShibai.SetActive(false);
			},2f);
			SDelayPlayer.DelayDo(()=>{
				black.DOFade(1, 1f).OnComplete(()=>{
					feichuan.GetComponent<Spine.Unity.SkeletonGraphic> ().DOFade (0, 0);
					// The destroyed entries stay in enemys; Update prunes them once the next round
					// passes its time limit.
					for (int i = 0; i < enemys.Count; i++) {
						if (enemys[i] != null) {
							Destroy (enemys[i]);
						}
					}
					neiquan.color = new Color(11 / 255f, 177 / 255f, 196 / 255f);
					black.DOFade(0, 1f).OnComplete(()=>{
						gameLayer--;
						NextGame();
					});
				});
			}, 1f);
		}

		private void DoTipContent () {
			if (gameLayer == 1) {

			} else if (gameLayer == 2) {
			} else if (gameLayer == 3) {
			}
			Debug.Log ("do tip content");
		}

		private void StopTipContent () {
			Debug.Log ("stop tip content");
		}

		/// <summary>
		/// Opens both input paths at once: the round area press and the keyboard gate in Update.
		/// </summary>
		public void SetCanChoice () {
			roundContent.SetCanPress (true);
			canChoice = true;
		}

		public void SetCannotChoice () {
			roundContent.SetCanPress (false);

			canChoice = false;
		}

		/// <summary>
		/// Returns the skeleton to its setup pose and clears all animation tracks; skipped when no
		/// skeleton is built yet.
		/// </summary>
		private void SetDefaultSpineAnimation (GameObject g)
		{
			SkeletonGraphic sg = g.GetComponent<SkeletonGraphic>();
			if (sg.Skeleton != null) {
				sg.Skeleton.SetToSetupPose ();
				sg.AnimationState.ClearTracks ();
			}
		}

		bool isPKModel;
		int pkRound;

		/// <summary>
		/// Review, day-task and any unlisted mode play normally; only PK mode reads the round index
		/// from PkQuestionMgr into pkRound. With isTest true the method forces PK round 3.
		/// </summary>
		bool IsPKMode ()
		{
			bool isTest = false;
			if (!isTest) {
				switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
				{
				case GamePlayModeEnum.Review:
				case GamePlayModeEnum.DayTask:
				case GamePlayModeEnum.DayTaskRestart:
					{
						return false;
					}
				case GamePlayModeEnum.Pk:
					{
						pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex ();
						return true;
					}
				default:
					{
						return false;
					}
				}
			} else {
				pkRound = 3;
				return true;
			}
		}

		/// <summary>
		/// First-seen local position per object, so later calls for the same object pass its
		/// original position even after it has moved.
		/// </summary>
		Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

		void DoAndDelayShowGameObject (GameObject g, Action action)
		{
			if (doAndDelayShowGameObjectDictionary == null) {
				doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3> ();
			}
			if (!doAndDelayShowGameObjectDictionary.ContainsKey (g)) {
				doAndDelayShowGameObjectDictionary.Add (g, g.transform.localPosition);
			}
			// A new DelayPlayer component is added on every call.
			DelayPlayer d = g.AddComponent<DelayPlayer> ();
			d.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary [g], action);
		}

		void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject (GameObject g, Action action)
		{
			DelayPlayer d = g.AddComponent<DelayPlayer> ();
			d.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
		}

		/// <summary>
		/// Adds a fresh DelayPlayer to this panel's object for each call and returns what its
		/// DelayDo returns.
		/// </summary>
		DelayPlayer DelayDo (Action action, float v)
		{
			DelayPlayer d = this.gameObject.AddComponent<DelayPlayer> ();
			return d.DelayDo (action, v);
		}
		/// <summary>
		/// DOTween.KillAll stops every tween, not only this panel's; the pause callback is
		/// unregistered and SDelayPlayer's pending states are stopped.
		/// </summary>
		protected override void OnDestroy ()  {
			base.OnDestroy ();
			DOTween.KillAll(false);
			OtherEx.Clear();
			UnRegisterGetPauseEvent();
			SDelayPlayer.StopAllState();

		}

		#region Tools
		/// <summary>
		/// Selectable objects grouped by layer number; InitLayerChecks must run before any lookup
		/// here, and indexing a layer that was never added throws.
		/// </summary>
		Dictionary<int, List<GameObject>> inputLayerChecks;

		void InitLayerChecks()
		{
			inputLayerChecks = new Dictionary<int, List<GameObject>>();
		}

		void AddCheckTargets(List<GameObject> gameObjects, int layer)
		{
			foreach (var item in gameObjects)
			{
				AddCheckTarget(item, layer);
			}
		}

		/// <summary>
		/// Adds an object to a layer once, creating the layer list on first use.
		/// </summary>
		void AddCheckTarget(GameObject gameObject, int layer)
		{
			if (!inputLayerChecks.ContainsKey(layer))
			{
				inputLayerChecks.Add(layer, new List<GameObject>());
			}
			List<GameObject> currentLayerCheckList = inputLayerChecks[layer];
			if (!currentLayerCheckList.Contains(gameObject))
			{
				inputLayerChecks[layer].Add(gameObject);
			}
		}

		/// <summary>
		/// Removes the object only from the first layer that holds it.
		/// </summary>
		void RemoveCheckTarget(GameObject gameObject)
		{
			foreach (var item in inputLayerChecks.Keys)
			{
				if (inputLayerChecks[item].Contains(gameObject))
				{
					inputLayerChecks[item].Remove(gameObject);
					break;
				}
			}
		}

		/// <summary>
		/// Sum of absolute components: (3, -4, 0) gives 7.
		/// </summary>
		float ManhatunDistance(Vector3 dir)
		{
			return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
		}

		/// <summary>
		/// Largest absolute component: (3, -4, 0) gives 4.
		/// </summary>
		float ChebyshevDistance(Vector3 dir)
		{
			return ((Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z))));
		}

		/// <summary>
		/// Scans the layer for an extreme position: right picks the largest x, left the smallest x,
		/// up the smallest y and down the largest y. Ties keep the earlier object, any other
		/// direction returns null, and the layer must hold at least one object.
		/// </summary>
		GameObject GetFarestObject(Vector3 dir, int layerID = 1)
		{
			List<GameObject> gameObjects = inputLayerChecks[layerID];
			if (dir == Vector3.right)
			{
				float x = gameObjects[0].transform.position.x; ;
				GameObject targetGameObject = gameObjects[0];
				for (int i = 0; i < gameObjects.Count; i++)
				{
					float temp = gameObjects[i].transform.position.x;
					if (temp > x)
					{
						x = temp;
						targetGameObject = gameObjects[i];
					}
				}
				return targetGameObject;
			}
			else if (dir == Vector3.left)
			{
				float x = gameObjects[0].transform.position.x; ;
				GameObject targetGameObject = gameObjects[0];
				for (int i = 0; i < gameObjects.Count; i++)
				{
					float temp = gameObjects[i].transform.position.x;
					if (temp < x)
					{
						x = temp;
						targetGameObject = gameObjects[i];
					}
				}
				return targetGameObject;
			}
			else if (dir == Vector3.up)
			{
				float y = gameObjects[0].transform.position.y; ;
				GameObject targetGameObject = gameObjects[0];
				for (int i = 0; i < gameObjects.Count; i++)
				{
					float temp = gameObjects[i].transform.position.y;
					if (temp < y)
					{
						y = temp;
						targetGameObject = gameObjects[i];
					}
				}
				return targetGameObject;
			}
			else if (dir == Vector3.down)
			{
				float y = gameObjects[0].transform.position.y; ;
				GameObject targetGameObject = gameObjects[0];
				for (int i = 0; i < gameObjects.Count; i++)
				{
					float temp = gameObjects[i].transform.position.y;
					if (temp > y)
					{
						y = temp;
						targetGameObject = gameObjects[i];
					}
				}
				return targetGameObject;
			}
			return null;
		}

		/// <summary>
		/// Measures from lastCheck, not from the argument, and returns the closest other object of
		/// currentLayer by Chebyshev distance; a layer of one returns null.
		/// </summary>
		GameObject GetNearestCheckTarget(GameObject gameObject)
		{
			List<GameObject> gameObjects = inputLayerChecks[currentLayer];
			float distance = float.MaxValue;
			GameObject targetObject = null;
			if (gameObjects.Count == 1)
			{
				targetObject = null;
			}
			else
			{
				foreach (var item in gameObjects)
				{
					if (item != lastCheck)
					{
						Vector3 dir = item.transform.position - lastCheck.transform.position;
						float dis = ChebyshevDistance(dir);
						if (dis < distance)
						{
							distance = dis;
							targetObject = item;
						}
					}
				}
			}
			return targetObject;
		}

		/// <summary>
		/// Makes g the reference for later lookups by setting lastCheck and currentLayer from the
		/// first layer holding it; currentChoiceTarget is set even when no layer holds g.
		/// </summary>
		void SetDefaultInputObject(GameObject g)
		{
			foreach (var item in inputLayerChecks.Keys)
			{
				if (inputLayerChecks[item].Contains(g))
				{
					lastCheck = g;
					currentLayer = item;
					break;
				}
			}
			currentChoiceTarget = g;
		}

		/// <summary>
		/// On success the new target is highlighted and becomes lastCheck, and the passed object
		/// leaves its layer; on null only currentChoiceTarget changes.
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
		/// Always searches layer 1 and compares squared distances, which rank the same as distances
		/// without a square root.
		/// </summary>
		GameObject GetNearestInputObject(GameObject center)
		{
			Vector3 centerPos = center.transform.position;
			float distance = float.MaxValue;
			GameObject targetObject = null;
			List<GameObject> gameObjects = inputLayerChecks[1];
			foreach (var item in gameObjects)
			{
				float theDis = Vector3.SqrMagnitude(centerPos - item.transform.position);
				if (theDis < distance )
				{
					distance = theDis;
					targetObject = item;
				}
			}
			return targetObject;
		}

		/// <summary>
		/// Keeps objects whose direction from lastCheck lies within angleOfCheck of the input: cos
		/// 60° = 0.5, so a candidate up-right of a rightward input (dot 0.707) passes and one
		/// straight up (dot 0) does not. The nearest passing object becomes lastCheck; if none
		/// passes, lastCheck is returned unchanged.
		/// </summary>
		GameObject GetNextInputObject(Vector3 inputDirection)
		{
			inputDirection = Vector3.Normalize(inputDirection);
			List<GameObject> gameObjects = inputLayerChecks[currentLayer];
			float angle = Mathf.Cos(angleOfCheck * Mathf.PI / 180);
			float dis = float.MaxValue;
			GameObject targetObject = null;
			foreach (var item in gameObjects)
			{
				if (item != lastCheck)
				{
					Vector3 currentDir = item.transform.position - lastCheck.transform.position;
					Vector3 currentDirNorm = Vector3.Normalize(currentDir);
					float currentAngle = Vector3.Dot(currentDirNorm, inputDirection);
					if (currentAngle > angle)
					{
						float currentDis = Vector3.SqrMagnitude(currentDir);
						if (currentDis < dis)
						{
							dis = currentDis;
							targetObject = item;
						}
					}
				}
			}
			if (targetObject != null)
			{
				lastCheck = targetObject;
			}
			return lastCheck;
		}

		void HideGameObjects(List<GameObject> gameObjects)
		{
			foreach (var item in gameObjects)
			{
				item.SetActive(false);
			}
		}

		void SetDefaultShaders(List<GameObject> gameObjects)
		{
			foreach (var item in gameObjects)
			{
				item.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
			}
		}

		/// <summary>
		/// Stays -1 until SetDefaultInputObject finds its object in a layer.
		/// </summary>
		int currentLayer = -1;
		float angleOfCheck = 60;
		GameObject lastCheck;
		#endregion

		#region Temp

		/// <summary>
		/// Created in Start and registered with the base pause event; it maps pause state to
		/// Time.timeScale.
		/// </summary>
		Action<bool> onpauseEvent;

		#endregion

		static Action<bool> czn;
		public void ClearEvents()
		{
		}
	}
}
