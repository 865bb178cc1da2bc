/*
 * Runs a three-level route puzzle on a 3x3 grid of cells numbered 0 to 8. A car follows a fixed
 * cell order and stops at randomly covered cells until the player picks the right road piece with
 * one of three buttons. Start builds the wrong-answer tables and starts the intro, whose coroutine
 * calls RepeatGame; RepeatGame shows the level's map through ActiveObject, then draws covers and
 * answers through ActiveMask and AnswerEveryKind. Each press goes to AnswerQuestion, which either
 * drives the car to the next cover through AnimTrans or shows a wrong piece; currentMask,
 * currentQuestion, answerPoints and tAnswer carry the level's state between these calls. When a
 * level's last cover is cleared, DelayToChangGame advances gameIndex and starts the next level, or
 * sends the score after level 2.
 */
using DG.Tweening;
using ETHotfix;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SolmeLia;
using Random = UnityEngine.Random;

namespace SolmeLia
{
    public class GamePrimaryT6L2 : GameBasePanel
    {
        /// <summary>
        /// Level index 0–2. It selects T0, T1 or T2 and the first dimension of tAnswer; it stays -1
        /// until GetGamePlayInfo sets it during Start, and reaching 3 in DelayToChangGame ends the
        /// game.
        /// </summary>
        private int gameIndex = -1;
        /// <summary>
        /// Map variant, a (0) or b (1), used for every level. It indexes T0/T1/T2, picks between
        /// the a and b route lists and tables, and must match a WrongInfoClass.randomMap for a
        /// wrong answer to show a piece.
        /// </summary>
        private int randomValue = 1;

        /// <summary>
        /// Set from DataMgr in GetGamePlayInfo; Review and every day-task mode collapse to DayTask,
        /// and only Pk keeps its own value.
        /// </summary>
        private GamePlayModeEnum currentMode = GamePlayModeEnum.DayTask;

        /// <summary>
        /// Correct button per question as tAnswer[level, question]: 0, 1 or 2 for the left, center
        /// and right buttons, copied from the level's Point table by AnswerEveryKind. Three rows of
        /// three fit three levels with at most three covers each; Update also reads it to choose
        /// which button pulses as a hint.
        /// </summary>
        [NonSerialized] public int[,] tAnswer = new int[3, 3];

        public GameObject finger;
        /// <summary>
        /// Road pieces shown on a cover after a wrong answer. One object serves many cells, so
        /// showing it moves it under that cell's mask, and ActiveObject gathers all six back under
        /// hongban at each level start.
        /// </summary>
        public GameObject LeftUp, LeftDown, RightUp, RightDown, Vertical, HorizontalRoad;
        public GameObject SuccessMark, CorrectMark, WrongMark;
        public GameObject mengban;
        public GameObject housrse;
        public GameObject ButtonsRoot;
        public GameObject Background;
        public GameObject hongban;
        /// <summary>
        /// Correct button for each cell 0–8, one array per level variant, filled in Start. The
        /// value 4 marks a cell that is not on that variant's route; for example T0aPoint has 4 at
        /// cells 2, 3, 5 and 6, and none of these appears in T0a.
        /// </summary>
        public int[] T0aPoint, T0bPoint, T1aPoint, T1bPoint, T2aPoint, T2bPoint;
        public GameObject leftBtn, centerBtn, rightBtn;
        public GameObject startPosition, endPosition, car;

        /// <summary>
        /// T0, T1 and T2 each hold the two map variants of levels 0, 1 and 2, indexed by
        /// randomValue. mask holds one cover object per cell, indexed by cell number.
        /// </summary>
        public GameObject[] T0, T1, T2, mask;

        //No3_地平线
        private List<int> T0a = new List<int> {0, 1, 4, 7, 8};
        /// <summary>
        /// Each route list, like the one above it, gives the order in which the car visits cells on
        /// one map variant. Covers are drawn only from these lists, and AnswerQuestion and
        /// AnswerEveryKind turn cell numbers back into route positions with IndexOf on them.
        /// </summary>
        private List<int> T0b = new List<int> {0, 1, 4, 3, 6, 7, 8};

        //No4_地平线
        private List<int> T1a = new List<int> {0, 3, 4, 1, 2, 5, 8};
        private List<int> T1b = new List<int> {0, 3, 6, 7, 4, 5, 8};

        //No5_地平线
        private List<int> T2a = new List<int> {0, 1, 2, 5, 4, 3, 6, 7, 8};
        private List<int> T2b = new List<int> {0, 3, 6, 7, 4, 1, 2, 5, 8};

        /// <summary>
        /// Cells still covered in the current level, kept in route order. Element 0 is the cover
        /// currently being asked about, and AnswerQuestion removes it after each correct answer.
        /// </summary>
        public List<int> currentMask = new List<int>();
        /// <summary>
        /// Keyed by question index 0..n-1, with one entry for each cover whose answer is not 4.
        /// With the shown tables every drawn cell lies on its route, so Count equals the level's
        /// cover count (1, 2 or 3), and AnswerQuestion switches on that Count to pick the route.
        /// Both dictionaries are cleared once a level is finished.
        /// </summary>
        public Dictionary<int, GameObject[]> answerPoints = new Dictionary<int, GameObject[]>();
        public Dictionary<int, Vector3[]> answerRotations = new Dictionary<int, Vector3[]>();

        /// <summary>
        /// Cells covered in the current level. ActiveMask clears this list and AnswerEveryKind
        /// refills it.
        /// </summary>
        public List<int> ObstructPoints = new List<int>();

        /// <summary>
        /// Index of the cover being answered, used as the second index of tAnswer. It advances only
        /// on a correct answer and goes back to 0 when the level's last cover is cleared.
        /// </summary>
        private int currentQuestion;
        private List<WrongInfoClass> wrongInfoClasses;

        /// <summary>
        /// Wrong-answer table for one level and variant. celles has nine slots, one per cell, each
        /// with three entries indexed by button; an entry is the road piece to show when that
        /// button is pressed on that cell. For every route cell in the six tables, exactly the two
        /// buttons other than the correct one are filled; for example T0aPoint[0] is 1, so the
        /// first table fills celles[0] slots 0 and 2.
        /// </summary>
        class WrongInfoClass
        {
            public int gameindex;
            public int randomMap;
            public List<GameObject[]> celles;
        }

        /// <summary>
        /// True only after HideFinger has hidden the finger for a pause, so resuming shows the
        /// finger again only if the pause hid it.
        /// </summary>
        private bool hidenState;
        /// <summary>
        /// Seconds since the last hint or key click. It starts at -1, so the first hint comes about
        /// 11 seconds after a reset and then every 11 seconds while the player is idle.
        /// </summary>
        private float tipTime = -1;
        /// <summary>
        /// Number of waypoints in a level's final drive, endGo included. DelayToChangGame waits 0.5
        /// seconds per waypoint plus 2 seconds before it shows success.
        /// </summary>
        private int delayTimeChange;
        private bool canRecovery;
        /// <summary>
        /// Road piece currently shown for a wrong answer. OnSpineAnimCuoOver hides it, so it has to
        /// be set before that handler runs.
        /// </summary>
        private Transform currentWrongTip;
        /// <summary>
        /// True from the level's final correct answer until RepeatGame. It keeps canClick false
        /// after the last drive and blocks hints.
        /// </summary>
        private bool notClick;

        /// <summary>
        /// The button pressed last. RecoveryBtn selects it again after the buttons are re-enabled
        /// so keyboard and joystick focus returns to it, and RepeatGame clears it.
        /// </summary>
        private SelectBtn lastSelectBtn;

        /// <summary>
        /// Set by ActiveMask. From then on, Update shows the current map, hongban and the car again
        /// on every unpaused frame, undoing what its pause branch hid.
        /// </summary>
        private bool InGame;

        /// <summary>
        /// Gates the key and joystick clicks in Update. It is false by default and while the car
        /// moves, and it becomes true only when a drive sequence completes while notClick is false.
        /// </summary>
        private bool canClick;
        /// <summary>
        /// Set when the intro coroutine ends; only from then does Update advance timerCount and the
        /// hint timer.
        /// </summary>
        private bool timeToCount;
        private GameObject paseRemberObj;

        #region 展示动画

        /// <summary>
        /// The latest drive sequence built by AnimTrans; its start and completion callbacks lock
        /// and unlock clicking.
        /// </summary>
        private Sequence sequenceTrans;
        private GameObject startGo;
        /// <summary>
        /// Euler offset applied to the car with Transform.Rotate when a level restarts; FillCell
        /// sets it to 270 on Y. Rotate adds this to the current rotation rather than replacing it.
        /// </summary>
        private Vector3 startRoatation;
        /// <summary>
        /// Final waypoint and rotation appended to the last drive of every level; FillCell sets
        /// endRoatation to 360 on Y.
        /// </summary>
        public GameObject endGo;
        public Vector3 endRoatation;

        #region 每个方向铺的格子

        /// <summary>
        /// Waypoint objects assigned in the inspector for each cell (0–8) of each level variant;
        /// FillCell copies them into the T..Cell dictionaries. Null gaps are skipped. An array
        /// longer than three would index past its rotations, because each cell's rotations are
        /// three-element arrays.
        /// </summary>
        public GameObject[] t0aCell0, t0aCell1, t0aCell2, t0aCell3, t0aCell4, t0aCell5, t0aCell6, t0aCell7, t0aCell8;
        public GameObject[] t0bCell0, t0bCell1, t0bCell2, t0bCell3, t0bCell4, t0bCell5, t0bCell6, t0bCell7, t0bCell8;
        public GameObject[] t1aCell0, t1aCell1, t1aCell2, t1aCell3, t1aCell4, t1aCell5, t1aCell6, t1aCell7, t1aCell8;
        public GameObject[] t1bCell0, t1bCell1, t1bCell2, t1bCell3, t1bCell4, t1bCell5, t1bCell6, t1bCell7, t1bCell8;
        public GameObject[] t2aCell0, t2aCell1, t2aCell2, t2aCell3, t2aCell4, t2aCell5, t2aCell6, t2aCell7, t2aCell8;
        public GameObject[] t2bCell0, t2bCell1, t2bCell2, t2bCell3, t2bCell4, t2bCell5, t2bCell6, t2bCell7, t2bCell8;

