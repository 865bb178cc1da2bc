/*
 * Runs a three-round grid maze game on a Unity UI panel. After a 4 s title, each round builds a
 * Maze of width×height cells and takes its solution path. It then places a hidden boom on each
 * distinct cell that touches the path but is not on it. Arrow keys move the feichuan object one
 * cell at a time with DOTween: reaching the bottom-right cell leads to OnAnswerCorrect, and
 * landing on a boom cell leads to TryGameOver and then OnAnswerError. NextGame is the hub that
 * every round result comes back to: outside PK mode it advances gameLayer through rounds 1 to 3
 * and then sends the score, and in PK mode it plays the one round picked by pkRound and then
 * reports win or lose. Timed steps run on SDelayPlayer, which only Update advances while the panel
 * is not paused, and canChoice blocks keys while the ship is animating.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Linq;
using Solraro;
using System;
using UnityEngine.EventSystems;

namespace ETHotfix
{
public class GamePrimaryT29L4 : GameBasePanel
{
	[HideInInspector]
	public int feichuanID;

	/// <summary>
	/// Sound clip names passed to SoundMgr: the title name, the per-round introduction (started by
	/// PlaySoundDetal, stopped by StopSoundDetal) and the entry of choice items.
	/// </summary>
	string gamePrimaryNameString = "GamePrimaryNameT29L4";
	string gameIntroduceString = "PrimaryIntroduceT29L4";
	string choiceObjectString = "T7L4ChoiceItem";

	public GameObject title;
	public GameObject gameContent;
	public GameObject cursor1;
	public GameObject ox_spine;
	public GameObject particleArea;
	/// <summary>
	/// Replaced with a new tracker in Start. Every sequenced delay in the round flow goes through
	/// it, and it only advances when Update ticks it, so pending steps freeze while the panel is
	/// paused.
	/// </summary>
	public STimeStateTracker SDelayPlayer;
	System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

	public bool has;


	/// <summary>
	/// Seconds of waiting before Update calls DoTipContent once; PauseTip and ReTip both reset the
	/// count.
	/// </summary>
	float tipMaxTime = 10f;

	bool playPrologue = true;
	Canvas canvas;

	/// <summary>
	/// Walks up from the parent, not from this object, until a transform with a Canvas is found,
	/// then caches it. An ancestor with a Canvas is required, because the loop has no other exit.
	/// </summary>
	Canvas getCanvas()
	{
		if(canvas == null)
		{
			Transform trans = this.gameObject.transform.parent;
			while(true)
			{
				if(trans.GetComponent<Canvas>() != null)
				{
					break;
				}
				trans = trans.transform.parent;
			}
			canvas = trans.GetComponent<Canvas>();
			return canvas;
		}
		else
		{
			return canvas;
		}
	}

	void FullScreenTarget(GameObject g)
	{
		RectTransform rt = g.GetComponent<RectTransform>();
		// Dividing screen pixels by the canvas scale gives canvas units, so the rect covers the
		// screen; for example, 1920×1080 at scaleFactor 2 gives a sizeDelta of 960×540.
		rt.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
	}
	Action<bool> onpauseEvent;
	int gameLayer;
	/// <summary>
	/// Recreated empty at the start of every NextGame call.
	/// </summary>
	Dictionary<GameObject, GameObject> remapCursor;
	/// <summary>
	/// Order matters here: SDelayPlayer must exist before ShowTitle schedules on it, and IsPKMode
	/// must set isPKModel and pkRound before the delayed NextGame reads them.
	/// </summary>
	protected override void Start()
	{
		feichuanID = feichuan.GetInstanceID();
		SDelayPlayer = new STimeStateTracker();
		if(particleArea.GetComponent<MaskArea2>() == null)
		{
			Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
		}
		// Sets the shaders of the dui and cuo images under ox_spine, which OnAnswerCorrect and
		// OnAnswerError show.
		ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
		ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
		// A timeScale of 0 also makes Time.deltaTime 0, so frame timers stop besides the GetPause
		// check in Update.
		onpauseEvent = (ispause) => 
		{
			if(ispause)//客户端暂停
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
		InitLayerChecks();
		isPKModel = IsPKMode();
		ShowTitle();
	}
	void SetDefaultShader(GameObject g)
	{
		g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
	}

	public void PlaySoundDetal()
	{
		if(SingletonMono<SoundMgr>.Instance != null)
		{
			SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString, false);
		}
	}


	public void playSoundChoiceObjectEnter()
	{
		Debug.Log("播放可选物体入场的声音");
		if(SingletonMono<SoundMgr>.Instance != null)
		{
			SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString,false);
		}
	}

	public void StopSoundDetal()
	{
		if(SingletonMono<SoundMgr>.Instance != null)
		{
			SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
		}
	}

	public void ShowTitle()
	{
		title.SetActive(true);
		if(SingletonMono<SoundMgr>.Instance != null)
		{
			SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
		}
		if(SingletonMono<SoundMgr>.Instance != null)
		{
			SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString, false);
		}
		// After 4 s the title hides and play begins; outside PK mode, NextGame raises gameLayer
		// from 0 to 1.
		SDelayPlayer.DelayDo(() => 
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

	string introduceString = string.Empty;

	public void NextGame()
	{
		remapCursor = new Dictionary<GameObject, GameObject>();
		// A running tip timer restarts from zero, so a hint cannot fire early in the new round.
		if(tip)
			
		{
			tipCurrentTime = 0;
			doTip = false;
		}

		if(ReAnswer)
		{
			RestartGame();
		}
		else
		{
			if(isPKModel)
			{
				// PK mode plays one round per panel. The first call starts the round set by
				// pkRound (1 or 2; any other value gives round 3), and the next call hands
				// PKResult to PkQuestionMgr.
				if(!playedPK)
				{
					playedPK = true;
					if(pkRound == 1)
					{
						PauseTip();
						ReTip();
						gameLayer = 1;
						StartGame1();
					}
					else if(pkRound == 2)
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
					if(PKResult)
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
				// gameLayer counts rounds. OnAnswerError decrements it before calling here, so a
				// failed round is rebuilt with a fresh maze, and passing round 3 reaches 4 and
				// sends the score.
				gameLayer ++;
				if(gameLayer == 1)
				{
					PauseTip();
					StartGame1();
				}
				else if(gameLayer == 2)
				{
					PauseTip();
					StartGame2();
				}
				else if(gameLayer == 3)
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
	/// Replays the current round's start sequence with the existing maze and booms, keeping
	/// gameLayer as it is.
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
	/// Puts cursor1 on the target, shifted by (100, -80) in local units, and starts its animation.
	/// It then records the target as the current choice and moves it last among its siblings so it
	/// draws on top.
	/// </summary>
	public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
	{
		if(playEffectChoice)
		{
			SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
		}
		currentCursor = cursor1;

		currentCursor.transform.position = defaultTarget.transform.position;
		currentCursor.transform.localPosition += new Vector3(100,-80,0);


		currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
		currentChoiceTarget = defaultTarget;
		defaultTarget.transform.SetAsLastSibling();
	}

	/// <summary>
	/// Round timeline measured from this call: at 0 s the conveyor loops and the ship slides in
	/// over 2 s; at 2 s the spine pose resets and the scan plays "fly"+gameLayer; at 5 s "dianhuo"
	/// plays once; at 6 s input opens with only right allowed.
	/// </summary>
	public void DoGameProgress()
	{
		moveX = 0;
		moveY = 0;
		chuansongdai_spine.transform.localPosition = new Vector3(433, -239, 0);
		chuansongdai_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuansongdian", true);
		feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
		// Each round has its own entry lane that lines up with its grid; for round 1 the ship
		// slides from x -739 to x -346 at y 145.
		if(gameLayer == 1)
		{
			feichuan.transform.localPosition = new Vector3(-739, 145, 0);
			feichuan.transform.DOLocalMove(new Vector3(-346, 145, 0), 2f);
		}
		else if(gameLayer == 2)
		{
			feichuan.transform.localPosition = new Vector3(-720, 198, 0);
			feichuan.transform.DOLocalMove(new Vector3(-384, 198, 0), 2f);
		}
		else
		{
			feichuan.transform.localPosition = new Vector3(-706, 240, 0);
			feichuan.transform.DOLocalMove(new Vector3(-406, 240, 0), 2f);
		}
		SDelayPlayer.DelayDo(() => 
		{
			SetDefaultSpineAnimation(feichuan);
		}, 2f);
		saomiao.GetComponent<Animator>().Play("idle");
		SDelayPlayer.DelayDo(() => 
		{
			string flyAnimation = "fly" + gameLayer;
			SingletonMono<SoundMgr>.Instance.PlayClip("T29L4Saomiao", false);
			saomiao.GetComponent<Animator>().Play(flyAnimation);
		}, 2f);
		SDelayPlayer.DelayDo(() => 
		{
			feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dianhuo", false);
		}, 5f);
		SDelayPlayer.DelayDo(() => 
		{
			isGameStart = true;
			feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
			// TryMoveDir reads a one-item list as the entry move. Every grid cell here has at
			// least two neighbours, because width is at least 4 and height at least 3.
			canmoveList = new List<Vector3>();
			canmoveList.Add(Vector3.right);
			SetCanChoice();
		}, 6f);
	}

	/// <summary>
	/// DoGameProgress reads the gameLayer field; this call also re-arms the tip timer.
	/// </summary>
	public void AfterGameInit(int gameLayer, bool continueGame = false)
	{
		DoGameProgress();
		ReTip();
	}

	/// <summary>
	/// Shuffles by taking a random element out of the caller's list until that list is empty. The
	/// objects then take the starting positions in their new order; for example, A, B, C at p0, p1,
	/// p2 drawn as C, A, B puts C at p0, A at p1 and B at p2.
	/// </summary>
	public void InitRandomList(List<GameObject> gameObjects)
	{
		List<Vector3> positions = new List<Vector3>();
		foreach(GameObject g in gameObjects)
		{
			positions.Add(g.transform.position);
		}
		toShowList = new List<GameObject>();
		for(int remaining = gameObjects.Count; remaining > 0; remaining--)
		{
			int index = UnityEngine.Random.Range(0, remaining);
			toShowList.Add(gameObjects[index]);
			gameObjects.RemoveAt(index);
		}
		for(int i = 0; i < positions.Count; i++)
		{
			toShowList[i].transform.position = positions[i];
		}
	}

	void prologue()
	{

	}

	/// <summary>
	/// Sets up round 1 on a 4×3 grid. Only ti1Spine is shown, its origin and cell spacing are
	/// loaded, and the maze path from (0,0) to (3,2) is solved. A hidden boom is then made for each
	/// distinct off-path cell next to the path.
	/// </summary>
	public void StartGame1()
	{
		has = false;
		SingletonMono<SoundMgr>.Instance.PlayClip("T29L4FeichuanChuxian", false);
		// The ship is parked at x 9999 until DoGameProgress places it. Scale and rotation are
		// reset because OnAnswerCorrect rotates the ship and shrinks it to zero.
		feichuan.transform.localPosition = new Vector3(9999, 0, 0);
		feichuan.transform.localScale = new Vector3(1, 1, 1);
		feichuan.transform.eulerAngles = new Vector3(0, 0, 0);
		feichuan.SetActive(true);
		ti1Spine.transform.localPosition = Vector3.zero;
		ti2Spine.transform.localPosition = new Vector3(9999, 0, 0);
		ti3Spine.transform.localPosition = new Vector3(9999, 0, 0);
		ti1Spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
		startPosition = ti1StartPosition;
		addX = ti1AddX;
		addY = ti1AddY;
		isReIntroduce = false;
		PauseTip();
		PlaySoundDetal();
		width = 4;
		height = 3;
		maze = new Maze(width, height);
		maze.BeginSearchMaze(0, 0, width - 1, height - 1);
		solvePath = new List<Cell>();
		// NextSearch is stepped until it reports finished; solvePath builds up through the ref
		// argument.
		while(true)
		{
			bool finished = false;
			Cell currentCell = null;
			allCells = maze.NextSearch(ref finished, out currentCell, ref solvePath);
			if(finished)
			{
				break;
			}
		}
		solvePath = maze.RemoveCloseRote(solvePath);
		booms = new List<GameObject>();
		boomCells = new List<Cell>();
		List<GridPoint> usedPoints = new List<GridPoint>();
		for(int i = 0; i < solvePath.Count; i++)
		{
			Cell pathCell = solvePath[i];
			List<Cell> neighbors = maze.GetNeighbor(pathCell);
			// Removes neighbours that are themselves on the path; j-- keeps the index on the
			// element that shifted into the removed slot.
			for(int j = 0; j < neighbors.Count; j++)
			{
				if(solvePath.Contains(neighbors[j]))
				{
					neighbors.RemoveAt(j);
					j--;
				}
			}
			for(int j = 0; j < neighbors.Count; j++)
			{
				Cell neighbor = neighbors[j];
				// GridPoint is a struct, so List.Contains compares x and y by value, and a cell
				// next to two path cells gets only one boom.
				GridPoint point = new GridPoint();
				point.x = neighbor.x;
				point.y = neighbor.y;
				if(usedPoints.Contains(point))
				{
					continue;
				}
				usedPoints.Add(point);
				boomCells.Add(neighbor);
				// Cell (x, y) maps to startPosition + (x·addX, y·addY); with round 1 values, cell
				// (2,1) sits at (-213+287.6, 149-152) = (74.6, -3).
				Vector3 boomPosition = startPosition + new Vector3(neighbor.x * addX, neighbor.y * addY, 0);
				GameObject boom = GameObject.Instantiate(boomPreset, boomPreset.transform.parent);
				boom.SetActive(false);
				boom.name = (neighbor.x + 1).ToString();
				boom.transform.localPosition = boomPosition;
				// Inserting at feichuan's sibling index puts the boom just before the ship, so the
				// ship draws over it.
				boom.transform.SetSiblingIndex(feichuan.transform.GetSiblingIndex());
				booms.Add(boom);
			}
		}
		float initDelay = 0f;
		SDelayPlayer.DelayDo(() => 
		{
			AfterGameInit(1);
		}, initDelay);
	}

	/// <summary>
	/// Same steps as StartGame1 on a 5×4 grid, using ti2Spine and its origin and spacing; the goal
	/// cell is (4,3).
	/// </summary>
	public void StartGame2()
	{
		has = false;
		SingletonMono<SoundMgr>.Instance.PlayClip("T29L4FeichuanChuxian", false);
		feichuan.transform.localPosition = new Vector3(9999, 0, 0);
		feichuan.transform.localScale = new Vector3(1, 1, 1);
		feichuan.transform.eulerAngles = new Vector3(0, 0, 0);
		feichuan.SetActive(true);
		ti1Spine.transform.localPosition = new Vector3(9999, 0, 0);
		ti2Spine.transform.localPosition = Vector3.zero;
		ti3Spine.transform.localPosition = new Vector3(9999, 0, 0);
		ti2Spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
		startPosition = ti2StartPosition;
		addX = ti2AddX;
		addY = ti2AddY;
		isReIntroduce = false;
		PauseTip();
		PlaySoundDetal();
		width = 5;
		height = 4;
		maze = new Maze(width, height);
		maze.BeginSearchMaze(0, 0, width - 1, height - 1);
		solvePath = new List<Cell>();
		while(true)
		{
			bool finished = false;
			Cell currentCell = null;
			allCells = maze.NextSearch(ref finished, out currentCell, ref solvePath);
			if(finished)
			{
				break;
			}
		}
		solvePath = maze.RemoveCloseRote(solvePath);
		booms = new List<GameObject>();
		boomCells = new List<Cell>();
		List<GridPoint> usedPoints = new List<GridPoint>();
		for(int i = 0; i < solvePath.Count; i++)
		{
			Cell pathCell = solvePath[i];
			List<Cell> neighbors = maze.GetNeighbor(pathCell);
			for(int j = 0; j < neighbors.Count; j++)
			{
				if(solvePath.Contains(neighbors[j]))
				{
					neighbors.RemoveAt(j);
					j--;
				}
			}
			for(int j = 0; j < neighbors.Count; j++)
			{
				Cell neighbor = neighbors[j];
				GridPoint point = new GridPoint();
				point.x = neighbor.x;
				point.y = neighbor.y;
				if(usedPoints.Contains(point))
				{
					continue;
				}
				usedPoints.Add(point);
				boomCells.Add(neighbor);
				Vector3 boomPosition = startPosition + new Vector3(neighbor.x * addX, neighbor.y * addY, 0);
				GameObject boom = GameObject.Instantiate(boomPreset, boomPreset.transform.parent);
				boom.SetActive(false);
				boom.name = (neighbor.x + 1).ToString();
				boom.transform.localPosition = boomPosition;
				boom.transform.SetSiblingIndex(feichuan.transform.GetSiblingIndex());
				booms.Add(boom);
			}
		}
		float initDelay = 0f;
		SDelayPlayer.DelayDo(() => 
		{
			AfterGameInit(2);
		}, initDelay);
	}

	/// <summary>
	/// Same steps as StartGame1 on a 6×5 grid, using ti3Spine and its origin and spacing; the goal
	/// cell is (5,4).
	/// </summary>
	public void StartGame3()
	{
		has = false;
		SingletonMono<SoundMgr>.Instance.PlayClip("T29L4FeichuanChuxian", false);
		feichuan.transform.localPosition = new Vector3(9999, 0, 0);
		feichuan.transform.localScale = new Vector3(1, 1, 1);
		feichuan.transform.eulerAngles = new Vector3(0, 0, 0);
		feichuan.SetActive(true);
		ti1Spine.transform.localPosition = new Vector3(9999, 0, 0);
		ti2Spine.transform.localPosition = new Vector3(9999, 0, 0);
		ti3Spine.transform.localPosition = Vector3.zero;
		ti3Spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
		startPosition = ti3StartPosition;
		addX = ti3AddX;
		addY = ti3AddY;
		isReIntroduce = false;
		PauseTip();
		PlaySoundDetal();
		width = 6;
		height = 5;
		maze = new Maze(width, height);
		maze.BeginSearchMaze(0, 0, width - 1, height - 1);
		solvePath = new List<Cell>();
		while(true)
		{
			bool finished = false;
			Cell currentCell = null;
			allCells = maze.NextSearch(ref finished, out currentCell, ref solvePath);
			if(finished)
			{
				break;
			}
		}
		solvePath = maze.RemoveCloseRote(solvePath);
		booms = new List<GameObject>();
		boomCells = new List<Cell>();
		List<GridPoint> usedPoints = new List<GridPoint>();
		for(int i = 0; i < solvePath.Count; i++)
		{
			Cell pathCell = solvePath[i];
			List<Cell> neighbors = maze.GetNeighbor(pathCell);
			for(int j = 0; j < neighbors.Count; j++)
			{
				if(solvePath.Contains(neighbors[j]))
				{
					neighbors.RemoveAt(j);
					j--;
				}
			}
			for(int j = 0; j < neighbors.Count; j++)
			{
				Cell neighbor = neighbors[j];
				GridPoint point = new GridPoint();
				point.x = neighbor.x;
				point.y = neighbor.y;
				if(usedPoints.Contains(point))
				{
					continue;
				}
				usedPoints.Add(point);
				boomCells.Add(neighbor);
				Vector3 boomPosition = startPosition + new Vector3(neighbor.x * addX, neighbor.y * addY, 0);
				GameObject boom = GameObject.Instantiate(boomPreset, boomPreset.transform.parent);
				boom.SetActive(false);
				boom.name = (neighbor.x + 1).ToString();
				boom.transform.localPosition = boomPosition;
				boom.transform.SetSiblingIndex(feichuan.transform.GetSiblingIndex());
				booms.Add(boom);
			}
		}
		float initDelay = 0f;
		SDelayPlayer.DelayDo(() => 
		{
			AfterGameInit(3);
		}, initDelay);
	}

	/// <summary>
	/// Set by OnAnswerCorrect or OnAnswerError in PK mode, and read by NextGame once playedPK is
	/// set.
	/// </summary>
	bool PKResult = false;
	bool ReAnswer = false;

	/// <summary>
	/// tip turns counting on; doTip marks that the hint already fired during the current wait.
	/// </summary>
	bool tip = false;
	bool doTip = false;
	float tipCurrentTime = 0f;

	bool playedPK = false;
	List<GameObject> toShowList;
	GameObject currentChoiceTarget;

	GameObject currentCursor;
	public GameObject feichuan;
	public GameObject chuansongdai_spine;
	public GameObject saomiao;
	bool isPrologue = false;

	int width;
	int height;

	/// <summary>
	/// Value type used for the duplicate check while placing booms.
	/// </summary>
	struct GridPoint
	{
		public int x;
		public int y;
	}

	List<Cell> solvePath;
	[HideInInspector]
	public List<GameObject> booms;
	public GameObject boomPreset;
	public GameObject baozha_texiao;
	public GameObject ti1Spine;
	public GameObject ti2Spine;
	public GameObject ti3Spine;

	int moveX = 0;
	int moveY = 0;

	// 可移动的方向列表
	List<Vector3> canmoveList = new List<Vector3>();

	/// <summary>
	/// Local position of cell (0,0) and the step per cell for the current round. addY is negative,
	/// so higher row numbers lie lower on screen.
	/// </summary>
	Vector3 startPosition;
	float addX;
	float addY;

	/// <summary>
	/// Per-round grid origins and spacings, copied into startPosition, addX and addY by StartGame1,
	/// StartGame2 and StartGame3.
	/// </summary>
	Vector3 ti1StartPosition = new Vector3(-213,149,0);
	float ti1AddX = 143.8f;
	float ti1AddY = -152;

	Vector3 ti2StartPosition = new Vector3(-255, 195, 0);
	float ti2AddX = 127f;
	float ti2AddY = -130f;

	Vector3 ti3StartPosition = new Vector3(-294, 238, 0);

	float ti3AddX = 117f;
	float ti3AddY = -118f;
	Maze maze;
	List<Cell> allCells;

	List<Cell> boomCells;
	/// <summary>
	/// While isReIntroduce is set, Update replays introduceString every 10 s of running game time.
	/// </summary>
	bool isReIntroduce;
	float reIntroduceTime;
	bool isGameStart = false; // 游戏是否开始

	/// <summary>
	/// offsetX is the column. offsetY is the row plus height-1, so row = offsetY-(height-1), and
	/// offsetY stays in [height-1, 2(height-1)].
	/// </summary>
	Vector3 lastMoveDir = Vector3.zero;
	int offsetX;
	int offsetY;

	/// <summary>
	/// Shows the front overlay with the UI/qipan shader and plays its "play" state. It makes the
	/// overlay transparent at 1.2 s and hides it at 3.0 s, timed by DelayPlayer components rather
	/// than SDelayPlayer, so Update does not tick them.
	/// </summary>
	public void PlayEffect()
	{
		front.SetActive(true);
		Material m = front.GetComponent<Image>().material;
		m.shader = Shader.Find("UI/qipan");
		m.SetVector("_offset", new Vector4(-1090,-10000,0,0));
		Image i = front.GetComponent<Image>();
		front.GetComponent<Animator>().Play("play");
		DelayDo(()=>
			{
				i.color = new Color(i.color.r, i.color.g, i.color.b, 0);
			},1.2f);
		DelayDo(()=>
			{
				front.gameObject.SetActive(false);
			},1.2f + 1.8f);
	}



	bool canChoice = false;

	/// <summary>
	/// Each frame runs in this order: pause handling, SDelayPlayer tick, prologue exit, game
	/// timers, arrow input, tip timer. While paused, the method returns before the tick, so
	/// scheduled steps wait.
	/// </summary>
	void Update()
	{
		if(GetPause())
		{
			if(currentCursor != null)
				if(currentCursor.activeSelf == true)
				{
					currentCursor.SetActive(false);
				}
			return;
		}
		else
		{
			if(currentCursor != null)
				if(currentCursor.activeSelf == false)
				{
					currentCursor.SetActive(true);
					currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
				}
		}
		SDelayPlayer.Update(Time.deltaTime);
		if(isPrologue)
		{
			return;
		}

		if(isGameStart)
		{
			timerCount += Time.deltaTime;
			if(isReIntroduce)
			{
				reIntroduceTime += Time.deltaTime;
				// Subtracting 10 keeps the overshoot, so replays stay on a 10 s rhythm instead of
				// drifting by a frame each time.
				if(reIntroduceTime > 10)
				{
					reIntroduceTime -= 10;
					SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false);
				}
			}
		}
		if(canChoice)
		{
			Vector3 v = Vector3.zero;
			// The else-if chain takes one arrow per frame, in the priority up, down, right, left.
			if(Input.GetKeyDown(KeyCode.UpArrow))
			{
				v += Vector3.up;

			}
			else if(Input.GetKeyDown(KeyCode.DownArrow))
			{
				v += Vector3.down;
			}
			else if(Input.GetKeyDown(KeyCode.RightArrow))
			{
				v += Vector3.right;
			}
			else if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
				v += Vector3.left;
			}
			if(v != Vector3.zero)
			{
				TryMoveDir(v);
			}
			if(SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
			{
				
			}
		}

		if(tip)
		{
			if(doTip == false)
			{
				tipCurrentTime += Time.deltaTime;

				// isTips comes from the base panel; while it is false the counter keeps growing
				// but no hint fires.
				if(isTips == true && tipCurrentTime >= tipMaxTime)
				{
					doTip = true;
					DoTipContent();
				}
			}
		}

	}

	/// <summary>
	/// Returns the arrow directions that stay inside the width×height grid from column x, row y.
	/// Row 0 is the top row, so Vector3.down leads to row y+1; for (0,0) the result is right and
	/// down.
	/// </summary>
	public List<Vector3> GetNeighbor(int x, int y)
	{
		List<Vector3> list = new List<Vector3>();

		if(x > 0)
		{
			// 可以往左
			list.Add(Vector3.left);
		}

		if(x < width - 1)
		{
			// 可以往右
			list.Add(Vector3.right);
		}

		if(y > 0)
		{
			//可以往上
			list.Add(Vector3.up);
		}

		if(y < height - 1)
		{
			//可以往下
			list.Add(Vector3.down);
		}
		return list;
	}


	/// <summary>
	/// Clearing isGameStart makes any later call return early. Timeline: all booms appear flashing
	/// at once; at 2 s the hit boom explodes and the ship is hidden under the particle effect;
	/// OnAnswerError runs at 3 s and the effect hides at 5 s.
	/// </summary>
	public void TryGameOver(GameObject targetBoom)
	{
		if(targetBoom == null)
		{
			Debug.LogError("error boom");
		}
		if(isGameStart)
		{
			isGameStart = false;
		}
		else
		{
			return;
		}


		SetCannotChoice();
		foreach(GameObject s in booms)
		{
			s.SetActive(true);
			s.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shanshuo", false);
		}

		// 爆炸
		SDelayPlayer.DelayDo(() => 
		{
			targetBoom.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baozha", false);
			baozha_texiao.SetActive(true);
			baozha_texiao.transform.position = feichuan.transform.position;
			feichuan.SetActive(false);
			baozha_texiao.GetComponent<ParticleSystem>().Play(true);
			SDelayPlayer.DelayDo(() => 
			{
				baozha_texiao.SetActive(false);
			}, 3f);
			SDelayPlayer.DelayDo(() => 
			{
				OnAnswerError();
			}, 1f);
		}, 2f);

	}

	/// <summary>
	/// Input is blocked on entry. It reopens only when the direction is rejected or when a move
	/// ends on a cell with no boom.
	/// </summary>
	public void TryMoveDir(Vector3 dir)
	{
		SetCannotChoice();

		if(!canmoveList.Contains(dir))
		{
			SetCanChoice();
			return;
		}

		// Count 1 occurs only for the initial right-only list. The ship flies from its entry point
		// to cell (0,0) without turning, offsetY is set to height-1 (row 0), and that cell's
		// neighbours are offered next.
		if(canmoveList.Count == 1)
		{
			// 这里有一个初始化的操作  刚来时默认方向应该是eular的zero
			lastMoveDir = dir;

			offsetX = 0;
			offsetY = height-1;

			SingletonMono<SoundMgr>.Instance.PlayClip("T29L4FeichuanFei",false);

			feichuan.transform.DOLocalMove(startPosition, moveTime).SetEase(Ease.Linear).OnComplete(() => 
			{
				canmoveList = GetNeighbor(offsetX, offsetY - (height - 1));
				SetCanChoice();
				return;
			});
		}
		else
		{
			float b4singleActionTime = 0f;
			// The ship turns only when the direction changes, and the move then waits rotateTime
			// for the turn to finish.
			if(lastMoveDir != dir)
			{
				lastMoveDir = dir;
				if(dir == Vector3.right || dir == Vector3.left)
				{
					// Angles from Atan2(x, y): right gives 90°-90° = 0°, left -90°-90° = -180°, up
					// 0°+90° = 90°, down 180°+90° = 270°, so the ship's z rotation follows the
					// direction of travel on screen.
					float delta = Mathf.Atan2(lastMoveDir.x, lastMoveDir.y);

					feichuan.transform.DORotate(Vector3.forward * Mathf.Rad2Deg * (delta - Mathf.PI * 0.5f), rotateTime);
					b4singleActionTime = rotateTime;
				}
				else
				{
					float delta = Mathf.Atan2(lastMoveDir.x, lastMoveDir.y);

					feichuan.transform.DORotate(Vector3.forward * Mathf.Rad2Deg * (delta + Mathf.PI * 0.5f), rotateTime);
					b4singleActionTime = rotateTime;
				}
			}
			offsetX += (int)dir.x;
			// Up is +y in Vector3 but rows grow downward, so y is subtracted; in round 1, offsetY
			// 2 (row 0) becomes 3 (row 1) on a down move.
			offsetY -= (int)dir.y;

			// The clamp bounds offsetY to rows 0..height-1; canmoveList already keeps moves inside
			// the grid.
			if(offsetY < (height - 1))
			{
				offsetY = (height - 1);
			}
			if(offsetY > ((height - 1) + (height - 1)))
			{
				offsetY = (height - 1) + (height - 1);
			}

			SDelayPlayer.DelayDo(() => 
			{
				SingletonMono<SoundMgr>.Instance.PlayClip("T29L4FeichuanFei",false);
				//第一个格子的下方固定有一个格子 这里加上
				feichuan.transform.DOLocalMove(startPosition + new Vector3(offsetX * addX, (offsetY - (height - 1)) * addY,0), moveTime).SetEase(Ease.Linear).OnComplete(() => 
				{
					Debug.Log(offsetX + "  " + (offsetY - (height - 1)));
					// The goal is the bottom-right cell (width-1, height-1), and it is checked
					// before any boom.
					if(offsetX == (width - 1) && (offsetY - (height - 1)) == (height - 1))
					{
						OnAnswerCorrect();
						return;
					}
					else
					{
						bool hitBoom = false;
						GameObject targetBoom = null;
						// boomCells and booms were filled in the same order, so index i in one
						// matches index i in the other.
						for(int i = 0; i < boomCells.Count; i++)
						{
							Cell c = boomCells[i];
							if(c.x == offsetX && c.y == (offsetY - (height - 1)))
							{
								hitBoom = true;
								targetBoom = booms[i];
								break;
							}
						}
						if(!hitBoom)
						{
							canmoveList = GetNeighbor(offsetX, offsetY - (height - 1));
							SetCanChoice();
						}
						else
						{
							SingletonMono<SoundMgr>.Instance.PlayClip("T29L4PengdaoYulei",false);
							TryGameOver(targetBoom);
						}
					}
				});
			}, b4singleActionTime);
		}
	}

	/// <summary>
	/// Seconds for each one-cell move and each turn.
	/// </summary>
	float moveTime = 0.5f;
	float rotateTime = 0.3f;

	int currentLayer = -1;

	/// <summary>
	/// Half-angle, in degrees, of the cone that GetNextInputObject accepts.
	/// </summary>
	float angleOfCheck = 60;

	/// <summary>
	/// Stops the tip count; ReTip restarts it from zero with counting turned on.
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

	public void OnChoiceGame1(GameObject currentChoiceTarget)
	{
		SetCannotChoice();
	}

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

	public GameObject front;

	/// <summary>
	/// The ship tilts, flies toward (433,-234) next to the conveyor over 3 s, and shrinks to zero
	/// between 1 s and 3 s. The verdict shows at once; at 3.5 s rounds 1 and 2 fade out outside PK
	/// mode, and NextGame follows 1 s later.
	/// </summary>
	public void OnAnswerCorrect()
	{
		feichuan.transform.DORotate(new Vector3(0, 0, -27.232f), 0.3f).OnComplete(() => 
		{
			SDelayPlayer.DelayDo(() => 
			{
				SingletonMono<SoundMgr>.Instance.PlayClip("T29L4FeichuanBeiXishou",false);
			}, 0.5f);
			feichuan.transform.DOLocalMove(new Vector3(433,-234,0), 3f);
			feichuan.transform.DOScale(new Vector3(0, 0, 0), 2).SetDelay(1);
		});
		isReIntroduce = false;
		reIntroduceTime = 0;
		StopSoundDetal();
		HideAllCursor();

		if(isPKModel)
		{
			PKResult = true;
		}
		else
		{
			currectCount++;
			ReAnswer = false;
		}
		float delayPlay = 0;
		SDelayPlayer.DelayDo(() => 
		{
			if(SingletonMono<SoundMgr>.Instance != null)
			{
				SingletonMono<SoundMgr>.Instance.PlayCorrect();
			}
			DoAndDelayShowGameObject(ox_spine, () => 
			{
				ox_spine.GetComponent<Animator>().Play("dui");
			});
		}, delayPlay);

		float fadeTime = 3.5f;

		SDelayPlayer.DelayDo(() => 
		{
			if(gameLayer + 1 <= 3)
			{
				if(!isPKModel)
					DoGameFadeOut();
			}
			float n = 1f;
			SDelayPlayer.DelayDo(()=>
				{
					NextGame();
				}, n);
		}, delayPlay + fadeTime);

	}

	/// <summary>
	/// 做图片渐出
	/// </summary>
	public void DoGameFadeOut()
	{
		SingletonMono<SoundMgr>.Instance.PlayClip("T29L4Zhuanchang",false);
		PlayEffect();
		foreach(GameObject g in booms)
		{
			GameObject.Destroy(g);
		}
		if(gameLayer == 1)
		{
			ti1Spine.transform.localPosition = new Vector3(9999, 0, 0);

		}
		else if(gameLayer == 2)
		{
			ti2Spine.transform.localPosition = new Vector3(9999, 0, 0);
		}
	}

	/// <summary>
	/// Outside PK mode this counts the error. After the "cuo" verdict it waits 1.5 s (2 s in PK
	/// mode), then fades out and decrements gameLayer so that NextGame's increment lands on the
	/// same round. In PK mode, NextGame reports a loss, because playedPK is already set.
	/// </summary>
	public void OnAnswerError()
	{
		StopSoundDetal();


		if(isPKModel)
		{
			PKResult = false;
		}
		else
		{
			errorCount++;

			ReAnswer = false;
		}
		SingletonMono<SoundMgr>.Instance.PlayError();

		DoAndDelayShowGameObject(ox_spine, () => 
		{
			ox_spine.GetComponent<Animator>().Play("cuo");
		});
		float delayTime = 1.5f;
		if(isPKModel)
		{

			delayTime = 2f;
		}
		SDelayPlayer.DelayDo(()=>
			{
				if(!isPKModel)
				{
					DoGameFadeOut();
				}
				gameLayer --;

				NextGame();
			}, delayTime);
	}

	void DoTipContent()
	{
		Debug.Log("do tip content");
	}

	void StopTipContent()
	{
		Debug.Log("stop tip content");
	}


	/// <summary>
	/// canChoice is the only gate on arrow input in Update.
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
	/// Does nothing until the skeleton is loaded; otherwise it returns the bones to their setup
	/// pose and clears every animation track.
	/// </summary>
	private void SetDefaultSpineAnimation(GameObject g)
	{
		SkeletonGraphic gSkeleton = g.GetComponent<SkeletonGraphic>();
		if(gSkeleton.Skeleton != null)
		{
			gSkeleton.Skeleton.SetToSetupPose();
			gSkeleton.AnimationState.ClearTracks();
		}
	}

	bool isPKModel = false;

	int pkRound = -1;

	/// <summary>
	/// PK mode applies only when DataMgr exists and its mode is Pk; in that case pkRound is read
	/// from PkQuestionMgr. The local test flag, when true, forces PK round 3.
	/// </summary>
	private bool IsPKMode()
	{
		bool test = false;
		if(!test)
		{
			if(SingletonMono<DataMgr>.Instance == null)
			{
				return false;
			}
			switch(SingletonMono<DataMgr>.Instance.GamePlayMode)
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
			pkRound = 3;
			return true;
		}
	}

	/// <summary>
	/// Keeps the first local position seen for each object, so later calls pass DelayPlayer that
	/// position even after the object has moved.
	/// </summary>
	Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

	void DoAndDelayShowGameObject(GameObject g, System.Action action)
	{
		if(doAndDelayShowGameObjectDictionary == null)
		{
			doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
		}
		if(!doAndDelayShowGameObjectDictionary.ContainsKey(g))
		{
			doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
		}
		// Each call adds a new DelayPlayer component to g.
		DelayPlayer delayShowPlayer = g.AddComponent<DelayPlayer>();
		delayShowPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
	}

	void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
	{
		DelayPlayer delayShowPlayer = g.AddComponent<DelayPlayer>();
		delayShowPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
	}

	/// <summary>
	/// Each call adds a new DelayPlayer component to this panel's object and returns it.
	/// </summary>
	DelayPlayer DelayDo(System.Action action, float v)
	{
		DelayPlayer dp = this.gameObject.AddComponent<DelayPlayer>();
		return dp.DelayDo(action, v);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// DOTween.KillAll stops every active tween in the application, not only this panel's.
		DOTween.KillAll();
		OtherEx.Clear();
		UnRegisterGetPauseEvent();
		SDelayPlayer.StopAllState();
	}


	/// <summary>
	/// Selectable objects grouped by integer layer. lastCheck is the currently selected object that
	/// the navigation helpers below measure from.
	/// </summary>
	Dictionary<int, List<GameObject>> inputLayerChecks;
	GameObject lastCheck;

	void InitLayerChecks()
	{
		inputLayerChecks = new Dictionary<int, List<GameObject>>();
	}

	void AddCheckTargets(List<GameObject> gameObjects, int layer)
	{
		foreach(GameObject g in gameObjects)
		{
			AddCheckTarget(g, layer);
		}
	}

	/// <summary>
	/// Layer lists are created on first use; an object is stored at most once per layer.
	/// </summary>
	void AddCheckTarget(GameObject gameObject, int layer)
	{
		if(!inputLayerChecks.ContainsKey(layer))
			inputLayerChecks.Add(layer, new List<GameObject>());
		List<GameObject> gameObjects = inputLayerChecks[layer];
		if(!gameObjects.Contains(gameObject))
		{
			inputLayerChecks[layer].Add(gameObject);
		}
	}

	/// <summary>
	/// Removes the object only from the first layer, in key order, that holds it.
	/// </summary>
	void RemoveCheckTarget(GameObject gameObject)
	{
		foreach(int i in inputLayerChecks.Keys)
		{
			if(inputLayerChecks[i].Contains(gameObject))
			{
				inputLayerChecks[i].Remove(gameObject);
				break;
			}
		}
	}

	/// <summary>
	/// Sum of absolute components, against the largest one in ChebyshevDistance; for (3,-4,0) they
	/// give 7 and 4.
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
	/// The layer's list must exist and be non-empty. Right keeps the largest world x, left the
	/// smallest x, up the smallest y and down the largest y; ties keep the earlier object, and any
	/// other direction returns null.
	/// </summary>
	GameObject GetFarestObject(Vector3 dir, int layerID = 1)
	{
		List<GameObject> objectList = inputLayerChecks[layerID];
		if(dir == Vector3.right)
		{
			float x = objectList[0].transform.position.x;
			GameObject g = objectList[0];

			for(int i = 0; i < objectList.Count; i++)
			{
				float x2 = objectList[i].transform.position.x;
				if(x2 > x)
				{
					x = x2;
					g = objectList[i];
				}
			}
			
			return g;
		}
		else if(dir == Vector3.left)
		{
			float x = objectList[0].transform.position.x;
			GameObject g = objectList[0];

			for(int i = 0; i < objectList.Count; i++)
			{
				float x2 = objectList[i].transform.position.x;
				if(x2 < x)
				{
					x = x2;
					g = objectList[i];
				}
			}

			return g;
		}
		else if(dir == Vector3.up)
		{
			float x = objectList[0].transform.position.y;
			GameObject g = objectList[0];

			for(int i = 0; i < objectList.Count; i++)
			{
				float x2 = objectList[i].transform.position.y;
				if(x2 < x)
				{
					x = x2;
					g = objectList[i];
				}
			}

			return g;
		}
		else if(dir == Vector3.down)
		{
			float x = objectList[0].transform.position.y;
			GameObject g = objectList[0];

			for(int i = 0; i < objectList.Count; i++)
			{
				float x2 = objectList[i].transform.position.y;
				if(x2 > x)
				{
					x = x2;
					g = objectList[i];
				}
			}
			return g;
		}
		return null;
	}

	/// <summary>
	/// Among the other objects in currentLayer, returns the one closest to lastCheck by Chebyshev
	/// distance, or null if the layer holds one object. lastCheck must be set first, as
	/// SetDefaultInputObject does.
	/// </summary>
	GameObject GetNearestCheckTarget(GameObject gameObject)
	{
		List<GameObject> objectList = inputLayerChecks[currentLayer];

		float dis = float.MaxValue;
		GameObject beforeGameObject = null;
		if(objectList.Count == 1)
		{
			beforeGameObject = null;
		}
		else
		{
			foreach(GameObject g in objectList)
			{
				if(g != lastCheck)
				{
					//dis : 点坐标系。 sqrMag : 向量坐标

					Vector3 dir = g.transform.position - lastCheck.transform.position;
					float sqrMag = ChebyshevDistance(dir);


					if(sqrMag < dis)
					{
						dis = sqrMag;
						beforeGameObject = g;
					}
				}
			}
		}

		return beforeGameObject;
	}

	void SetDefaultInputObject(GameObject g)
	{
		foreach(int i in inputLayerChecks.Keys)
		{
			if(inputLayerChecks[i].Contains(g))
			{
				lastCheck = g;
				currentLayer = i;
				break;
			}
		}
		currentChoiceTarget = g;
	}

	/// <summary>
	/// Moves the selection and highlight to the nearest target, then removes the passed object from
	/// its layer. If there is no candidate, nothing changes and null is returned.
	/// </summary>
	GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
	{
		currentChoiceTarget = GetNearestCheckTarget(gameObject);
		if(currentChoiceTarget != null)
		{
			lastCheck = currentChoiceTarget;

			HightLightTarget(lastCheck);
			RemoveCheckTarget(gameObject);
		}
		return currentChoiceTarget;
	}

	/// <summary>
	/// Picks the object in layer 1 closest to center by squared distance; returns null if that
	/// layer is empty.
	/// </summary>
	GameObject GetNearestInputObject(GameObject center)
	{
		Vector3 centerPosition = center.transform.position;
		float d = float.MaxValue;
		GameObject g = null;
		List<GameObject> toChecks = inputLayerChecks[1];
		foreach(GameObject p in toChecks)
		{
			float sqrT = Vector3.SqrMagnitude(centerPosition - p.transform.position);
			if(sqrT < d)
			{
				d = sqrT;
				g = p;
			}
		}
		return g;
	}
	/// <summary>
	/// Only objects within angleOfCheck (60°, cosine 0.5) of the input direction, seen from
	/// lastCheck, are accepted, and the closest of them wins; if none qualifies, the selection
	/// stays. From (0,0) with right pressed, (100,50) has a cosine of 0.894 and is accepted, while
	/// (10,100) has 0.0995 and is rejected.
	/// </summary>
	GameObject GetNextInputObject(Vector3 inputDirection)
	{
		inputDirection = Vector3.Normalize(inputDirection);
		List<GameObject> objectList = inputLayerChecks[currentLayer];

		float angleCos = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
		float dis = float.MaxValue;
		GameObject beforeGameObject = null;
		foreach(GameObject g in objectList)
		{
			if(g != lastCheck)
			{
				//dis : 点坐标系。 sqrMag : 向量坐标
				Vector3 v = g.transform.position - lastCheck.transform.position;

				Vector3 normalizedV = Vector3.Normalize(v);

				float angleT = Vector3.Dot(normalizedV, inputDirection);
				if(angleT > angleCos)
				{
					float sqrMag = Vector3.SqrMagnitude(v);
					if(sqrMag < dis)
					{
						dis = sqrMag;
						beforeGameObject = g;
					}
				}
			}
		}

		if(beforeGameObject != null)
		{
			lastCheck = beforeGameObject;
		}

		return lastCheck;
	}

	void HideGameObjects(List<GameObject> gameObjects)
	{
		foreach(GameObject g in gameObjects)
		{
			g.SetActive(false);
		}
	}

	/// <summary>
	/// Applies the same Spine shader as SetDefaultShader to each object in the list.
	/// </summary>
	void SetDefaultShaders(List<GameObject> gameObjects)
	{
		foreach(GameObject g in gameObjects)
		{
			g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
		}
	}

	public void ClearEvents()
	{
		
	}
}
}
