/*
 * Runs a three-level matching game. A picture strip slides one picture per step, while three lanes
 * of objects get random positions and sprites, and each IntObjBornPos_Alone cycle of four calls
 * forces one match for the current picture. Start picks the level, taking it from the PK game
 * index in PK mode, then after three seconds shows the scene and calls InitStartChoose, which
 * plays the aircraft intro and fills the strip. Update parks the aircraft on the selected UI
 * button. After each MoveObjClip step, JudgeGameIsOver ends the level once its count is reached
 * and, from levels 0 and 1, starts the next level five seconds later.
 */
using DG.Tweening;
using Spine.Unity;
using Spine.Unity.Examples;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ETHotfix
{
    public class GamePrimaryT9L5 : GameBasePanel
    {
        /// <summary>
        /// 撞到物体的图片的索引
        /// </summary>
        /// 
        public int victoryCollidedObjectPosIndex;

        /// <summary>
        /// 当前文字描述方块的序列
        /// </summary>
        public int objIndex;

        /// <summary>
        /// 过关动画效果
        /// </summary>
        /// 
        public SkeletonGraphic[] skeletonAnimations;

        /// <summary>
        /// 物体
        /// </summary>
        public GameObject bgcloud;
        /// <summary>
        /// Enabled for only three seconds of initControl, while the idle flying sound starts.
        /// </summary>
        public Animator flyAnimator;
        public RawImage bgRawImage;
        public Texture[] bgTextures;
        /// <summary>
        /// Shown while InitPicuture fills the strip and hidden at its end; initControl shows it
        /// again one second into the intro.
        /// </summary>
        public Transform xingZhuangSmall;
        /// <summary>
        /// Shown for one second during the intro.
        /// </summary>
        public Transform dialogBox;

        /// <summary>
        /// 移动的区域
        /// </summary>
        public Transform objClip;


        /// <summary>
        /// 移动图片对象集合
        /// </summary>
        public Image[] moveObjImages;

        /// <summary>
        /// 移动物体集合
        /// </summary>
        public GameObject[] moveObjs;

        /// <summary>
        /// 屏幕刚开始运行的状态效果过度遮罩
        /// </summary>
        public Transform mask;

        public Transform titleText;
        /// <summary>
        /// Hidden in Start and shown again when the three-second start delay ends.
        /// </summary>
        public GameObject[] hideGameObjs;

        /// <summary>
        /// Selected when play starts or resumes. Update copies the selected object's position to
        /// the aircraft, so this button decides where the aircraft sits.
        /// </summary>
        public Button curFocusButton;

        /// <summary>
        /// 飞机停留的位置
        /// </summary>
        public Button[] airCraftPosButtons;

        /// <summary>
        /// 飞机
        /// </summary>
        public GameObject airCraft;

        /// <summary>
        /// 物体出生的位置
        /// </summary>
        public Transform[] objBornPos;

        /// <summary>
        /// 物体移动速度
        /// </summary>
        public float objMoveSpeed;

        /// <summary>
        /// 当前的物体的图片
        /// </summary>
        public Image curImage;



        /// <summary>
        /// 初始化的物体数量
        /// </summary>
        public int initObjCount;

        /// <summary>
        /// 类似的数量
        /// </summary>
        private int sameCount;

        /// <summary>
        /// 关卡等级
        /// </summary>
        public int curGamerLevel;

        /// <summary>
        /// 游戏是否已经结束
        /// </summary>
        public bool gameIsOver = true;

        /// <summary>
        /// 游戏是否已经暂停
        /// </summary>
        public bool gameIsPause;

        /// <summary>
        /// 各关卡要求数量
        /// </summary>
        int[] lvCounts = { 6, 9, 12 };

        /// <summary>
        /// 物体移动速度得配置数组
        /// </summary>
        float[] speedsConfig = { 1.0f, 1.5f, 2f };

        /// <summary>
        /// Both components have hasOnStart cleared in Start.
        /// </summary>
        DOTweenAnimation airCraftDOTweenAnimation;
        DOTweenAnimation clipDOTweenAnimation;


        /// <summary>
        /// 游戏运行时间
        /// </summary>
        float gameRunTime;

        /// <summary>
        /// 移动物体索引
        /// </summary>
        int objMoveIndex;
        /// <summary>
        /// Start position of objClip, saved in Start and restored before each next level so the
        /// strip scrolls from its beginning again.
        /// </summary>
        Vector3 objPos;
        /// <summary>
        /// Lane object whose canMove flag is toggled: IntObjBornPos_Alone freezes it when a lane is
        /// within 572 units of the middle lane, and Update releases it once objIndex's lane is
        /// further away. It starts as the middle lane's object.
        /// </summary>
        GameObjectAttribute gameObjectAttribute;

        /// <summary>
        /// Read-write wrappers over errorCount and currectCount.
        /// </summary>
        public int ErrorCount
        {
            get { return errorCount; }
            set { errorCount = value; }
        }

        public int CurrectCount
        {
            get { return currectCount; }
            set { currectCount = value; }
        }

        protected override void Start()
        {

            base.Start();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            curGamerLevel = 0;
            // In PK mode the level is the PK game index minus one, so index 1 becomes level 0 and
            // background bgTextures[0].
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)

            {
                curGamerLevel = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                curGamerLevel--;
                bgRawImage.texture = bgTextures[curGamerLevel];

            }
            else
            {
                bgRawImage.texture = bgTextures[curGamerLevel];
            }


            // Keeps the aircraft still: Update moves it only while gameIsOver is false, and
            // initControl clears the flag at the end of the intro.
            gameIsOver = true;
            gameObjectAttribute = objBornPos[1].GetChild(0).gameObject.GetComponent<GameObjectAttribute>();
            // Saved so DelayStartNextLevelGame can put the strip back at its start.
            objPos = objClip.transform.localPosition;

            airCraftDOTweenAnimation = airCraft.GetComponent<DOTweenAnimation>();
            airCraftDOTweenAnimation.hasOnStart = false;
            clipDOTweenAnimation = objClip.gameObject.GetComponent<DOTweenAnimation>();
            clipDOTweenAnimation.hasOnStart = false;
            HideGameObj();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT9L5");



            // All three coroutines below wait three seconds, so hiding the title, removing the
            // mask and revealing the scene happen together; GameObjecDelayHideTime only waits and
            // runs the callback.
            StartCoroutine(GameObjecDelayHideTime(titleText.gameObject, 3f, (() =>
            {
                titleText.gameObject.SetActive(false);

            }), true));


            StartCoroutine(GameObjecDelayHideTime(mask.gameObject, 3f, (() =>
            {
                ////屏幕刚开始的渐变遮罩
                mask.gameObject.SetActive(false);
            }), true));

            // Selecting curFocusButton gives Update a selected object for the aircraft to follow;
            // the lanes are then spread and the level starts.
            StartCoroutine(GameObjecDelayHideTime(mask.gameObject, 3f, (() =>
            {
                foreach (GameObject item in hideGameObjs)
                {
                    item.SetActive(true);
                }
                //curfocusbutton:飞机当前选中的按钮gameobj
                curFocusButton.Select();
                airCraft.transform.DOLocalMoveX(0f, 1f);
                IntObjBornPos();
                InitStartChoose(curGamerLevel);
            }), true));

        }

        /// <summary>
        /// Intro timeline of about five seconds: the aircraft slides in over 1 s, the shape panel
        /// and dialog box show for 1 s, and the fly animator runs for 3 s. Only then does
        /// gameIsOver become false, which lets Update move the aircraft.
        /// </summary>
        public System.Collections.IEnumerator initControl()
        {
            airCraft.transform.DOLocalMoveX(0f, 1f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T9L5aireCraftIn");
            yield return new WaitForSeconds(1f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T9L5CllectPicture");
            xingZhuangSmall.gameObject.SetActive(true);
            dialogBox.gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            dialogBox.gameObject.SetActive(false);
            flyAnimator.enabled=true;
            SingletonMono<SoundMgr>.Instance.PlayClip("T9L5airCraftIdel",true);
            yield return new WaitForSeconds(3f);
            flyAnimator.enabled = false;
            gameIsOver = false;
            // The startingLoop flag makes this run only on the first intro, so later levels leave
            // the cloud loop running.
            if (!skeletonAnimations[0].startingLoop)
            {
                //cload的动画在飞机出来之后
                skeletonAnimations[0].AnimationState.SetAnimation(0, "yun2", true);
                skeletonAnimations[0].startingLoop = true;
                skeletonAnimations[0].timeScale = 3f;
            }

        }


        /// <summary>
        /// 根据不同的关卡有不同的处理方式
        /// </summary>
        /// <param name="_level"></param>
        public void InitStartChoose(int _level)
        {
            // StartCoroutine runs initControl up to its first yield, so the strip for the level is
            // filled in the same frame; a level outside 0 to 2 gets only the intro.
            StartCoroutine(initControl());
            switch (_level)
            {

                case 0:

                    FirstStart();
                    break;
                case 1:

                    SecondeStart();
                    break;
                case 2:
                    ThridStart();

                    break;
                default:
                    break;
            }
        }

        void Update()
        {
            // The cloud skeleton's time scale is set every frame: 0 while paused, 1 otherwise.
            // Nothing returns early here, so gameRunTime and timerCount keep counting during a
            // pause.
            if (GetPause())
            {
                Debuger.Log("执行程序暂停");
                skeletonAnimations[0].AnimationState.TimeScale = 0f;
                gameIsPause = true;
            }
            else
            {
                skeletonAnimations[0].AnimationState.TimeScale = 1f;
                gameIsPause = false;
            }

            gameRunTime += Time.deltaTime;
            timerCount += Time.deltaTime;

            // Releases the frozen lane object once objIndex's lane is more than 572 units along x
            // from the middle lane, the same threshold IntObjBornPos_Alone uses to freeze it.
            if (CheckDistancePos(objIndex)>572f)
            {
                
                if (null!=gameObjectAttribute )
                {
                
                    if (!gameObjectAttribute.canMove)
                    {
                        gameObjectAttribute.canMove = true;

                    }

                }

            
            }

            if (airCraft)
            {
                if (EventSystem.current.currentSelectedGameObject != null)
                {
                    // After 4 s of run time and while a level is in play, the aircraft takes the
                    // local position of whatever UI object is selected, so moving the selection
                    // between airCraftPosButtons moves the aircraft.
                    if (gameRunTime > 4f && !gameIsOver)
                    {
                        airCraft.transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                        KeyUpDownArrowSound();
                    }


                }
            }

        }

        /// <summary>
        /// Plays the moving sound only on the frame that Up or Down is pressed; Update calls this
        /// only while the aircraft follows the selection.
        /// </summary>
        public void KeyUpDownArrowSound()
        {
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Up) ||
                   SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Down))
            {
                SingletonMono<SoundComponent>.Instance.PlayClip("T9L5aircraftMoving");
            }
        }

        /// <summary>
        /// Waits _time seconds, then invokes callBack when it is not null; any hiding is done by
        /// the callback itself.
        /// </summary>
        IEnumerator GameObjecDelayHideTime(GameObject _obj, float _time, System.Action callBack, bool _isHide = true)
        {

            yield return new WaitForSeconds(_time);
            if (null != callBack)
            {
                callBack();
            }

        }




        void HideGameObj()
        {
            foreach (var item in hideGameObjs)
            {
                item.SetActive(false);
            }
        }


        /// <summary>
        /// 给初始化的物体图片随机位置
        /// </summary>
        public void IntObjBornPos()
        {

            // Initial spread: lane 0 lands at x -144 to -343 and lane 2 at -294 to -493, while the
            // middle lane goes much further left, at -744 to -893.
            ObjRandomBornPos(objBornPos[0].GetChild(0), 0, 200);
            ObjRandomBornPos(objBornPos[1].GetChild(0), 600, 750);

            ObjRandomBornPos(objBornPos[2].GetChild(0), 150, 350);


        }


        /// <summary>
        /// Respawns the object of lane _objIndex with a new x and sprite. initObjCount counts calls
        /// from 0 to 3, and sameCount, drawn from 0 to 2 whenever the count is 0, marks the call in
        /// that cycle that gets a sprite matching curImage. Example: with sameCount 1 the counts
        /// run 0, 1, 2, 3, and the second call is forced to match.
        /// </summary>
        public void IntObjBornPos_Alone(GameObjectAttribute _gameObjectAttribute,int _objIndex)
        {

            // The tracked object switches to the passed one only while the current one can move,
            // so a frozen object stays tracked until Update frees it.
            if (null != gameObjectAttribute)
            {
                if (gameObjectAttribute.canMove)
                {
                    gameObjectAttribute = _gameObjectAttribute;
                }

            }

            
           

            //大同小异的开始索引
            if (initObjCount.Equals(0))
            {
                sameCount = UnityEngine.Random.Range(0, 3);

            }

            //随机的图片对象
            int _randomObjIndex = UnityEngine.Random.Range(0, moveObjs.Length);
            // Lane 1 respawns further left here (x -894 to -1043) than in IntObjBornPos (-744 to
            // -893).
            switch (_objIndex)
            {
                case 0:
                    ObjRandomBornPos(objBornPos[0].GetChild(0), 0, 200);

                    break;
                case 1:
                    ObjRandomBornPos(objBornPos[1].GetChild(0), 750, 900);
                  
                    break;
                case 2:
                    ObjRandomBornPos(objBornPos[2].GetChild(0), 150, 350);
                  
                    break;

                default:
                    break;
            }


            // A coin flip picks lane 0 or lane 2 to measure against the middle lane; if that lane
            // is within 572 units, the tracked object is frozen until Update sees enough spacing.
            int isAccord = UnityEngine.Random.Range(0, 2);
            if (isAccord.Equals(0))
            {
                
                isAccord = 0;
                if (CheckDistancePos(0)<572f)
                {
                    if (gameObjectAttribute.canMove)
                    {
                        gameObjectAttribute.canMove = false;
                    }
                }
            }
            else
            {
                if (CheckDistancePos(2)<572f)
                {
                    isAccord = 2;
                    if (gameObjectAttribute.canMove)
                    {
                        gameObjectAttribute.canMove = false;
                    }
                }

               
            }


            // A random template's sprite is used, replaced below only on the matching call of the
            // cycle.
            objBornPos[_objIndex].GetChild(0).GetComponent<Image>().sprite = moveObjs[_randomObjIndex].GetComponent<Image>().sprite;

            //当初始化物体达到大同小异的时候
            if (initObjCount.Equals(sameCount))
            {
                for (int i = 0; i < moveObjs.Length; i++)
                {
                    // Matches by sprite name against curImage, read through
                    // DataManagerT9L5.instance.gamePrimaryT9L5; the first template with the same
                    // name wins, and with none the random sprite stays.
                    if (DataManagerT9L5.instance.gamePrimaryT9L5.curImage.sprite.name.Equals(moveObjs[i].GetComponent<Image>().sprite.name))
                    {
                        objBornPos[_objIndex].GetChild(0).GetComponent<Image>().sprite = moveObjs[i].GetComponent<Image>().sprite;
                        break;
                    }
                }
            }



            // Resized after the sprite is final, so the lane object's size follows the new sprite.
            objBornPos[_objIndex].GetChild(0).GetComponent<Image>().SetNativeSize();
            //随机达到大同小异后必须初始化当前此移动的图片数量状态
            initObjCount++;
            // Wraps after 3, so each cycle is four calls long.
            if (initObjCount > 3)
            {
                initObjCount = 0;
            }




        }

        /// <summary>
        /// 判断方块的间距是否满足条件允许出现另一个方块
        /// </summary>
        /// <param name="_objIndex"></param>
        /// <returns></returns>
        public float CheckDistancePos(int _objIndex)
        {
            // Absolute x gap between lane _objIndex's object and the middle lane's object; for
            // index 1 it is always 0. Example: x -200 against -900 gives 700, above the 572
            // threshold.
            float _distance = Mathf.Abs(objBornPos[_objIndex].GetChild(0).localPosition.x- objBornPos[1].GetChild(0).localPosition.x);



            return _distance;

        }

        /// <summary>
        /// 随机位置
        /// </summary>
        /// <param name="_objPos"></param>
        void ObjRandomBornPos(Transform _objPos, int _randomMin, int _randomMax)
        {
            // The integer Random.Range excludes the maximum, and the object is placed that far
            // left of -144 with y kept and z set to 0. Example: range 0 to 200 gives x from -144
            // to -343.
            int _randomPos = UnityEngine.Random.Range(_randomMin, _randomMax);
            _objPos.localPosition = new Vector3(-144 - _randomPos, _objPos.localPosition.y, 0);
        }

        /// <summary>
        /// Raises InfoEvent when it has listeners; DelayStartNextLevelGame sends "ResetInit" before
        /// each next level.
        /// </summary>
        public void SendInfo(string _info)
        {
            if (InfoEvent != null)
            {
                InfoEvent(_info);
            }
        }

        public delegate void Infodelegate(string info);


        public event Infodelegate InfoEvent;


        /// <summary>
        /// Each level setup resets objMoveIndex to 0, takes its speed from speedsConfig and fills
        /// lvCounts pictures (6, 9 or 12).
        /// </summary>
        public void FirstStart()
        {
            Debuger.Log("第一关初始化准备");
            curGamerLevel = 0;
            objMoveIndex = 0;
            objMoveSpeed = speedsConfig[0];

                InitPicuture(lvCounts[0]);

        }





        public void SecondeStart()
        {
            Debuger.Log("第二关初始化准备");
            objMoveIndex = 0;
            curGamerLevel = 1;

            // curGamerLevel is already set, so WindowShadesEffect loads this level's background
            // when it reads the value 0.35 s later.
            StartCoroutine(WindowShadesEffect());

            objMoveSpeed = speedsConfig[1];

            InitPicuture(lvCounts[1]);

        }


        public void ThridStart()
        {
            Debuger.Log("第三关初始化准备");
            objMoveIndex = 0;
            curGamerLevel = 2;

            StartCoroutine(WindowShadesEffect());
            objMoveSpeed = speedsConfig[2];

            InitPicuture(lvCounts[2]);

        }






        /// <summary>
        /// 初始化图片构成移动的类容
        /// </summary>
        /// <param name="_count">图片数量</param>
        void InitPicuture(int _count)
        {
            // Shown and placed at (434, 61) while the strip is filled, then hidden at the end.
            xingZhuangSmall.gameObject.SetActive(true);
            xingZhuangSmall.localPosition = new Vector3(434f, 61f, 0f);
            // Only the first _count strip images get new sprites, each picked at random from the
            // moveObjs templates.
            for (int i = 0; i < _count; i++)
            {
                int _randomIndex = UnityEngine.Random.Range(0, moveObjs.Length);
                moveObjImages[i].sprite = moveObjs[_randomIndex].GetComponent<Image>().sprite;

                //如果是第一对个对象则赋值给当前的移动对象
                if (i.Equals(0))
                {
                    // curImage points at the template used for picture 0, whose sprite is set to
                    // that same sprite; MoveObjClip later points it at strip images.
                    curImage = moveObjs[_randomIndex].GetComponent<Image>();
                    curImage.sprite = moveObjImages[0].sprite;
                }

                // Native size makes the preferredWidth that MoveObjClip reads match each sprite.
                moveObjImages[i].SetNativeSize();
            }
            xingZhuangSmall.gameObject.SetActive(false);

        }






        /// <summary>
        /// 移动动画
        /// </summary>
        public void MoveObjClip()
        {

            //两个图片距离
            float _distance = Mathf.Abs(moveObjImages[objMoveIndex].gameObject.transform.localPosition.x - moveObjImages[objMoveIndex + 1].gameObject.transform.localPosition.x);

            // The shift is the centre gap between the current and next picture, plus half the
            // current width, minus half the next. Example: current at x 0 and 100 wide, next at x
            // 150 and 60 wide: 150 + 50 - 30 = 170, so the clip moves 170 left in 0.15 s.
            float _lastIamgeWidth = 0.5f * moveObjImages[objMoveIndex].preferredWidth;
            float _preferdImgaeWidth = 0.5f * moveObjImages[objMoveIndex + 1].preferredWidth;
            // The index advances before the check, so after lvCounts steps JudgeGameIsOver sees it
            // equal the level count. Reading index objMoveIndex + 1 means the strip needs one
            // image beyond that count.
            objMoveIndex++;
            curImage = moveObjImages[objMoveIndex];

            objClip.DOLocalMoveX(objClip.localPosition.x - (_distance+ _lastIamgeWidth- _preferdImgaeWidth), 0.15f);



            JudgeGameIsOver(curGamerLevel);
        }


        /// <summary>
        /// 判断游戏是否结束，
        ///根据当前状态调用
        /// </summary>
        /// <param name="_curGamerLever"></param>
        void JudgeGameIsOver(int _curGamerLever)
        {

            // A level ends when objMoveIndex equals its lvCounts entry. Each ending disables the
            // aircraft buttons, keeping button 0 to select on resume, and reports a PK win after
            // 1.5 s. Levels 0 and 1 schedule the next level, while level 2 sends the score only
            // outside PK mode.
            switch (_curGamerLever)
            {
                case 0:
                    if (objMoveIndex.Equals(lvCounts[0]))
                    {
                        Debug.Log("第一关结束");
                        gameIsOver = true;
                        ButtonWorkingControl(false, airCraftPosButtons[0]);
                        // The five-second wait covers VictoryHandle's 3 s banner and 1 s fly-out.
                        StartCoroutine(DelayStartNextLevelGame(1));

                        StartCoroutine(VictoryHandle());

                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectPKWin");
                        SingletonMono<PkQuestionMgr>.Instance.PkDelayGameOver(PkResultTypeEnum.Win, 1.5f);
                    }
                    break;
                case 1:
                    if (objMoveIndex.Equals(lvCounts[1]))
                    {
                        Debug.Log("第二关结束");
                        gameIsOver = true;
                        ButtonWorkingControl(false, airCraftPosButtons[0]);
                        StartCoroutine(DelayStartNextLevelGame(2));

                        StartCoroutine(VictoryHandle());
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectPKWin");
                        SingletonMono<PkQuestionMgr>.Instance.PkDelayGameOver(PkResultTypeEnum.Win, 1.5f);
                    }
                    break;
                case 2:
                    if (objMoveIndex.Equals(lvCounts[2]))
                    {
                        Debug.Log("第三关结束");
                        ButtonWorkingControl(false, airCraftPosButtons[0]);

                        gameIsOver = true;
                        StartCoroutine(VictoryHandle());
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectPKWin");
                        if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
                        {
                            GameOverSendScore();
                        }
 
                        SingletonMono<PkQuestionMgr>.Instance.PkDelayGameOver(PkResultTypeEnum.Win, 1.5f);
                    }
                    break;

                default:
                    break;
            }



        }


        /// <summary>
        /// Resets the scene for _curGamerLevel: listeners get "ResetInit", the strip returns to its
        /// saved start, buttons are re-enabled with the focus selected, and the lanes are spread
        /// again before the intro and setup rerun.
        /// </summary>
        IEnumerator DelayStartNextLevelGame(int _curGamerLevel)
        {
            yield return new WaitForSeconds(5f);
            // Opposite side from the -1203 where the victory fly-out ends, so initControl's move
            // to x 0 brings it in again.
            airCraft.transform.localPosition = new Vector3(1203f, 0f, 0f);
            SendInfo("ResetInit");

            objClip.transform.localPosition = objPos;

            ButtonWorkingControl(true, airCraftPosButtons[0]);

            IntObjBornPos();
            InitStartChoose(_curGamerLevel);
        }

        /// <summary>
        /// 调用按钮工作控制
        /// </summary>
        /// <param name="_canWork"></param>
        void ButtonWorkingControl(bool _canWork, Button _curFocusButton)
        {
            // Enabling selects curFocusButton, which Update then uses to place the aircraft;
            // disabling first stores the given button as that focus, so play resumes on it.
            if (_canWork)
            {
                for (int i = 0; i < airCraftPosButtons.Length; i++)
                {
                    airCraftPosButtons[i].enabled = true;
                    curFocusButton.Select();
                }
            }
            else
            {
                curFocusButton = _curFocusButton;
                for (int i = 0; i < airCraftPosButtons.Length; i++)
                {
                    airCraftPosButtons[i].enabled = false;
                }
            }


        }

        IEnumerator VictoryHandle()
        {
            // The win skeleton loops "win2" for 3 s and is hidden, then the aircraft flies out to
            // x -1203 over 1 s.
            skeletonAnimations[2].gameObject.SetActive(true);
            skeletonAnimations[2].AnimationState.SetAnimation(0, "win2", true);
            yield return new WaitForSeconds(3f);
            skeletonAnimations[2].gameObject.SetActive(false);
            airCraft.transform.DOLocalMoveX(-1203f, 1f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T9L5aireCraftIn");
        }

        IEnumerator WindowShadesEffect()
        {
            // Sets the shader's "open" value and its start time to the current time, and swaps in
            // the level's background texture 0.35 s later.
            Material _material = bgRawImage.gameObject.GetComponent<RawImage>().material;
            _material.SetFloat("open", 1f);
            _material.SetFloat("startTime", Time.time);
            yield return new WaitForSeconds(0.35f);
            bgRawImage.texture = bgTextures[curGamerLevel];

        }
    }
}