        /// <summary>
        /// 按序
        /// </summary>
        public Dictionary<int, Vector3[]> t0aRCell = new Dictionary<int, Vector3[]>();

        public Dictionary<int, Vector3[]> t0bRCell = new Dictionary<int, Vector3[]>();
        public Dictionary<int, Vector3[]> t1aRCell = new Dictionary<int, Vector3[]>();
        public Dictionary<int, Vector3[]> t1bRCell = new Dictionary<int, Vector3[]>();
        public Dictionary<int, Vector3[]> t2aRCell = new Dictionary<int, Vector3[]>();
        public Dictionary<int, Vector3[]> t2bRCell = new Dictionary<int, Vector3[]>();

        /// <summary>
        /// Maps each cell number to its waypoint objects, one dictionary per level variant. Entries
        /// pair position by position with the matching lower-case RCell dictionary, which holds the
        /// car's Euler rotation for each waypoint.
        /// </summary>
        public Dictionary<int, GameObject[]> T0aCell = new Dictionary<int, GameObject[]>();
        public Dictionary<int, GameObject[]> T0bCell = new Dictionary<int, GameObject[]>();
        public Dictionary<int, GameObject[]> T1aCell = new Dictionary<int, GameObject[]>();
        public Dictionary<int, GameObject[]> T1bCell = new Dictionary<int, GameObject[]>();
        public Dictionary<int, GameObject[]> T2aCell = new Dictionary<int, GameObject[]>();
        public Dictionary<int, GameObject[]> T2bCell = new Dictionary<int, GameObject[]>();

        #endregion

        #endregion

        /// <summary>
        /// Waits one frame, then switches the listed materials to the shader named in shadername:
        /// the six road pieces, hongban's children, both variants of each level map, and the car's
        /// children. Reading .material gives each renderer its own material instance in Unity. For
        /// hongban and the car it walks direct children by index, as many as the MeshRenderers
        /// found under the object.
        /// </summary>
        private IEnumerator ReFillShader()
        {
            yield return null;
            string shadername = "Unlit/Transparent Cutout";
            LeftUp.GetComponent<MeshRenderer>().material.shader = Shader.Find(shadername);
            LeftDown.GetComponent<MeshRenderer>().material.shader = Shader.Find(shadername);
            RightUp.GetComponent<MeshRenderer>().material.shader = Shader.Find(shadername);
            RightDown.GetComponent<MeshRenderer>().material.shader = Shader.Find(shadername);
            Vertical.GetComponent<MeshRenderer>().material.shader = Shader.Find(shadername);
            HorizontalRoad.GetComponent<MeshRenderer>().material.shader = Shader.Find(shadername);
            MeshRenderer[] hongbanSubshaders = hongban.transform.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < hongbanSubshaders.Length; i++)
            {
                hongban.transform.GetChild(i).GetComponent<MeshRenderer>().material.shader = Shader.Find(shadername);
            }

            for (int i = 0; i < 2; i++)
            {
                T0[i].transform.GetComponent<MeshRenderer>().material.shader = Shader.Find(shadername);
                T1[i].transform.GetComponent<MeshRenderer>().material.shader = Shader.Find(shadername);
                T2[i].transform.GetComponent<MeshRenderer>().material.shader = Shader.Find(shadername);
            }

