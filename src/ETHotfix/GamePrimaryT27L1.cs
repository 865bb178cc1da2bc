/*
 * Runs a three-round digit memory game on a UI panel. After a title, each round shows five
 * distinct random digits on the top boards, fades them out, and the player re-enters them in order
 * on a keypad, either by clicking or by using the arrow keys and Enter. Start builds maps from
 * each digit button to its raised, pressed and highlight images and registers the keypad for
 * directional navigation. ShowTitle then calls NextGame, which picks StartGame1/2/3 by gameLayer.
 * Every confirmed press goes through OnChoiceGame1, which records the digit at slot progress,
 * checks the entry once the last slot is filled, and branches to OnAnswerCorrect or OnAnswerError;
 * both end by calling NextGame again. All timed steps run on SDelayPlayer, which Update advances
 * by hand each frame, and canChoice blocks input while animations or delays are pending.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using Vector3 = UnityEngine.Vector3;
using Debug = UnityEngine.Debug;
using Color = UnityEngine.Color;

namespace ETHotfix
{
	public class GamePrimaryT27L1: GameBasePanel
	{
		public GameObject title;

		public GameObject gameContent;

		public GameObject cursor1;

		/// <summary>
		/// Carries the dui and cuo feedback animations shown after an answer, and the shaders used
		/// to draw them.
		/// </summary>
		public GameObject ox_spine;

		public GameObject particleArea;

		public STimeStateTracker SDelayPlayer;

		public GameObject bg_spine;

		public GameObject caozuotai;

		public GameObject shuzi;

		public GameObject shuzi1;

		public GameObject shuzi2;

		public GameObject shuzi3;

		public GameObject shuzi4;

		public GameObject shuzi5;

		public GameObject shuzi6;

		public GameObject shuzi7;

		public GameObject shuzi8;

		public GameObject shuzi9;

		public GameObject shuzi0;

		public GameObject shuziban;

		/// <summary>
		/// Clear key; pressing it empties the current entry and sends the frame back to the first
		/// slot.
		/// </summary>
		public GameObject qingchu;

		public GameObject huidazhengque_texiao;

		public GameObject shuzi1A;

		public GameObject shuzi1B;

		public GameObject shuzi1Guangbiao;

		public GameObject shuzi2A;

		public GameObject shuzi2B;

		public GameObject shuzi2Guangbiao;

		public GameObject shuzi3A;

		public GameObject shuzi3B;

		public GameObject shuzi3Guangbiao;

		public GameObject shuzi4A;

		public GameObject shuzi4B;

		public GameObject shuzi4Guangbiao;

		public GameObject shuzi5A;

		public GameObject shuzi5B;

		public GameObject shuzi5Guangbiao;

		public GameObject shuzi6A;

		public GameObject shuzi6B;

		public GameObject shuzi6Guangbiao;

		public GameObject shuzi7A;

		public GameObject shuzi7B;

		public GameObject shuzi7Guangbiao;

		public GameObject shuzi8A;

		public GameObject shuzi8B;

		public GameObject shuzi8Guangbiao;

		public GameObject shuzi9A;

		public GameObject shuzi9B;

		public GameObject shuzi9Guangbiao;

		public GameObject shuzi0A;

		public GameObject shuzi0B;

		public GameObject shuzi0Guangbiao;

		public GameObject qingchuB;

		public GameObject qingchuA;

		public GameObject shuziban1;

		public GameObject shuziban2;

		public GameObject shuziban3;

		public GameObject shuziban4;

		/// <summary>
		/// Blinking frame that marks the board to be filled next; it is hidden by parking it far
		/// off-screen.
		/// </summary>
		public GameObject shuzibanKuang;

		public GameObject shuziban5;

		/// <summary>
		/// Digit sprites indexed by digit value, so topNumbers[7] is the image for 7; both the
		/// shown answer and the player's entry read from it.
		/// </summary>
		public List<Texture2D> topNumbers;

		public List<Texture2D> belowNumbersA;

		public List<Texture2D> belowNumbersB;

		private string gamePrimaryNameString = "GamePrimaryNameT27L1";

		/// <summary>
		/// Clip name replayed as the round instruction by PlaySoundDetal and stopped by
		/// StopSoundDetal.
		/// </summary>
		private string gameIntroduceString = "PrimaryIntroduceT27L1_2";

		private string choiceObjectString = "T7L4ChoiceItem";

		private System.Diagnostics.Stopwatch stopwatch = new Stopwatch();

		/// <summary>
		/// Seconds of armed tip time before DoTipContent runs once in Update.
		/// </summary>
		private float tipMaxTime = 10f;

		/// <summary>
		/// The five top boards in slot order. Index k shows answer digit k and is where the frame
		/// sits while progress is k.
		/// </summary>
		private List<GameObject> topTargets = null;

		/// <summary>
		/// Maps each digit button to its raised image, which is shown while the digit is still free
		/// to press.
		/// </summary>
		private Dictionary<GameObject, GameObject> upStateMap;

		/// <summary>
		/// Maps each digit button to its pressed image, which is shown once the digit has been
		/// entered.
		/// </summary>
		private Dictionary<GameObject, GameObject> downStateMap;

		/// <summary>
		/// Maps each digit button to its highlight overlay. HightLightTarget turns on at most one
		/// overlay, and only for an unpressed digit.
		/// </summary>
		private Dictionary<GameObject, GameObject> highLightStateMap;

		private UnityEngine.Canvas canvas;

		private Action<bool> onpauseEvent;

		/// <summary>
		/// Press count per digit button. Only the ten digits are keys (qingchu is left out), so any
		/// lookup for qingchu must be short-circuited. A non-zero count blocks that digit until a
		/// clear or a new round.
		/// </summary>
		private Dictionary<GameObject, int> pressState;

		/// <summary>
		/// Digits 0 to 9 in value order, so IndexOf(button) gives the digit that button enters;
		/// toShowList uses a different order that starts at 1.
		/// </summary>
		private List<GameObject> shuziValues;

		/// <summary>
		/// Current round, 1 to 3. NextGame increments it in normal mode, and OnAnswerError
		/// decrements it first so the same round replays.
		/// </summary>
		private int gameLayer;

		private Dictionary<GameObject, GameObject> remapCursor;

		/// <summary>
		/// When set, NextGame resumes the current round through RestartGame instead of advancing.
		/// </summary>
		private bool ReAnswer;

		/// <summary>
		/// Tip timer state: ReTip arms tip, doTip records that the tip has already fired, and
		/// tipCurrentTime counts the armed seconds.
		/// </summary>
		private bool tip;

		private bool doTip;

		private float tipCurrentTime;

		/// <summary>
		/// PK outcome stored by the answer handlers and reported on the following NextGame call.
		/// </summary>
		private bool PKResult;

		/// <summary>
		/// Marks that the single PK round has started, so the next NextGame reports the result
		/// instead of starting another round.
		/// </summary>
		private bool playedPK;

		private bool playPrologue = true;

		/// <summary>
		/// Keypad buttons in navigation order: digits 1 to 9, then 0, then qingchu last. Loops that
		/// stop at Count - 1 rely on qingchu being the last entry.
		/// </summary>
		private List<GameObject> toShowList;

		private GameObject currentChoiceTarget;

		private GameObject currentCursor;

		/// <summary>
		/// Digits shown for the round, keyed by slot index 0 to 4.
		/// </summary>
		private Dictionary<int, int> progressAnswer;

		/// <summary>
		/// Digits the player has entered, keyed by slot index; compared against progressAnswer once
		/// the entry is complete.
		/// </summary>
		private Dictionary<int, int> progressAnswerPost;

		private bool isPrologue;

		/// <summary>
		/// Slot index that the next digit press fills, starting at 0; the frame follows it.
		/// </summary>
		private int progress;

		/// <summary>
		/// Last slot index that is checked. It is 3 in rounds 1 and 2, so four presses end the
		/// round, and 4 in round 3, so all five slots must be entered.
		/// </summary>
		private int maxProgress = 3;

		private bool isReIntroduce;

		private float reIntroduceTime;

		/// <summary>
		/// Seconds the digits stay visible before fading: 4 in round 1, 2.5 in round 2 and 4 in
		/// round 3.
		/// </summary>
		private float numberOutTime = 4f;

		private bool isGameStart;

		/// <summary>
		/// Gates both keyboard and click input; it is closed while a press is processed and while
		/// results play.
		/// </summary>
		private bool canChoice;

		private int pkRound;

		private bool isPKModel;

		/// <summary>
		/// Local position of each object the first time it is passed to DoAndDelayShowGameObject;
		/// later calls reuse this stored position.
		/// </summary>
		private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary = null;

		/// <summary>
		/// Navigable objects grouped by layer id; arrow navigation only searches the list for
		/// currentLayer.
		/// </summary>
		private Dictionary<int, List<GameObject>> inputLayerChecks;

		private string introduceString = string.Empty;

		/// <summary>
		/// Stays -1 until SetDefaultInputObject finds the given object in a registered layer.
		/// </summary>
		private int currentLayer = -1;

		/// <summary>
		/// Half-width in degrees of the cone that GetNextInputObject searches along an arrow
		/// direction; 60 gives a dot threshold of cos 60° = 0.5.
		/// </summary>
		private float angleOfCheck = 60f;

		//按钮选中
		private GameObject lastCheck;

		/// <summary>
		/// Plays the round instruction clip; called at each round start and by RestartGame.
		/// </summary>
		public void PlaySoundDetal()
		{
			SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString);
		}
		
		public void playSoundChoiceObjectEnter()
		{
			Debug.Log("播放可选物体入场的声音");
			SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString);
		}

		public void StopSoundDetal()
		{
			SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
		}

		/// <summary>
		/// Walks up the parent chain to the first ancestor that has a Canvas and caches it. The
		/// loop only stops when it finds one, so the panel must sit under a Canvas.
		/// </summary>
		private Canvas getCanvas()
		{
			if (canvas == null)
			{
				Transform parent = gameObject.transform.parent;
				for (; ; )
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
			return canvas;
		}

		private void FullScreenTarget(GameObject g)
		{
			RectTransform component = g.GetComponent<RectTransform>();
			// Converts the screen size into canvas units; for example, 1920x1080 with a
			// scaleFactor of 1.5 gives a sizeDelta of 1280x720.
			component.sizeDelta = new Vector2((float)UnityEngine.Screen.width, (float)UnityEngine.Screen.height) / getCanvas().scaleFactor;
		}

		public void AddClickEvent(GameObject g)
		{
			// Makes a click act like moving focus and pressing Enter. After the guards pass, the
			// button becomes lastCheck so arrow navigation continues from it, it is highlighted,
			// input is closed, and OnChoiceGame1 runs 0.2 s later.
			g.AddClickEvent().OnClick(delegate {
                
                if (isPause)
    			    return;

                if(!canChoice)
                    return;

                if (isPrologue)
                    return;
                
                // Digits that were already pressed are ignored; qingchu has no pressState entry,
                // so it always passes this check.
                if (pressState.ContainsKey(g) && pressState[g] != 0)
                    return;
                
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();

                //用按钮单击代替回车键确认选择
                lastCheck = g;
                currentChoiceTarget = g;//瞬移不会修改currentChoiceTarget，需要手动设置为被点的对象
				HightLightTarget(g);
                SetCannotChoice();

                // The delay runs on SDelayPlayer, which only advances inside Update while the game
                // is not paused.
                SDelayPlayer.DelayDo(()=>
				{
					OnChoiceGame1(g);
				},0.2f);
			});
		}

		/// <summary>
		/// Builds every lookup table and the navigation layer before base.Start and the title.
		/// NextGame and the round starters read these maps without null checks, so they must exist
		/// before any round begins.
		/// </summary>
		protected override void Start()
		{
			huidazhengque_texiao.SetActive(false);
			// Parks the frame far off-screen at x = Single.MaxValue, which is how it stays hidden
			// between rounds.
			shuzibanKuang.transform.position = new Vector3(Single.MaxValue,0,0);
			// An endless 0.5 s fade to alpha 0.3 and back makes the frame blink; only
			// DOTween.KillAll in OnDestroy stops it.
			shuzibanKuang.GetComponent<Image>().DOFade(0.3f, 0.5f).SetLoops(-1, LoopType.Yoyo);
		    shuziValues = new List<GameObject>
			{
				shuzi0,
				shuzi1,
				shuzi2,
				shuzi3,
				shuzi4,
				shuzi5,
				shuzi6,
				shuzi7,
				shuzi8,
				shuzi9
			};

			InitLayerChecks();
			toShowList = new List<GameObject>
			{
				shuzi1,
				shuzi2,
				shuzi3,
				shuzi4,
				shuzi5,
				shuzi6,
				shuzi7,
				shuzi8,
				shuzi9,
				shuzi0,
                qingchu,
			};
			List<GameObject> toCheckList = new List<GameObject>();
			toCheckList.AddRange(toShowList.ToArray());
			// Registers all eleven keypad buttons as navigation layer 1. SetDefaultInputObject
			// then finds shuzi1 there and sets currentLayer to 1.
			AddCheckTargets(toCheckList, 1);
			SetDefaultInputObject(toShowList[0]);
			highLightStateMap = new Dictionary<GameObject, GameObject>();
			highLightStateMap.Add(shuzi0, shuzi0Guangbiao);
			highLightStateMap.Add(shuzi1, shuzi1Guangbiao);
			highLightStateMap.Add(shuzi2, shuzi2Guangbiao);
			highLightStateMap.Add(shuzi3, shuzi3Guangbiao);
			highLightStateMap.Add(shuzi4, shuzi4Guangbiao);
			highLightStateMap.Add(shuzi5, shuzi5Guangbiao);
			highLightStateMap.Add(shuzi6, shuzi6Guangbiao);
			highLightStateMap.Add(shuzi7, shuzi7Guangbiao);
			highLightStateMap.Add(shuzi8, shuzi8Guangbiao);
			highLightStateMap.Add(shuzi9, shuzi9Guangbiao);
			// Highlights start hidden; HightLightTarget shows them one at a time.
			foreach (GameObject i in highLightStateMap.Values)
			{
				i.SetActive(false);
			}
			upStateMap = new Dictionary<GameObject, GameObject>();
			upStateMap.Add(shuzi0, shuzi0A);
			upStateMap.Add(shuzi1, shuzi1A);
			upStateMap.Add(shuzi2, shuzi2A);
			upStateMap.Add(shuzi3, shuzi3A);
			upStateMap.Add(shuzi4, shuzi4A);
			upStateMap.Add(shuzi5, shuzi5A);
			upStateMap.Add(shuzi6, shuzi6A);
			upStateMap.Add(shuzi7, shuzi7A);
			upStateMap.Add(shuzi8, shuzi8A);
			upStateMap.Add(shuzi9, shuzi9A);
			downStateMap = new Dictionary<GameObject, GameObject>();
			downStateMap.Add(shuzi0, shuzi0B);
			downStateMap.Add(shuzi1, shuzi1B);
			downStateMap.Add(shuzi2, shuzi2B);
			downStateMap.Add(shuzi3, shuzi3B);
			downStateMap.Add(shuzi4, shuzi4B);
			downStateMap.Add(shuzi5, shuzi5B);
			downStateMap.Add(shuzi6, shuzi6B);
			downStateMap.Add(shuzi7, shuzi7B);
			downStateMap.Add(shuzi8, shuzi8B);
			downStateMap.Add(shuzi9, shuzi9B);
			topTargets = new List<GameObject>
			{
				shuziban1,
				shuziban2,
				shuziban3,
				shuziban4,
				shuziban5,
			};

			// The console starts below view at y -570. Each round slides it up to -164, and
			// DoGameFadeOut slides it back down.
			caozuotai.transform.localPosition = new Vector3(0, -570, 0);
			// A fresh tracker is created here, so anything assigned to this public field before
			// Start is replaced.
			SDelayPlayer = new STimeStateTracker();
			if (particleArea.GetComponent<MaskArea2>() == null)
			{
				Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
			}

			ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
			ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

			// Pausing sets Time.timeScale to 0, which freezes scaled-time motion; resuming
			// restores it to 1.
			onpauseEvent = delegate(bool ispause)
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
			base.Start();

			isPrologue = false;

			// Read once here. IsPKMode also stores pkRound, which NextGame uses to choose the
			// single round to play.
			isPKModel = IsPKMode();

		    ShowTitle();

		}

		private void SetDefaultShader(GameObject g)
		{
			g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
		}
		
		/// <summary>
		/// Shows the title with music and its name clip. After 4 s it swaps to the game content and
		/// calls NextGame, which starts round 1 in normal mode.
		/// </summary>
		public void ShowTitle()
		{
			title.SetActive(true);
			SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2",true,0.48f);
			//播放标题音
			SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString);
			SDelayPlayer.DelayDo(() =>
			{
				title.SetActive(false);   //关闭标题界面
				gameContent.SetActive(true);  //开始做游戏
				InitAllGameStates();   //初始化游戏
				NextGame();    //进行下一个游戏
			}, 4.0f);
		}
		
		public void InitAllGameStates()
		{
		}

		/// <summary>
		/// Central dispatcher, called after the title and after every answer. In normal mode it
		/// advances gameLayer: 0 becomes 1 and starts round 1, and after round 3 the value 4 sends
		/// the score. In PK mode the first call plays one round chosen by pkRound (1, 2, or
		/// anything else for round 3), and the next call reports Win or Lose from PKResult.
		/// </summary>
		public void NextGame()
		{
			isGameStart = true;
			remapCursor = new Dictionary<GameObject, GameObject>();
			// If the tip was armed, its timer restarts from zero.
			if (tip)
			{
				tipCurrentTime = 0f;
				doTip = false;
			}
			if (ReAnswer)
			{
				RestartGame();
			}
			else if (isPKModel)
			{
				if (!playedPK)
				{
					playedPK = true;
					if (this.pkRound == 1)
					{
						this.PauseTip();
						this.ReTip();
						gameLayer = 1;
						StartGame1();
					}
					else if (this.pkRound == 2)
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
				if (this.gameLayer == 1)
				{
					this.PauseTip();
					StartGame1();
				}
				else if (this.gameLayer == 2)
				{
					this.PauseTip();
					StartGame2();
				}
				else if (this.gameLayer == 3)
				{
					this.PauseTip();
					StartGame3();
				}
				else
				{
					GameOverSendScore();
				}
			}
		}

		/// <summary>
		/// Replays the instruction and resumes the current round on the current choice target,
		/// without redrawing the digits or resetting progress.
		/// </summary>
		public void RestartGame()
		{
			//重新发令
			PlaySoundDetal();

			ReAnswer = false;
			SetCanChoice();
			PauseTip();
			this.ReTip();
			this.AfterGameInit(this.gameLayer, true);
		}

		/// <summary>
		/// Moves the shared cursor onto the target, then shifts it by (80, -50) in its parent's
		/// local space, and starts its animation. The highlight overlay is shown only for this
		/// target and only while it is unpressed. pressState must already exist, and because
		/// qingchu is never a key of highLightStateMap, the &amp;&amp; stops it from being indexed
		/// into pressState.
		/// </summary>
		public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice=false)
		{
			if (playEffectChoice)
			{
				SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
			}

			currentCursor = cursor1;
			currentCursor.transform.position = defaultTarget.transform.position;
			currentCursor.transform.localPosition += new Vector3(80f, -50f, 0f);
			currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
			currentChoiceTarget = defaultTarget;
			// As the last sibling, the focused button draws on top of the other buttons.
			defaultTarget.transform.SetAsLastSibling();
			foreach (GameObject key in highLightStateMap.Keys)
			{
				if (key == defaultTarget && pressState[currentChoiceTarget] == 0)
				{
					highLightStateMap[key].SetActive(true);
				}
				else
				{
					highLightStateMap[key].SetActive(false);
				}
			}
		}

		/// <summary>
		/// Moves the frame onto the board for the current progress, so progress must be between 0
		/// and 4 here.
		/// </summary>
		public void DoGameProgress()
		{
			shuzibanKuang.transform.position = topTargets[progress].transform.position;
		}

		/// <summary>
		/// Puts the frame on the current slot, arms the tip, focuses either the current choice
		/// (when continueGame is set) or toShowList[0], and then opens input. The rounds call it
		/// with layer 1 after the digits have faded.
		/// </summary>
		public void AfterGameInit(int gameLayer, bool continueGame = false)
		{
			DoGameProgress();
			ReTip();
			if (gameLayer == 1)
			{
				if (continueGame)
				{
					SetDefaultInputObject(currentChoiceTarget);
					HightLightTarget(currentChoiceTarget);
				}
				else
				{
					SetDefaultInputObject(toShowList[0]);
					HightLightTarget(toShowList[0]);
				}
			}
			else if (gameLayer == 2)
			{
				if (continueGame)
				{
					SetDefaultInputObject(currentChoiceTarget);
					HightLightTarget(currentChoiceTarget);
				}
				else
				{
					SetDefaultInputObject(toShowList[0]);
					HightLightTarget(toShowList[0]);
				}
			}
			else if (gameLayer == 3)
			{
				if (continueGame)
				{
					SetDefaultInputObject(currentChoiceTarget);
					HightLightTarget(currentChoiceTarget);
				}
				else
				{
					SetDefaultInputObject(toShowList[0]);
					HightLightTarget(toShowList[0]);
				}
			}
			SetCanChoice();
		}

		/// <summary>
		/// Shuffles the given objects into toShowList by drawing random indices, then moves each
		/// one so the k-th drawn object takes the k-th original position. For example, with A, B, C
		/// at p0, p1, p2 and a draw order of C, A, B, C moves to p0, A to p1 and B to p2. The
		/// passed list is emptied by RemoveAt.
		/// </summary>
		public void InitRandomList(List<GameObject> gameObjects)
		{
			List<Vector3> list = new List<Vector3>();
			foreach (GameObject i in gameObjects)
			{
				list.Add(i.transform.position);
			}
			toShowList = new List<GameObject>();
			for (int count = gameObjects.Count; count > 0; count--)
			{
				int index=UnityEngine.Random.Range (0,count);
				toShowList.Add (gameObjects[index]);
				gameObjects.RemoveAt (index);
			}
			for (int k = 0; k < list.Count; k++)
			{
				toShowList[k].transform.position = list[k];
			}
		}

		private void prologue()
		{
		}

		/// <summary>
		/// Shows digit number on a board at full opacity and records it as the answer for slot
		/// progressID. Add throws if that slot is already set, so progressAnswer must be recreated
		/// for each round.
		/// </summary>
		public void SetTopNumber(GameObject topTarget, int number, int progressID)
		{
			Image component = topTarget.transform.Find("number").GetComponent<Image>();
			component.color = Color.white;
			Texture2D texture2D = topNumbers[number];
			component.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, (float)texture2D.width, (float)texture2D.height), new Vector2(0.5f, 0.5f));
			component.SetNativeSize();
			if (progressAnswer == null)
			{
				progressAnswer = new Dictionary<int, int>();
			}
			progressAnswer.Add(progressID, number);
		}

		/// <summary>
		/// Shows the player's digit on the slot's board and fades it in over 0.5 s, because the
		/// reveal fade left that image at alpha 0. It records the digit in progressAnswerPost,
		/// whose Add also throws on a repeated slot.
		/// </summary>
		public void SetTopNumberPost(GameObject topTarget, int number, int progressID)
		{
		    Image game_img_number = topTarget.transform.Find("number").GetComponent<Image>();  //挑战者答案
		    Texture2D texture2D = topNumbers[number];
			game_img_number.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, (float)texture2D.width, (float)texture2D.height), new Vector2(0.5f, 0.5f));
			game_img_number.SetNativeSize();
			progressAnswerPost.Add(progressID, number);
			
			game_img_number.DOFade (1f, 0.5f).SetEase (Ease.Linear);
		}
		
		/// <summary>
		/// Empties the entered answers and fades every board's digit to 0 over 0.2 s, so entry can
		/// start again from slot 0.
		/// </summary>
		public void ClearTopNumberPost()
		{
			progressAnswerPost.Clear();
			foreach (GameObject i in topTargets)
			{
			    //瞬间设置透明不会播放动画, 播动画很诡异,总是不在对应的位置出现,暂时只设置透明度
			    Image game_img_number = i.transform.Find("number").GetComponent<Image>();  //挑战者答案
			    game_img_number.DOFade(0f, 0.2f).SetEase(Ease.Linear);
			}
		}

		/// <summary>
		/// Resets the keypad images and press counts, plays the intro clips, and slides the console
		/// up over 1 s. It then writes five distinct digits onto the boards, hides them after
		/// numberOutTime, and opens input 0.5 s later, once that fade has finished.
		/// </summary>
		public void StartGame1()
		{
			//初始化
			SetDefaultSpineAnimation(bg_spine);
			numberOutTime = 4f;
			foreach (GameObject i in upStateMap.Values)
			{
				i.SetActive(true);
			}
			foreach (GameObject i in downStateMap.Values)
			{
				i.SetActive(false);
			}
			pressState = new Dictionary<GameObject, int>();
			progressAnswerPost = new Dictionary<int, int>();
			// Count - 1 skips qingchu, which is the last entry.
			for (int k = 0; k < toShowList.Count - 1; k++)
			{
				pressState.Add(toShowList[k], 0);
			}
			this.progressAnswer = new Dictionary<int, int>();
			this.maxProgress = 3;
			isReIntroduce = false;
			PauseTip();
			//播游戏介绍
			PlaySoundDetal();
			SingletonMono<SoundMgr>.Instance.PlayClip("T27L1CaozuotaiJinchang");
			caozuotai.transform.DOLocalMove(new Vector3(0, -164, 0f),1f).SetEase(Ease.Linear);
			List<int> list = new List<int>
			{
				0,
				1,
				2,
				3,
				4,
				5,
				6,
				7,
				8,
				9,
			};
			int num = list.Count;
			// Each of the first five positions swaps with a random position among all ten. Swaps
			// keep the list a permutation, so list[0..4] are always five different digits; for
			// example, swapping position 0 with 7 puts 7 first and moves 0 to position 7.
			for (int j = 0; j < 5; j++)
			{
				int i=UnityEngine.Random.Range(0, num);
				int number=list[j];
				list[j]= list[i];
				list[i]= number;
			}
			for (int k = 0; k < 5; k++)
			{
				SetTopNumber(topTargets[k], list[k], k);
			}
			// After numberOutTime seconds the digits fade out over 0.5 s, and the next step waits
			// for that fade to end.
			SDelayPlayer.DelayDo(delegate
			{
				for (int l = 0; l < 5; l++)
				{
					Image game_img_number = topTargets[l].transform.Find("number").GetComponent<Image>();
					game_img_number.DOFade(0f, 0.5f);
				}
			}, numberOutTime);
			SDelayPlayer.DelayDo(delegate
			{
				// Every round enters through layer 1 here, with progress back at slot 0.
				progress = 0;
				AfterGameInit(1);
			}, numberOutTime + 0.5f);
		}

		/// <summary>
		/// Follows the same sequence as StartGame1, but the digits stay visible for only 2.5 s.
		/// </summary>
		public void StartGame2()
		{
			//初始化
			SetDefaultSpineAnimation(bg_spine);
			numberOutTime = 2.5f;
			foreach (GameObject i in upStateMap.Values)
			{
				i.SetActive(true);
			}
			foreach (GameObject i in downStateMap.Values)
			{
				i.SetActive(false);
			}
			this.pressState = new Dictionary<GameObject, int>();
			progressAnswerPost = new Dictionary<int, int>();
			for (int k = 0; k < toShowList.Count - 1; k++)
			{
				pressState.Add(toShowList[k], 0);
			}
			progressAnswer = new Dictionary<int, int>();
			maxProgress = 3;
			isReIntroduce = false;
			PauseTip();
			//播游戏介绍
			PlaySoundDetal();   
			SingletonMono<SoundMgr>.Instance.PlayClip("T27L1CaozuotaiJinchang");
			caozuotai.transform.DOLocalMove(new Vector3(0, -164, 0f),1f).SetEase(Ease.Linear);
			List<int> list = new List<int>
			{
				0,
				1,
				2,
				3,
				4,
				5,
				6,
				7,
				8,
				9,
			};
			int num = list.Count;
			for (int j = 0; j < 5; j++)
			{
				int i=UnityEngine.Random.Range(0, num);
				int number=list[j];
				list[j]= list[i];
				list[i]= number;
			}
			for (int k = 0; k < 5; k++)
			{
				SetTopNumber(topTargets[k], list[k], k);
			}
			SDelayPlayer.DelayDo(delegate
			{
				for (int l = 0; l < 5; l++)
				{
					Image game_img_number = topTargets[l].transform.Find("number").GetComponent<Image>();
					game_img_number.DOFade(0f, 0.5f);
				}
			}, numberOutTime);
			SDelayPlayer.DelayDo(delegate
			{
				this.progress = 0;
				this.AfterGameInit(1);
			}, numberOutTime + 0.5f);
		}

		/// <summary>
		/// Follows the same sequence with digits shown for 4 s, but maxProgress is 4 so all five
		/// slots are checked. The five boards are reset to fixed x positions and the fifth board is
		/// activated.
		/// </summary>
		public void StartGame3()
		{
			//初始化
			shuziban1.transform.localPosition = new Vector3(-245f, 0f, 0);
			shuziban2.transform.localPosition = new Vector3(-120f, 0f, 0);
			shuziban3.transform.localPosition = new Vector3(2f, 0f, 0);
			shuziban4.transform.localPosition = new Vector3(130f, 0f, 0);
			shuziban5.transform.localPosition = new Vector3(255f, 0f, 0);
			SetDefaultSpineAnimation(bg_spine);
			numberOutTime = 4f;
			foreach (GameObject i in upStateMap.Values)
			{
				i.SetActive(true);
			}
			foreach (GameObject i in downStateMap.Values)
			{
				i.SetActive(false);
			}
			this.pressState = new Dictionary<GameObject, int>();
			progressAnswerPost = new Dictionary<int, int>();
			for (int k = 0; k < toShowList.Count - 1; k++)
			{
				pressState.Add(toShowList[k], 0);
			}
			progressAnswer = new Dictionary<int, int>();
			maxProgress = 4;
			isReIntroduce = false;
			PauseTip();
			//播开始音效
			PlaySoundDetal();    
			SingletonMono<SoundMgr>.Instance.PlayClip("T27L1CaozuotaiJinchang");
			caozuotai.transform.DOLocalMove(new Vector3(0, -164, 0f),1f).SetEase(Ease.Linear);
			List<int> list = new List<int>
			{
				0,
				1,
				2,
				3,
				4,
				5,
				6,
				7,
				8,
				9,
			};
			int num = list.Count;
			for (int j = 0; j < 5; j++)
			{
				int i=UnityEngine.Random.Range(0, num);
				int number=list[j];
				list[j]= list[i];
				list[i]= number;
			}
			topTargets[4].SetActive(true);
			for (int k = 0; k < 5; k++)
			{
				SetTopNumber(topTargets[k], list[k], k);
			}
			SDelayPlayer.DelayDo(delegate
			{
				for (int l = 0; l < 5; l++)
				{
					Image game_img_number = topTargets[l].transform.Find("number").GetComponent<Image>();
					game_img_number.DOFade(0f, 0.5f);
				}
			}, numberOutTime);
			SDelayPlayer.DelayDo(delegate
			{
				progress = 0;
				AfterGameInit(1);
			}, numberOutTime + 0.5f);
		}

        private void Update()
        {
            // While paused, the cursor is hidden and nothing else runs, including SDelayPlayer, so
            // queued delays wait until play resumes.
            if(GetPause())
            {
                if(currentCursor!=null&&currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }

            // Brings the cursor back after the pause branch above hid it, and restarts its
            // animation.
            if (currentCursor!=null&&currentCursor.activeSelf==false)
            {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }

            //StateTracker没有通过mono的update执行, 需要统一由manager管理
            SDelayPlayer.Update(Time.deltaTime);

            if (isPrologue)
            {
                return;
            }

            if (isGameStart)
            {
                // timerCount only grows while a round has started and the game is not paused.
                timerCount+=Time.deltaTime;
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10f)
                    {
                        // Subtracting 10 instead of zeroing keeps the remainder, so the clip
                        // repeats every 10 s of play; a frame that ends at 10.03 leaves 0.03.
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }

            if (canChoice)
            {
                // Arrow presses in the same frame add together, so Up plus Right gives a diagonal
                // of (1, 1, 0), which GetNextInputObject normalizes.
                Vector3 a = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    a += Vector3.up;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    a += Vector3.down;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    a += Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    a += Vector3.left;
                }

                if (a!= Vector3.zero)
                {
                    // Returns lastCheck unchanged when nothing lies inside the search cone, so
                    // focus stays put at an edge of the keypad.
                    var obj = GetNextInputObject(a);
                    currentChoiceTarget = obj;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(obj);
                }
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    // qingchu is tested first because pressState has no entry for it; a digit that
                    // was already pressed ignores Enter.
                    if(currentChoiceTarget==qingchu||pressState[currentChoiceTarget]==0)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                        SetCannotChoice();
                        PauseTip();
                        OnChoiceGame1(currentChoiceTarget);
                    }
                }
			}

			
			// The tip fires once after tipMaxTime seconds of armed time, and only when the base
			// isTips flag is on; doTip blocks repeats until ReTip or PauseTip resets it.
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
		/// Disarms the tip timer and clears any tip content that is showing.
		/// </summary>
		public void PauseTip()
		{
			tip = false;
			doTip = false;
			tipCurrentTime = 0f;
			StopTipContent();
		}

		/// <summary>
		/// Re-arms the tip so it counts again from zero.
		/// </summary>
		public void ReTip()
		{
			tipCurrentTime = 0f;
			doTip = false;
			tip = true;
		}

		/// <summary>
		/// Handles one confirmed press. qingchu resets the entry: all digits return to raised,
		/// counts go to 0, entered digits are cleared, and the frame goes back to slot 0. A digit
		/// is marked pressed, its value is shown on the current slot, and progress advances. Once
		/// progress passes maxProgress, slots 0 to maxProgress are compared; with maxProgress 3,
		/// the fourth press makes progress 4, so four slots are checked.
		/// </summary>
		public void OnChoiceGame1(GameObject currentChoiceTarget)
		{
			// Input stays closed until one of the branches below reopens it; the final press
			// leaves it closed while the result plays.
			SetCannotChoice();
		    if (currentChoiceTarget == qingchu)
		    {
		        progress = 0;
                foreach (GameObject i in upStateMap.Values)
		        {
		            i.SetActive(true);
		        }
		        foreach (GameObject i in downStateMap.Values)
		        {
		            i.SetActive(false);
		        }
		        pressState = new Dictionary<GameObject, int>();
		        for (int k = 0; k < toShowList.Count - 1; k++)
		        {
		            pressState.Add(toShowList[k], 0);
		        }
                ClearTopNumberPost();
		        DoGameProgress();
		        SetCanChoice();
		    }
		    else
		    {
		        pressState[currentChoiceTarget]++;
		        upStateMap[currentChoiceTarget].SetActive(false);
		        highLightStateMap[currentChoiceTarget].SetActive(false);
		        downStateMap[currentChoiceTarget].SetActive(true);

		        SetTopNumberPost(topTargets[progress], shuziValues.IndexOf(currentChoiceTarget), progress);  //之前乱序好的数字答案都存了,直接加到对应位置
		        progress++;

		        if (progress <= maxProgress)
		        {
		            DoGameProgress();
		            SetCanChoice();
		        }
		        else
		        {
		            bool flag = true;
		            for (int i = 0; i <= maxProgress; i++)
		            {
		                // By this point both dictionaries hold every slot from 0 to maxProgress,
		                // so these lookups always find a value.
		                if (this.progressAnswer[i] != this.progressAnswerPost[i])
		                {
		                    flag = false;
		                    break;
		                }
		            }
		            if (flag)
		            {
		                OnAnswerCorrect();
		            }
		            else
		            {
		                OnAnswerError();
		            }
		        }
		    }
		}

	    /// <summary>
	    /// Setting currentCursor to null stops Update from showing the cursor again.
	    /// </summary>
	    public void HideAllCursor()
	    {
	        cursor1.SetActive(false);
            currentCursor = null;
        }

		/// <summary>
		/// Hides the frame and cursor, stops the instruction, and counts the success (or stores a
		/// PK win). It plays the correct effect and the dui animation, slides the console out, and
		/// 1 s later plays the launch animation on bg_spine. NextGame runs only when that animation
		/// completes.
		/// </summary>
		public void OnAnswerCorrect()
		{
            shuzibanKuang.transform.position = new Vector3(Single.MaxValue,0,0);
			isReIntroduce = false;
			reIntroduceTime = 0f;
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

            float delayTime = 0;
			SDelayPlayer.DelayDo(delegate
			{
				SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<Animator>().Play("dui");
                });
            }, delayTime);

            DoGameFadeOut();

            SDelayPlayer.DelayDo(delegate
			{
				Spine.AnimationState.TrackEntryDelegate entryDelegate = null;
				// The handler removes itself before calling NextGame, so later plays on that track
				// do not advance the game again. It is declared as null first so the lambda can
				// refer to itself.
				entryDelegate = delegate
				{
					bg_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= entryDelegate;
					NextGame();
				};
				SingletonMono<SoundMgr>.Instance.PlayClip("T27L1HuojianShengkong");
				bg_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fashe", false).Complete += entryDelegate;
			}, 1f);
		}

	    public void DoGameFadeOut()
	    {
	        SingletonMono<SoundMgr>.Instance.PlayClip("T27L1CaozuotaiTuichang");
	        caozuotai.transform.DOLocalMove(new Vector3(0, -570, 0f), 1f);
        }

		/// <summary>
		/// Plays the error sound and the cuo animation, then slides the console out. After 1 s (2 s
		/// in PK) it decrements gameLayer, so the increment in NextGame replays the same round. In
		/// PK, NextGame reports Lose instead, because playedPK is already set.
		/// </summary>
		public void OnAnswerError()
		{
		    shuzibanKuang.transform.position = new Vector3(Single.MaxValue, 0, 0);
            this.HideAllCursor();
			StopSoundDetal();
            if (isPKModel)
            { 
				PKResult = false;
			}
			else
			{
				errorCount++;
				ReAnswer = false;
			}
			SingletonMono<SoundMgr>.Instance.PlayError();
			DoAndDelayShowGameObject(ox_spine, delegate
			{
				ox_spine.GetComponent<Animator>().Play("cuo");
			});
			float delay = 1f;
			if (isPKModel)
			{
				delay = 2f;
			}

		    DoGameFadeOut();
            SDelayPlayer.DelayDo(delegate
			{
				gameLayer--;
				NextGame();
			}, delay);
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

		private void SetDefaultSpineAnimation(GameObject g)
		{
			SkeletonGraphic component = g.GetComponent<SkeletonGraphic>();
			if (component.Skeleton != null)
			{
				component.Skeleton.SetToSetupPose();
				component.AnimationState.ClearTracks();
			}
		}

		private bool IsPKMode()
		{
			// Only Pk mode returns true, and pkRound is fetched only in that case.
			GamePlayModeEnum gamePlayMode = SingletonMono<DataMgr>.Instance.GamePlayMode;
			switch (gamePlayMode)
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

		private void DoAndDelayShowGameObject(GameObject g, Action action)
		{
			// Stores g's local position the first time g is seen and passes that same stored
			// position on every later call. A new DelayPlayer component is added to g on each
			// call.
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
			DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
			delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
		}

		protected override void OnDestroy()
		{
			// KillAll stops every DOTween tween, including the endless frame blink. The pause
			// callback is unregistered and any pending SDelayPlayer states are stopped.
			base.OnDestroy();
			DOTween.KillAll(false);
			OtherEx.Clear();
			UnRegisterGetPauseEvent();
			SDelayPlayer.StopAllState();
		}

        #region 以下是引导类游戏的算法
        /// <summary>
        /// Keyboard navigation helpers: objects are grouped into layers, and focus moves between
        /// the objects of the current layer.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var gameObject in gameObjects)
            {
                AddCheckTarget(gameObject, layer);
            }
        }

        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // Creates the layer on first use and skips objects already in it, so registering the
            // same object twice adds it only once.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            List<GameObject> checkList = inputLayerChecks[layer];
            if (!checkList.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        private void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object from the first layer that contains it, then stops.
            foreach (var layerKey in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layerKey].Contains(gameObject))
                {
                    inputLayerChecks[layerKey].Remove(gameObject);
                    break;
                }
            }
        }

        //曼哈顿距离（各坐标轴差值的绝对值之和）
        private float ManhatunDistance(Vector3 dir)
        {
            // For example, an offset of (3, -4, 0) gives 7.
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        //切比雪夫距离（各坐标轴差值的绝对值的最大值）
        private float ChebyshevDistance(Vector3 dir)
        {
            // For example, an offset of (3, -4, 0) gives 4; GetNearestCheckTarget uses this
            // measure.
            return Mathf.Max(
                Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)),
                Mathf.Abs(dir.z)
                );
        }

        /// <summary>
        /// Returns the object at an extreme of the layer: right gives the largest x, left the
        /// smallest x, up the smallest y and down the largest y. Ties keep the earlier object, any
        /// other direction returns null, and an empty layer throws on checkList[0].
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir,int layerID=1)
        {
            var checkList = inputLayerChecks[layerID];
            if (dir == Vector3.right)
            {
                var x = checkList[0].transform.position.x;
                var xMax = checkList[0];
                for (int i = 0; i < checkList.Count; i++)
                {
                    var curX = checkList[i].transform.position.x;
			        if (curX>x)
			        {
			            x = curX;
                        xMax=checkList[i];
                    }
                }
                return xMax;
            }
            if (dir == Vector3.left)
            {
                var x = checkList[0].transform.position.x;
                var xMin = checkList[0];
                for (int i = 0; i < checkList.Count; i++)
                {
                    var curX = checkList[i].transform.position.x;
                    if (curX < x)
                    {
                        x = curX;
                        xMin = checkList[i];
                    }
                }
                return xMin;
            }
            if (dir == Vector3.up)
            {
                var y = checkList[0].transform.position.y;
                var Check=checkList[0];
                for (int i = 0; i < checkList.Count; i++)
                {
                    var curY = checkList[i].transform.position.y;
                    if (curY < y)
                    {
                        y = curY;
                        Check = checkList[i];
                    }
                }
                return Check;
            }
            if (dir == Vector3.down)
            {
                var y = checkList[0].transform.position.y;
                var Check = checkList[0];
                for (int i = 0; i < checkList.Count; i++)
                {
                    var curY = checkList[i].transform.position.y;
                    if (curY > y)
                    {
                        y = curY;
                        Check = checkList[i];
                    }
                }
                return Check;
            }

            return default(GameObject);
        }

        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Measures from lastCheck rather than from the argument, using Chebyshev distance and
            // skipping lastCheck itself. It returns null when the layer holds a single object. For
            // example, offsets of (30, -80) and (60, 10) give 80 and 60, so the second one wins.
            var checkList = inputLayerChecks[currentLayer];
            float minDis = float.MaxValue;
            GameObject minObj = null;

            if (checkList.Count == 1)
            {
                minObj=null;
            }
            else
            {
                foreach (var obj in checkList)
                {
                    if (obj != lastCheck)
                    {
                        Vector3 offset = obj.transform.position - lastCheck.transform.position;
                        float dis = ChebyshevDistance(offset);
                        if (dis < minDis)
                        {
                            minDis = dis;
                            minObj = obj;
                        }
                    }
                }
            }
            return minObj;
        }

        private void SetDefaultInputObject(GameObject g)
        {
            // lastCheck and currentLayer change only if g is registered in some layer;
            // currentChoiceTarget is set in either case.
            foreach (var layerKey in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layerKey].Contains(g))
                {
                    lastCheck = g;//保证在拥有的层中
                    currentLayer = layerKey;
                    break;
                }
            }
            currentChoiceTarget = g;
        }

        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // Moves focus to the nearest other object and then removes the passed object from its
            // layer. When nothing is found, currentChoiceTarget becomes null and nothing is
            // removed.
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                HightLightTarget(lastCheck);
                RemoveCheckTarget(gameObject);
            }
            return currentChoiceTarget;
        }

        //获取一个控件周围最近的可以选中文字
        private GameObject GetNearestInputObject(GameObject center)
        {
            // Always searches layer 1 by squared distance, which picks the same nearest object as
            // true distance without taking a square root.
            var c = center.transform.position;
            float distance = float.MaxValue;
            GameObject nearestText = null;
            var checkTargets = inputLayerChecks[1];
            foreach (var check in checkTargets)
            {
                float dis = (c - check.transform.position).sqrMagnitude;
                if (dis < distance)
                {
                    distance = dis;
                    nearestText = check;
                }
            }
            return nearestText;
        }

        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Keeps only objects whose direction from lastCheck lies within angleOfCheck of the
            // input (dot > 0.5) and picks the closest by squared distance. From lastCheck at (0,
            // 0), an object at (100, 50) has a dot of 0.89 with Right and is eligible, while one
            // at (50, 100) gives 0.45 and is skipped. The winner becomes lastCheck; callers still
            // set currentChoiceTarget themselves.
            inputDirection = Vector3.Normalize(inputDirection);
            var checkList = inputLayerChecks[currentLayer];
            float minDot = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDistance = float.MaxValue;
            GameObject nextInput = null;
            foreach (var check in checkList)
            {
                if (check != lastCheck)
                {
                    Vector3 dir = check.transform.position - lastCheck.transform.position;
                    Vector3 dirNormal = Vector3.Normalize(dir);
                    float dot = Vector3.Dot(dirNormal, inputDirection);
                    if (dot > minDot)
                    {
                        float distance = Vector3.SqrMagnitude(dir);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            nextInput = check;
                        }
                    }
                }
            }
            if (nextInput != null)
            {
                lastCheck = nextInput;
            }
            return lastCheck;
        }

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            // Deactivates every object in the list.
            foreach (var item in gameObjects)
            {
                item.SetActive(false);
            }
        }

        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            // Resets each Spine graphic to the premultiplied-alpha skeleton shader.
            foreach (var item in gameObjects)
            {
                item.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        #endregion

        public void ClearEvents()
        {

        }
    }
}
