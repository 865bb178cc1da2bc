/*
 * Runs a three-round keyboard quiz in which two characters each stand beside a board of twelve
 * item copies, and the player must pick the board that holds more of the kind that was announced.
 * Start plays the game's name clip and shows the title. Four seconds later NextGame takes over: a
 * StartGame method slides the characters and boards in and calls a SetTwoList builder to fill both
 * boards, and AfterGameInit then turns on arrow-key navigation and Enter. Update sends Enter to
 * OnChoiceGame1-3, which call OnAnswerCorrect or OnAnswerError, and both of those end by calling
 * NextGame again through delayed callbacks. In PK mode only the round chosen by the PK manager is
 * played, and its result is reported instead of moving on.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using Solraro;
using AnimationState = Spine.AnimationState;

namespace ETHotfix
{
    /// <summary>
    /// GetPause, isTips, timerCount, currectCount, errorCount and GameOverSendScore are used here
    /// but declared up the GameBasePanel chain, so their behaviour comes from there.
    /// </summary>
    public class GamePrimaryT8L3 : GameBasePanel
    {

        /// <summary>
        /// ShowTitle shows this on its own for four seconds, then hides it when it activates
        /// gameContent.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;
        /// <summary>
        /// Selection markers: cursor1 always marks toShowList[0] (the left board) and cursor2 marks
        /// toShowList[1]. Only one is active at a time, and Update hides or reshows the current one
        /// as the pause state changes.
        /// </summary>
        public GameObject cursor1;
        public GameObject cursor2;
        /// <summary>
        /// Result mark passed to DoAndDelayShowGameObject. It plays animation "O" after a correct
        /// answer and "X" after a wrong one, and deactivates itself when that animation completes.
        /// </summary>
        public GameObject ox_spine;

        /// <summary>
        /// Character beside the left board. Each StartGame slides it from local x -900 to -290, and
        /// the answer handlers play a reaction animation on it before setting the looping "daiji"
        /// animation again.
        /// </summary>
        public GameObject guoxiong;
        /// <summary>
        /// Left selectable board. It is registered in navigation layer 1 and listed first in
        /// toShowList, and choosing it means choosing the left side in OnChoiceGame1-3.
        /// </summary>
        public GameObject guoxiongsShaokaojia;
        /// <summary>
        /// Right-side counterpart of guoxiong. It slides in from local (900, 0) to (275, -12).
        /// </summary>
        public GameObject tumeimei;
        public GameObject tumeimeisShaokaojia;
        /// <summary>
        /// The nine templates from jichi to yumi are never placed on a board themselves; the
        /// SetTwoList builders Instantiate copies of them under the two Zhuo parents.
        /// </summary>
        public GameObject jichi;
        public GameObject jitui;
        public GameObject qiezi;
        public GameObject rouchang;
        public GameObject shenghao;
        public GameObject xia;
        public GameObject xiangchang;
        public GameObject yu;
        public GameObject yumi;

        /// <summary>
        /// Seconds since the question clip named by introduceString was last replayed. Update
        /// replays the clip once this passes 10 and then subtracts 13, so the first replay comes
        /// about 10 s after AfterGameInit and later ones about every 13 s (10 → -3 → 10).
        /// </summary>
        private float reIntroduceTime = 0;
        /// <summary>
        /// Turns that replay timer on or off. AfterGameInit sets it; each StartGame and
        /// OnAnswerCorrect clear it; OnAnswerError leaves it unchanged, so replays continue while
        /// the player answers again.
        /// </summary>
        private bool isReIntroduce = false;

        /// <summary>
        /// 游戏层级
        /// </summary>
        private int gameLayer;
        /// <summary>
        /// 作为新一道题提升提示时间
        /// </summary>
        private float tipMaxTime = 15;
        /// <summary>
        /// 亮格目标
        /// </summary>
        private Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// PK mode only: the outcome of the single answered question. The second NextGame call
        /// reads it to report Win or Lose.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// Normal play only: a wrong answer sets this so that the next NextGame call keeps the same
        /// boards and re-enables choice through RestartGame, instead of advancing gameLayer.
        /// </summary>
        private bool ReAnswer;

        /// <summary>
        /// The hint countdown runs while this is true. PauseTip clears it and ReTip sets it.
        /// </summary>
        private bool tip;
        /// <summary>
        /// Set once DoTipContent has fired for the current countdown, so Update stops counting
        /// until ReTip or PauseTip resets it.
        /// </summary>
        private bool doTip;
        /// <summary>
        /// Seconds counted toward tipMaxTime (15) while tip is on. The hint fires only when the
        /// inherited isTips is also true.
        /// </summary>
        private float tipCurrentTime;
        /// <summary>
        /// PK mode only: false until the first NextGame call starts the round. Every later NextGame
        /// call reports the result instead of starting a round.
        /// </summary>
        private bool playedPK;
        /// <summary>
        /// Set by the first NextGame call and never cleared here. It gates timerCount and the
        /// question-clip replay timer in Update.
        /// </summary>
        private bool isGameStart = false;
        /// <summary>
        /// The two selectable boards in a fixed order, left then right. HightLightTarget relies on
        /// indices 0 and 1 to choose the cursor.
        /// </summary>
        private List<GameObject> toShowList;
        /// <summary>
        /// The board that Enter will submit. HightLightTarget updates it on every arrow move and in
        /// AfterGameInit.
        /// </summary>
        private GameObject currentChoiceTarget;
        /// <summary>
        /// The cursor that Update keeps visible while the game is not paused. HideAllCursor sets it
        /// to null until HightLightTarget sets it again.
        /// </summary>
        private GameObject currentCursor;
        /// <summary>
        /// After any SetTwoList builder runs, exactly one of guoxiongWin and tumeimeiWin is true.
        /// It marks the side that got more target copies and decides which board OnChoiceGame1-3
        /// accept.
        /// </summary>
        private bool guoxiongWin = false;
        private bool tumeimeiWin = false;
        /// <summary>
        /// All twelve item copies on the left board, targets and fillers mixed. Index k is placed
        /// in slot k by the StartGame layout loop.
        /// </summary>
        private List<GameObject> guoxiongsList;
        /// <summary>
        /// Only the target copies on the left board, in creation order. OnAnswerCorrect counts
        /// these aloud one by one.
        /// </summary>
        private List<GameObject> guoxiongsTargetList;
        private List<GameObject> tumeimeisList;
        private List<GameObject> tumeimeisTargetList;
        /// <summary>
        /// Parents for each side's item copies. Every copy is created as their child, so the slot
        /// positions set in StartGame are local to them.
        /// </summary>
        public GameObject tumeimeisZhuo;
        public GameObject guoxiongsZhuo;
        /// <summary>
        /// Target counts of the winning and losing side, overwritten by each SetTwoList call.
        /// </summary>
        private int winersCount;
        private int losersCount;
        /// <summary>
        /// Gates arrow and Enter handling in Update. Update calls SetCannotChoice as soon as Enter
        /// is pressed, so one question cannot be submitted twice.
        /// </summary>
        private bool canChoice;
        /// <summary>
        /// PK round number from PkQuestionMgr.GetPkGameIndex. A value of 1 picks StartGame1, 2
        /// picks StartGame2, and any other value picks StartGame3.
        /// </summary>
        private int pkRound = 1;
        /// <summary>
        /// Computed once in Start from the data manager's play mode.
        /// </summary>
        private bool isPKModel;
        /// <summary>
        /// Name of the clip for the current question. Update replays it; the choice handlers and
        /// OnAnswerCorrect stop it.
        /// </summary>
        private string introduceString = string.Empty;

        /// <summary>
        /// Plays clip PrimaryIntroduceT8L3. StopSoundDetal stops the clip by the same name, so the
        /// two strings must stay identical.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT8L3", false, 1f);
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem" , false , 1f);
        }

        /// <summary>
        /// Called on every answer, so this clip never overlaps the feedback clips.
        /// </summary>
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT8L3");
        }

        /// <summary>
        /// InitLayerChecks must run before ShowTitle, because the delayed InitAllGameStates adds
        /// entries to the dictionary it creates. isPKModel is computed here, before the first
        /// NextGame call reads it four seconds later.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT8L3", false, 1f);
            InitLayerChecks();

            isPKModel = IsPKMode();
            ShowTitle();
        }

        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// The board is built and the first round started only after the four-second delay. Until
        /// then canChoice is false, so Update ignores arrows and Enter.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);

                InitAllGameStates();
                NextGame();
            }, 4);
        }

        /// <summary>
        /// Registers both boards in navigation layer 1. AddCheckTarget skips duplicates, so calling
        /// this again does not list them twice.
        /// </summary>
        public void InitAllGameStates()
        {
            AddCheckTarget(guoxiongsShaokaojia, 1);
            AddCheckTarget(tumeimeisShaokaojia, 1);
        }

        private int currentLayer = -1;
        private float angleOfCheck = 60;

        private Dictionary<int, List<GameObject>> inputLayerChecks;

        private GameObject lastCheck;

        /// <summary>
        /// Central dispatcher, called after the title and after every answer. The order of checks
        /// matters: a pending ReAnswer repeats the current boards before any mode logic runs; PK
        /// mode plays one round and then reports; otherwise gameLayer advances 1 → 2 → 3, and a
        /// fourth call ends the game with GameOverSendScore.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Resets a running hint countdown. Each branch below also calls PauseTip then ReTip,
            // which restarts the countdown from zero.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            //如果答错了再来答
            if (ReAnswer)
            {
                // Boards, counts and gameLayer stay as they were; only the clip, choice and hint
                // countdown restart.
                RestartGame();
            }
            else
            {
                // In PK mode ReAnswer is never set, because OnAnswerError records PKResult
                // instead.
                if (isPKModel)
                {
                    if (!playedPK)
                    {
                        playedPK = true;
                        // pkRound also sets gameLayer, so Update sends Enter to the OnChoiceGame
                        // method for the same round.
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
                        // Second call in PK mode: the outcome goes to the PK manager, and nothing
                        // here starts another round.
                        if (PKResult)
                        {
                            Debug.Log("win");
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        }
                        else
                        {
                            Debug.Log("Lose");
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        }
                    }
                }
                else
                {
                    // Example: after the title, gameLayer goes from 0 to 1 and StartGame1 runs.
                    // After three correct answers, the call that makes it 4 ends the game.
                    gameLayer++;

                    if (gameLayer == 1)
                    {
                        PauseTip();
                        ReTip();
                        StartGame1();
                    }
                    else if (gameLayer == 2)
                    {
                        PauseTip();
                        ReTip();
                        StartGame2();
                    }
                    else if (gameLayer == 3)
                    {
                        PauseTip();
                        ReTip();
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
        /// Replays the PrimaryIntroduceT8L3 clip and re-enables Enter on the same boards.
        /// OnAnswerError leaves the cursor and currentChoiceTarget unchanged, so the selection
        /// stays on the board that was just chosen.
        /// </summary>
        public void RestartGame()
        {
            PlaySoundDetal();
            ReAnswer = false;
            SetCanChoice();
            PauseTip();
            ReTip();
        }


        /// <summary>
        /// Plays the select effect, switches to the cursor that matches the target's index in
        /// toShowList, and sets that cursor's Animator flag. SetAsLastSibling moves the board to
        /// the end of its parent's children, which in a Unity UI hierarchy draws it above its
        /// siblings. A target in neither slot still becomes currentChoiceTarget but leaves both
        /// cursors as they were.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget)
        {
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();

            if (defaultTarget == toShowList[0])
            {
                cursor2.SetActive(false);
                cursor1.SetActive(true);
                currentCursor = cursor1;
                cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
            else if (defaultTarget == toShowList[1])
            {
                cursor1.SetActive(false);
                cursor2.SetActive(true);
                currentCursor = cursor2;
                cursor2.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }

            currentChoiceTarget = defaultTarget;
            defaultTarget.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Runs three seconds after a StartGame. It starts the question-clip replay timer, restarts
        /// the hint countdown, places navigation and the cursor on the left board, and only then
        /// enables choice. This order ensures lastCheck and currentLayer are set before any arrow
        /// key can reach GetNextInputObject. All three layer branches do the same thing.
        /// </summary>
        public void AfterGameInit(int gameLayer)
        {
            isReIntroduce = true;
            reIntroduceTime = 0;
            ReTip();
            if (gameLayer == 1)
            {
                SetDefaultInputObject(toShowList[0]);
                HightLightTarget(toShowList[0]);
            }
            else if (gameLayer == 2)
            {
                SetDefaultInputObject(toShowList[0]);
                HightLightTarget(toShowList[0]);
            }
            else if (gameLayer == 3)
            {
                SetDefaultInputObject(toShowList[0]);
                HightLightTarget(toShowList[0]);
            }

            SetCanChoice();
        }

        /// <summary>
        /// Shuffles which object stands where. It records the current world positions in list
        /// order, draws objects from the given list at random until the list is empty, and gives
        /// the k-th drawn object the k-th recorded position. Example: A, B, C at p1, p2, p3, drawn
        /// as C, A, B, end with C at p1, A at p2 and B at p3. The caller's list ends up empty, and
        /// the shuffled order is kept in toShowList.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> positionList = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                positionList.Add(item.transform.position);
            }
            toShowList = new List<GameObject>();

            // j is never read. The loop runs once per object, and i is the number still left to
            // draw from.
            for (int i = gameObjects.Count, j = 0; i > 0; i--, j++)
            {
                int randomValue = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[randomValue]);
                gameObjects.RemoveAt(randomValue);
            }

            for (int i = 0; i < positionList.Count; i++)
            {
                toShowList[i].transform.position = positionList[i];
            }
        }

        /// <summary>
        /// Builds both boards for a round that counts rouchang. A coin flip picks the winning side.
        /// The losing side gets 1-5 rouchang copies and the winner strictly more, up to 6, and each
        /// side is then filled to twelve with copies of the other eight templates. Target copies go
        /// into both the side list and its target list; fillers go only into the side list, at
        /// random indices.
        /// </summary>
        public void SetTwoListRouchuanWin()
        {
            GameObject toAdd = rouchang;
            guoxiongsList = new List<GameObject>();
            tumeimeisList = new List<GameObject>();
            guoxiongsTargetList = new List<GameObject>();
            tumeimeisTargetList = new List<GameObject>();
            // The defaults make the left side the winner. The branch below swaps every reference
            // when the roll is 0.
            GameObject itemZhuo = guoxiongsZhuo;
            List<GameObject> itemList = guoxiongsList;
            List<GameObject> itemTargetList = guoxiongsTargetList;
            guoxiongWin = true;


            GameObject opItemZhuo = tumeimeisZhuo;
            List<GameObject> opItemList = tumeimeisList;
            List<GameObject> opItemTargetList = tumeimeisTargetList;
            tumeimeiWin = false;

            // Range(0, 2) returns 0 or 1, so each side wins with equal chance.
            int winer = UnityEngine.Random.Range(0, 2);
            if (winer == 0)
            {
                itemZhuo = tumeimeisZhuo;
                itemList = tumeimeisList;
                itemTargetList = tumeimeisTargetList;
                tumeimeiWin = true;

                opItemZhuo = guoxiongsZhuo;
                opItemList = guoxiongsList;
                opItemTargetList = guoxiongsTargetList;
                guoxiongWin = false;
            }
            List<GameObject> tempItems = new List<GameObject>() { jichi, jitui, qiezi, rouchang, shenghao, xia, xiangchang, yu, yumi };

            // The filler pool leaves out the counted template, so a filler is never the same kind
            // as a target.
            tempItems.Remove(toAdd);

            // Integer Random.Range excludes its upper bound, giving 1 to 5 targets for the losing
            // side.
            int currentLoser = UnityEngine.Random.Range(1, 6);

            losersCount = currentLoser;

            for (int i = 0; i < currentLoser; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, opItemZhuo.transform);
                opItemList.Add(gameObject);
                opItemTargetList.Add(gameObject);
            }

            // i counts down while j-- and j++ cancel, so j stays 0 and the loop runs 12 -
            // currentLoser times. For example, 3 targets get 9 fillers, for 12 items.
            for (int i = 12 - currentLoser, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, opItemList.Count);
                // The insert index is in 0..Count-1, so each filler lands before an existing item,
                // and the last target copy created stays the final element (slot 11).
                opItemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], opItemZhuo.transform));
            }

            // The winner count is currentLoser+1 to 6. For example, currentLoser 5 forces 6, and
            // currentLoser 1 allows 2-6.
            int currentWiner = UnityEngine.Random.Range(currentLoser + 1, 7);

            winersCount = currentWiner;

            for (int i = 0; i < currentWiner; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, itemZhuo.transform);
                itemList.Add(gameObject);
                itemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentWiner, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, itemList.Count);
                itemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], itemZhuo.transform));
            }
        }

        /// <summary>
        /// Same construction as SetTwoListRouchuanWin with jitui as the counted template. Both
        /// sides end with twelve items, so the side with more jitui has fewer fillers.
        /// </summary>
        public void SetTwoListJituiWin()
        {
            GameObject toAdd = jitui;
            guoxiongsList = new List<GameObject>();
            tumeimeisList = new List<GameObject>();
            guoxiongsTargetList = new List<GameObject>();
            tumeimeisTargetList = new List<GameObject>();
            GameObject itemZhuo = guoxiongsZhuo;
            List<GameObject> itemList = guoxiongsList;
            List<GameObject> itemTargetList = guoxiongsTargetList;
            guoxiongWin = true;


            GameObject opItemZhuo = tumeimeisZhuo;
            List<GameObject> opItemList = tumeimeisList;
            List<GameObject> opItemTargetList = tumeimeisTargetList;
            tumeimeiWin = false;

            int winer = UnityEngine.Random.Range(0, 2);
            // A roll of 0 makes the right side the winner, so OnChoiceGame1-3 will then accept
            // only the right board.
            if (winer == 0)
            {
                itemZhuo = tumeimeisZhuo;
                itemList = tumeimeisList;
                itemTargetList = tumeimeisTargetList;
                tumeimeiWin = true;

                opItemZhuo = guoxiongsZhuo;
                opItemList = guoxiongsList;
                opItemTargetList = guoxiongsTargetList;
                guoxiongWin = false;
            }
            // The pool is rebuilt on every call and then trimmed, so the template fields are never
            // changed.
            List<GameObject> tempItems = new List<GameObject>() { jichi, jitui, qiezi, rouchang, shenghao, xia, xiangchang, yu, yumi };

            tempItems.Remove(toAdd);

            int currentLoser = UnityEngine.Random.Range(1, 6);

            losersCount = currentLoser;

            // Each target is a new Instantiate under the side's parent; the jitui template itself
            // stays where it is.
            for (int i = 0; i < currentLoser; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, opItemZhuo.transform);
                opItemList.Add(gameObject);
                opItemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentLoser, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, opItemList.Count);
                opItemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], opItemZhuo.transform));
            }

            // Example: currentLoser 2 gives a winner count of 3-6, so the winner always has at
            // least one more.
            int currentWiner = UnityEngine.Random.Range(currentLoser + 1, 7);

            winersCount = currentWiner;

            for (int i = 0; i < currentWiner; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, itemZhuo.transform);
                itemList.Add(gameObject);
                itemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentWiner, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, itemList.Count);
                itemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], itemZhuo.transform));
            }
        }

        /// <summary>
        /// Same construction with xia as the counted template. The eight filler kinds exclude xia.
        /// </summary>
        public void SetTwoListXiaWin()
        {
            GameObject toAdd = xia;
            guoxiongsList = new List<GameObject>();
            tumeimeisList = new List<GameObject>();
            guoxiongsTargetList = new List<GameObject>();
            tumeimeisTargetList = new List<GameObject>();
            GameObject itemZhuo = guoxiongsZhuo;
            List<GameObject> itemList = guoxiongsList;
            List<GameObject> itemTargetList = guoxiongsTargetList;
            guoxiongWin = true;


            GameObject opItemZhuo = tumeimeisZhuo;
            List<GameObject> opItemList = tumeimeisList;
            List<GameObject> opItemTargetList = tumeimeisTargetList;
            tumeimeiWin = false;

            int winer = UnityEngine.Random.Range(0, 2);
            // Board parent, item list and target list all flip together. Mixing them would put one
            // side's copies under the other side's parent.
            if (winer == 0)
            {
                itemZhuo = tumeimeisZhuo;
                itemList = tumeimeisList;
                itemTargetList = tumeimeisTargetList;
                tumeimeiWin = true;

                opItemZhuo = guoxiongsZhuo;
                opItemList = guoxiongsList;
                opItemTargetList = guoxiongsTargetList;
                guoxiongWin = false;
            }
            List<GameObject> tempItems = new List<GameObject>() { jichi, jitui, qiezi, rouchang, shenghao, xia, xiangchang, yu, yumi };

            tempItems.Remove(toAdd);

            int currentLoser = UnityEngine.Random.Range(1, 6);

            // losersCount and winersCount are overwritten on each call.
            losersCount = currentLoser;

            for (int i = 0; i < currentLoser; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, opItemZhuo.transform);
                opItemList.Add(gameObject);
                opItemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentLoser, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, opItemList.Count);
                // Fillers are drawn with replacement, so one kind may appear several times on a
                // board.
                opItemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], opItemZhuo.transform));
            }

            int currentWiner = UnityEngine.Random.Range(currentLoser + 1, 7);

            winersCount = currentWiner;

            for (int i = 0; i < currentWiner; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, itemZhuo.transform);
                itemList.Add(gameObject);
                itemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentWiner, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, itemList.Count);
                itemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], itemZhuo.transform));
            }
        }

        /// <summary>
        /// Same construction with yu as the counted template. The losing side shows 1-5 yu copies,
        /// and the winning side shows more, up to 6.
        /// </summary>
        public void SetTwoListYuWin()
        {
            GameObject toAdd = yu;
            guoxiongsList = new List<GameObject>();
            tumeimeisList = new List<GameObject>();
            guoxiongsTargetList = new List<GameObject>();
            tumeimeisTargetList = new List<GameObject>();
            GameObject itemZhuo = guoxiongsZhuo;
            List<GameObject> itemList = guoxiongsList;
            List<GameObject> itemTargetList = guoxiongsTargetList;
            guoxiongWin = true;


            GameObject opItemZhuo = tumeimeisZhuo;
            List<GameObject> opItemList = tumeimeisList;
            List<GameObject> opItemTargetList = tumeimeisTargetList;
            tumeimeiWin = false;

            int winer = UnityEngine.Random.Range(0, 2);
            if (winer == 0)
            {
                itemZhuo = tumeimeisZhuo;
                itemList = tumeimeisList;
                itemTargetList = tumeimeisTargetList;
                tumeimeiWin = true;

                opItemZhuo = guoxiongsZhuo;
                opItemList = guoxiongsList;
                opItemTargetList = guoxiongsTargetList;
                guoxiongWin = false;
            }
            List<GameObject> tempItems = new List<GameObject>() { jichi, jitui, qiezi, rouchang, shenghao, xia, xiangchang, yu, yumi };

            tempItems.Remove(toAdd);

            // A result of 5 leaves the winner only one choice, 6, because Range(6, 7) returns 6.
            int currentLoser = UnityEngine.Random.Range(1, 6);

            losersCount = currentLoser;

            for (int i = 0; i < currentLoser; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, opItemZhuo.transform);
                opItemList.Add(gameObject);
                opItemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentLoser, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, opItemList.Count);
                opItemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], opItemZhuo.transform));
            }

            int currentWiner = UnityEngine.Random.Range(currentLoser + 1, 7);

            winersCount = currentWiner;

            for (int i = 0; i < currentWiner; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, itemZhuo.transform);
                itemList.Add(gameObject);
                itemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentWiner, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, itemList.Count);
                itemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], itemZhuo.transform));
            }
        }

        /// <summary>
        /// Same construction with yumi as the counted template. StartGame2 uses it as one of its
        /// four questions.
        /// </summary>
        public void SetTwoListYumiWin()
        {
            GameObject toAdd = yumi;
            guoxiongsList = new List<GameObject>();
            tumeimeisList = new List<GameObject>();
            guoxiongsTargetList = new List<GameObject>();
            tumeimeisTargetList = new List<GameObject>();
            GameObject itemZhuo = guoxiongsZhuo;
            List<GameObject> itemList = guoxiongsList;
            List<GameObject> itemTargetList = guoxiongsTargetList;
            guoxiongWin = true;


            GameObject opItemZhuo = tumeimeisZhuo;
            List<GameObject> opItemList = tumeimeisList;
            List<GameObject> opItemTargetList = tumeimeisTargetList;
            tumeimeiWin = false;

            int winer = UnityEngine.Random.Range(0, 2);
            if (winer == 0)
            {
                itemZhuo = tumeimeisZhuo;
                itemList = tumeimeisList;
                itemTargetList = tumeimeisTargetList;
                tumeimeiWin = true;

                opItemZhuo = guoxiongsZhuo;
                opItemList = guoxiongsList;
                opItemTargetList = guoxiongsTargetList;
                guoxiongWin = false;
            }
            List<GameObject> tempItems = new List<GameObject>() { jichi, jitui, qiezi, rouchang, shenghao, xia, xiangchang, yu, yumi };

            tempItems.Remove(toAdd);

            int currentLoser = UnityEngine.Random.Range(1, 6);

            losersCount = currentLoser;

            for (int i = 0; i < currentLoser; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, opItemZhuo.transform);
                opItemList.Add(gameObject);
                opItemTargetList.Add(gameObject);
            }

            // Runs 12 - currentLoser times. For example, 1 loser target needs 11 fillers.
            for (int i = 12 - currentLoser, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, opItemList.Count);
                opItemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], opItemZhuo.transform));
            }

            int currentWiner = UnityEngine.Random.Range(currentLoser + 1, 7);

            winersCount = currentWiner;

            for (int i = 0; i < currentWiner; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, itemZhuo.transform);
                itemList.Add(gameObject);
                itemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentWiner, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, itemList.Count);
                itemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], itemZhuo.transform));
            }
        }

        /// <summary>
        /// Same construction with shenghao as the counted template.
        /// </summary>
        public void SetTwoListShenghaoWin()
        {
            GameObject toAdd = shenghao;
            guoxiongsList = new List<GameObject>();
            tumeimeisList = new List<GameObject>();
            guoxiongsTargetList = new List<GameObject>();
            tumeimeisTargetList = new List<GameObject>();
            GameObject itemZhuo = guoxiongsZhuo;
            List<GameObject> itemList = guoxiongsList;
            List<GameObject> itemTargetList = guoxiongsTargetList;
            guoxiongWin = true;


            GameObject opItemZhuo = tumeimeisZhuo;
            List<GameObject> opItemList = tumeimeisList;
            List<GameObject> opItemTargetList = tumeimeisTargetList;
            tumeimeiWin = false;

            int winer = UnityEngine.Random.Range(0, 2);
            if (winer == 0)
            {
                itemZhuo = tumeimeisZhuo;
                itemList = tumeimeisList;
                itemTargetList = tumeimeisTargetList;
                tumeimeiWin = true;

                opItemZhuo = guoxiongsZhuo;
                opItemList = guoxiongsList;
                opItemTargetList = guoxiongsTargetList;
                guoxiongWin = false;
            }
            List<GameObject> tempItems = new List<GameObject>() { jichi, jitui, qiezi, rouchang, shenghao, xia, xiangchang, yu, yumi };

            tempItems.Remove(toAdd);

            int currentLoser = UnityEngine.Random.Range(1, 6);

            losersCount = currentLoser;

            for (int i = 0; i < currentLoser; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, opItemZhuo.transform);
                opItemList.Add(gameObject);
                opItemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentLoser, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, opItemList.Count);
                opItemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], opItemZhuo.transform));
            }

            // The lower bound currentLoser + 1 ensures the two sides never tie.
            int currentWiner = UnityEngine.Random.Range(currentLoser + 1, 7);

            winersCount = currentWiner;

            for (int i = 0; i < currentWiner; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, itemZhuo.transform);
                itemList.Add(gameObject);
                itemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentWiner, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, itemList.Count);
                itemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], itemZhuo.transform));
            }
        }

        /// <summary>
        /// Same construction with xiangchang as the counted template.
        /// </summary>
        public void SetTwoListXiangchangWin()
        {
            GameObject toAdd = xiangchang;
            guoxiongsList = new List<GameObject>();
            tumeimeisList = new List<GameObject>();
            guoxiongsTargetList = new List<GameObject>();
            tumeimeisTargetList = new List<GameObject>();
            GameObject itemZhuo = guoxiongsZhuo;
            List<GameObject> itemList = guoxiongsList;
            List<GameObject> itemTargetList = guoxiongsTargetList;
            guoxiongWin = true;


            GameObject opItemZhuo = tumeimeisZhuo;
            List<GameObject> opItemList = tumeimeisList;
            List<GameObject> opItemTargetList = tumeimeisTargetList;
            tumeimeiWin = false;

            int winer = UnityEngine.Random.Range(0, 2);
            if (winer == 0)
            {
                itemZhuo = tumeimeisZhuo;
                itemList = tumeimeisList;
                itemTargetList = tumeimeisTargetList;
                tumeimeiWin = true;

                opItemZhuo = guoxiongsZhuo;
                opItemList = guoxiongsList;
                opItemTargetList = guoxiongsTargetList;
                guoxiongWin = false;
            }
            List<GameObject> tempItems = new List<GameObject>() { jichi, jitui, qiezi, rouchang, shenghao, xia, xiangchang, yu, yumi };

            tempItems.Remove(toAdd);

            int currentLoser = UnityEngine.Random.Range(1, 6);

            losersCount = currentLoser;

            for (int i = 0; i < currentLoser; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, opItemZhuo.transform);
                opItemList.Add(gameObject);
                opItemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentLoser, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, opItemList.Count);
                opItemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], opItemZhuo.transform));
            }

            int currentWiner = UnityEngine.Random.Range(currentLoser + 1, 7);

            winersCount = currentWiner;

            for (int i = 0; i < currentWiner; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(toAdd, itemZhuo.transform);
                itemList.Add(gameObject);
                itemTargetList.Add(gameObject);
            }

            // Runs 12 - currentWiner times. For example, 6 winner targets leave 6 fillers.
            for (int i = 12 - currentWiner, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, itemList.Count);
                itemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], itemZhuo.transform));
            }
        }

        /// <summary>
        /// Counts a category instead of one template. Every target copy is a random pick among
        /// shenghao, yu and xia, so a side with 4 targets might show 2 yu, 1 xia and 1 shenghao.
        /// The fillers come from the other six templates.
        /// </summary>
        public void SetTwoListShuichanWin()
        {
            List<GameObject> toAddList = new List<GameObject>() { shenghao, yu, xia };
            guoxiongsList = new List<GameObject>();
            tumeimeisList = new List<GameObject>();
            guoxiongsTargetList = new List<GameObject>();
            tumeimeisTargetList = new List<GameObject>();
            GameObject itemZhuo = guoxiongsZhuo;
            List<GameObject> itemList = guoxiongsList;
            List<GameObject> itemTargetList = guoxiongsTargetList;
            guoxiongWin = true;


            GameObject opItemZhuo = tumeimeisZhuo;
            List<GameObject> opItemList = tumeimeisList;
            List<GameObject> opItemTargetList = tumeimeisTargetList;
            tumeimeiWin = false;

            int winer = UnityEngine.Random.Range(0, 2);
            if (winer == 0)
            {
                itemZhuo = tumeimeisZhuo;
                itemList = tumeimeisList;
                itemTargetList = tumeimeisTargetList;
                tumeimeiWin = true;

                opItemZhuo = guoxiongsZhuo;
                opItemList = guoxiongsList;
                opItemTargetList = guoxiongsTargetList;
                guoxiongWin = false;
            }
            List<GameObject> tempItems = new List<GameObject>() { jichi, jitui, qiezi, rouchang, shenghao, xia, xiangchang, yu, yumi };

            // Removes each category member from the filler pool, shrinking it from nine kinds to
            // six.
            foreach (var item in toAddList)
            {
                tempItems.Remove(item);
            }

            int currentLoser = UnityEngine.Random.Range(1, 6);

            losersCount = currentLoser;

            for (int i = 0; i < currentLoser; i++)
            {
                // Chosen independently for each copy, so the category members need not appear in
                // equal numbers, and a member may not appear at all.
                int gameObjectRandom0 = UnityEngine.Random.Range(0, toAddList.Count);
                GameObject gameObject = UnityEngine.Object.Instantiate(toAddList[gameObjectRandom0], opItemZhuo.transform);
                opItemList.Add(gameObject);
                opItemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentLoser, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, opItemList.Count);
                opItemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], opItemZhuo.transform));
            }

            int currentWiner = UnityEngine.Random.Range(currentLoser + 1, 7);

            winersCount = currentWiner;

            for (int i = 0; i < currentWiner; i++)
            {
                int gameObjectRandom0 = UnityEngine.Random.Range(0, toAddList.Count);
                GameObject gameObject = UnityEngine.Object.Instantiate(toAddList[gameObjectRandom0], itemZhuo.transform);
                itemList.Add(gameObject);
                itemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentWiner, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, itemList.Count);
                itemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], itemZhuo.transform));
            }
        }

        /// <summary>
        /// Category round with qiezi and yumi as targets. The template pool here is written without
        /// yumi, so after the removals the fillers are the seven kinds jichi, jitui, rouchang,
        /// shenghao, xia, xiangchang and yu.
        /// </summary>
        public void SetTwoListSucaiWin()
        {
            List<GameObject> toAddList = new List<GameObject>() { qiezi, yumi };
            guoxiongsList = new List<GameObject>();
            tumeimeisList = new List<GameObject>();
            guoxiongsTargetList = new List<GameObject>();
            tumeimeisTargetList = new List<GameObject>();
            GameObject itemZhuo = guoxiongsZhuo;
            List<GameObject> itemList = guoxiongsList;
            List<GameObject> itemTargetList = guoxiongsTargetList;
            guoxiongWin = true;


            GameObject opItemZhuo = tumeimeisZhuo;
            List<GameObject> opItemList = tumeimeisList;
            List<GameObject> opItemTargetList = tumeimeisTargetList;
            tumeimeiWin = false;

            int winer = UnityEngine.Random.Range(0, 2);
            if (winer == 0)
            {
                itemZhuo = tumeimeisZhuo;
                itemList = tumeimeisList;
                itemTargetList = tumeimeisTargetList;
                tumeimeiWin = true;

                opItemZhuo = guoxiongsZhuo;
                opItemList = guoxiongsList;
                opItemTargetList = guoxiongsTargetList;
                guoxiongWin = false;
            }
            List<GameObject> tempItems = new List<GameObject>() { jichi, jitui, qiezi, rouchang, shenghao, xia, xiangchang, yu };

            // List.Remove returns false for a member that is absent, here yumi, and leaves the
            // list unchanged.
            foreach (var item in toAddList)
            {
                tempItems.Remove(item);
            }

            int currentLoser = UnityEngine.Random.Range(1, 6);

            losersCount = currentLoser;

            for (int i = 0; i < currentLoser; i++)
            {
                // Each target copy is qiezi or yumi with equal chance, picked separately per copy.
                int gameObjectRandom0 = UnityEngine.Random.Range(0, toAddList.Count);
                GameObject gameObject = UnityEngine.Object.Instantiate(toAddList[gameObjectRandom0], opItemZhuo.transform);
                opItemList.Add(gameObject);
                opItemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentLoser, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, opItemList.Count);
                opItemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], opItemZhuo.transform));
            }

            int currentWiner = UnityEngine.Random.Range(currentLoser + 1, 7);

            winersCount = currentWiner;

            for (int i = 0; i < currentWiner; i++)
            {
                int gameObjectRandom0 = UnityEngine.Random.Range(0, toAddList.Count);
                GameObject gameObject = UnityEngine.Object.Instantiate(toAddList[gameObjectRandom0], itemZhuo.transform);
                itemList.Add(gameObject);
                itemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentWiner, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, itemList.Count);
                itemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], itemZhuo.transform));
            }
        }

        /// <summary>
        /// Category round with seven target templates. Removing them from the pool leaves only
        /// qiezi and yumi as fillers, so every non-target item on both boards is one of those two.
        /// </summary>
        public void SetTwoListRouleiWin()
        {
            List<GameObject> toAddList = new List<GameObject>() { shenghao , jitui , jichi , xiangchang , rouchang , yu , xia };
            guoxiongsList = new List<GameObject>();
            tumeimeisList = new List<GameObject>();
            guoxiongsTargetList = new List<GameObject>();
            tumeimeisTargetList = new List<GameObject>();
            GameObject itemZhuo = guoxiongsZhuo;
            List<GameObject> itemList = guoxiongsList;
            List<GameObject> itemTargetList = guoxiongsTargetList;
            guoxiongWin = true;


            GameObject opItemZhuo = tumeimeisZhuo;
            List<GameObject> opItemList = tumeimeisList;
            List<GameObject> opItemTargetList = tumeimeisTargetList;
            tumeimeiWin = false;

            int winer = UnityEngine.Random.Range(0, 2);
            if (winer == 0)
            {
                itemZhuo = tumeimeisZhuo;
                itemList = tumeimeisList;
                itemTargetList = tumeimeisTargetList;
                tumeimeiWin = true;

                opItemZhuo = guoxiongsZhuo;
                opItemList = guoxiongsList;
                opItemTargetList = guoxiongsTargetList;
                guoxiongWin = false;
            }
            List<GameObject> tempItems = new List<GameObject>() { jichi, jitui, qiezi, rouchang, shenghao, xia, xiangchang, yu , yumi };

            foreach (var item in toAddList)
            {
                tempItems.Remove(item);
            }

            int currentLoser = UnityEngine.Random.Range(1, 6);

            losersCount = currentLoser;

            for (int i = 0; i < currentLoser; i++)
            {
                // A random member of the seven for each copy. The count that matters is the total
                // number of target copies, not any single kind.
                int gameObjectRandom0 = UnityEngine.Random.Range(0, toAddList.Count);
                GameObject gameObject = UnityEngine.Object.Instantiate(toAddList[gameObjectRandom0], opItemZhuo.transform);
                opItemList.Add(gameObject);
                opItemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentLoser, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, opItemList.Count);
                opItemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], opItemZhuo.transform));
            }

            int currentWiner = UnityEngine.Random.Range(currentLoser + 1, 7);

            winersCount = currentWiner;

            for (int i = 0; i < currentWiner; i++)
            {
                int gameObjectRandom0 = UnityEngine.Random.Range(0, toAddList.Count);
                GameObject gameObject = UnityEngine.Object.Instantiate(toAddList[gameObjectRandom0], itemZhuo.transform);
                itemList.Add(gameObject);
                itemTargetList.Add(gameObject);
            }

            for (int i = 12 - currentWiner, j = 0; j < i; i--, j--, j++)
            {
                int gameObjectRandom = UnityEngine.Random.Range(0, tempItems.Count);
                int receiveRandom = UnityEngine.Random.Range(0, itemList.Count);
                itemList.Insert(receiveRandom, UnityEngine.Object.Instantiate(tempItems[gameObjectRandom], itemZhuo.transform));
            }
        }

        /// <summary>
        /// Sets up round one. It plays the PrimaryIntroduceT8L3 clip, places both characters and
        /// boards off screen, and tweens them into place over one second with InOutBack easing. It
        /// then picks one of four single-template questions, plays that question's clip, builds the
        /// boards and lays out the twelve slots. Choice is enabled only by AfterGameInit, three
        /// seconds later.
        /// </summary>
        public void StartGame1()
        {
            isReIntroduce = false;
            PlaySoundDetal();

            toShowList = new List<GameObject>() { guoxiongsShaokaojia , tumeimeisShaokaojia };

            Vector3 oldPosG = new Vector3(-900, -5, 0);
            Vector3 newPosG = new Vector3(-290, -5, 0);
            // The position is reset before the tween is created, so each entry starts from off
            // screen even after the previous round's slide-out left the object at x -1000.
            guoxiong.SetActive(false);
            guoxiong.transform.localPosition = oldPosG;
            Vector3 oldPosGS = new Vector3(-1000, -146, 0);
            Vector3 newPosGS = new Vector3(-300, -146, 0);
            guoxiongsShaokaojia.SetActive(false);
            guoxiongsShaokaojia.transform.localPosition = oldPosGS;
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter" , false , 1f);
            guoxiong.SetActive(true);
            guoxiong.transform.DOLocalMove(newPosG, 1f).SetEase(Ease.InOutBack);
            guoxiongsShaokaojia.SetActive(true);
            guoxiongsShaokaojia.transform.DOLocalMove(newPosGS, 1f).SetEase(Ease.InOutBack);
            Vector3 oldPosT = new Vector3(900, 0, 0);
            Vector3 newPosT = new Vector3(275, -12, 0);
            tumeimei.SetActive(false);
            tumeimei.transform.localPosition = oldPosT;
            Vector3 oldPosTS = new Vector3(1000, -146, 0);
            Vector3 newPosTS = new Vector3(300, -146, 0);
            tumeimeisShaokaojia.SetActive(false);
            tumeimeisShaokaojia.transform.localPosition = oldPosTS;
            tumeimei.SetActive(true);
            tumeimei.transform.DOLocalMove(newPosT, 1f).SetEase(Ease.InOutBack);
            tumeimeisShaokaojia.SetActive(true);
            tumeimeisShaokaojia.transform.DOLocalMove(newPosTS, 1f).SetEase(Ease.InOutBack);


            // The looping "daiji" animation is set 0.1 s later through DelayDo, with one callback
            // per character.
            DelayDo(() =>
            {
                guoxiong.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }, 0.1f);

            DelayDo(() =>
            {
                tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }, 0.1f);

            // Range(0, 4) gives 0-3, and 3 falls through to the else branch.
            int random = UnityEngine.Random.Range(0, 4);

            if (random == 0)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T8L3Rouchuan", false, 1f);
                introduceString = "T8L3Rouchuan";
                SetTwoListRouchuanWin();
            }
            else if (random == 1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T8L3Jitui", false, 1f);
                introduceString = "T8L3Jitui";
                SetTwoListJituiWin();
            }
            else if (random == 2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T8L3Xia", false, 1f);
                introduceString = "T8L3Xia";
                SetTwoListXiaWin();
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T8L3Yu", false, 1f);
                introduceString = "T8L3Yu";
                SetTwoListYuWin();
            }
            // Slot layout shared by both sides. Indices 0-5 form the top row at y 107 and indices
            // 6-11 the bottom row at y -60, with x = -218 + 85 × column, giving -218, -133, -48,
            // 37, 122, 207. Both lists must hold exactly twelve items, or the indexing here fails.
            for (int i = 0; i < 12; i++)
            {
                Vector3 pos = new Vector3(0, 0, 0);
                if (i <= 5)
                {
                    pos = new Vector3(-218 + 85 * i, 107, 0);
                }
                else
                {
                    pos = new Vector3(-218 + 85 * (i - 6), -60, 0);
                }

                // Both sides use the same local coordinates, each relative to its own Zhuo parent.
                guoxiongsList[i].transform.localPosition = pos;
                tumeimeisList[i].transform.localPosition = pos;
            }

            // Three seconds is longer than the one-second entry tweens, so navigation starts after
            // the boards are in place.
            float delay = 3;

            DelayDo(() =>
            {
                AfterGameInit(1);
            }, delay);
        }

        /// <summary>
        /// Staging is identical to StartGame1; only the question pool differs: yumi, shenghao,
        /// rouchang or xiangchang. It passes 1 to AfterGameInit, which behaves the same for every
        /// layer value.
        /// </summary>
        public void StartGame2()
        {
            isReIntroduce = false;
            PlaySoundDetal();

            toShowList = new List<GameObject>() { guoxiongsShaokaojia, tumeimeisShaokaojia };

            Vector3 oldPosG = new Vector3(-900, -5, 0);
            Vector3 newPosG = new Vector3(-290, -5, 0);
            guoxiong.SetActive(false);
            guoxiong.transform.localPosition = oldPosG;
            Vector3 oldPosGS = new Vector3(-1000, -146, 0);
            Vector3 newPosGS = new Vector3(-300, -146, 0);
            guoxiongsShaokaojia.SetActive(false);
            guoxiongsShaokaojia.transform.localPosition = oldPosGS;
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter", false, 1f);
            guoxiong.SetActive(true);
            guoxiong.transform.DOLocalMove(newPosG, 1f).SetEase(Ease.InOutBack);
            guoxiongsShaokaojia.SetActive(true);
            guoxiongsShaokaojia.transform.DOLocalMove(newPosGS, 1f).SetEase(Ease.InOutBack);
            Vector3 oldPosT = new Vector3(900, 0, 0);
            Vector3 newPosT = new Vector3(275, -12, 0);
            tumeimei.SetActive(false);
            tumeimei.transform.localPosition = oldPosT;
            Vector3 oldPosTS = new Vector3(1000, -146, 0);
            Vector3 newPosTS = new Vector3(300, -146, 0);
            tumeimeisShaokaojia.SetActive(false);
            tumeimeisShaokaojia.transform.localPosition = oldPosTS;
            tumeimei.SetActive(true);
            tumeimei.transform.DOLocalMove(newPosT, 1f).SetEase(Ease.InOutBack);
            tumeimeisShaokaojia.SetActive(true);
            tumeimeisShaokaojia.transform.DOLocalMove(newPosTS, 1f).SetEase(Ease.InOutBack);

            DelayDo(() =>
            {
                guoxiong.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }, 0.1f);

            DelayDo(() =>
            {
                tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }, 0.1f);

            // Each value 0-3 maps to one question, and 3 falls through to the else branch.
            int random = UnityEngine.Random.Range(0, 4);

            if (random == 0)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T8L3Yumi", false, 1f);
                introduceString = "T8L3Yumi";
                SetTwoListYumiWin();
            }
            else if (random == 1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T8L3Shenghao", false, 1f);
                introduceString = "T8L3Shenghao";
                SetTwoListShenghaoWin();
            }
            else if (random == 2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T8L3Rouchuan", false, 1f);
                introduceString = "T8L3Rouchuan";
                SetTwoListRouchuanWin();
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T8L3Xiangchang", false, 1f);
                introduceString = "T8L3Xiangchang";
                SetTwoListXiangchangWin();
            }
            for (int i = 0; i < 12; i++)
            {
                Vector3 pos = new Vector3(0, 0, 0);
                if (i <= 5)
                {
                    pos = new Vector3(-218 + 85 * i, 107, 0);
                }
                else
                {
                    pos = new Vector3(-218 + 85 * (i - 6), -60, 0);
                }

                guoxiongsList[i].transform.localPosition = pos;
                tumeimeisList[i].transform.localPosition = pos;
            }

            float delay = 3;

            DelayDo(() =>
            {
                AfterGameInit(1);
            }, delay);
        }

        /// <summary>
        /// Same staging as StartGame1, but the questions are categories: Range(0, 3) picks
        /// Shuichan, Sucai or Roulei, and the three branches cover every result.
        /// </summary>
        public void StartGame3()
        {
            isReIntroduce = false;
            PlaySoundDetal();

            toShowList = new List<GameObject>() { guoxiongsShaokaojia, tumeimeisShaokaojia };

            Vector3 oldPosG = new Vector3(-900, -5, 0);
            Vector3 newPosG = new Vector3(-290, -5, 0);
            guoxiong.SetActive(false);
            guoxiong.transform.localPosition = oldPosG;
            Vector3 oldPosGS = new Vector3(-1000, -146, 0);
            Vector3 newPosGS = new Vector3(-300, -146, 0);
            guoxiongsShaokaojia.SetActive(false);
            guoxiongsShaokaojia.transform.localPosition = oldPosGS;
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter", false, 1f);
            guoxiong.SetActive(true);
            guoxiong.transform.DOLocalMove(newPosG, 1f).SetEase(Ease.InOutBack);
            guoxiongsShaokaojia.SetActive(true);
            guoxiongsShaokaojia.transform.DOLocalMove(newPosGS, 1f).SetEase(Ease.InOutBack);
            Vector3 oldPosT = new Vector3(900, 0, 0);
            Vector3 newPosT = new Vector3(275, -12, 0);
            tumeimei.SetActive(false);
            tumeimei.transform.localPosition = oldPosT;
            Vector3 oldPosTS = new Vector3(1000, -146, 0);
            Vector3 newPosTS = new Vector3(300, -146, 0);
            tumeimeisShaokaojia.SetActive(false);
            tumeimeisShaokaojia.transform.localPosition = oldPosTS;
            tumeimei.SetActive(true);
            tumeimei.transform.DOLocalMove(newPosT, 1f).SetEase(Ease.InOutBack);
            tumeimeisShaokaojia.SetActive(true);
            tumeimeisShaokaojia.transform.DOLocalMove(newPosTS, 1f).SetEase(Ease.InOutBack);


            DelayDo(() =>
            {
                guoxiong.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }, 0.1f);

            DelayDo(() =>
            {
                tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }, 0.1f);

            int random = UnityEngine.Random.Range(0, 3);

            if (random == 0)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T8L3Shuichan", false, 1f);
                introduceString = "T8L3Shuichan";
                SetTwoListShuichanWin();
            }
            else if (random == 1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T8L3Sucai", false, 1f);
                introduceString = "T8L3Sucai";
                SetTwoListSucaiWin();
            }
            else if (random == 2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T8L3Roulei", false, 1f);
                introduceString = "T8L3Roulei";
                SetTwoListRouleiWin();
            }

            // Same twelve-slot layout as the other rounds.
            for (int i = 0; i < 12; i++)
            {
                Vector3 pos = new Vector3(0, 0, 0);
                if (i <= 5)
                {
                    pos = new Vector3(-218 + 85 * i, 107, 0);
                }
                else
                {
                    pos = new Vector3(-218 + 85 * (i - 6), -60, 0);
                }

                guoxiongsList[i].transform.localPosition = pos;
                tumeimeisList[i].transform.localPosition = pos;
            }

            float delay = 3;

            DelayDo(() =>
            {
                AfterGameInit(1);
            }, delay);
        }

        /// <summary>
        /// Per-frame driver. While paused it only hides the cursor. Otherwise it restores the
        /// cursor, advances the timers, handles arrows and Enter when choice is enabled, and runs
        /// the hint countdown.
        /// </summary>
        private void Update()
        {
            if (!GetPause())
            {
                // When the cursor is reactivated after a pause, its Animator flag is set again.
                if (currentCursor != null && !currentCursor.activeSelf)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }

                if (isGameStart)
                {
                    // timerCount is inherited and only grows here, once the first round has begun.
                    timerCount += Time.deltaTime;
                    if (isReIntroduce)
                    {
                        reIntroduceTime += Time.deltaTime;
                        if(reIntroduceTime > 10)
                        {
                            // Subtracting 13 instead of resetting to 0 makes the next replay wait
                            // about 13 s instead of 10.
                            reIntroduceTime -= 13;
                            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);
                        }
                    }
                }
                if (canChoice)
                {
                    // Keys pressed in the same frame add up: Up+Right becomes a diagonal that
                    // GetNextInputObject normalizes, while Up+Down cancels to zero and is ignored.
                    Vector3 directionInput = Vector3.zero;
                    if (Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        directionInput += Vector3.up;
                    }
                    if (Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        directionInput += Vector3.down;
                    }
                    if (Input.GetKeyDown(KeyCode.RightArrow))
                    {
                        directionInput += Vector3.right;
                    }
                    if (Input.GetKeyDown(KeyCode.LeftArrow))
                    {
                        directionInput += Vector3.left;
                    }

                    if (directionInput != Vector3.zero)
                    {
                        // GetNextInputObject returns the current object when nothing lies in that
                        // direction, so the highlight is applied again and the select sound still
                        // plays.
                        GameObject target = GetNextInputObject(directionInput);
                        currentChoiceTarget = target;
                        HightLightTarget(target);
                    }

                    // Enter is read through InputMgr, while the arrow keys use UnityEngine.Input
                    // directly.
                    if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                        // Choice is disabled before dispatch. RestartGame or the next
                        // AfterGameInit turns it back on.
                        SetCannotChoice();
                        PauseTip();
                        // A gameLayer of 0 or above 3 matches no branch, so Enter would only
                        // disable choice.
                        if (gameLayer == 1)
                        {
                            OnChoiceGame1(currentChoiceTarget);
                        }
                        else if (gameLayer == 2)
                        {
                            OnChoiceGame2(currentChoiceTarget);
                        }
                        else if (gameLayer == 3)
                        {
                            OnChoiceGame3(currentChoiceTarget);
                        }
                        
                    }
                }

                // The countdown advances only while tip is on and has not yet fired. It fires once
                // per ReTip, when 15 s pass and the inherited isTips is true.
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
            else
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Stops the hint countdown and calls StopTipContent. ReTip must follow to start counting
        /// again.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Restarts the hint countdown from zero. It does not touch the hint content itself.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Stops the question clip, then compares the chosen board with the winning side. Choosing
        /// the left board is correct exactly when guoxiongWin is set, and any other object counts
        /// as the right board. A wrong pick plays a clip tied to the winning side before
        /// OnAnswerError.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            if (!string.IsNullOrEmpty(introduceString))
            {
                SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            }
            if (guoxiongWin)
            {
                if (currentChoiceTarget == guoxiongsShaokaojia)
                {
                    OnAnswerCorrect();
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L3TMMKU", false, 1f);
                    OnAnswerError();
                }
            }
            else
            {
                // Here the right side won, so any choice except the left board is correct.
                if (currentChoiceTarget == guoxiongsShaokaojia)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L3XGKU", false, 1f);
                    OnAnswerError();
                }
                else
                {
                    OnAnswerCorrect();
                }
            }
        }

        /// <summary>
        /// Uses the same decision rule as OnChoiceGame1 for round two.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            if (!string.IsNullOrEmpty(introduceString))
            {
                SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            }
            if (guoxiongWin)
            {
                if (currentChoiceTarget == guoxiongsShaokaojia)
                {
                    OnAnswerCorrect();
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L3TMMKU", false, 1f);
                    OnAnswerError();
                }
            }
            else
            {
                if (currentChoiceTarget == guoxiongsShaokaojia)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L3XGKU", false, 1f);
                    OnAnswerError();
                }
                else
                {
                    OnAnswerCorrect();
                }
            }
        }

        /// <summary>
        /// Uses the same decision rule as OnChoiceGame1 for round three.
        /// </summary>
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            if (!string.IsNullOrEmpty(introduceString))
            {
                SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            }
            if (guoxiongWin)
            {
                if (currentChoiceTarget == guoxiongsShaokaojia)
                {
                    OnAnswerCorrect();
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L3TMMKU", false, 1f);
                    OnAnswerError();
                }
            }
            else
            {
                if (currentChoiceTarget == guoxiongsShaokaojia)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L3XGKU", false, 1f);
                    OnAnswerError();
                }
                else
                {
                    OnAnswerCorrect();
                }
            }
        }

        /// <summary>
        /// Clearing currentCursor stops Update from reactivating a cursor until HightLightTarget
        /// sets one again.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            cursor2.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Scores the answer and plays a timed sequence: the left targets are counted aloud, then
        /// the right targets, then the winning character reacts, then animation "O" plays on the
        /// result mark, and then either a slide-out to the next round or a direct NextGame call.
        /// Every delay is derived from the two target counts, so the sequence length varies each
        /// round.
        /// </summary>
        public void OnAnswerCorrect()
        {
            isReIntroduce = false;
            reIntroduceTime = 0;
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            currectCount++;
            StopSoundDetal();
            HideAllCursor();
            if (!isPKModel)
            {
                ReAnswer = false;
            }
            else
            {
                PKResult = true;
            }

            DelayDo(() => {
                // Each left target is shown through DelayPlayer, and clip T8L3N1, T8L3N2, and so
                // on plays together with its "huidazhengque" animation, at 0.5 s steps.
                for (int i = 0; i < guoxiongsTargetList.Count; i++)
                {
                    var closureTarget = guoxiongsTargetList[i];
                    // Copied into locals so each closure keeps its own target and number instead
                    // of the shared loop variable.
                    var closureCount = i + 1;
                    DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(closureTarget, () => {
                        DelayDo(() => {
                            string clips = "T8L3N" + closureCount;
                            SingletonMono<SoundMgr>.Instance.PlayClip(clips , false , 1f);
                            closureTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                        }, (closureCount - 1) * 0.5f);
                    });
                }
            }, 0.1f);

            // The right side's count starts after the left side's. For example, 4 left targets
            // give 4 × 0.5 + 0.5 = 2.5 s.
            float needWait = guoxiongsTargetList.Count * 0.5f + 0.5f;

           DelayDo(() => {
                for (int i = 0; i < tumeimeisTargetList.Count; i++)
                {
                    var closureTarget = tumeimeisTargetList[i];
                    var closureCount = i + 1;
                    DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(closureTarget, () => {
                        DelayDo(() => {
                            string clips = "T8L3N" + closureCount;
                            SingletonMono<SoundMgr>.Instance.PlayClip(clips, false, 1f);
                            closureTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                        }, (closureCount - 1) * 0.5f);
                    });
                }
            }, needWait);

            // With 2 right targets, needWait becomes 2.5 + 1 = 3.5, when the winning character
            // reacts.
            needWait = needWait + tumeimeisTargetList.Count * 0.5f;

            DelayDo(() => {
                // Only the winning character plays "huidazhengque" and then returns to the looping
                // "daiji" animation when it completes.
                if (guoxiongWin)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L3XGHH", false, 1f);

                    guoxiong.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += delegate {
                        guoxiong.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T8L3TMMHH", false, 1f);
                    tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += delegate {
                        tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                }
            }, needWait);

            // The outer delay of needWait - 2 places the "O" mark at needWait and the transition
            // 4.5 s after the delay starts. For example, needWait 3.5 gives 1.5, the mark at 3.5,
            // the slide-out at 6.0 and NextGame at 7.0. The targets total at least 3 (1 loser, 2
            // winner), so this delay is never below 0.
            DelayDo(() => {
                float delay = 2;
                DelayDo(() => {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    DoAndDelayShowGameObject(ox_spine, () => {
                        ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false).Complete += delegate {
                            ox_spine.SetActive(false);
                        };
                    });
                }, delay);

                float toNextDelay = 2.5f;

                DelayDo(() => {

                    // The boards slide out and their item copies are destroyed only before rounds
                    // 2 and 3 of normal play. After round 3, or in PK mode, they stay on screen
                    // while NextGame ends the game or reports.
                    if (gameLayer + 1 <= 3 && !isPKModel)
                    {
                        //关卡转场
                        SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicQuit", false, 1f);
                        guoxiong.transform.DOLocalMove(new Vector3(-1000, guoxiong.transform.localPosition.y, 0), 1f).SetEase(Ease.InBack);
                        guoxiongsShaokaojia.transform.DOLocalMove(new Vector3(-1000, guoxiongsShaokaojia.transform.localPosition.y, 0), 1f).SetEase(Ease.InBack).
                            OnComplete(() => {
                            for (int i = 0; i < guoxiongsList.Count; i++)
                            {
                                Destroy(guoxiongsList[i]);
                            }
                        });
                        tumeimei.transform.DOLocalMove(new Vector3(1000, tumeimei.transform.localPosition.y, 0), 1f).SetEase(Ease.InBack);
                        tumeimeisShaokaojia.transform.DOLocalMove(new Vector3(1000, tumeimeisShaokaojia.transform.localPosition.y, 0), 1f).SetEase(Ease.InBack).
                            OnComplete(() => {
                            for (int i = 0; i < tumeimeisList.Count; i++)
                            {
                                Destroy(tumeimeisList[i]);
                            }
                        });
                    }
                    // NextGame runs one second after the slide-out starts, which matches the
                    // tweens' duration.
                    float nextDelay = 1;
                    DelayDo(() => {
                        NextGame();
                    }, nextDelay);
                }, delay + toNextDelay);
            }, needWait - 2);
        }

        /// <summary>
        /// In normal play it counts an error and sets ReAnswer, so NextGame repeats the same
        /// boards. In PK mode it records a loss that NextGame reports. The character of the chosen
        /// side plays "huidacuowu", the result mark plays "X", and NextGame follows after 1 s, or 2
        /// s in PK mode.
        /// </summary>
        public void OnAnswerError()
        {
            StopSoundDetal();
            if (!isPKModel)
            {
                errorCount++;
                ReAnswer = true;
            }
            else
            {
                PKResult = false;
            }
            SingletonMono<SoundMgr>.Instance.PlayError();

            // If the left side won, a wrong pick must have been the right board, so tumeimei
            // reacts, and the reverse when the right side won.
            if (guoxiongWin)
            {
                tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate {
                    tumeimei.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                };
            }
            else
            {
                guoxiong.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += delegate {
                    guoxiong.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                };
            }

            DoAndDelayShowGameObject(ox_spine, () => {
                ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false).Complete += delegate {
                    ox_spine.SetActive(false);
                };
            });

            float next = 1;

            // The longer PK delay lets the wrong-answer animations play before the result goes to
            // the PK manager.
            if (isPKModel)
            {
                next = 2;
            }

            DelayDo(() => {
                NextGame();
            }, next);
        }


        /// <summary>
        /// Called from Update once the hint countdown reaches tipMaxTime. Here it only writes a log
        /// line.
        /// </summary>
        private void DoTipContent()
        {
            Debug.Log("do tip content");
        }

        /// <summary>
        /// Called by PauseTip, which runs before every round and on each Enter. Here it only writes
        /// a log line.
        /// </summary>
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

        void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic skeleton = g.GetComponent<SkeletonGraphic>();
            if (skeleton.Skeleton != null)
            {
                skeleton.Skeleton.SetToSetupPose();
                skeleton.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Only GamePlayModeEnum.Pk returns true, and in that case it also reads the PK round index
        /// into pkRound. Every other mode returns false.
        /// </summary>
        private bool IsPKMode()
        {
            bool isPK = false;
            if (!isPK)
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
                pkRound = 3;
                return true;
            }
        }

        /// <summary>
        /// Local position each object had the first time it passed through
        /// DoAndDelayShowGameObject.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// Stores an object's local position the first time it comes through here and passes that
        /// same position on every later call, so repeated shows of ox_spine use its first recorded
        /// position. Each call adds a new DelayPlayer component to the object.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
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

        /// <summary>
        /// Adds a new DelayPlayer to the object and passes no stored position. OnAnswerCorrect uses
        /// it for each target copy.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Each scheduled callback adds a fresh DelayPlayer component to this panel's GameObject
        /// and returns it.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        /// <summary>
        /// DOTween.KillAll stops every running tween in the application, not only this panel's.
        /// Killed tweens do not run their OnComplete callbacks, such as the item destruction.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll();
        }

        /// <summary>
        /// Must run before AddCheckTarget, SetDefaultInputObject or GetNextInputObject, which all
        /// read the dictionary.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Creates the layer list on first use and skips objects already in it.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> gameObjects = inputLayerChecks[layer];

            if (!gameObjects.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Finds the first layer, in dictionary enumeration order, that contains g and makes it the
        /// navigation start. If g is in no layer, lastCheck and currentLayer keep their previous
        /// values.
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
        /// Picks the nearest object in the current layer that lies within 60° of the pressed
        /// direction from lastCheck, and moves lastCheck to it. If nothing qualifies, it returns
        /// lastCheck unchanged. currentLayer must already be a key, or the dictionary lookup
        /// throws.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);

            var toCheckObject = inputLayerChecks[currentLayer];
            // cos(60°) = 0.5, so a candidate counts only if the angle between the input and the
            // direction to it is under 60°.
            float angleLimit = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float fMax = float.MaxValue;
            GameObject nearestObject = null;

            foreach (var i in toCheckObject)
            {
                if (i != lastCheck)
                {
                    // Uses world positions. With the two boards level, Right from the left board
                    // gives a dot of 1 and selects the right board, while Up gives a dot of about
                    // 0 and finds nothing.
                    var currentCheckPositionRelative = i.transform.position - lastCheck.transform.position;
                    var currentCheckPositionrelativeNormalized = Vector3.Normalize(currentCheckPositionRelative);
                    var dotValue = Vector3.Dot(currentCheckPositionrelativeNormalized, inputDirection);
                    // Up+Right normalizes to (0.71, 0.71), which gives a dot of about 0.71 > 0.5
                    // toward a board directly to the right, so diagonals still reach it.
                    if (dotValue > angleLimit)
                    {
                        // Squared distance keeps the same ordering as distance without taking a
                        // square root.
                        var currentDistanceSqrMagnitude = Vector3.SqrMagnitude(currentCheckPositionRelative);
                        if (currentDistanceSqrMagnitude < fMax)
                        {
                            fMax = currentDistanceSqrMagnitude;
                            nearestObject = i;
                        }
                    }
                }
            }
            // With no candidate, lastCheck stays as it is, and the caller highlights the same
            // object again.
            if (nearestObject != null)
            {
                lastCheck = nearestObject;
            }
            return lastCheck;
        }
    }
}