            MeshRenderer[] shaders = car.transform.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < shaders.Length; i++)
            {
                car.transform.GetChild(i).GetComponent<MeshRenderer>().material.shader = Shader.Find(shadername);
            }
        }

        /// <summary>
        /// Pause callback registered in Start. Pausing hides the finger and sets Time.timeScale to
        /// 0, which also stops scaled-time DOTween tweens and WaitForSeconds coroutines. Resuming
        /// restores scale 1 and shows the finger with its animation again, but only when this
        /// method had hidden it.
        /// </summary>
        private void HideFinger(bool isHide)
        {
            if (isHide)
            {
                hidenState = true;
                finger.SetActive(false);
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
                if (hidenState && !finger.activeSelf)
                {
                    hidenState = false;
                    finger.SetActive(true);
                    finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }
        }

        /// <summary>
        /// The Point arrays and wrong-answer tables are built before GetGamePlayInfo starts the
        /// intro. InitGo hides the scene objects and wires the buttons before the intro coroutine
        /// shows them 8 seconds later.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            StartCoroutine("ReFillShader");
            RegisterGetPauseEvent(HideFinger);

            // Correct button per cell: 0 left, 1 center, 2 right, 4 off the route. AnswerEveryKind
            // reads these through the covered cell numbers and copies them into tAnswer.
            T0aPoint = new[] {1, 2, 4, 4, 1, 4, 4, 0, 2};
            T0bPoint = new[] {1, 2, 4, 0, 2, 4, 0, 1, 2};
            T1aPoint = new[] {2, 2, 2, 0, 0, 1, 4, 4, 1};
            T1bPoint = new[] {2, 4, 4, 1, 2, 2, 0, 0, 1};
            T2aPoint = new[] {1, 1, 2, 0, 1, 2, 0, 1, 2};
            T2bPoint = new[] {2, 2, 2, 1, 1, 1, 0, 0, 1};

            // Six tables, one per level and variant (gameindex 0–2, randomMap 0–1). AnswerQuestion
            // scans all of them for the ones matching gameIndex and randomValue.
            wrongInfoClasses = new List<WrongInfoClass>();
            
            #region No3_地平线
            
            WrongInfoClass wrongInfoClass = new WrongInfoClass();
            wrongInfoClasses.Add(wrongInfoClass);
            wrongInfoClass.gameindex = 0;
            wrongInfoClass.randomMap = 0;
            wrongInfoClass.celles = new List<GameObject[]>();
            // All nine slots of three buttons start empty and only the entries assigned below are
            // filled; a wrong press is looked up at celles[currentMask[0]][answer].
            for (int i = 0; i < 9; i++)
                wrongInfoClass.celles.Add(new GameObject[3]);
            wrongInfoClass.celles[0][0] = LeftUp;
            wrongInfoClass.celles[0][2] = LeftDown;
            wrongInfoClass.celles[1][0] = LeftUp;
            wrongInfoClass.celles[1][1] = HorizontalRoad;
            wrongInfoClass.celles[4][0] = RightUp;
            wrongInfoClass.celles[4][2] = LeftUp;
            wrongInfoClass.celles[7][1] = Vertical;
            wrongInfoClass.celles[7][2] = LeftUp;
            wrongInfoClass.celles[8][0] = LeftUp;
            wrongInfoClass.celles[8][1] = HorizontalRoad;
            
            WrongInfoClass wrongInfoClass1 = new WrongInfoClass();
            wrongInfoClasses.Add(wrongInfoClass1);
            wrongInfoClass1.gameindex = 0;
            wrongInfoClass1.randomMap = 1;
            wrongInfoClass1.celles = new List<GameObject[]>();
            for (int i = 0; i < 9; i++)
                wrongInfoClass1.celles.Add(new GameObject[3]);
            wrongInfoClass1.celles[0][0] = LeftUp;
            wrongInfoClass1.celles[0][2] = LeftDown;
            wrongInfoClass1.celles[1][0] = LeftUp;
            wrongInfoClass1.celles[1][1] = HorizontalRoad;
            wrongInfoClass1.celles[3][1] = HorizontalRoad;
            wrongInfoClass1.celles[3][2] = RightUp;
            wrongInfoClass1.celles[4][0] = RightUp;
            wrongInfoClass1.celles[4][1] = Vertical;
            wrongInfoClass1.celles[6][1] = Vertical;
            wrongInfoClass1.celles[6][2] = LeftUp;
            wrongInfoClass1.celles[7][0] = LeftUp;
            wrongInfoClass1.celles[7][2] = LeftDown;
            wrongInfoClass1.celles[8][0] = LeftUp;
            wrongInfoClass1.celles[8][1] = HorizontalRoad;
            
            #endregion

            #region No4_地平线
            
            // Level 1 follows the same rule against T1aPoint and T1bPoint. For example,
            // T1aPoint[3] is 0, so cell 3 in the next table fills buttons 1 and 2.
            WrongInfoClass wrongInfoClass2 = new WrongInfoClass();
            wrongInfoClasses.Add(wrongInfoClass2);
            wrongInfoClass2.gameindex = 1;
            wrongInfoClass2.randomMap = 0;
            wrongInfoClass2.celles = new List<GameObject[]>();
            for (int i = 0; i < 9; i++)
                wrongInfoClass2.celles.Add(new GameObject[3]);
            wrongInfoClass2.celles[0][0] = LeftUp;
            wrongInfoClass2.celles[0][1] = HorizontalRoad;
            wrongInfoClass2.celles[1][0] = LeftDown;
            wrongInfoClass2.celles[1][1] = Vertical;
            wrongInfoClass2.celles[2][0] = LeftUp;
            wrongInfoClass2.celles[2][1] = HorizontalRoad;
            wrongInfoClass2.celles[3][1] = Vertical;
            wrongInfoClass2.celles[3][2] = LeftUp;
            wrongInfoClass2.celles[4][1] = HorizontalRoad;
            wrongInfoClass2.celles[4][2] = LeftDown;
            wrongInfoClass2.celles[5][0] = RightUp;
            wrongInfoClass2.celles[5][2] = LeftUp;
            wrongInfoClass2.celles[8][0] = RightUp;
            wrongInfoClass2.celles[8][2] = LeftUp;
            
            WrongInfoClass wrongInfoClass3 = new WrongInfoClass();
            wrongInfoClasses.Add(wrongInfoClass3);
            wrongInfoClass3.gameindex = 1;
            wrongInfoClass3.randomMap = 1;
            wrongInfoClass3.celles = new List<GameObject[]>();
            for (int i = 0; i < 9; i++)
                wrongInfoClass3.celles.Add(new GameObject[3]);
            wrongInfoClass3.celles[0][0] = LeftUp;
            wrongInfoClass3.celles[0][1] = HorizontalRoad;
            wrongInfoClass3.celles[3][0] = RightUp;
            wrongInfoClass3.celles[3][2] = LeftUp;
            wrongInfoClass3.celles[4][0] = LeftDown;
            wrongInfoClass3.celles[4][1] = Vertical;
            wrongInfoClass3.celles[5][0] = LeftUp;
            wrongInfoClass3.celles[5][1] = HorizontalRoad;
            wrongInfoClass3.celles[6][1] = Vertical;
            wrongInfoClass3.celles[6][2] = LeftUp;
            wrongInfoClass3.celles[7][1] = HorizontalRoad;
            wrongInfoClass3.celles[7][2] = LeftDown;
            wrongInfoClass3.celles[8][0] = RightUp;
            wrongInfoClass3.celles[8][2] = LeftUp;
            
            #endregion

            #region No5_地平线
            
            // Level 2 covers all nine cells on both variants. For example, T2aPoint[4] is 1, so
            // cell 4 in the next table fills buttons 0 and 2.
            WrongInfoClass wrongInfoClass4 = new WrongInfoClass();
            wrongInfoClasses.Add(wrongInfoClass4);
            wrongInfoClass4.gameindex = 2;
            wrongInfoClass4.randomMap = 0;
            wrongInfoClass4.celles = new List<GameObject[]>();
            for (int i = 0; i < 9; i++)
                wrongInfoClass4.celles.Add(new GameObject[3]);
            wrongInfoClass4.celles[0][0] = LeftUp;
            wrongInfoClass4.celles[0][2] = LeftDown;
            wrongInfoClass4.celles[1][0] = LeftUp;
            wrongInfoClass4.celles[1][2] = LeftDown;
            wrongInfoClass4.celles[2][0] = LeftUp;
            wrongInfoClass4.celles[2][1] = HorizontalRoad;
            wrongInfoClass4.celles[3][1] = HorizontalRoad;
            wrongInfoClass4.celles[3][2] = RightUp;
            wrongInfoClass4.celles[4][0] = RightDown;
            wrongInfoClass4.celles[4][2] = RightUp;
            wrongInfoClass4.celles[5][0] = RightUp;
            wrongInfoClass4.celles[5][1] = Vertical;
            wrongInfoClass4.celles[6][1] = Vertical;
            wrongInfoClass4.celles[6][2] = LeftUp;
            wrongInfoClass4.celles[7][0] = LeftDown;
            wrongInfoClass4.celles[7][2] = LeftUp;
            wrongInfoClass4.celles[8][0] = LeftUp;
            wrongInfoClass4.celles[8][1] = HorizontalRoad;
            
            WrongInfoClass wrongInfoClass5 = new WrongInfoClass();
            wrongInfoClasses.Add(wrongInfoClass5);
            wrongInfoClass5.gameindex = 2;
            wrongInfoClass5.randomMap = 1;
            wrongInfoClass5.celles = new List<GameObject[]>();
            for (int i = 0; i < 9; i++)
                wrongInfoClass5.celles.Add(new GameObject[3]);
            wrongInfoClass5.celles[0][0] = LeftUp;
            wrongInfoClass5.celles[0][1] = HorizontalRoad;
            wrongInfoClass5.celles[1][0] = LeftDown;
            wrongInfoClass5.celles[1][1] = Vertical;
            wrongInfoClass5.celles[2][0] = LeftUp;
            wrongInfoClass5.celles[2][1] = HorizontalRoad;
            wrongInfoClass5.celles[3][0] = RightUp;
            wrongInfoClass5.celles[3][2] = LeftUp;
            wrongInfoClass5.celles[4][0] = RightDown;
            wrongInfoClass5.celles[4][2] = LeftDown;
            wrongInfoClass5.celles[5][0] = RightUp;
            wrongInfoClass5.celles[5][2] = LeftUp;
            wrongInfoClass5.celles[6][1] = Vertical;
            wrongInfoClass5.celles[6][2] = LeftUp;
            wrongInfoClass5.celles[7][1] = HorizontalRoad;
            wrongInfoClass5.celles[7][2] = LeftDown;
            wrongInfoClass5.celles[8][0] = RightUp;
            wrongInfoClass5.celles[8][2] = LeftUp;

            #endregion

            GetGamePlayInfo();

            InitGo();

            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
        }

        /// <summary>
        /// Hides the play objects until GameCoroutine shows them, hooks each button to its click
        /// handler, and parks the car at the start marker. Start is the only caller, so the
        /// handlers are added once.
        /// </summary>
        private void InitGo()
        {
            if (housrse.activeSelf)
                housrse.SetActive(false);
            if (ButtonsRoot.activeSelf)
                ButtonsRoot.SetActive(false);
            if (hongban.activeSelf)
                hongban.SetActive(false);
            if (car.activeSelf)
                car.SetActive(false);
            if (SuccessMark.activeSelf)
                SuccessMark.SetActive(false);
            leftBtn.GetComponent<SelectBtn>().AddClickEvent(OnLeftAnswerClick);
            centerBtn.GetComponent<SelectBtn>().AddClickEvent(OnCenterAnswerClick);
            rightBtn.GetComponent<SelectBtn>().AddClickEvent(OnRightAnswerClick);
            car.transform.position = startPosition.transform.position;
        }

        /// <summary>
        /// Disabling the SelectBtn components also makes Update ignore key presses, because Update
        /// returns early for a disabled selected button.
        /// </summary>
        private void ForbidAllBtn()
        {
            Debug.Log("禁用所有按钮");
            leftBtn.GetComponent<SelectBtn>().enabled = false;
            centerBtn.GetComponent<SelectBtn>().enabled = false;
            rightBtn.GetComponent<SelectBtn>().enabled = false;
        }

        /// <summary>
        /// Re-enables all three buttons. The parameter hides the field of the same name; a non-null
        /// button is selected again so navigation resumes from it.
        /// </summary>
        private void RecoveryBtn(SelectBtn lastSelectBtn)
        {
            leftBtn.GetComponent<SelectBtn>().enabled = true;
            centerBtn.GetComponent<SelectBtn>().enabled = true;
            rightBtn.GetComponent<SelectBtn>().enabled = true;
            if (lastSelectBtn != null)
            {
                Debug.Log("恢复按钮  lastSelectBtn: " + lastSelectBtn.gameObject.name);
                lastSelectBtn.Select();
            }
        }

        /// <summary>
        /// Compares the pressed button index with tAnswer for the current level and question. A
        /// right answer builds the car's next leg from the route list, uncovers the front cell,
        /// advances currentQuestion and starts AnimTrans. The leg runs from the front cover up to,
        /// but not including, the next cover, or to the end of the route for the last one. A wrong
        /// answer shows the piece for that cell and button, and currentQuestion stays put so the
        /// same cover is asked again.
        /// </summary>
        private void AnswerQuestion(int answer)
        {
            // The buttons stay disabled until the drive completes (OnAnimOverState) or the wrong
            // mark's animation ends (OnSpineAnimCuoOver).
            ForbidAllBtn();
            if (answer == tAnswer[gameIndex, currentQuestion])
            {
                currectCount++;
                if (!CorrectMark.activeSelf)
                {
                    CorrectMark.SetActive(true);
                    // The completion handler hides the mark again. This animation uses track 0;
                    // the wrong and success marks use tracks 1 and 2.
                    CorrectMark.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dui", false);
                    CorrectMark.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete += OnSpineAnimDuiOver;
                    CorrectMark.transform.GetComponent<SkeletonGraphic>().DOPlay();
                }

                Debug.Log("答题正确");
                SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                List<GameObject> gameObjects = new List<GameObject>();
                List<Vector3> v3 = new List<Vector3>();
                // answerPoints.Count identifies the level: 1 cover for level 0, 2 for level 1, 3
                // for level 2, as set up by ActiveMask. The inner branches then depend on how many
                // covers remain in currentMask.
                switch (answerPoints.Count)
                {
                    // Level 0 has one cover, so its leg runs to the end of the route. Example with
                    // T0a {0,1,4,7,8} and the cover at cell 4: IndexOf gives 2, so cells 4, 7 and
                    // 8 contribute waypoints.
                    case 1:
                        //add 最后终点
                        if (randomValue == 0)
                        {
                            int sequenceCell00 = T0a.IndexOf(currentMask[0]);
                            for (int i = sequenceCell00; i < T0a.Count; i++)
                            {
                                for (int j = 0; j < T0aCell[T0a[i]].Length; j++)
                                {
                                    // Null waypoint slots are skipped, and a rotation is added
                                    // only together with its object, so gameObjects and v3 keep
                                    // the same length and AnimTrans pairs move i with rotation i.
                                    if (T0aCell[T0a[i]][j] != null)
                                    {
                                        gameObjects.Add(T0aCell[T0a[i]][j]);
                                        v3.Add(t0aRCell[T0a[i]][j]);
                                    }
                                }
                            }

                            // The cover is hidden and removed only after its leg is built, because
                            // the leg is computed from currentMask[0].
                            mask[currentMask[0]].SetActive(false);
                            currentMask.RemoveAt(0);
                        }
                        else if (randomValue == 1)
                        {
                            int sequenceCell01 = T0b.IndexOf(currentMask[0]);
                            for (int i = sequenceCell01; i < T0b.Count; i++)
                            {
                                for (int j = 0; j < T0bCell[T0b[i]].Length; j++)
                                {
                                    if (T0bCell[T0b[i]][j] != null)
                                    {
                                        gameObjects.Add(T0bCell[T0b[i]][j]);
                                        v3.Add(t0bRCell[T0b[i]][j]);
                                    }
                                }
                            }

                            mask[currentMask[0]].SetActive(false);
                            currentMask.RemoveAt(0);
                        }

                        break;
                    case 2:
                        if (randomValue == 0)
                        {
                            // With one cover left, the car drives from it to the end of the route.
                            if (currentMask.Count == 1)
                            {
                                int sequenceCell10 = T1a.IndexOf(currentMask[0]);
                                for (int i = sequenceCell10; i < T1a.Count; i++)
                                {
                                    for (int j = 0; j < T1aCell[T1a[i]].Length; j++)
                                    {
                                        if (T1aCell[T1a[i]][j] != null)
                                        {
                                            gameObjects.Add(T1aCell[T1a[i]][j]);
                                            v3.Add(t1aRCell[T1a[i]][j]);
                                        }
                                    }
                                }

                                Debug.Log("问题二回答正确 还有点数 " + gameObjects.Count);
                                mask[currentMask[0]].SetActive(false);
                                currentMask.RemoveAt(0);
                            }
                            else if (currentMask.Count == 2)
                            {
                                // With two covers left, the car drives from the first cover up to
                                // the second and stops short of it. Example with T1a
                                // {0,3,4,1,2,5,8} and covers at cells 3 and 5: IndexOf gives 1 and
                                // 5, so cells 3, 4, 1 and 2 are driven and the car waits before
                                // cell 5.
                                int sequenceCell10 = T1a.IndexOf(currentMask[0]);
                                int sequenceCell11 = T1a.IndexOf(currentMask[1]);

                                for (int i = sequenceCell10; i < sequenceCell11; i++)
                                {
                                    for (int j = 0; j < T1aCell[T1a[i]].Length; j++)
                                    {
                                        if (T1aCell[T1a[i]][j] != null)
                                        {
                                            gameObjects.Add(T1aCell[T1a[i]][j]);
                                            v3.Add(t1aRCell[T1a[i]][j]);
                                        }
                                    }
                                }

                                Debug.Log("问题一回答正确, 还有点数 " + gameObjects.Count);
                                foreach (var VARIABLE in gameObjects)
                                {
                                    Debug.Log(VARIABLE.transform.localPosition);
                                }

                                mask[currentMask[0]].SetActive(false);
                                currentMask.RemoveAt(0);
                            }
                        }
                        else if (randomValue == 1)
                        {
                            if (currentMask.Count == 1)
                            {
                                int sequenceCell11 = T1b.IndexOf(currentMask[0]);
                                for (int i = sequenceCell11; i < T1b.Count; i++)
                                {
                                    for (int j = 0; j < T1bCell[T1b[i]].Length; j++)
                                    {
                                        if (T1bCell[T1b[i]][j] != null)
                                        {
                                            gameObjects.Add(T1bCell[T1b[i]][j]);
                                            v3.Add(t1bRCell[T1b[i]][j]);
                                        }
                                    }
                                }

                                Debug.Log("问题二回答正确 还有点数 " + gameObjects.Count);
                                mask[currentMask[0]].SetActive(false);
                                currentMask.RemoveAt(0);
                            }
                            else if (currentMask.Count == 2)
                            {
                                int sequenceCell11 = T1b.IndexOf(currentMask[0]);
                                int sequenceCell12 = T1b.IndexOf(currentMask[1]);
                                for (int i = sequenceCell11; i < sequenceCell12; i++)
                                {
                                    for (int j = 0; j < T1bCell[T1b[i]].Length; j++)
                                    {
                                        if (T1bCell[T1b[i]][j] != null)
                                        {
                                            gameObjects.Add(T1bCell[T1b[i]][j]);
                                            v3.Add(t1bRCell[T1b[i]][j]);
                                        }
                                    }
                                }

                                Debug.Log("问题一回答正确, 还有点数 " + gameObjects.Count);
                                foreach (var VARIABLE in gameObjects)
                                {
                                    Debug.Log(VARIABLE.transform.localPosition);
                                }

                                mask[currentMask[0]].SetActive(false);
                                currentMask.RemoveAt(0);
                            }
                        }

                        break;
                    case 3:
                        if (randomValue == 0)
                        {
                            if (currentMask.Count == 1)
                            {
                                int sequenceCell20 = T2a.IndexOf(currentMask[0]);
                                for (int i = sequenceCell20; i < T2a.Count; i++)
                                {
                                    for (int j = 0; j < T2aCell[T2a[i]].Length; j++)
                                    {
                                        if (T2aCell[T2a[i]][j] != null)
                                        {
                                            gameObjects.Add(T2aCell[T2a[i]][j]);
                                            v3.Add(t2aRCell[T2a[i]][j]);
                                        }
                                    }
                                }

                                mask[currentMask[0]].SetActive(false);
                                currentMask.RemoveAt(0);
                            }
                            else if (currentMask.Count == 2)
                            {
                                int sequenceCell20 = T2a.IndexOf(currentMask[0]);
                                int sequenceCell21 = T2a.IndexOf(currentMask[1]);
                                for (int i = sequenceCell20; i < sequenceCell21; i++)
                                {
                                    for (int j = 0; j < T2aCell[T2a[i]].Length; j++)
                                    {
                                        if (T2aCell[T2a[i]][j] != null)
                                        {
                                            gameObjects.Add(T2aCell[T2a[i]][j]);
                                            v3.Add(t2aRCell[T2a[i]][j]);
                                        }
                                    }
                                }

                                foreach (var VARIABLE in gameObjects)
                                {
                                    Debug.Log(VARIABLE.transform.localPosition);
                                }

                                mask[currentMask[0]].SetActive(false);
                                currentMask.RemoveAt(0);
                            }
                            else if (currentMask.Count == 3)
                            {
                                // With three covers left, only the first two matter: the leg stops
                                // before the second cover, and the third is handled once two
                                // remain.
                                int sequenceCell20 = T2a.IndexOf(currentMask[0]);
                                int sequenceCell22 = T2a.IndexOf(currentMask[1]);
                                for (int i = sequenceCell20; i < sequenceCell22; i++)
                                {
                                    for (int j = 0; j < T2aCell[T2a[i]].Length; j++)
                                    {
                                        if (T2aCell[T2a[i]][j] != null)
                                        {
                                            gameObjects.Add(T2aCell[T2a[i]][j]);
                                            v3.Add(t2aRCell[T2a[i]][j]);
                                        }
                                    }
                                }

                                foreach (var VARIABLE in gameObjects)
                                {
                                    Debug.Log(VARIABLE.transform.localPosition);
                                }

                                mask[currentMask[0]].SetActive(false);
                                currentMask.RemoveAt(0);
                            }
                        }
                        else if (randomValue == 1)
                        {
                            if (currentMask.Count == 1)
                            {
                                int sequenceCell21 = T2b.IndexOf(currentMask[0]);
                                for (int i = sequenceCell21; i < T2b.Count; i++)
                                {
                                    for (int j = 0; j < T2bCell[T2b[i]].Length; j++)
                                    {
                                        if (T2bCell[T2b[i]][j] != null)
                                        {
                                            gameObjects.Add(T2bCell[T2b[i]][j]);
                                            v3.Add(t2bRCell[T2b[i]][j]);
                                        }
                                    }
                                }

                                Debug.Log("当前需要走多少个点 " + gameObjects.Count);
                                mask[currentMask[0]].SetActive(false);
                                currentMask.RemoveAt(0);
                            }
                            else if (currentMask.Count == 2)
                            {
                                int sequenceCell21 = T2b.IndexOf(currentMask[0]);
                                int sequenceCell23 = T2b.IndexOf(currentMask[1]);
                                for (int i = sequenceCell21; i < sequenceCell23; i++)
                                {
                                    for (int j = 0; j < T2bCell[T2b[i]].Length; j++)
                                    {
                                        if (T2bCell[T2b[i]][j] != null)
                                        {
                                            gameObjects.Add(T2bCell[T2b[i]][j]);
                                            v3.Add(t2bRCell[T2b[i]][j]);
                                        }
                                    }
                                }

                                Debug.Log("当前需要走多少个点 " + gameObjects.Count);
                                foreach (var VARIABLE in gameObjects)
                                {
                                    Debug.Log(VARIABLE.transform.localPosition);
                                }

                                mask[currentMask[0]].SetActive(false);
                                currentMask.RemoveAt(0);
                            }
                            else if (currentMask.Count == 3)
                            {
                                int sequenceCell21 = T2b.IndexOf(currentMask[0]);
                                int sequenceCell24 = T2b.IndexOf(currentMask[1]);
                                for (int i = sequenceCell21; i < sequenceCell24; i++)
                                {
                                    for (int j = 0; j < T2bCell[T2b[i]].Length; j++)
                                    {
                                        if (T2bCell[T2b[i]][j] != null)
                                        {
                                            gameObjects.Add(T2bCell[T2b[i]][j]);
                                            v3.Add(t2bRCell[T2b[i]][j]);
                                        }
                                    }
                                }

                                Debug.Log("当前需要走多少个点 " + gameObjects.Count);
                                foreach (var VARIABLE in gameObjects)
                                {
                                    Debug.Log(VARIABLE.transform.localPosition);
                                }

                                mask[currentMask[0]].SetActive(false);
                                currentMask.RemoveAt(0);
                            }
                        }

                        break;
                }

                currentQuestion++;
                // Once every question of the level is answered, the level state is cleared, endGo
                // becomes the last waypoint, and DelayToChangGame is timed from the final waypoint
                // count. Example: a 5-waypoint leg plus endGo gives 6, so the level change waits 6
                // x 0.5 + 2 = 5 seconds.
                if (currentQuestion == answerPoints.Count)
                {
                    Debug.Log("答题结速 进入下一关");
                    currentQuestion = 0;
                    answerPoints.Clear();
                    answerRotations.Clear();
                    gameObjects.Add(endGo);
                    v3.Add(endRoatation);
                    delayTimeChange = gameObjects.Count;
                    Debug.Log("delayTimeChange : " + delayTimeChange);
                    StartCoroutine(DelayToChangGame());
                }

                // On the level's last answer, endGo has already been appended, so the final drive
                // ends at the end marker.
                StartCoroutine(AnimTrans(gameObjects.ToArray(), v3.ToArray()));
            }
            else
            {
                Debug.Log("答题错误");
                // Each table matching the current level and variant supplies the piece for the
                // front cover and the pressed button. The piece is moved under that cover, 0.01
                // units above it, and shown. For any button 0–2 other than the correct one, a
                // route cell has a filled slot.
                for (int i = 0; i < wrongInfoClasses.Count; i++)
                {
                    if (wrongInfoClasses[i].gameindex == gameIndex && wrongInfoClasses[i].randomMap == randomValue)
                    {
                        currentWrongTip = wrongInfoClasses[i].celles[currentMask[0]][answer].transform;
                        wrongInfoClasses[i].celles[currentMask[0]][answer].transform.SetParent(
                            mask[currentMask[0]].transform);
                        wrongInfoClasses[i].celles[currentMask[0]][answer].transform.position =
                            mask[currentMask[0]].transform.position + Vector3.up * 0.01f;
                        wrongInfoClasses[i].celles[currentMask[0]][answer].gameObject.SetActive(true);
                    }
                }

                SingletonMono<SoundMgr>.Instance.PlayEffectError();
                SingletonMono<SoundMgr>.Instance.PlayClip("T6L2CanntPass", false);

                errorCount++;
                if (!WrongMark.activeSelf)
                {
                    WrongMark.SetActive(true);
                    WrongMark.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(1, "cuo", false);
                    WrongMark.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete += OnSpineAnimCuoOver;
                    WrongMark.transform.GetComponent<SkeletonGraphic>().DOPlay();
                }
            }
        }

        /// <summary>
        /// Unsubscribes itself first so one wrong answer triggers it once. It then re-enables the
        /// buttons, hides the mark and the wrong piece, and in PK mode ends the match as a loss 1.2
        /// seconds later.
        /// </summary>
        private void OnSpineAnimCuoOver(Spine.TrackEntry trackEntry)
        {
            WrongMark.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete -= OnSpineAnimCuoOver;
            Debug.Log("OnSpineAnimCuoOver");
            RecoveryBtn(lastSelectBtn);
            if (WrongMark.activeSelf)
                WrongMark.SetActive(false);
            if (currentWrongTip.gameObject.activeSelf)
                currentWrongTip.gameObject.SetActive(false);
            StartCoroutine(DelayQuitePKGame());
        }

        /// <summary>
        /// Outside PK mode nothing happens here, and the player retries the same cover.
        /// </summary>
        private IEnumerator DelayQuitePKGame()
        {
            yield return new WaitForSeconds(1.2f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<SoundMgr>.Instance.StopAllClip();
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }

        /// <summary>
        /// Only hides the correct mark; the buttons are re-enabled when the drive completes, not
        /// here.
        /// </summary>
        private void OnSpineAnimDuiOver(Spine.TrackEntry trackEntry)
        {
            if (CorrectMark.activeSelf)
                CorrectMark.SetActive(false);
        }

        /// <summary>
        /// 播放某关完成动画
        /// </summary>
        /// <returns></returns>
        private IEnumerator DelayToChangGame()
        {
            Debug.Log("delayTimeChange: " + delayTimeChange);

            // notClick is raised before waiting, so the last drive's completion leaves clicking
            // locked. The wait of delayTimeChange x 0.5 + 2 seconds matches AnimTrans (2 seconds
            // of lead-in plus 0.5 seconds per waypoint), so success shows once the car has
            // arrived.
            notClick = true;
            yield return new WaitForSeconds(delayTimeChange * 0.5f + 2f);
            if (!SuccessMark.activeSelf)
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T6L2FairCar");
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                SingletonMono<SoundMgr>.Instance.PlayClip("T6L2TimetoCatch", false);
                SuccessMark.SetActive(true);
                SuccessMark.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete += OnSpineAnimOXOver;
                SuccessMark.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(2, "O", false);
                SuccessMark.transform.GetComponent<SkeletonGraphic>().DOPlay();
            }

            yield return new WaitForSeconds(3f);
            // After 3 seconds of the success mark the next level starts. Reaching 3 instead hides
            // all maps and hongban and sends the score.
            gameIndex++;
            if (gameIndex >= 3)
            {
                for (int i = 0; i < 2; i++)
                {
                    T0[i].SetActive(false);
                    T1[i].SetActive(false);
                    T2[i].SetActive(false);
                }

                hongban.SetActive(false);
                GameOverSendScore();
                yield break;
            }

            // The car goes back to the start marker and gets startRoatation added to its rotation,
            // then RepeatGame sets up the next level.
            car.transform.position = startPosition.transform.position;
            car.transform.Rotate(startRoatation);
            RepeatGame();
        }

        /// <summary>
        /// Acts only on track 2, the success animation's track; in PK mode a cleared level is
        /// reported as a win.
        /// </summary>
        private void OnSpineAnimOXOver(Spine.TrackEntry trackEntry)
        {
            if (SuccessMark.activeSelf)
                SuccessMark.SetActive(false);
            if (trackEntry.trackIndex != 2)
            {
                return;
            }

            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
            }
        }

        /// <summary>
        /// The pressed button's GameObject name is parsed as the answer index, so each button must
        /// be named with an integer matching tAnswer's 0, 1 or 2; any other name makes int.Parse
        /// throw.
        /// </summary>
        private void OnRightAnswerClick(GameObject go)
        {
            lastSelectBtn = go.transform.GetComponent<SelectBtn>();

            var index = int.Parse(go.name.ToString());
            Debug.Log(index);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            AnswerQuestion(index);
        }

        /// <summary>
        /// Same steps as the right-button handler; the answer comes from the button's name, not
        /// from which handler runs.
        /// </summary>
        private void OnCenterAnswerClick(GameObject go)
        {
            lastSelectBtn = go.transform.GetComponent<SelectBtn>();

            var index = int.Parse(go.name.ToString());
            Debug.Log(index);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            AnswerQuestion(index);
        }

        /// <summary>
        /// The pressed button is stored in lastSelectBtn before answering, so RecoveryBtn can
        /// select it again once the buttons are re-enabled.
        /// </summary>
        private void OnLeftAnswerClick(GameObject go)
        {
            lastSelectBtn = go.transform.GetComponent<SelectBtn>();

            var index = int.Parse(go.name.ToString());
            Debug.Log(index);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            AnswerQuestion(index);
        }

        /// <summary>
        /// Selects the center button for navigation and gathers the six road pieces back under
        /// hongban, undoing earlier wrong answers. It then slides every active map up to local Y 10
        /// over 0.5 seconds. Finally it activates the variant for gameIndex and randomValue,
        /// parents hongban to it at a fixed local offset, and slides it to local Y -0.36 over 2
        /// seconds. The new map is activated after the slide-up loops, so a map that was inactive
        /// is not sent up.
        /// </summary>
        private void ActiveObject()
        {
            centerBtn.GetComponent<SelectBtn>().Select();
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L2PointRightway", false);
            LeftUp.transform.SetParent(hongban.transform);
            LeftDown.transform.SetParent(hongban.transform);
            RightUp.transform.SetParent(hongban.transform);
            RightDown.transform.SetParent(hongban.transform);
            HorizontalRoad.transform.SetParent(hongban.transform);
            Vertical.transform.SetParent(hongban.transform);
            for (int i = 0; i < T0.Length; i++)
            {
                if (T0[i].activeSelf)
                {
                    T0[i].transform.DOLocalMoveY(10f, 0.5f).OnComplete(OnMapLoaded);
                }
            }

            for (int i = 0; i < T1.Length; i++)
            {
                if (T1[i].activeSelf)
                {
                    T1[i].transform.DOLocalMoveY(10f, 0.5f);
                }
            }

            for (int i = 0; i < T2.Length; i++)
            {
                if (T2[i].activeSelf)
                {
                    T2[i].transform.DOLocalMoveY(10f, 0.5f);
                }
            }

            Debug.Log("gameIndex: " + gameIndex + " randomValue " + randomValue);
            switch (gameIndex)
            {
                case 0:
                    T0[randomValue].SetActive(true);
                    hongban.transform.SetParent(T0[randomValue].transform);
                    hongban.transform.localPosition = new Vector3(0.357145f, 0.51f, 1.749948f);
                    T0[randomValue].transform.DOLocalMoveY(-0.36f, 2f);
                    break;
                case 1:
                    T1[randomValue].SetActive(true);
                    hongban.transform.SetParent(T1[randomValue].transform);
                    hongban.transform.localPosition = new Vector3(0.357145f, 0.51f, 1.749948f);
                    T1[randomValue].transform.DOLocalMoveY(-0.36f, 2f);
                    break;
                case 2:
                    T2[randomValue].SetActive(true);
                    hongban.transform.SetParent(T2[randomValue].transform);
                    hongban.transform.localPosition = new Vector3(0.357145f, 0.51f, 1.749948f);
                    T2[randomValue].transform.DOLocalMoveY(-0.36f, 2f);
                    break;
            }
        }

        private void OnMapLoaded()
        {
        }
        /// <summary>
        /// Draws num distinct positions in the route list (integer Random.Range excludes
        /// layer.Count) and sorts them so covers follow route order. It maps them to cell numbers,
        /// shows those covers and records them in currentMask. Example: layer T1a {0,3,4,1,2,5,8},
        /// num 2, draws 5 then 1, giving positions [1, 5] and cells [3, 5]. num above layer.Count
        /// keeps the draw loop running forever; num outside 1–3 returns null.
        /// </summary>
        private int[] RandomActiveMask(List<int> layer,int num,int randomValue)
        {
            currentMask.Clear();
            List<int> nums = new List<int>();
            int tempNum = -1;
            while (nums.Count< num)
            {
                tempNum = Random.Range(0, layer.Count);
                if(!nums.Contains(tempNum))
                    nums.Add(tempNum);
            }
            nums.Sort();

            List<int> randomNum = new List<int>();
            for (int i = 0; i < nums.Count; i++)
            {
                randomNum.Add(layer[nums[i]]);
            }

            switch (num)
            {
                case 1:
                    for (int i = 0; i < randomNum.Count; i++)
                    {
                        mask[randomNum[i]].SetActive(true);
                        currentMask.Add(randomNum[i]);
                    }
                    return new int[] { randomNum[0] };
                case 2:
                    for (int i = 0; i < randomNum.Count; i++)
                    {
                        mask[randomNum[i]].SetActive(true);
                        currentMask.Add(randomNum[i]);
                    }
                    return new int[] { randomNum[0], randomNum[1] };
                case 3:
                    for (int i = 0; i < randomNum.Count; i++)
                    {
                        mask[randomNum[i]].SetActive(true);
                        currentMask.Add(randomNum[i]);
                    }
                    return new int[] { randomNum[0], randomNum[1], randomNum[2] };
            }

            return null;
        }
        /// <summary>
        /// Rebuilds the cell dictionaries at each level start from the inspector arrays and fixed
        /// per-waypoint Y rotations. Cells off a variant's route get zero rotations and are never
        /// driven; for example, T0a skips cells 2, 3, 5 and 6, whose rotations are all zero. Some
        /// angles exceed 360 (434.7); as orientations they equal the value minus 360.
        /// </summary>
        private void FillCell()
        {
            // These are set here, so they are in place before the first drive and before any level
            // reset uses startRoatation.
            startRoatation = new Vector3(0, 270, 0);
            endRoatation = new Vector3(0, 360, 0);

            #region 路线0 No3_地平线

            T0aCell[0] = t0aCell0;
            T0aCell[1] = t0aCell1;
            T0aCell[2] = t0aCell2;
            T0aCell[3] = t0aCell3;
            T0aCell[4] = t0aCell4;
            T0aCell[5] = t0aCell5;
            T0aCell[6] = t0aCell6;
            T0aCell[7] = t0aCell7;
            T0aCell[8] = t0aCell8;

            // Three rotations per cell, one per waypoint slot in the matching cell array; the car
            // turns to each one while it moves to that waypoint.
            t0aRCell[0] = new[] {Vector3.up * 270, Vector3.up * 270, Vector3.up * 270};
            t0aRCell[1] = new[]
                {new Vector3(0f, 287.42f, 0f), new Vector3(0f, 311.59f, 0f), new Vector3(0f, 332.49f, 0f)};
            t0aRCell[2] = new[] {new Vector3(), new Vector3(), new Vector3()};
            t0aRCell[3] = new[] {new Vector3(), new Vector3(), new Vector3()};
            t0aRCell[4] = new[]
                {new Vector3(0f, 332.49f, 0f), new Vector3(0f, 355.46f, 0f), new Vector3(0f, 355.46f, 0f)};
            t0aRCell[5] = new[] {new Vector3(), new Vector3(), new Vector3()};
            t0aRCell[6] = new[] {new Vector3(), new Vector3(), new Vector3()};
            t0aRCell[7] = new[]
                {new Vector3(0f, 349.15f, 0f), new Vector3(0f, 329.61f, 0f), new Vector3(0f, 282.3f, 0f)};
            t0aRCell[8] = new[]
                {new Vector3(0f, 290.4f, 0f), new Vector3(0f, 309.3f, 0f), new Vector3(0f, 325f, 0f)};

            T0bCell[0] = t0bCell0;
            T0bCell[1] = t0bCell1;
            T0bCell[2] = t0bCell2;
            T0bCell[3] = t0bCell3;
            T0bCell[4] = t0bCell4;
            T0bCell[5] = t0bCell5;
            T0bCell[6] = t0bCell6;
            T0bCell[7] = t0bCell7;
            T0bCell[8] = t0bCell8;

            t0bRCell[0] = new[] {Vector3.up * 270, Vector3.up * 270, Vector3.up * 270};
            t0bRCell[1] = new[]
                {new Vector3(0f, 287.42f, 0f), new Vector3(0f, 311.59f, 0f), new Vector3(0f, 332.49f, 0f)};
            t0bRCell[2] = new[] {new Vector3(), new Vector3(), new Vector3()};
            t0bRCell[3] = new[]
                {new Vector3(0f, 434.7f, 0f), new Vector3(0f, 419.5f, 0f), new Vector3(0f, 388.4f, 0f)};
            t0bRCell[4] = new[] {new Vector3(0f, 355.8f, 0), new Vector3(0f, 392.6f, 0f), new Vector3(0f, 418.5f, 0f)};
            t0bRCell[5] = new[] {new Vector3(), new Vector3(), new Vector3()};
            t0bRCell[6] = new[] {new Vector3(0f, 374f, 0), new Vector3(0f, 333.7f, 0f), new Vector3(0f, 299.2f, 0f)};
            t0bRCell[7] = new[]
                {new Vector3(0f, 279.6f, 0f), new Vector3(0f, 274.6f, 0f), new Vector3(0f, 282.3f, 0f)};
            t0bRCell[8] = new[]
                {new Vector3(0f, 274.6f, 0f), new Vector3(0f, 303.1f, 0f), new Vector3(0f, 341.8f, 0f)};

            #endregion

            #region 路线0 No4_地平线

            T1aCell[0] = t1aCell0;
            T1aCell[1] = t1aCell1;
            T1aCell[2] = t1aCell2;
            T1aCell[3] = t1aCell3;
            T1aCell[4] = t1aCell4;
            T1aCell[5] = t1aCell5;
            T1aCell[6] = t1aCell6;
            T1aCell[7] = t1aCell7;
            T1aCell[8] = t1aCell8;
            t1aRCell[0] = new[] {Vector3.up * 270, Vector3.up * 306.2f, Vector3.up * 334f};
            t1aRCell[1] = new[] {Vector3.up * 203.3f, Vector3.up * 212.3f, Vector3.up * 229.1f};
            t1aRCell[2] = new[] {Vector3.up * 251.8f, Vector3.up * 297.7f, Vector3.up * 314.2f};

            t1aRCell[3] = new[] {Vector3.up * 347.7f, Vector3.up * 319f, Vector3.up * 285.8f};
            t1aRCell[4] = new[] {Vector3.up * 285.8f, Vector3.up * 230.2f, Vector3.up * 203.3f};

            t1aRCell[5] = new[] {Vector3.up * 348.9f, Vector3.up * 359.2f, Vector3.up * 334f};
            t1aRCell[6] = new[] {Vector3.up * 270f, Vector3.up * 306.2f, Vector3.up * 334f};

            t1aRCell[7] = new[] {Vector3.up * 270f, Vector3.up * 306.2f, Vector3.up * 334f};
            t1aRCell[8] = new[] {Vector3.up * 359.2f, Vector3.up * 359.2f, Vector3.up * 334};

            T1bCell[0] = t1bCell0;
            T1bCell[1] = t1bCell1;
            T1bCell[2] = t1bCell2;
            T1bCell[3] = t1bCell3;
            T1bCell[4] = t1bCell4;
            T1bCell[5] = t1bCell5;
            T1bCell[6] = t1bCell6;
            T1bCell[7] = t1bCell7;
            T1bCell[8] = t1bCell8;

            t1bRCell[0] = new[] {Vector3.up * 270, Vector3.up * 308.4f, Vector3.up * 328.4f};
            t1bRCell[1] = new[]
                {new Vector3(0f, 287.42f, 0f), new Vector3(0f, 311.59f, 0f), new Vector3(0f, 332.49f, 0f)};
            t1bRCell[2] = new[]
                {new Vector3(0f, 349.15f, 0f), new Vector3(0f, 329.61f, 0f), new Vector3(0f, 282.3f, 0f)};
            t1bRCell[3] = new[]
                {new Vector3(0f, 354.2f, 0f), new Vector3(0f, 361.5f, 0f), new Vector3(0f, 282.3f, 0f)};
            t1bRCell[4] = new[]
                {new Vector3(0f, 192.3f, 0f), new Vector3(0f, 213.9f, 0f), new Vector3(0f, 237.4f, 0f)};
            t1bRCell[5] = new[] {new Vector3(0f, 271.4f, 0f), new Vector3(0f, 308.9f, 0f), Vector3.up * 340.7f};
            t1bRCell[6] = new[] {Vector3.up * 354.9f, Vector3.up * 322.2f, Vector3.up * 294.8f};
            t1bRCell[7] = new[] {Vector3.up * 271.2f, Vector3.up * 235.2f, Vector3.up * 202.5f};
            t1bRCell[8] = new[] {new Vector3(0f, 356.9f, 0f), new Vector3(0f, 356.9f, 0f), new Vector3(0f, 325f, 0f)};

            #endregion

            #region 路线0 No5_地平线

            T2aCell[0] = t2aCell0;
            T2aCell[1] = t2aCell1;
            T2aCell[2] = t2aCell2;
            T2aCell[3] = t2aCell3;
            T2aCell[4] = t2aCell4;
            T2aCell[5] = t2aCell5;
            T2aCell[6] = t2aCell6;
            T2aCell[7] = t2aCell7;
            T2aCell[8] = t2aCell8;

            t2aRCell[0] = new[] {Vector3.up * 270, Vector3.up * 270, Vector3.up * 270};
            t2aRCell[1] = new[] {Vector3.up * 270, Vector3.up * 270, Vector3.up * 270};

            t2aRCell[2] = new[] {Vector3.up * 280.4f, Vector3.up * 290.9f, Vector3.up * 327.9f};
            t2aRCell[3] = new[] {Vector3.up * 444.7f, Vector3.up * 415.1f, Vector3.up * 398.9f};
            t2aRCell[4] = new[] {Vector3.up * 442.8f, Vector3.up * 442.8f, Vector3.up * 270f};
            t2aRCell[5] = new[] {Vector3.up * 361.1f, Vector3.up * 383.3f, Vector3.up * 424.8f};
            t2aRCell[6] = new[] {Vector3.up * 373.7f, Vector3.up * 337.2f, Vector3.up * 293.3f};

            t2aRCell[7] = new[] {Vector3.up * 277.3f, Vector3.up * 271.1f, Vector3.up * 270f};
            t2aRCell[8] = new[] {Vector3.up * 287.1f, Vector3.up * 304.6f, Vector3.up * 347.4f};

            T2bCell[0] = t2bCell0;
            T2bCell[1] = t2bCell1;
            T2bCell[2] = t2bCell2;
            T2bCell[3] = t2bCell3;
            T2bCell[4] = t2bCell4;
            T2bCell[5] = t2bCell5;
            T2bCell[6] = t2bCell6;
            T2bCell[7] = t2bCell7;
            T2bCell[8] = t2bCell8;
            t2bRCell[0] = new[] {Vector3.up * 270, Vector3.up * 308.4f, Vector3.up * 328.4f};
            t2bRCell[1] = new[] {Vector3.up * 186.4f, Vector3.up * 209.6f, Vector3.up * 242.1f};
            t2bRCell[2] = new[] {Vector3.up * 263.8f, Vector3.up * 304.1f, Vector3.up * 332f};
            t2bRCell[3] = new[] {Vector3.up * 332f, Vector3.up * 361.5f, Vector3.up * 270f};
            t2bRCell[4] = new[] {Vector3.up * 186.1f, Vector3.up * 180f, Vector3.up * 270f};
            t2bRCell[5] = new[] {Vector3.up * 356.6f, Vector3.up * 360.8f, Vector3.up * 270f};
            t2bRCell[6] = new[] {Vector3.up * 354.9f, Vector3.up * 322.2f, Vector3.up * 285f};
            t2bRCell[7] = new[] {Vector3.up * 271.2f, Vector3.up * 235.2f, Vector3.up * 202.5f};
            t2bRCell[8] = new[] {Vector3.up * 360.8f, Vector3.up * 360.8f, Vector3.up * 270f};

            #endregion
        }

        /// <summary>
        /// Waits 2 seconds, then builds two sequences in the same frame. One moves the car to each
        /// waypoint's localPosition and the other turns it to the matching rotation, 0.5 seconds
        /// per step, so move i and turn i run side by side. Waypoint local positions are used
        /// directly as the car's local target, so they line up only when both are measured in the
        /// same parent space. The move sequence's start and completion callbacks lock and unlock
        /// clicking.
        /// </summary>
        public IEnumerator AnimTrans(GameObject[] points, Vector3[] ros)
        {
            Debug.Log("AnimTrans");
            yield return new WaitForSeconds(2f);
            Debug.Log("WaitForSeconds");
            sequenceTrans = DOTween.Sequence();

            for (int i = 0; i < points.Length; i++)
            {
                var t = car.transform.DOLocalMove(points[i].transform.localPosition, 0.5f);
                t.SetEase(Ease.Linear);
                t.SetAutoKill(false);
                sequenceTrans.Append(t);
            }

            Sequence sequenceRoatation = DOTween.Sequence();
            for (int i = 0; i < ros.Length; i++)
            {
                var t = car.transform.DOLocalRotate(ros[i], 0.5f);
                t.SetEase(Ease.Linear);
                t.SetAutoKill(false);
                sequenceRoatation.Append(t);
            }

            sequenceTrans.OnStart(OnAnimStartState);
            sequenceTrans.OnComplete(OnAnimOverState);
        }

        /// <summary>
        /// Blocks key and joystick clicks for the whole drive.
        /// </summary>
        private void OnAnimStartState()
        {
            canClick = false;
        }

        /// <summary>
        /// Re-enables the buttons and selects the last one again when the car stops. notClick
        /// overrides canClick after a level's final drive, so input stays locked until RepeatGame.
        /// </summary>
        private void OnAnimOverState()
        {
            if (canRecovery)
                canRecovery = false;
            Debug.Log("恢复按钮");
            RecoveryBtn(lastSelectBtn);
            canClick = true;
            if (notClick)
            {
                canClick = false;
            }
        }

        /// <summary>
        /// Starts a level's questions: it hides all covers, refreshes the cell tables, and calls
        /// AnswerEveryKind with the level's route and cover count, which is gameIndex + 1. InGame
        /// is set first so Update keeps the scene visible from now on.
        /// </summary>
        private void ActiveMask()
        {
            InGame = true;
            for (int i = 0; i < mask.Length; i++)
            {
                mask[i].SetActive(false);
            }

            FillCell();
            ObstructPoints.Clear();
            switch (gameIndex)
            {
                case 0:
                    if (randomValue == 0)
                    {
                        AnswerEveryKind(T0a, 1, T0aPoint, T0aCell, t0aRCell);
                    }
                    else if (randomValue == 1)
                    {
                        AnswerEveryKind(T0b, 1, T0bPoint, T0bCell, t0bRCell);
                    }

                    break;
                case 1:
                    if (randomValue == 0)
                    {
                        AnswerEveryKind(T1a, 2, T1aPoint, T1aCell, t1aRCell);
                        
                    }
                    else if (randomValue == 1)
                    {
                        AnswerEveryKind(T1b, 2, T1bPoint, T1bCell, t1bRCell);
                    }

                    break;
                case 2:
                    if (randomValue == 0)
                    {
                        AnswerEveryKind(T2a, 3, T2aPoint, T2aCell, t2aRCell);
                    }
                    else if (randomValue == 1)
                    {
                        AnswerEveryKind(T2b, 3, T2bPoint, T2bCell, t2bRCell);
                        
                    }

                    break;
            }
        }

        /// <summary>
        /// Drops the overlay image's alpha to 0 almost at once after a 6.5-second delay, shortly
        /// after the four intro panels have faded.
        /// </summary>
        public void FadeMengBanAnim()
        {
            Sequence sequence0 = DOTween.Sequence();
            var sA0 = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f);
            sA0.SetDelay(6.5f);
            sequence0.Append(sA0);
        }

        /// <summary>
        /// Waits delayActiveGO seconds in total, split as 1.2 plus the rest; StartGame passes 8. It
        /// then shows the play objects, starts the hint timer and the looping fire sound, and runs
        /// the first level.
        /// </summary>
        private IEnumerator GameCoroutine(float delayActiveGO)
        {
            yield return new WaitForSeconds(1.2f);
            yield return new WaitForSeconds(delayActiveGO - 1.2f);
            if (!housrse.activeSelf)
                housrse.SetActive(true);
            if (!ButtonsRoot.activeSelf)
                ButtonsRoot.SetActive(true);
            if (!Background.activeSelf)
                Background.SetActive(true);
            if (!hongban.activeSelf)
                hongban.SetActive(true);
            if (!car.activeSelf)
                car.SetActive(true);
            timeToCount = true;

            SingletonMono<SoundMgr>.Instance.PlayClip("T6L2FireSound", true);
            RepeatGame();
        }

        /// <summary>
        /// Resets per-level input state: no remembered button, all buttons enabled, the hint timer
        /// restarted and notClick cleared. It then runs ActiveObject to show the map and ActiveMask
        /// to draw covers and start the first drive.
        /// </summary>
        public void RepeatGame()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L2FairCar", true);
            Debug.Log("RepeatGame");
            lastSelectBtn = null;
            RecoveryBtn(lastSelectBtn);
            tipTime = -1;
            notClick = false;
            ActiveObject();
            ActiveMask();
        }

        /// <summary>
        /// Plays the intro: four overlay panels drop and fade on staggered timings, the whole
        /// overlay fades at 6.5 seconds, and GameCoroutine brings in the game scene at 8 seconds.
        /// </summary>
        public void StartGame(int gameIndex)
        {
            FadeMengBanAnim();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT6L2", false);
            // The start delays 0, 0.4, 0.8 and 1.2, the 2-second drop and the end delays 4.2, 3.8,
            // 3.4 and 3.0 add up to 6.2 seconds for every panel, so all four fade at the same
            // moment.
            MengKaiChangAnim(0, 1000, 0, 2f, 0.5f, 0f, 4.2f, 1);
            MengKaiChangAnim(1, 1000, 0, 2f, 0.5f, 0.4f, 3.8f, 1);
            MengKaiChangAnim(2, 1000, 0, 2f, 0.5f, 0.8f, 3.4f, 1);
            MengKaiChangAnim(3, 1000, 0, 2f, 0.5f, 1.2f, 3.0f, 1);
            StartCoroutine(GameCoroutine(8f));
        }

        /// <summary>
        /// Animates the overlay child named by whichOne. After startDelay it drops the child to
        /// local Y end over startDuration with an elastic ease. endDelay after that, in the same
        /// sequence, it fades the child's Image to alpha 0 almost at once. times sets the loop
        /// count of both tweens.
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration,
            float startDelay = 0, float endDelay = 4, int times = 1)
        {
            Sequence sequence0 = DOTween.Sequence();
            var sB0 = mengban.transform.Find(whichOne + "").DOLocalMoveY(end, startDuration);
            sB0.SetEase(Ease.InOutElastic);
            sB0.SetLoops(times);
            sB0.SetAutoKill(false);
            sB0.SetDelay(startDelay);
            var sA0 = mengban.transform.Find(whichOne + "").transform.GetComponent<Image>().DOFade(0, 0.001f);
            sA0.SetEase(Ease.Linear);
            sA0.SetLoops(times);
            sA0.SetAutoKill(false);
            sA0.SetDelay(endDelay);
            sequence0.Append(sB0);
            sequence0.Append(sA0);
        }

        /// <summary>
        /// Only PK mode starts at a level other than 0, taking PkQuestionMgr's game index minus
        /// one; for example, 3 gives level 2. Every other mode, Review included, runs as DayTask
        /// from level 0.
        /// </summary>
        private void GetGamePlayInfo()
        {
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Review:
                    currentMode = GamePlayModeEnum.DayTask;
                    gameIndex = 0;
                    StartGame(gameIndex);
                    break;
                case GamePlayModeEnum.DayTask:
                    currentMode = GamePlayModeEnum.DayTask;
                    gameIndex = 0;
                    StartGame(gameIndex);
                    break;
                case GamePlayModeEnum.DayTaskRestart:
                    currentMode = GamePlayModeEnum.DayTask;
                    gameIndex = 0;
                    StartGame(gameIndex);
                    break;
                case GamePlayModeEnum.DayTaskClg:
                    currentMode = GamePlayModeEnum.DayTask;
                    gameIndex = 0;
                    StartGame(gameIndex);
                    break;
                case GamePlayModeEnum.Pk:
                    currentMode = GamePlayModeEnum.Pk;
                    gameIndex = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex() - 1;
                    StartGame(gameIndex);
                    break;
                default:
                    currentMode = GamePlayModeEnum.DayTask;
                    gameIndex = 0;
                    StartGame(gameIndex);
                    break;
            }
        }

        /// <summary>
        /// While paused, each frame hides the maps, car and hongban and skips input and timers.
        /// Once a level has started, unpaused frames show them again. Key and joystick presses
        /// click the selected SelectBtn only when it is enabled and canClick is true. The hint
        /// timer pulses the correct button after more than 10 idle seconds while input is open.
        /// </summary>
        private void Update()
        {
            if (GetPause())
            {
                // Hides both variants of every level, not only the current one.
                for (int i = 0; i < 2; i++)
                {
                    T0[i].SetActive(false);
                    T1[i].SetActive(false);
                    T2[i].SetActive(false);
                }

                car.SetActive(false);
                Debug.Log("show car : " + car.activeSelf);
                hongban.SetActive(false);
                return;
            }
            else
            {
                if (InGame)
                {
                    switch (gameIndex)
                    {
                        case 0:
                            T0[randomValue].SetActive(true);
                            break;
                        case 1:
                            T1[randomValue].SetActive(true);
                            break;
                        case 2:
                            T2[randomValue].SetActive(true);
                            break;
                    }

                    hongban.SetActive(true);
                    car.SetActive(true);
                }
            }


            // These keys act on the button selected in the EventSystem, which RecoveryBtn and
            // ActiveObject keep pointing at one of the answer buttons.
            if (Input.GetKeyDown(KeyCode.Space) ||
                Input.GetKeyDown(KeyCode.KeypadEnter) ||
                Input.GetKeyDown((KeyCode)10) ||
                Input.GetKeyDown(KeyCode.JoystickButton0)
            )
            {
                GameObject goSelected = EventSystem.current.currentSelectedGameObject;
                if (goSelected != null)
                {
                    SelectBtn selectBtn = goSelected.GetComponent<SelectBtn>();
                    if (null != selectBtn)
                    {
                        if (selectBtn.enabled == false)
                            return;
                        if (selectBtn != null && canClick)
                        {
                            // A click restarts the idle timer, so no hint shows right after the
                            // player acts.
                            tipTime = -1;
                            selectBtn.OnClick();
                        }
                    }
                }
            }

            // Both timers run from the end of the intro. A hint fires only while input is open and
            // the level is not finished.
            if (timeToCount)
            {
                timerCount += Time.deltaTime;
                tipTime += Time.deltaTime;
                if (tipTime > 10 && canClick && !notClick)
                {
                    if (isTips)
                    {
                        // tAnswer's 0, 1 and 2 map to the left, center and right buttons. isTips
                        // decides whether a hint is shown, but the timer resets either way.
                        switch (tAnswer[gameIndex, currentQuestion])
                        {
                            case 0:
                                TipScale(leftBtn.transform);
                                break;
                            case 1:
                                TipScale(centerBtn.transform);
                                break;
                            case 2:
                                TipScale(rightBtn.transform);
                                break;
                        }

                        SingletonMono<SoundMgr>.Instance.PlayClip("T6L2TipAnswer", false);
                    }

                    tipTime = -1;
                }
            }
        }

        /// <summary>
        /// Pulses a transform: it scales up by 0.1 on each axis over 0.3 seconds, then back to the
        /// scale read at call time over 0.3 seconds, for example 1 to 1.1 and back to 1.
        /// </summary>
        public void TipScale(Transform trans)
        {
            Sequence sequence = DOTween.Sequence();
            var aplha = trans.localScale;

            var aa = new Vector3(aplha.x + 0.1f, aplha.y + 0.1f, aplha.z + 0.1f);
            var t = trans.DOScale(aa, 0.3f);
            t.SetEase(Ease.Linear);
            t.SetLoops(1);
            t.SetAutoKill(false);

            var t2 = trans.DOScale(aplha, 0.3f);
            t2.SetEase(Ease.Linear);
            t2.SetLoops(1);
            t2.SetAutoKill(false);

            sequence.Append(t);
            sequence.Append(t2);
        }

        /// <summary>
        /// Sets up one level: draws returnPointNum covers on the route and records them in
        /// ObstructPoints and answerPoints/answerRotations. It drives the car from the route's
        /// start to just before the first cover and writes each cover's correct button into row
        /// gameIndex of tAnswer. Example with T0a and one cover at cell 7 (route position 3): cells
        /// 0, 1 and 4 are driven and tAnswer[0,0] becomes T0aPoint[7], which is 0.
        /// </summary>
        public void AnswerEveryKind(List<int> valueMapPoint, int returnPointNum, int[] answerParams,
            Dictionary<int, GameObject[]> cellDicPos, Dictionary<int, Vector3[]> cellDicRoa)
        {
            int[] layers = RandomActiveMask(valueMapPoint,returnPointNum, randomValue);

            for (int i = 0; i < layers.Length; i++)
            {
                ObstructPoints.Add(layers[i]);
            }
            for (int i = 0; i < layers.Length; i++)
            {
                if (answerParams[layers[i]] != 4)
                {
                    Debug.Log("nums[i]: " + layers[i]);
                    answerPoints[i] = cellDicPos[layers[i]];
                    answerRotations[i] = cellDicRoa[layers[i]];
                }
            }
            var gameObjects = new List<GameObject>();
            var v3s = new List<Vector3>();
            // IndexOf turns the first cover's cell number back into its route position, and every
            // cell before that position is driven; a cover at position 0 gives an empty drive.
            var sequenceCell = valueMapPoint.IndexOf(layers[0]);
            Debug.Log("sequenceCell:   " + sequenceCell + "  value  "+ layers[0]);
            for (int i = 0; i < sequenceCell; i++)
            {
                for (int j = 0; j < cellDicPos[valueMapPoint[i]].Length; j++)
                {
                    if (cellDicPos[valueMapPoint[i]][j] != null)
                    {
                        gameObjects.Add(cellDicPos[valueMapPoint[i]][j]);
                        v3s.Add(cellDicRoa[valueMapPoint[i]][j]);
                    }
                }
            }

            Debug.Log("答题前走点数 " + gameObjects.Count);
            foreach (var VARIABLE in gameObjects)
            {
                Debug.Log(VARIABLE.transform.localPosition);
            }

            StartCoroutine(AnimTrans(gameObjects.ToArray(), v3s.ToArray()));


            // Column i is the i-th cover in route order, which is also the i-th question
            // AnswerQuestion reads through currentQuestion.
            for (int i = 0; i < layers.Length; i++)
            {
                Debug.Log("cell " + layers[i]);
                tAnswer[gameIndex, i] = answerParams[layers[i]];
            }
        }
    }
}
