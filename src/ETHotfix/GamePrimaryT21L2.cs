/*
 * Runs a three-round animal race. The player picks one of three animals, that animal moves into
 * the middle lane, and after a countdown the lanes move left while Enter on passing energy objects
 * changes the player's speed. Start shows the title and calls StartGame, which places the round's
 * racers and, one second later, calls ViewChooseFrame to offer the choice. Enter in
 * ChoseButtonOnClick then calls ChangeObjPos, which runs the countdown and starts the race timers.
 * Each frame, Update drives ChoseButtonOnClick, MoveRunner and MoveBG, which share the lane
 * speeds, bgSpeed and each lane's ObjectAutributControl end flag. When the middle lane finishes,
 * GameResultHadle ranks the player, advances curGameIndex only on a win, and either ends the game
 * after three wins or calls ResetGame to replay from StartGame.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// ChangeObjPos puts the chosen animal in lane 1, so the speed fields named Second and
    /// objectAutributControls[1] are the player's, while lanes 0 and 2 are run by the code.
    /// </summary>
    public class GamePrimaryT21L2 : GameBasePanel
    {
        public GameObject correctEffect;
        public GameObject rightEffect;
        public GameObject titleText;
        public GameObject victoryColoured;
        public Transform objIniParent;
        /// <summary>
        /// Element 0 flashes for two seconds on a speed-up hit, and element 1 on a slow-down hit.
        /// </summary>
        public GameObject[] operEffects;
        /// <summary>
        /// Allocated with three slots in Start and filled by GetObjectAutributControls, with one
        /// entry per lane in the same order as animalsStartPos.
        /// </summary>
        public ObjectAutributControl[] objectAutributControls;
        public Transform energyObjParent;
        /// <summary>
        /// Template cloned by EnergyObjBorn and EnergyObjBorn_Two.
        /// </summary>
        public GameObject engerObj;
        /// <summary>
        /// The spawners pick an index from 0 to 2, and the chosen sprite's name becomes the clone's
        /// name, which ChoseButtonOnClick switches on.
        /// </summary>
        public Sprite[] speedTips;
        /// <summary>
        /// False while an animal is being chosen and true from the Enter that picks one, so
        /// ChoseButtonOnClick uses it to decide whether Enter selects an animal or hits an energy
        /// object.
        /// </summary>
        public bool isOperationPash = false;
        public GameObject operationControl;
        public GameObject[] bgImages;
        /// <summary>
        /// Set when the countdown ends and cleared by GameResultHadle; MoveRunner does nothing
        /// while it is false.
        /// </summary>
        public bool beginRun = false;
        public GameObject CountdownObj;
        /// <summary>
        /// Each round uses one Mid array, shown in the choice frames, and the matching Right array,
        /// which races in the lanes; the two arrays of a round share indexes.
        /// </summary>
        public GameObject[] Animals_Mid_First;
        public GameObject[] Animals_Right_First;
        public GameObject[] Animals_Mid_Second;
        public GameObject[] Animals_Right_Seconde;
        public GameObject[] Animals_Mid_Thrid;
        public GameObject[] Animals_Right_Thrid;
        public GameObject[] frame;
        /// <summary>
        /// Button that had focus when the pause began, so it can be selected again on resume.
        /// </summary>
        public Button curFocusButton;
        /// <summary>
        /// The animal currently in lane 1; ChangeObjPos swaps it into the chosen animal's old lane,
        /// and PlayRunSound picks its clip by this object's name.
        /// </summary>
        public GameObject midAnimals;
        public string curChooseAnimalsName;
        public int curChooseAnimalsIndex;
        /// <summary>
        /// Three lane parents that MoveRunner translates; ResetGame puts them back at x 510.
        /// </summary>
        public Transform[] animalsStartPos;
        public GameObject finger;
        public bool isGameStart = false;
        /// <summary>
        /// Every spawned energy object is kept here so that DestoryObj can remove them on reset or
        /// destroy.
        /// </summary>
        public List<GameObject> energyObjList = new List<GameObject>();
        /// <summary>
        /// Round number 0, 1 or 2, taken from PkQuestionMgr minus one in PK mode; it becomes 3
        /// after the third win.
        /// </summary>
        private int curGameIndex = 0;
        /// <summary>
        /// Random bonus added to the base speed of lanes 0 and 2 in each race.
        /// </summary>
        private int runerFristAddSpeed = 0;
        private int runerSecondAddSpeed = 0;
        private int runerThridAddSpeed = 0;
        /// <summary>
        /// Background scroll speed; each lane moves by its own speed minus this, so a lane matching
        /// it stands still on screen.
        /// </summary>
        private float bgSpeed = 0;
        /// <summary>
        /// Counts background image wraps; after 9 wraps, the third image scrolls in.
        /// </summary>
        private int bgLoopTimes = 0;
        /// <summary>
        /// Set once per lane so the idle animation starts only once; GameResultHadle reads them to
        /// rank the player.
        /// </summary>
        private bool firstObjIsEndPos = false;
        private bool secondObjIsEndPos = false;
        private bool thridObjIsEndPos = false;
        private bool playerIsFrist = false;
        /// <summary>
        /// Speeds of lanes 0, 1 and 2, with 20 as the base; lane 1 changes only through Enter hits
        /// and ReducePlaySpeed.
        /// </summary>
        float runerFristSpeed = 20;
        float runerSecondSpeed = 20;
        float runerThirdSpeed = 20;
        /// <summary>
        /// Caps for lanes 0 and 2, redrawn at random for each race.
        /// </summary>
        float runerFristMaxSpeed = 20;
        float runerSecondMaxSpeed = 20;
        float runerThirdMaxSpeed = 20;
        float runerOriginalSpeed = 20;

        /// <summary>
        /// Collected in Start, inactive children included, for ChangeShader.
        /// </summary>
        private ParticleSystem[] particles;

        /// <summary>
        /// True while paused, which makes Update return at once.
        /// </summary>
        private bool isEixtGame = false;
        /// <summary>
        /// ErrorCount wraps errorCount and is raised after a lost race; CurrectCount wraps
        /// currectCount and is raised after a won race.
        /// </summary>
        public int ErrorCount { get => errorCount; set => errorCount = value; }
        public int CurrectCount { get => currectCount; set => currectCount = value; }

        /// <summary>
        /// Pause callback registered in Start: true pauses and false resumes.
        /// </summary>
        void HideFinger(bool isHide)
        {
            if (isHide)
            {
                Debug.Log("打算退出游戏");
                SingletonMono<SoundMgr>.Instance.StopClip("GamePrimaryNameT21L2");
                SingletonMono<SoundMgr>.Instance.StopClip("T21L2321go");
                SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT21L2_2");

                isEixtGame = true;
                // The focused button is remembered before time stops so that resuming can give
                // focus back to it.
                if (null != EventSystem.current.currentSelectedGameObject)
                {
                    curFocusButton = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
                }
                // With timeScale at 0, deltaTime is 0, so MoveRunner and MoveBG stop, and the
                // scaled timers of WaitForSeconds and Invoke wait.
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
                Debug.Log("返回游戏");
                isEixtGame = false;
                if (null != curFocusButton)
                {
                    curFocusButton.Select();
                }
            }
        }

        protected override void Start()
        {
            base.Start();
            // The callback is registered before anything else so a pause during the title is
            // handled too.
            RegisterGetPauseEvent(HideFinger);
            // The particles must be gathered before ChangeShader runs over them.
            particles = gameObject.GetComponentsInChildren<ParticleSystem>(true);
            ChangeShader();
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                // In PK mode, the round comes from the PK manager; the minus one turns it into the
                // zero-based index used by the switches.
                curGameIndex = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                curGameIndex--;
            }
            isGameStart = true;
            finger.SetActive(false);
            // Only the first Mid animal of round one gets this shader.
            Animals_Mid_First[0].GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            // Three slots, one per lane, so animalsStartPos must not hold more than three entries.
            objectAutributControls = new ObjectAutributControl[3];
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT21L2", false, 1f);
            // The title shows for three seconds, then StartGame places the racers.
            StartCoroutine(DelayHandleAction(3f, () =>
            {
                titleText.SetActive(true);
            },
            () =>
            {
                titleText.SetActive(false);
                StartGame();
            }));
        }

        void Update()
        {
            if (isEixtGame)
            {
                return;
            }
            // While a button is focused in an active round, the finger follows it and arrow keys
            // play a click.
            if (EventSystem.current.currentSelectedGameObject && isGameStart)
            {
                timerCount += Time.deltaTime;
                finger.transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
                {
                    SingletonMono<SoundMgr>.Instance.KeyArrowSound();
                }
            }
            // These three run every frame even after a result, because each has its own gate:
            // Enter, beginRun, or the background state.
            ChoseButtonOnClick();
            MoveRunner();
            MoveBG();
        }

        public void StartGame()
        {
            // Resets the wrap count so MoveBG starts a fresh track.
            bgLoopTimes = 0;
            // The round's three racers go to lanes 0, 1 and 2 in array order, and element 1 starts
            // as the middle animal.
            switch (curGameIndex)
            {
                case 0:
                    ObjectControl(Animals_Right_First[0], Animals_Right_First[1], Animals_Right_First[2], animalsStartPos[0], animalsStartPos[1], animalsStartPos[2]);
                    midAnimals = Animals_Right_First[1];
                    break;
                case 1:
                    ObjectControl(Animals_Right_Seconde[0], Animals_Right_Seconde[1], Animals_Right_Seconde[2], animalsStartPos[0], animalsStartPos[1], animalsStartPos[2]);
                    midAnimals = Animals_Right_Seconde[1];
                    break;
                case 2:
                    ObjectControl(Animals_Right_Thrid[0], Animals_Right_Thrid[1], Animals_Right_Thrid[2], animalsStartPos[0], animalsStartPos[1], animalsStartPos[2]);
                    midAnimals = Animals_Right_Thrid[1];
                    break;
            }
            // The choice frames appear one second later.
            Invoke("ViewChooseFrame", 1f);
        }

        /// <summary>
        /// Runs actionOne at once, waits _time scaled seconds, then runs actionTwo, skipping any
        /// null action; the class uses it for show-then-hide effects and chained delays.
        /// </summary>
        public IEnumerator DelayHandleAction(float _time, System.Action actionOne = null, System.Action actionTwo = null)
        {
            if (actionOne != null)
            {
                actionOne();
            }
            yield return new WaitForSeconds(_time);
            if (actionTwo != null)
            {
                actionTwo();
            }
        }

        public void ChoseButtonOnClick()
        {
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                // During the race, Enter only counts when enerageControl reports its collision
                // object within 80 units and that object is still clickable.
                if (isOperationPash)
                {
                    if (T21L2DataManager.instatce.enerageControl.ComputerCollisionObjDistance() < 80)
                    {
                        // canClick is cleared after a hit, so each energy object changes the speed
                        // at most once.
                        if (!T21L2DataManager.instatce.enerageControl.CollisionObj.GetComponent<EnerageMove>().canClick)
                        {
                            return;
                        }
                        switch (T21L2DataManager.instatce.enerageControl.CollisionObj.name)
                        {
                            case "jiasu":
                                // Below 80 (four times the base of 20) the speed is multiplied by
                                // 1.3, so 70 becomes 91; at 80 or more it is set to 80.
                                if (runerSecondSpeed < 4 * runerOriginalSpeed)
                                {
                                    runerSecondSpeed *= 1.3f;
                                }
                                else
                                {
                                    runerSecondSpeed = 4 * runerOriginalSpeed;
                                }
                                StartCoroutine(DelayHandleAction(2f, () =>
                                  {
                                      operEffects[0].SetActive(false);
                                      // Switching off and then on restarts the effect even if it
                                      // is still showing from an earlier hit.
                                      operEffects[0].SetActive(true);
                                  }, () =>
                                  {
                                      operEffects[0].SetActive(false);
                                  }));
                                SingletonMono<SoundMgr>.Instance.PlayClip("T21L2ClickRight", false, 1f);
                                // The image is hidden and the object is marked unclickable, but it
                                // stays in energyObjList until DestoryObj.
                                T21L2DataManager.instatce.enerageControl.CollisionObj.GetComponent<Image>().enabled = false;
                                T21L2DataManager.instatce.enerageControl.CollisionObj.GetComponent<EnerageMove>().canClick = false;
                                break;
                            case "jiansu":
                                // Above the base, the speed is halved, so 30 becomes 15; at 20 or
                                // below it is set to 20.
                                if (runerSecondSpeed > runerOriginalSpeed)
                                {
                                    runerSecondSpeed *= 0.5f;
                                }
                                else
                                {
                                    runerSecondSpeed = runerOriginalSpeed;
                                }
                                StartCoroutine(DelayHandleAction(2f, () =>
                                {
                                    operEffects[1].SetActive(false);
                                    operEffects[1].SetActive(true);
                                }, () =>
                                {
                                    operEffects[1].SetActive(false);
                                }));
                                SingletonMono<SoundMgr>.Instance.PlayClip("T21L2ClickWrong", false, 1f);
                                T21L2DataManager.instatce.enerageControl.CollisionObj.GetComponent<Image>().enabled = false;
                                T21L2DataManager.instatce.enerageControl.CollisionObj.GetComponent<EnerageMove>().canClick = false;
                                break;
                            // Objects named kong consume the key press with no effect.
                            case "kong":
                                break;
                        }
                    }
                }
                else
                {
                    // Set before the lookup, so if no Mid animal's name matches, the flag is still
                    // set but nothing else changes.
                    isOperationPash = true;
                    // The focused frame's first child is the Mid animal placed there by
                    // ViewChooseFrame, and its name identifies the choice.
                    curChooseAnimalsName = EventSystem.current.currentSelectedGameObject.transform.GetChild(0).gameObject.name;
                    Debug.Log(curChooseAnimalsName);
                    switch (curGameIndex)
                    {
                        case 0:
                            for (int i = 0; i < Animals_Mid_First.Length; i++)
                            {
                                if (Animals_Mid_First[i].gameObject.name.Equals(curChooseAnimalsName))
                                {
                                    curChooseAnimalsIndex = i;
                                    // The Mid and Right arrays share indexes, so the same index
                                    // marks the racing copy as the player.
                                    Animals_Right_First[curChooseAnimalsIndex].gameObject.GetComponent<ObjectAutributControl>().isPlayer = true;
                                    // ChangeObjPos must run before GetObjectAutributControls so
                                    // the controls are read from the lanes after the swap.
                                    ChangeObjPos(curChooseAnimalsIndex);
                                    GetObjectAutributControls();
                                    break;
                                }
                            }
                            break;
                        case 1:
                            for (int i = 0; i < Animals_Mid_Second.Length; i++)
                            {
                                if (Animals_Mid_Second[i].gameObject.name.Equals(curChooseAnimalsName))
                                {
                                    curChooseAnimalsIndex = i;
                                    Animals_Right_Seconde[curChooseAnimalsIndex].gameObject.GetComponent<ObjectAutributControl>().isPlayer = true;
                                    ChangeObjPos(curChooseAnimalsIndex);
                                    GetObjectAutributControls();
                                    break;
                                }
                            }
                            break;
                        case 2:
                            for (int i = 0; i < Animals_Mid_Thrid.Length; i++)
                            {
                                if (Animals_Mid_Thrid[i].gameObject.name.Equals(curChooseAnimalsName))
                                {
                                    curChooseAnimalsIndex = i;
                                    Animals_Right_Thrid[curChooseAnimalsIndex].gameObject.GetComponent<ObjectAutributControl>().isPlayer = true;
                                    ChangeObjPos(curChooseAnimalsIndex);
                                    GetObjectAutributControls();
                                    break;
                                }
                            }
                            break;
                    }
                }
            }
        }

        public void ChangeObjPos(int _curIndex)
        {
            // No change is made once the countdown is showing.
            if (CountdownObj.activeSelf)
            {
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlayClip("T21L2datuchu", false, 1f);
            switch (curGameIndex)
            {
                case 0:
                    // Swap: the chosen animal goes to lane 1 and the old middle animal takes the
                    // chosen one's lane. For choice 0, lane 0 gets midAnimals; for 1, nothing
                    // moves; for 2, lane 2 gets midAnimals.
                    switch (_curIndex)
                    {
                        case 0:
                            ObjectControl(midAnimals, Animals_Right_First[curChooseAnimalsIndex], Animals_Right_First[2], animalsStartPos[0], animalsStartPos[1], animalsStartPos[2]);
                            break;
                        case 1:
                            ObjectControl(Animals_Right_First[0], Animals_Right_First[curChooseAnimalsIndex], Animals_Right_First[2], animalsStartPos[0], animalsStartPos[1], animalsStartPos[2]);
                            break;
                        case 2:
                            ObjectControl(Animals_Right_First[0], Animals_Right_First[curChooseAnimalsIndex], midAnimals, animalsStartPos[0], animalsStartPos[1], animalsStartPos[2]);
                            break;
                    }
                    // The chosen animal is now the middle one, and PlayRunSound reads it.
                    midAnimals = Animals_Right_First[curChooseAnimalsIndex];
                    break;
                case 1:
                    switch (_curIndex)
                    {
                        case 0:
                            ObjectControl(midAnimals, Animals_Right_Seconde[curChooseAnimalsIndex], Animals_Right_Seconde[2], animalsStartPos[0], animalsStartPos[1], animalsStartPos[2]);
                            break;
                        case 1:
                            ObjectControl(Animals_Right_Seconde[0], Animals_Right_Seconde[curChooseAnimalsIndex], Animals_Right_Seconde[2], animalsStartPos[0], animalsStartPos[1], animalsStartPos[2]);
                            break;
                        case 2:
                            ObjectControl(Animals_Right_Seconde[0], Animals_Right_Seconde[curChooseAnimalsIndex], midAnimals, animalsStartPos[0], animalsStartPos[1], animalsStartPos[2]);
                            break;
                    }
                    midAnimals = Animals_Right_Seconde[curChooseAnimalsIndex];
                    break;
                case 2:
                    switch (_curIndex)
                    {
                        case 0:
                            ObjectControl(midAnimals, Animals_Right_Thrid[curChooseAnimalsIndex], Animals_Right_Thrid[2], animalsStartPos[0], animalsStartPos[1], animalsStartPos[2]);
                            break;
                        case 1:
                            ObjectControl(Animals_Right_Thrid[0], Animals_Right_Thrid[curChooseAnimalsIndex], Animals_Right_Thrid[2], animalsStartPos[0], animalsStartPos[1], animalsStartPos[2]);
                            break;
                        case 2:
                            ObjectControl(Animals_Right_Thrid[0], Animals_Right_Thrid[curChooseAnimalsIndex], midAnimals, animalsStartPos[0], animalsStartPos[1], animalsStartPos[2]);
                            break;
                    }
                    midAnimals = Animals_Right_Thrid[curChooseAnimalsIndex];
                    break;
            }
            // After a one-second pause, the countdown runs for four seconds before the race
            // starts.
            StartCoroutine(DelayHandleAction(1f, () =>
            {
            }, () =>
            {
                StartCoroutine(DelayHandleAction(4f, () =>
                {
                    // The choice frames and finger are hidden so arrow and Enter input during the
                    // countdown has no visible target.
                    frame[0].SetActive(false);
                    frame[1].SetActive(false);
                    frame[2].SetActive(false);
                    finger.SetActive(false);
                    CountdownObj.SetActive(true);
                    CountdownObj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "321go", true);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T21L2321go", false, 1f);
                }, () =>
                {
                    CountdownObj.SetActive(false);
                    // Setting beginRun lets MoveRunner start moving the lanes on the next frame.
                    beginRun = true;
                    operationControl.SetActive(true);
                    isOperationPash = true;
                    // Focus moves to the operation panel's button so that Update keeps the finger
                    // on it.
                    operationControl.GetComponentInChildren<Button>().Select();
                    // Three energy objects are placed at once at x 145, 336 and 532, then one more
                    // appears every 0.8 seconds at x 665.
                    EnergyObjBorn(new Vector3(145, -293, 0));
                    EnergyObjBorn(new Vector3(336, -293, 0));
                    EnergyObjBorn(new Vector3(532, -293, 0));
                    InvokeRepeating("EnergyObjBorn_Two", 0, 0.8f);
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT21L2_2", false, 1f);
                    RunerAnimation();
                    switch (curGameIndex)
                    {
                        case 0:
                            // Random.Range with int bounds excludes the upper bound, so round 0
                            // draws caps 40 to 59, round 1 draws 50 to 69, and round 2 draws 60 to
                            // 79.
                            runerFristMaxSpeed = Random.Range(40, 60);
                            runerThirdMaxSpeed = Random.Range(40, 60);
                            break;
                        case 1:
                            runerFristMaxSpeed = Random.Range(50, 70);
                            runerThirdMaxSpeed = Random.Range(50, 70);
                            break;
                        case 2:
                            runerFristMaxSpeed = Random.Range(60, 80);
                            runerThirdMaxSpeed = Random.Range(60, 80);
                            break;
                    }
                    // Bonus from 10 to 39, so a lane's target is 30 to 59 before its cap applies.
                    runerFristAddSpeed = Random.Range(10, 40);
                    runerThridAddSpeed = Random.Range(10, 40);
                    // Starts the two-second speed decay and the looping run sound; ResetGame's
                    // CancelInvoke stops both.
                    AutoReducePlaySpeed();
                    PlayRunSound_InReap();
                }));
            }));
        }

        public void ViewChooseFrame()
        {
            // Shows the three choice frames, puts the round's Mid animals in them, and focuses the
            // middle frame.
            SingletonMono<SoundMgr>.Instance.PlayClip("T21L2datujin", false, 1f);
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT21L2_1", false, 1f);
            frame[0].SetActive(true);
            frame[1].SetActive(true);
            frame[2].SetActive(true);
            switch (curGameIndex)
            {
                case 0:
                    // The animals sit 115 units below each frame's centre.
                    ObjectControl(Animals_Mid_First[0], Animals_Mid_First[1], Animals_Mid_First[2], frame[0].transform, frame[1].transform, frame[2].transform, true, -115);
                    frame[1].GetComponent<Button>().Select();
                    finger.SetActive(true);
                    break;
                case 1:
                    ObjectControl(Animals_Mid_Second[0], Animals_Mid_Second[1], Animals_Mid_Second[2], frame[0].transform, frame[1].transform, frame[2].transform, true, -115);
                    frame[1].GetComponent<Button>().Select();
                    finger.SetActive(true);
                    break;
                case 2:
                    ObjectControl(Animals_Mid_Thrid[0], Animals_Mid_Thrid[1], Animals_Mid_Thrid[2], frame[0].transform, frame[1].transform, frame[2].transform, true, -115);
                    frame[1].GetComponent<Button>().Select();
                    finger.SetActive(true);
                    break;
            }
        }

        //物体的位置控制
        public void ObjectControl(GameObject _ob1, GameObject _ob2, GameObject _ob3, Transform _obPos1, Transform _obPos2, Transform _obPos3, bool _conditionOne = false, float _conditiontwo = 0)
        {
            // Activates three objects, parents each to the matching transform, and places it at
            // that transform's origin, or lower by _conditiontwo when _conditionOne is set.
            _ob1.SetActive(true);
            _ob2.SetActive(true);
            _ob3.SetActive(true);
            // Reparenting makes each animal move with its lane or frame transform.
            _ob1.transform.parent = _obPos1;
            _ob2.transform.parent = _obPos2;
            _ob3.transform.parent = _obPos3;
            if (_conditionOne)
            {
                _ob1.transform.localPosition = Vector3.zero + new Vector3(0, _conditiontwo, 0);
                _ob2.transform.localPosition = Vector3.zero + new Vector3(0, _conditiontwo, 0);
                _ob3.transform.localPosition = Vector3.zero + new Vector3(0, _conditiontwo, 0);
            }
            else
            {
                _ob1.transform.localPosition = Vector3.zero;
                _ob2.transform.localPosition = Vector3.zero;
                _ob3.transform.localPosition = Vector3.zero;
            }
        }

        //角色行走的控制方法
        public void MoveRunner()
        {
            // Runs each frame once the countdown ends, until GameResultHadle clears beginRun.
            if (!beginRun)
            {
                return;
            }
            // The player's lane reaching its end decides the race at once, whatever the other
            // lanes are doing.
            if (this.objectAutributControls[1].isEndPos)
            {
                GameResultHadle();
                return;
            }
            else
            {
                // The guard compares runerThirdSpeed, not the player's speed, with bgSpeed; when
                // it is negative, lane 1 is not moved this frame.
                if (runerThirdSpeed - bgSpeed < 0)
                {

                }
                else
                {
                    // Negative x is forward. While bgSpeed equals the player's speed, the step is
                    // 0 and the player holds position while the background scrolls.
                    animalsStartPos[1].transform.Translate(-0.1f * (runerSecondSpeed - bgSpeed) * Time.deltaTime, 0, 0);
                }
            }
            if (!this.objectAutributControls[0].isEndPos)
            {
                animalsStartPos[0].transform.Translate(-0.1f * (runerFristSpeed - bgSpeed) * Time.deltaTime, 0, 0);
            }
            else
            {
                // The flag makes the idle animation start only on the first frame after the lane
                // ends.
                if (!firstObjIsEndPos)
                {
                    firstObjIsEndPos = true;
                    RunerAnimation_Idel(0);
                }
            }
            if (!this.objectAutributControls[2].isEndPos)
            {
                animalsStartPos[2].transform.Translate(-0.1f * (runerThirdSpeed - bgSpeed) * Time.deltaTime, 0, 0);
            }
            else
            {
                if (!thridObjIsEndPos)
                {
                    thridObjIsEndPos = true;
                    RunerAnimation_Idel(2);
                }
            }
            // Every frame, the speed becomes 20 plus the bonus until it reaches the cap. For
            // example, with a bonus of 25 and a cap of 42, it goes 20, 45, 42 and then stays at
            // 42; with a cap of 50, it stays at 45.
            if (runerFristSpeed < runerFristMaxSpeed)
            {
                runerFristSpeed = runerOriginalSpeed + runerFristAddSpeed;
            }
            else
            {
                runerFristSpeed = runerFristMaxSpeed;
            }
            if (runerThirdSpeed < runerThirdMaxSpeed)
            {
                runerThirdSpeed = runerOriginalSpeed + runerThridAddSpeed;
            }
            else
            {
                runerThirdSpeed = runerThirdMaxSpeed;
            }
        }

        //背景的方法控制
        public void MoveBG()
        {
            // Once the player's lane has moved past x 2, the background takes the player's speed.
            if (animalsStartPos[1].transform.localPosition.x < 2 && bgLoopTimes < 10)
            {
                bgSpeed = runerSecondSpeed;
            }
            if (bgLoopTimes < 9)
            {
                // A zero bgSpeed means the player has not yet reached the scroll point, so
                // scrolling stays off until the check above starts it.
                if (!bgSpeed.Equals(0))
                {
                    bgSpeed = runerSecondSpeed;
                }
                // Two images leapfrog: whichever passes x 1280 jumps back to -1280, and each jump
                // counts as one loop.
                bgImages[0].transform.Translate(0.1f * bgSpeed * Time.deltaTime, 0, 0);
                bgImages[1].transform.Translate(0.1f * bgSpeed * Time.deltaTime, 0, 0);
                if (bgImages[0].transform.localPosition.x > 1280)
                {
                    bgImages[0].transform.localPosition = new Vector3(-1280, 0, 0);
                    bgLoopTimes++;
                }
                if (bgImages[1].transform.localPosition.x > 1280)
                {
                    bgImages[1].transform.localPosition = new Vector3(-1280, 0, 0);
                    bgLoopTimes++;
                }
            }
            else
            {
                // After nine loops, all three images scroll until the third, which starts at
                // -3800, reaches x 0.
                if (bgImages[2].transform.localPosition.x < 0)
                {
                    bgImages[0].transform.Translate(0.1f * bgSpeed * Time.deltaTime, 0, 0);
                    bgImages[1].transform.Translate(0.1f * bgSpeed * Time.deltaTime, 0, 0);
                    bgImages[2].transform.Translate(0.1f * bgSpeed * Time.deltaTime, 0, 0);
                    // Lanes that have finished are carried with the background so they keep their
                    // place on the track.
                    if (objectAutributControls[0].isEndPos)
                    {
                        animalsStartPos[0].transform.Translate(0.1f * bgSpeed * Time.deltaTime, 0, 0);
                    }

                    if (objectAutributControls[2].isEndPos)
                    {
                        animalsStartPos[2].transform.Translate(0.1f * bgSpeed * Time.deltaTime, 0, 0);
                    }
                }
                else
                {
                    // Stopping bgSpeed makes the player's lane move by its full speed in
                    // MoveRunner toward its end.
                    bgSpeed = 0;
                    bgImages[2].transform.localPosition = Vector3.zero;
                }
            }
        }

        //播放角色行走的动画
        public void RunerAnimation()
        {
            // Starts the looping pao animation on all three racers of the current round.
            switch (curGameIndex)
            {
                case 0:
                    for (int i = 0; i < Animals_Right_First.Length; i++)
                    {
                        Animals_Right_First[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "pao", true);
                    }
                    break;
                case 1:
                    for (int i = 0; i < Animals_Right_Seconde.Length; i++)
                    {
                        Animals_Right_Seconde[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "pao", true);
                    }
                    break;
                case 2:
                    for (int i = 0; i < Animals_Right_Thrid.Length; i++)
                    {
                        Animals_Right_Thrid[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "pao", true);
                    }
                    break;
            }
        }

        //到达终点的动画，idel
        public void RunerAnimation_Idel(int _objIndex)
        {
            // Switches the animal in the given lane to the looping daiji animation; every round
            // uses the same call.
            switch (curGameIndex)
            {
                case 0:
                    animalsStartPos[_objIndex].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    break;
                case 1:
                    animalsStartPos[_objIndex].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    break;
                case 2:
                    animalsStartPos[_objIndex].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    break;
            }
        }

        /// <summary>
        /// Reads each lane's ObjectAutributControl from the animal now parented under it.
        /// </summary>
        public void GetObjectAutributControls()
        {
            for (int i = 0; i < animalsStartPos.Length; i++)
            {
                objectAutributControls[i] = animalsStartPos[i].GetComponentInChildren<ObjectAutributControl>();
            }
        }

        //数据控制
        public void EnergyObjBorn(Vector3 _vector3)
        {
            // Random.Range(0, 4) gives 0 to 3, and values above 1 become 2, so sprite 0 and sprite
            // 1 each have a one-in-four chance and sprite 2 has a one-in-two chance.
            int curType = Random.Range(0, 4);
            if (curType > 1)
            {
                curType = 2;
            }
            // The clone is put under energyObjParent at the given local position with unit scale.
            var obj = Instantiate(engerObj);
            obj.transform.parent = energyObjParent;
            obj.transform.localPosition = _vector3;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<Image>().sprite = speedTips[curType];
            // Naming the clone after its sprite is what lets the Enter handler tell jiasu, jiansu
            // and kong apart.
            obj.name = obj.GetComponent<Image>().sprite.name;
            energyObjList.Add(obj);
        }

        public void EnergyObjBorn_Two()
        {
            // A draw from 0 to 99: below 15 gives sprite 0 (15 percent), 15 to 30 gives sprite 1
            // (16 percent), and above 30 gives sprite 2 (69 percent).
            int curTypeTwo = Random.Range(0, 100);
            if (curTypeTwo < 15)
            {
                curTypeTwo = 0;
            }
            else if (curTypeTwo > 30)
            {
                curTypeTwo = 2;
            }
            else
            {
                curTypeTwo = 1;
            }
            var objTwo = Instantiate(engerObj);
            objTwo.transform.parent = energyObjParent;
            objTwo.transform.localPosition = new Vector3(665, -293, 0);
            objTwo.transform.localScale = Vector3.one;
            objTwo.GetComponent<Image>().sprite = speedTips[curTypeTwo];
            objTwo.name = objTwo.GetComponent<Image>().sprite.name;
            energyObjList.Add(objTwo);
        }

        public void StopEnergyObjBorn()
        {
            // CancelInvoke with no name stops every pending Invoke on this component: spawning,
            // the speed decay and the run sound.
            CancelInvoke();
        }

        public void AutoReducePlaySpeed()
        {
            // ReducePlaySpeed runs now and then every two seconds.
            InvokeRepeating("ReducePlaySpeed", 0, 2);
        }

        private void ReducePlaySpeed()
        {
            // Above 20, the speed loses a fifth, so 25.6 becomes 20.48 and then 16.384; at 20 or
            // below it is set back to 20.
            if (runerSecondSpeed > runerOriginalSpeed)
            {
                runerSecondSpeed = runerSecondSpeed - 0.2f * runerSecondSpeed ;
            }
            else
            {
                runerSecondSpeed = runerOriginalSpeed;
            }
        }

        //判断游戏结果
        public void GameResultHadle()
        {
            // Runs once per race, because clearing beginRun stops MoveRunner from calling it
            // again.
            StopRunSound();
            // The player counts as first unless lane 0 or lane 2 had already finished.
            playerIsFrist = true;
            if (!secondObjIsEndPos)
            {
                secondObjIsEndPos = true;
                RunerAnimation_Idel(1);
            }
            if (!firstObjIsEndPos)
            {
                firstObjIsEndPos = true;
                RunerAnimation_Idel(0);
            }
            else
            {
                playerIsFrist = false;
            }
            if (!thridObjIsEndPos)
            {
                thridObjIsEndPos = true;
                RunerAnimation_Idel(2);
            }
            else
            {
                playerIsFrist = false;
            }
            // Clearing both flags stops lane movement and finger tracking until ResetGame.
            beginRun = false;
            isGameStart = false;
            // A loss repeats the same round, because curGameIndex only rises on a win.
            if (!playerIsFrist)
            {
                Debug.Log("玩家不是第一名");
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L2FailLevel", false, 1f);
                ErrorCount++;
                StartCoroutine(DelayHandleAction(3f, () =>
                {
                    correctEffect.SetActive(true);
                    correctEffect.GetComponent<DOTweenAnimation>().DOPlay();
                }, () =>
                {
                    correctEffect.SetActive(false);
                }));
            }
            else
            {
                Debug.Log("玩家是第一名");
                victoryColoured.SetActive(true);
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L2Caidai", false, 1f);
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L2PassLevel", false, 1f);
                victoryColoured.GetComponent<ParticleSystem>().Play();
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
                CurrectCount++;
                // A win moves on to the next round.
                curGameIndex++;
                StartCoroutine(DelayHandleAction(3f, () =>
                {
                    rightEffect.SetActive(true);
                    rightEffect.GetComponent<DOTweenAnimation>().DOPlay();
                }, () =>
                {
                    rightEffect.SetActive(false);
                }));
            }
            // In PK mode, NextGame is called with Lose 1.5 seconds after every result.
            StartCoroutine(DelayQuiteGamePK());
            // Above 2 means all three rounds are won: the game ends with a win report instead of a
            // reset.
            if (curGameIndex > 2)
            {
                victoryColoured.SetActive(true);
                victoryColoured.GetComponent<ParticleSystem>().Play();
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
                StartCoroutine(DelayHandleAction(3f, () =>
                {

                }, () =>
                {
                    victoryColoured.GetComponent<ParticleSystem>().Stop();
                    victoryColoured.SetActive(false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectPKWin", false, 1f);
                    // The score is sent only outside PK mode; PkDelayGameOver is called either
                    // way.
                    if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
                    {
                        GameOverSendScore();
                    }
                    SingletonMono<PkQuestionMgr>.Instance.PkDelayGameOver(PkResultTypeEnum.Win, 1.5f);
                }));
                Debug.Log("游戏结束");
            }
            else
            {
                // Otherwise the board is rebuilt three seconds later, after the result effects are
                // hidden.
                StartCoroutine(DelayHandleAction(3f, () =>
                {

                }, () =>
                {
                    ResetGame();
                }));
            }
        }

        //reset方法控制
        public void ResetGame()
        {
            // Restores the state StartGame expects: speeds at 20, flags cleared, track and lanes
            // at their start positions, all animals parked and hidden, timers cancelled.
            victoryColoured.GetComponent<ParticleSystem>().Stop();
            victoryColoured.SetActive(false);
            beginRun = false;
            firstObjIsEndPos = false;
            secondObjIsEndPos = false;
            thridObjIsEndPos = false;
            playerIsFrist = false;
            isGameStart = true;
            isOperationPash = false;
            finger.SetActive(false);
            runerFristSpeed = 20;
            runerSecondSpeed = 20;
            runerThirdSpeed = 20;
            runerFristMaxSpeed = 20;
            runerSecondMaxSpeed = 20;
            runerThirdMaxSpeed = 20;
            runerOriginalSpeed = 20;
            runerFristAddSpeed = 0;
            runerSecondAddSpeed = 0;
            runerThridAddSpeed = 0;
            // Spawned energy objects from the last race are removed before the new one.
            DestoryObj();
            // The controls of the last race's lane animals are cleared so the next race starts
            // with no finished lane and no player.
            for (int i = 0; i < objectAutributControls.Length; i++)
            {
                objectAutributControls[i].isEndPos = false;
                objectAutributControls[i].isPlayer = false;
            }
            // Background start layout: first image at 0, second at -1280 and third at -3800,
            // matching the values MoveBG tests.
            bgImages[0].transform.localPosition = new Vector3(0, 0, 0);
            bgImages[1].transform.localPosition = new Vector3(-1280, 0, 0);
            bgImages[2].transform.localPosition = new Vector3(-3800, 0, 0);
            animalsStartPos[0].localPosition = new Vector3(510, 89, 0);
            animalsStartPos[1].localPosition = new Vector3(510, -49, 0);
            animalsStartPos[2].localPosition = new Vector3(510, -178, 0);
            // Every animal of every round goes back under objIniParent, hidden, so StartGame and
            // ViewChooseFrame can place the next set.
            for (int i = 0; i < 3; i++)
            {
                Animals_Right_First[i].transform.parent = objIniParent;
                Animals_Right_Seconde[i].transform.parent = objIniParent;
                Animals_Right_Thrid[i].transform.parent = objIniParent;
                Animals_Right_First[i].SetActive(false);
                Animals_Right_Seconde[i].SetActive(false);
                Animals_Right_Thrid[i].SetActive(false);
                Animals_Mid_First[i].transform.parent = objIniParent;
                Animals_Mid_Second[i].transform.parent = objIniParent;
                Animals_Mid_Thrid[i].transform.parent = objIniParent;
                Animals_Mid_First[i].SetActive(false);
                Animals_Mid_Second[i].SetActive(false);
                Animals_Mid_Thrid[i].SetActive(false);
            }
            operationControl.SetActive(false);
            StopEnergyObjBorn();
            // The cancel must come before StartGame, or it would also cancel the ViewChooseFrame
            // that StartGame schedules.
            CancelInvoke();
            StartGame();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Spawned energy objects are destroyed with the panel.
            DestoryObj();
        }

        public void DestoryObj()
        {
            // Destroys every spawned energy object and empties the list, then unloads assets that
            // are no longer referenced.
            for (int i = 0; i < energyObjList.Count; i++)
            {
                Destroy(energyObjList[i]);
                energyObjList[i] = null;
            }
            energyObjList.Clear();
            Resources.UnloadUnusedAssets();
        }

        public void ChangeShader()
        {
            // Each particle renderer using this mobile shader gets it reassigned from Shader.Find
            // by the same name.
            foreach (var particle in particles)
            {
                Renderer thisRenderer = particle.GetComponent<Renderer>();
                string shaderName = thisRenderer.material.shader.name;
                if (shaderName == "Mobile/Particles/Alpha Blended")
                {
                    thisRenderer.material.shader = Shader.Find(shaderName);
                }
            }
        }

        public void PlayRunSound_InReap()
        {
            // The run sound plays now and then every 1.2 seconds until StopRunSound or a
            // CancelInvoke.
            InvokeRepeating("PlayRunSound",0,1.2f);
        }

        public void PlayRunSound()
        {
            // The clip depends on the player's animal: laohu_spine and shizi_spine share one clip,
            // and all other animals use the other.
            if (midAnimals.name.Equals("laohu_spine")|| midAnimals.name.Equals("shizi_spine"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L2laohu_Shizi", false, 1f);
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L2Ma_lu_lingyang", false, 1f);
            }
        }

        public void StopRunSound()
        {
            // Cancels only this repeat, so spawning and the speed decay keep running until
            // ResetGame.
            CancelInvoke("PlayRunSound");
        }

        private IEnumerator DelayQuiteGamePK()
        {
            // Waits 1.5 scaled seconds, so a pause also delays it.
            yield return new WaitForSeconds(1.5f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }
    }
}
