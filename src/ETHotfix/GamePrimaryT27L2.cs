/*
 * Runs a timed, three-round lane-dodging game on a UI canvas. The player swipes or presses up and
 * down to move the feichuan between three heights (y 247, 0 and -247), while weixing clones spawn
 * at the right edge and tween left to x = -803. Start wires the swipe handlers and pause handling,
 * and ShowTitle waits 4 seconds before calling NextGame. NextGame picks the round (gameLayer 1 to
 * 3, or pkRound in PK mode) and calls a StartGameN method, which resets speed and spawn timing.
 * Each frame, Update advances SDelayPlayer, reads keys, raises DOTween.timeScale and calls
 * SpwanWeixing. SpwanWeixing wins the round at 33 seconds, SetGameOver loses it, and both outcomes
 * kill the shared tween lists, destroy the clones and loop back into NextGame.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using Solraro;
using DG.Tweening;
using System.Diagnostics;
using ETModel;
using Spine.Unity;

namespace ETHotfix
{
    /// <summary>
    /// Inspector references are the public GameObjects; the private fields are per-round state that
    /// StartGame1, StartGame2 and StartGame3 reset.
    /// </summary>
    public class GamePrimaryT27L2: GameBasePanel
    {
        #region ReferenceObjects
        public GameObject title;

        public GameObject gameContent;

        public GameObject cursor1;

        public GameObject gongxiGuoguan;
        public GameObject tiaozhanShibai;
        public GameObject particleArea;
        /// <summary>
        /// Lane of the feichuan: 1 is the top (y 247), 0 the middle (y 0) and -1 the bottom (y
        /// -247). RunNextMove steps it by one and each StartGameN resets it to 0.
        /// </summary>
        private int positionID;
        /// <summary>
        /// Key into inputLayerChecks, read by GetNearestCheckTarget and GetNextInputObject. It
        /// stays -1 until SetDefaultInputObject finds a layer that holds the given object.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// The lane-change tween in flight. It is killed before a new one starts, so two vertical
        /// moves never overlap.
        /// </summary>
        private Tweener moveTween;

        /// <summary>
        /// Delay scheduler created in Start and advanced only from Update with Time.deltaTime. Its
        /// callbacks therefore stop while Update returns early for pause.
        /// </summary>
        public STimeStateTracker SDelayPlayer;
        #endregion
        #region ReferenceObject
        private string gamePrimaryNameString = "GamePrimaryNameT27L2";
        private string gameIntroduceString = "PrimaryIntroduceT27L2";
        private string choiceObjectString = "T7L4ChoiceItem";

        private Stopwatch stopwatch = new Stopwatch();
        #endregion

        /// <summary>
        /// Local spawn points, one per lane, at x = 857 on the right. Their y values are close to
        /// the feichuan heights used by RunNextMove.
        /// </summary>
        private Vector3 spwanPosition1 = new Vector3(857, 242, 0);
        private Vector3 spwanPosition2 = new Vector3(857, 0, 0);
        private Vector3 spwanPosition3 = new Vector3(857, -243, 0);

        /// <summary>
        /// Bounds for the random gap between spawns. While a round runs, Update lowers both bounds
        /// every frame, so spawns come faster over time.
        /// </summary>
        private float minSpwanTime = 2;
        private float maxSpwanTime = 3;

        /// <summary>
        /// currentSpwanTime must exceed this before the next spawn. StartGameN sets it to 0, so the
        /// first spawn happens on the first frame of spawning.
        /// </summary>
        private float currentMaxSpwanTime = 3;

        /// <summary>
        /// Seconds since the last spawn; spwanWeixingContent can shift it by up to about ±0.1 s for
        /// offset spawns.
        /// </summary>
        private float currentSpwanTime;
        /// <summary>
        /// Seconds since spawning began this round. It drives the countdown label from 30 and the
        /// win at 33.
        /// </summary>
        private float currentCaculateTime;
        /// <summary>
        /// 0 while a round is open, -1 after a loss, 1 after a win. Only a change away from 0
        /// triggers an outcome, so a second hit or the timer cannot fire a second result.
        /// </summary>
        private int isGameOver;
        public Text text;
        

        /// <summary>
        /// Half-angle of the cone GetNextInputObject accepts; 60 degrees gives a cosine threshold
        /// of 0.5.
        /// </summary>
        private float angleOfCheck = 60; // 正负角度

        #region method from 2DPlay
        /// <summary>
        /// Ends the round as lost. When isBullet is false, the target's grandparent must have
        /// children named "spine" and "1": the "baozha" animation plays once on "spine" and "1" is
        /// hidden. The visual runs on every such call, but OnAnswerError runs only once per round
        /// because of the isGameOver guard.
        /// </summary>
        public void SetGameOver(Vector3 contactPoint, GameObject target, bool isBullet)
        {
            if (isBullet == false)
            {
                target.transform.parent.parent.Find("spine").gameObject.SetActive(true);
                target.transform.parent.parent.Find("spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baozha", false);
                target.transform.parent.parent.Find("1").gameObject.SetActive(false);
            }


            // Setting -1 before OnAnswerError also stops SpwanWeixing from declaring a win
            // afterwards.
            if (isGameOver == 0)
            {
                isGameOver = -1;
                OnAnswerError(contactPoint); 
            }
        }

        /// <summary>
        /// Maps x linearly from [fromX, fromY] to [toX, toY]. Example: remap(0, 10, 100, 200, 5) =
        /// 5 / 10 * 100 + 100 = 150. If fromX equals fromY the float division gives infinity or
        /// NaN.
        /// </summary>
        private float remap(float fromX, float fromY, float toX, float toY, float x)
        {
            var output = (x - fromX) / (fromY - fromX) * (toY - toX) + toX;
            return output;
        }
        #endregion

        /// <summary>
        /// Templates picked at random for each spawn. Clones are placed under the template's own
        /// parent, so the spawn points are in that parent's local space.
        /// </summary>
        public List<GameObject> weixingPrefabs;
        public GameObject bg;

        /// <summary>
        /// Divisor in RunNextMove's duration formula; a higher value makes lane changes shorter.
        /// </summary>
        public float feichuanSpeed = 300;

        /// <summary>
        /// Horizontal speed in local units per second for the weixing clones, the background and
        /// the win fly-out. It is set per round to 300, 360 or 450.
        /// </summary>
        private float moveSpeed;
        

        /// <summary>
        /// Clones a random template into lane posID (1 and 2 map to their points, any other value
        /// to the third). It activates the bone follower, hides the explosion skeleton and tweens
        /// the clone left at moveSpeed, destroying it on arrival. With addOn, a random factor f
        /// between -1 and 1.1 shifts the clone 100 * f in x and moves currentSpwanTime by -0.1 * f.
        /// So a clone placed farther right also delays the next spawn a little; for example, f =
        /// 0.5 gives x = 907 and subtracts 0.05 s.
        /// </summary>
        private void spwanWeixingContent(int posID, bool addOn = false)
        {
            var index = UnityEngine.Random.Range(0, weixingPrefabs.Count);
            GameObject newWeixing = GameObject.Instantiate(weixingPrefabs[index], weixingPrefabs[index].transform.parent);
            SkeletonGraphic graphic =  newWeixing.transform.Find("1").GetComponent<SkeletonGraphic>();
            // The "1/1" child is activated and its BoneFollowerGraphic enabled, so it tracks a
            // bone of the "1" skeleton on this clone.
            var v = newWeixing.transform.Find("1/1");
            v.gameObject.SetActive(true);
            v.GetComponent<BoneFollowerGraphic>().enabled = true;

            // The "spine" child is the explosion that SetGameOver shows; each clone starts with it
            // hidden.
            GameObject spine = newWeixing.transform.Find("spine").gameObject;
            spine.SetActive(false);

            // The explosion skeleton uses the "Spine/Skeleton" shader, while SetDefaultShader
            // applies the premultiply-alpha SkeletonGraphic shader.
            spine.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/Skeleton");

            var fixFactor = addOn ? UnityEngine.Random.Range(-1, 1.1f) : 0;

            var newFactor = fixFactor * 100;
            currentSpwanTime += -fixFactor * (0.1f);

            if (posID == 1)
            {
                newWeixing.transform.localPosition = spwanPosition1 + new Vector3(newFactor, 0, 0);
            }
            else if (posID == 2)
            {
                newWeixing.transform.localPosition = spwanPosition2 + new Vector3(newFactor, 0, 0);
            }
            else
            {
                newWeixing.transform.localPosition = spwanPosition3 + new Vector3(newFactor, 0, 0);
            }

            // Duration is the distance to x = -803 divided by moveSpeed, so every clone moves at
            // the same speed. From x = 857 at speed 300 it is 1660 / 300 ≈ 5.53 s, shortened as
            // DOTween.timeScale rises.
            float time = (newWeixing.transform.localPosition.x + 803) / (moveSpeed);
            Tweener tweener = null;
            // The linear ease keeps speed constant, and OnComplete destroys clones that reach the
            // left edge without being hit.
            tweener = newWeixing.transform.DOLocalMove(new Vector3(-803, newWeixing.transform.localPosition.y, newWeixing.transform.localPosition.z), time, false).SetEase(Ease.Linear).OnComplete(() =>
               {
                   UnityEngine.Object.Destroy(newWeixing.gameObject);
               });
            

            // Adding the tween here lets OnAnswerCorrect and OnAnswerError freeze every clone
            // together with the background scroll.
            backgroundsTweens.Add(tweener);

            if (newWeixing != null && toDestroyObjs != null)
            {
                // Also kept for destruction at round end; entries that have already been destroyed
                // are skipped there by the null checks.
                toDestroyObjs.Add(newWeixing);
            }

            // Starts the looping "daiji" animation on the clone's "1" skeleton.
            graphic.AnimationState.SetAnimation(0, "daiji", true);
        }



        /// <summary>
        /// Called every frame from Update while startGame is true. It advances the round clock,
        /// updates the countdown label and wins the round after 33 seconds if no loss happened.
        /// After 30 seconds it stops spawning, which leaves a 3-second window with no new clones
        /// before the win.
        /// </summary>
        public void SpwanWeixing()
        {
            currentCaculateTime += UnityEngine.Time.deltaTime;

            // Example: at 12.4 s elapsed the label shows floor(17.6) = 17; after 30 s it is
            // clamped to 0.
            var _currentTime = 30 - currentCaculateTime;
            _currentTime = _currentTime > 0 ? _currentTime : 0;

            text.text = Mathf.FloorToInt(_currentTime).ToString();

            // The isGameOver check means a loss during the last 3 seconds is not overwritten by a
            // win.
            if(currentCaculateTime > 33 && isGameOver == 0)
            {
                isGameOver = 1;
                OnAnswerCorrect();
            }

            if(currentCaculateTime > 30)
            {
               

                return;
            }

            bool isSpwan = false;

            // The spawn timer advances only while the clock is at or below 30 s, because of the
            // early return above.
            currentSpwanTime += UnityEngine.Time.deltaTime;
            
            if(currentSpwanTime > currentMaxSpwanTime)
            {
                 currentSpwanTime = 0;
                // The next gap is drawn between the current bounds, which Update keeps lowering.
                // For example, round 1 starts at 2 to 3 s.
                currentMaxSpwanTime = UnityEngine.Random.Range(minSpwanTime, maxSpwanTime);
                isSpwan = true;
            }

            if (isSpwan)
            {
                // The integer overload of Random.Range excludes the maximum, so flushType is 0 or
                // 1, each about half the time. 1 spawns two clones and 0 spawns one.
                int flushType = UnityEngine.Random.Range(0, 2);

                if (flushType == 1)
                {
                     // Removing the first pick before drawing again makes the second lane differ,
                     // so one of the three lanes always stays free.
                     List<int> randomList = new List<int> { 1, 2, 3 };
                    int index = UnityEngine.Random.Range(0, randomList.Count);
                    var number = randomList[index];
                    randomList.RemoveAt(index);

                    spwanWeixingContent(number);

                    index = UnityEngine.Random.Range(0, randomList.Count);
                    number = randomList[index];

                    // Only the second clone gets the random x offset and the spawn-timer shift.
                    spwanWeixingContent(number, true);
                }
                else
                {
                    List<int> randomList = new List<int> { 1, 2, 3 };
                    int index = UnityEngine.Random.Range(0, randomList.Count);
                    var number = randomList[index];

                    spwanWeixingContent(number);
                }
            }

        }

        /// <summary>
        /// Moves the feichuan one lane up (moveID 1) or down (any other value) and tweens its local
        /// y there. A press past the top or bottom lane returns before any tween is killed.
        /// Duration = distance / feichuanSpeed * 0.33: a full 247-unit step at speed 300 takes
        /// about 0.27 s, and reversing mid-move takes only the shorter remaining distance.
        /// </summary>
        public void RunNextMove(int moveID)
        {
            float moveTime = 0.33f;
            UnityEngine.Debug.Log("before:" + positionID);
            if(moveID == 1)
            {
                UnityEngine.Debug.Log("向上");
                if (positionID == 1)
                {
                    return;
                }

                // Killing the running tween lets a new press redirect the feichuan from wherever
                // it is at that moment.
                if (moveTween != null)
                {
                    moveTween.Kill();
                    
                }

                if(positionID == -1)
                {
                    positionID = 0;

                    // Distance is measured from the current y rather than from the old lane,
                    // because the previous move may have been cut off.
                    var distance = Mathf.Abs(0 - feichuan.transform.localPosition.y);

                    float time = distance / feichuanSpeed * moveTime;

                    SingletonMono<SoundMgr>.Instance.PlayClip("T27L2HuojianZuoyouYi", false, 0.5f);

                    moveTween = feichuan.transform.DOLocalMoveY(0, time, false).SetEase(Ease.Linear);

                }
                else //0
                {
                    // positionID can only be 0 here, because 1 returned early and -1 took the
                    // branch above.
                    positionID = 1;

                    var distance = Mathf.Abs(247 - feichuan.transform.localPosition.y);

                    float time = distance / feichuanSpeed * moveTime;

                    SingletonMono<SoundMgr>.Instance.PlayClip("T27L2HuojianZuoyouYi", false, 0.5f);
                    moveTween = feichuan.transform.DOLocalMoveY(247, time, false).SetEase(Ease.Linear);
                }
                

            }
            else
            {
                UnityEngine.Debug.Log("向下");
                if(positionID == -1)
                {
                    return;
                }

                if (moveTween != null)
                {
                    moveTween.Kill();
                   
                }

                // Moving down from the top lane goes to the middle; from the middle, the else
                // branch goes to the bottom.
                if(positionID == 1)
                {
                    positionID = 0;
                    var distance = Mathf.Abs(0 - feichuan.transform.localPosition.y);

                    float time = distance / feichuanSpeed * moveTime;
                    SingletonMono<SoundMgr>.Instance.PlayClip("T27L2HuojianZuoyouYi", false, 0.5f);
                    moveTween = feichuan.transform.DOLocalMoveY(0, time, false).SetEase(Ease.Linear);

                }
                else //0
                {
                    // positionID can only be 0 here, because -1 returned early and 1 took the
                    // branch above.
                    positionID = -1;

                    var distance = Mathf.Abs(-247 - feichuan.transform.localPosition.y);

                    float time = distance / feichuanSpeed * moveTime;
                    SingletonMono<SoundMgr>.Instance.PlayClip("T27L2HuojianZuoyouYi", false, 0.5f);
                    moveTween = feichuan.transform.DOLocalMoveY(-247, time, false).SetEase(Ease.Linear);
                }
                
            }
        }

        /// <summary>
        /// Tweens killed when a round ends. StartGameN replaces the list with the two background
        /// loops, and each spawn then adds its own tween to it.
        /// </summary>
        List<Tweener> backgroundsTweens = new List<Tweener>();
        /// <summary>
        /// Holds every spawned clone. Round-end code destroys the entries that still exist.
        /// </summary>
        List<GameObject> toDestroyObjs ;
        /// <summary>
        /// While set, Update replays introduceString every 10 seconds; StartGameN and
        /// OnAnswerCorrect clear it.
        /// </summary>
        private bool isReIntroduce;
        private float reIntroduceTime;
        /// <summary>
        /// Set by the first NextGame call; it enables timerCount and the reintroduce timer in
        /// Update.
        /// </summary>
        private bool isGameStart;

        public GameObject feichuan;
        public GameObject huidaCuowu_texiao;

        /// <summary>
        /// Starts two endlessly restarting linear tweens that slide the bg children "1" and "2"
        /// from x = 1280 to x = -1280. Each pass covers 2560 units in 2560 / moveSpeed seconds,
        /// about 8.53 s at speed 300. "1" jumps to the halfway point, so the two strips stay 1280
        /// units apart and follow one another. Returns the tweens so the round-end code can kill
        /// them.
        /// </summary>
        public List<Tweener> backgroundMove(float moveSpeed)
        {
            List<Tweener> tweeners = new List<Tweener>();

            float startY = -3840;
            float endY = 0;
            float moveY = 0;

            GameObject g = null;




            //one
            g = bg;
            var b = g.transform.Find("1");
            Tweener t = null;

            b.transform.localPosition = new Vector3(1280, 0, 0);
            
            moveY = 2560;
            endY = moveY / moveSpeed;
            t = b.transform.DOLocalMove(new Vector3(-1280, 0, 0), endY, false).SetEase(Ease.Linear).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                // Goto to half the duration with andPlay true puts "1" at x = 0 mid-loop, which
                // replaces the position StartGameN set for it.
                t.Goto(endY * 0.5f, true);

            tweeners.Add(t);



            //two
              var t1 = g.transform.Find("2");

                t1.transform.localPosition = new Vector3(1280, 0, 0);
                moveY = 2560;
                endY = moveY / moveSpeed;
                Tweener t2 = null;
                t2 = t1.transform.DOLocalMove(new Vector3(-1280, 0, 0), endY, false).SetEase(Ease.Linear).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
               


               tweeners.Add(t2);  

                // Play is called on both tweens so they start scrolling together.
                for (int i = 0; i < tweeners.Count; i++)
                {
                    tweeners[i].Play();
                }
          


            return tweeners;
        }

        /// <summary>
        /// Plays the round's introduction clip; StopSoundDetal stops the same clip by name.
        /// </summary>
        public void PlaySoundDetal()
        {
            
            SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString);
        }

        public void playSoundChoiceObjectEnter()
        {
            UnityEngine.Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString);
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
        }

        private Canvas canvas;

        /// <summary>
        /// Walks up from the panel's parent until a Canvas component is found, then caches it for
        /// later calls. Precondition: a Canvas must exist above the panel; otherwise parent reaches
        /// null at the root and the loop throws.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform parent = gameObject.transform.parent;

                while (true)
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
            else
            {
                return canvas;
            }
        }

        /****
         * function: 根据当前屏幕大小将目标全屏显示
         * g: 目标GameObjeect
         * ***/
        private void FullScreenTarget(GameObject g)
        {
            //能够占时屏幕
            RectTransform t = g.GetComponent<RectTransform>();
            // Dividing by the canvas scaleFactor turns screen pixels into canvas units. For
            // example, a 1920x1080 screen at scaleFactor 1.5 gives a size of 1280x720.
            t.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        /// <summary>
        /// Kept in a field so the same delegate is registered with the base panel's pause event.
        /// </summary>
        private Action<bool> onpauseEvent;

        /// <summary>
        /// Setup order matters. toDestroyObjs and the swipe handlers exist before base.Start runs,
        /// SDelayPlayer exists before ShowTitle schedules work, and isPKModel and pkRound are
        /// resolved before the delayed NextGame reads them. Swipes start disabled with
        /// SetCanSlide(false) until SetCanChoice turns them on at round start.
        /// </summary>
        protected override void Start()
        {
            toDestroyObjs = new List<GameObject>();
            // A swipe up moves up a lane and a swipe down moves down. Both are ignored while
            // paused, while choice is disabled or during the prologue.
            slideContent = particleArea.AddSlideEvent().EndSlideUp(() =>
            {
                bool needReturn = false;
                if (isPause)
                {
                    needReturn = true;
                }
                if (!canChoice)
                {
                    needReturn = true;
                }
                if (needReturn)
                {
                    return;
                }

                if (isPrologue)
                    return;



                RunNextMove(1);
            }).EndSlideDown(() =>
            {
                bool needReturn = false;
                if (isPause)
                {
                    needReturn = true;
                }
                if (!canChoice)
                {
                    needReturn = true;
                }
                if (needReturn)
                {
                    return;
                }

                if (isPrologue)
                    return;

                RunNextMove(-1);


            }).SetCanSlide(false);

            SDelayPlayer = new STimeStateTracker();

            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                UnityEngine.Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }


            // Pausing sets Time.timeScale to 0, which stops deltaTime-driven timers and the
            // scaled-time tweens DOTween uses by default.
            onpauseEvent = (bool ispause) =>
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

            // OnDestroy unregisters this handler.
            RegisterGetPauseEvent(onpauseEvent);

            base.Start();

            isPrologue = false;

            InitLayerChecks();


            // In PK mode this also stores pkRound, which NextGame needs for its first call.
            isPKModel = IsPKMode();




            ShowTitle();
        }

        private string introduceString = string.Empty;

        /// <summary>
        /// Applies the premultiply-alpha SkeletonGraphic shader to g's SkeletonGraphic; g must have
        /// that component.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title, starts the looping BGM at volume 0.48 and plays the title clip. After 4
        /// seconds on SDelayPlayer it swaps to the game content and enters the first round through
        /// NextGame.
        /// </summary>
        public void ShowTitle()
        {
            //将Title设置为活动状态
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            //播放标题介绍的声音
            SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString);
            //Title停留一段时间后改变状态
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

        private bool PKResult;
        private bool ReAnswer;
        private bool playedPK;

        /// <summary>
        /// Decides what follows a finished round. If ReAnswer is set, RestartGame replays the
        /// round. In PK mode, the first call starts the single round given by pkRound (1, 2, any
        /// other value gives round 3), and the next call reports Win or Lose to PkQuestionMgr based
        /// on PKResult. Otherwise gameLayer is incremented: values 1 to 3 start that round and 4
        /// sends the score. OnAnswerError lowers gameLayer before calling here, so losing round 2
        /// sets it to 1 and this call raises it back to 2.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            // The cursor map is rebuilt empty for every round.
            remapCursor = new Dictionary<GameObject, GameObject>();

            // If the hint timer is running, it restarts from zero.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            if (ReAnswer)
            {
                RestartGame();
                return;
            }

            if (isPKModel)
            {
                if (!playedPK)
                {
                    playedPK = true;

                    if (pkRound == 1)
                    {
                        PauseTip();
                        ReTip();
                        gameLayer = 1;
                        StartGame1();
                        return;
                    }
                    else if (pkRound == 2)
                    {
                        PauseTip();
                        ReTip();
                        gameLayer = 2;
                        StartGame2();
                        return;
                    }
                    else
                    {
                        PauseTip();
                        ReTip();
                        gameLayer = 3;
                        StartGame3();
                        return;
                    }
                }
                else
                {
                    if (PKResult)
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    else
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    return;
                }
            }
            else
            {
                gameLayer++;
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
                return;
            }
        }

        /// <summary>
        /// Replays the current gameLayer without advancing it. It restores input, restarts the hint
        /// timer and calls AfterGameInit with continueGame set.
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

        #region cursor

        GameObject currentChoiceTarget = null;
        GameObject currentCursor;
        /// <summary>
        /// Moves cursor1 onto defaultTarget and records the target as currentChoiceTarget. With
        /// playEffectChoice it also plays the confirm sound.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (!playEffectChoice)
            {

            }
            else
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
            currentChoiceTarget = defaultTarget;

            // Under a UI parent, the last sibling is drawn on top, so the highlighted target
            // renders above its siblings.
            defaultTarget.transform.SetAsLastSibling();


        }

        #endregion


        public void DoGameProgress()
        {
            if (gameLayer == 1)
            {

            }
            else if (gameLayer == 2)
            {
            }
            else
            {
            }
        }

        #region HelpMethods
        /// <summary>
        /// Runs the round-progress hook and restarts the hint timer.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {

            DoGameProgress();

            ReTip();
        }


        #region 算法
        /// <summary>
        /// Shuffles gameObjects into toShowList and moves the shuffled objects onto the original
        /// positions, in order. Each slot keeps its spot but gets a random occupant. The input list
        /// ends up empty, because every pick is removed from it.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> initialPoss = new List<Vector3>();

            //找到位置
            foreach (var item in gameObjects)
            {
                initialPoss.Add(item.transform.position);
            }

            //传过来的父类的size，不做判定，相信传进来的gameObjects
            List<GameObject> tmpList = new List<GameObject>();

            // j is incremented and decremented each step, so it stays 0 and the loop runs while i
            // > 0. Each pass draws from the i objects left; with 3 objects it draws from 3, then
            // 2, then 1.
            for (int i = gameObjects.Count, j = 0; j != i; --i, ++j, j--)
            {
                var index = UnityEngine.Random.Range(0, i);

                tmpList.Add(gameObjects[index]);

                gameObjects.RemoveAt(index);
            }

            toShowList = new List<GameObject>();

            // toShowList now refers to the same list as tmpList.
            toShowList = tmpList;

            for (int i = 0; i < initialPoss.Count; ++i)
            {
                toShowList[i].transform.position = initialPoss[i];
            }




        }

        #endregion

        #region Game0 
        private void prologue()
        {

        }
        #endregion

        #region  Gmae1

        /// <summary>
        /// Round 1 setup: moveSpeed 300 and a 2 to 3 s spawn gap. It resets DOTween.timeScale and
        /// the background strips, centres the lane, zeroes the clocks and slides the feichuan in
        /// from x = -784 to -482 over 1 s. After 1 s on SDelayPlayer it enables input, starts the
        /// background scroll and sets startGame so Update begins spawning.
        /// </summary>
        public void StartGame1()
        {
            // Update raises DOTween.timeScale during a round, so it is reset here before the new
            // round's tweens start.
            DOTween.timeScale = 1;
            var bg1_1 = bg.transform.Find("1");
            bg1_1.transform.localPosition = new Vector3(0, 0, 0);
            var bg2_2 = bg.transform.Find("2");
            bg2_2.transform.localPosition = new Vector3(1280, 0, 0);


            moveSpeed = 300;
            currentSpwanTime = 0;
            // A threshold of 0 makes the first spawn happen on the first frame of spawning.
            currentMaxSpwanTime = 0;
            minSpwanTime = 2;
            maxSpwanTime = 3;
            // positionID 0 matches the feichuan's y of 0 set below.
            positionID = 0;
            currentCaculateTime = 0;
            isGameOver = 0;

            SingletonMono<SoundMgr>.Instance.PlayClip("T27L2HuojianFei", false, 0.5f);

            feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            feichuan.transform.localPosition = new Vector3(-784, 0, 0);
            feichuan.transform.DOLocalMove(new Vector3(-482, 0, 0), 1f, false).SetEase(Ease.OutSine);

            SDelayPlayer.DelayDo(()=> {

                SetCanChoice();


                // backgroundsTweens is replaced here, before startGame allows spawns, so the clone
                // tweens are added to the new list.
                backgroundsTweens = backgroundMove(moveSpeed);

                startGame = true;
            },1);




            isReIntroduce = false;

            PauseTip();

            PlaySoundDetal();
        }

        #endregion

        #region Game2

        /// <summary>
        /// Same steps as StartGame1, with moveSpeed 360 and a spawn gap of 2 to 2.5 s.
        /// </summary>
        public void StartGame2()
        {
            DOTween.timeScale = 1;
            var bg1_1 = bg.transform.Find("1");
            bg1_1.transform.localPosition = new Vector3(0, 0, 0);
            var bg2_2 = bg.transform.Find("2");
            bg2_2.transform.localPosition = new Vector3(1280, 0, 0);


            moveSpeed = 360;
            currentSpwanTime = 0;
            currentMaxSpwanTime = 0;
            minSpwanTime = 2;
            maxSpwanTime = 2.5f;
            positionID = 0;
            currentCaculateTime = 0;
            isGameOver = 0;

            SingletonMono<SoundMgr>.Instance.PlayClip("T27L2HuojianFei", false, 0.5f);

            feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            feichuan.transform.localPosition = new Vector3(-784, 0, 0);
            feichuan.transform.DOLocalMove(new Vector3(-482, 0, 0), 1f, false).SetEase(Ease.OutSine);

            SDelayPlayer.DelayDo(() => {

                SetCanChoice();


                //anim feichuan
                backgroundsTweens = backgroundMove(moveSpeed);

                startGame = true;
            }, 1);

            isReIntroduce = false;

            PauseTip();

            PlaySoundDetal();
        }
        #endregion



        #region Game3

        /// <summary>
        /// Same steps as StartGame1, with moveSpeed 450 and a spawn gap of 1.5 to 2.5 s.
        /// </summary>
        public void StartGame3()
        {
            DOTween.timeScale = 1;
            var bg1_1 = bg.transform.Find("1");
            bg1_1.transform.localPosition = new Vector3(0, 0, 0);
            var bg2_2 = bg.transform.Find("2");
            bg2_2.transform.localPosition = new Vector3(1280, 0, 0);


            moveSpeed = 450;
            currentSpwanTime = 0;
            currentMaxSpwanTime = 0;
            minSpwanTime = 1.5f;
            maxSpwanTime = 2.5f;
            positionID = 0;
            currentCaculateTime = 0;
            isGameOver = 0;

            SingletonMono<SoundMgr>.Instance.PlayClip("T27L2HuojianFei", false, 0.5f);

            feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            feichuan.transform.localPosition = new Vector3(-784, 0, 0);
            feichuan.transform.DOLocalMove(new Vector3(-482, 0, 0), 1f, false).SetEase(Ease.OutSine);


            SDelayPlayer.DelayDo(() => {

                SetCanChoice();


                //anim feichuan
                backgroundsTweens = backgroundMove(moveSpeed);

                startGame = true;
            }, 1);


            isReIntroduce = false;

            PauseTip();

            PlaySoundDetal();


        }

        #endregion


        #endregion



        private bool startGame;

        /// <summary>
        /// Seconds without a reset before Update triggers DoTipContent.
        /// </summary>
        private float tipMaxTime = 10;
        private bool playPrologue = true;

        /// <summary>
        /// Current round, 1 to 3 (0 before the first). NextGame raises it and OnAnswerError lowers
        /// it so the round replays.
        /// </summary>
        private int gameLayer;

        /// <summary>
        /// Per-frame driver. While paused, it hides the cursor and returns before any timer
        /// advances. Otherwise it runs, in order: the delay scheduler, the prologue gate, the
        /// reintroduce timer, keyboard lane moves, the hint timer, then the difficulty ramp and
        /// spawning.
        /// </summary>
        private void Update()
        {
            if (GetPause())
            {
                if(currentCursor!= null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }
            else
            {
                // On resume, the cursor is shown again and its "isPlay" animator flag is set; this
                // needs an Animator in its children.
                if(currentCursor !=null && !currentCursor.activeSelf)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }

            SDelayPlayer.Update(Time.deltaTime);

            if (isPrologue)
            {
                return;
            }

            if (isGameStart)
            {
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 instead of zeroing keeps a steady 10-second cadence when a
                    // frame overshoots.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
                
            }

            if (canChoice)
            {
                //up
                Vector3 inputDirection = Vector3.zero;
                // GetKeyDown is true only on the frame of the press. Directions are summed, so up
                // and down in the same frame cancel out, and up plus right gives a diagonal that
                // matches neither case. Only a lone vertical press moves the feichuan.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    inputDirection = inputDirection + Vector3.up;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    inputDirection = inputDirection + Vector3.down;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    inputDirection = inputDirection + Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    inputDirection = inputDirection + Vector3.left;
                }

                if (inputDirection != Vector3.zero)
                {
                    int choiceIndex = 0;
                    if (inputDirection == Vector3.up)
                    {
                        RunNextMove(1);

                    }
                    else if (inputDirection == Vector3.down)
                    {
                        RunNextMove(-1);

                    }
                }
            }

            // Once tipCurrentTime reaches tipMaxTime, DoTipContent runs once, and only if isTips
            // is set. doTip then blocks it until ReTip or PauseTip clears the flag.
            if (tip)
            {
                if (doTip == false)
                {
                    tipCurrentTime += UnityEngine.Time.deltaTime;

                    if (isTips)
                    {
                        if (tipCurrentTime >= tipMaxTime)
                        {
                            doTip = true;
                            DoTipContent();
                        }
                    }
                }
            }

            // Per second this adds 0.026 (rounds 1 and 2) or 0.0325 (round 3) to DOTween.timeScale
            // and subtracts the same from both spawn bounds. After 30 s of round 1, timeScale is
            // about 1.78 and the bounds about 1.22 to 2.22 s. The round clock uses Time.deltaTime,
            // so clones speed up while the 30- and 33-second marks stay in real time.
            if (startGame)
            {
                float addV = 0;

                if(gameLayer == 1)
                {
                    addV = 0.013f * UnityEngine.Time.deltaTime * 2;
                    
                }else if(gameLayer == 2)
                {
                    addV = 0.013f * UnityEngine.Time.deltaTime * 2;
                }
                else
                {
                    addV = 0.013f * UnityEngine.Time.deltaTime * 2.5f;
                }
                DOTween.timeScale += addV;
                minSpwanTime -= addV;
                maxSpwanTime -= addV;

                SpwanWeixing();
            }
            
        }
        private float addV;
        #region Tips
        bool tip;
        bool doTip;
        float tipCurrentTime;

        /// <summary>
        /// Stops the hint timer and clears its state; ReTip starts it again from zero.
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

        #endregion

        #region 点击
        /// <summary>
        /// Each round's choice handler disables swipe and key input.
        /// </summary>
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

        #endregion



        #region answer

        public void HideAllCursor()
        {

        }

        /// <summary>
        /// Win path, reached from SpwanWeixing at 33 seconds. It kills the background, clone and
        /// lane tweens, then flies the feichuan forward. The fly-out's OnComplete disables input,
        /// stops the flight clip and calls NextGame, so the next round starts only after the
        /// fly-out ends. Meanwhile the remaining clones are destroyed, the counters updated and the
        /// pass banner shown after 1 s for 2 s.
        /// </summary>
        public void OnAnswerCorrect()
        {
            if (backgroundsTweens != null)
            {
                foreach (var item in backgroundsTweens)
                {
                    if(item != null)
                    {
                        item.Kill(false);
                    }
                }
            }

            // time = (1300 - x) / moveSpeed. With the feichuan at x = -482 and speed 300, that is
            // 1782 / 300 ≈ 5.94 s, scaled by whatever DOTween.timeScale has reached, since this
            // path does not reset it.
            var time = (1300 - feichuan.transform.localPosition.x)/ moveSpeed;

            moveTween.Kill();

            // The blendable relative move adds 1300 to the current x rather than moving to x =
            // 1300.
            feichuan.transform.DOBlendableLocalMoveBy(new Vector3(1300, 0, 0), time, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                SetCannotChoice();
                SingletonMono<SoundMgr>.Instance.StopClip("T27L2HuojianFei");
                NextGame();
            } );

            if (toDestroyObjs != null)
            {
                foreach (var item in toDestroyObjs)
                {
                    if (item != null)
                    {
                        UnityEngine.Object.Destroy(item);
                    }
                }
            }

            startGame = false;
            isReIntroduce = false;
            reIntroduceTime = 0;


            StopSoundDetal();
            HideAllCursor();

            // In PK mode only PKResult is recorded, for NextGame's report; otherwise currectCount
            // is incremented.
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                currectCount++;
                ReAnswer = false;
            }


            SingletonMono<SoundMgr>.Instance.PlayClip("T27L2Guoguan"); 

            float t2 = 1;

            // Scheduled on SDelayPlayer, so the banner waits out a pause. Its hide uses the
            // component-based DelayDo, which this class's Update does not advance.
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T20L5PassLevel");
                gongxiGuoguan.SetActive(true);
                gongxiGuoguan.GetComponent<DOTweenAnimation>().DORestart();
                DelayDo(()=> {
                    gongxiGuoguan.SetActive(false);
                },2);
                
            }, t2);



            float t = 1.5f;
            // At 2.5 s, the fade-out hook runs only outside PK mode and only when another round
            // follows (gameLayer 2 or lower).
            SDelayPlayer.DelayDo(() =>
            {
                if (gameLayer + 1 <= 3 && (isPKModel == false))
                {
                    DoGameFadeOut();
                }

                float t1 = 1;

                SDelayPlayer.DelayDo(() =>
                {
                }, t1);

            }, t2 + t);

        }

        #region FadeOutgame 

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

        #endregion



        /// <summary>
        /// Loss path. It resets the feichuan's skeleton, disables input and kills the scroll, clone
        /// and lane tweens. DOTween.timeScale goes back to 1, so the shake and effects play at
        /// normal speed. After 2 s on SDelayPlayer it destroys the remaining clones, lowers
        /// gameLayer and calls NextGame, which replays the same round or reports Lose in PK mode.
        /// </summary>
        public void OnAnswerError(Vector3 point)
        {
            SetDefaultSpineAnimation(feichuan);

            SetCannotChoice();

            if (backgroundsTweens != null)
            {
                foreach (var item in backgroundsTweens)
                {
                    if (item != null)
                    {
                        item.Kill(false);
                    }
                }
            }

            moveTween.Kill();
            DOTween.timeScale = 1;

            // Shakes for 1 s with strength 10, vibrato 10, randomness 90, no snapping and a
            // fade-out.
            feichuan.transform.DOShakePosition(1, 10, 10, 90, false, true);
            // The hit effect is placed at the world contact point passed from SetGameOver and
            // hidden again after 3 s.
            huidaCuowu_texiao.transform.position = point;
            huidaCuowu_texiao.SetActive(true);
            huidaCuowu_texiao.GetComponentInChildren<ParticleSystem>().Play(true);

            SDelayPlayer.DelayDo(()=> {

                huidaCuowu_texiao.SetActive(false);
            }, 3);

            
            // Clearing startGame stops Update's difficulty ramp and spawning.
            startGame = false;


            StopSoundDetal();

            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                // Outside PK mode the loss is counted in errorCount.
                errorCount++;
                ReAnswer = false;
            }


            SingletonMono<SoundMgr>.Instance.PlayClip("T20L5FailLevel"); 
            tiaozhanShibai.SetActive(true);
            tiaozhanShibai.GetComponent<DOTweenAnimation>().DORestart();
            DelayDo(() => {
                tiaozhanShibai.SetActive(false);
            }, 2);


            float t = 2;
            if (isPKModel)
            {
                t = 2f;
            }

            // destroying the clones inside the delay keeps them visible for 2 s after the hit.
            SDelayPlayer.DelayDo(() =>
            {
                foreach (var item in toDestroyObjs)
                {
                    if(item != null)
                    {
                        UnityEngine.Object.Destroy(item);
                    }
                }
                gameLayer--;
                NextGame();
            }, t);
        }


        #endregion
        /// <summary>
        /// Runs once per hint timeout from Update and logs the event.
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

            UnityEngine.Debug.Log("do tip content");
        }

        private void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");
        }

        #region isCanClick

        SlideContent slideContent;
        private bool canChoice;

        /// <summary>
        /// Both input paths need this switch. The slide component gates swipe recognition, and
        /// canChoice is checked by the swipe handlers and Update; SetCannotChoice turns both off
        /// together.
        /// </summary>
        public void SetCanChoice()
        {
            slideContent.SetCanSlide(true);
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            slideContent.SetCanSlide(false);
            canChoice = false;
        }

        /// <summary>
        /// Returns the skeleton to its setup pose and clears every animation track. It does nothing
        /// when the SkeletonGraphic has no built Skeleton yet.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic graphic = g.GetComponent<SkeletonGraphic>();

            if (graphic.Skeleton != null)
            {
                graphic.Skeleton.SetToSetupPose();
                graphic.AnimationState.ClearTracks();
            }
        }


        #endregion
        #region PK

        private int pkRound;
        private bool isPKModel;

        /// <summary>
        /// Inside the switch, only GamePlayModeEnum.Pk gives true, and that case stores
        /// PkQuestionMgr's game index in pkRound. Review, DayTask, DayTaskRestart and any other
        /// mode return false.
        /// </summary>
        private bool IsPKMode()
        {
            bool customPK = false;

            if (customPK == false)
            {
                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Review: return false;
                    case GamePlayModeEnum.DayTask: return false;
                    case GamePlayModeEnum.DayTaskRestart: return false;
                    case GamePlayModeEnum.Pk:
                        {
                            pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                            return true;
                        }
                    default: return false;
                }
            }

            pkRound = 3;
            return true;
        }


        #endregion

        #region Method





        /// <summary>
        /// Stores the first local position seen for g (later calls keep that value) and passes it
        /// and the action to a new DelayPlayer component on g. Every call adds another component.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (doAndDelayShowGameObjectDictionary.ContainsKey(g) == false)
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            DelayPlayer local = g.AddComponent<DelayPlayer>();
            local.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Adds a new DelayPlayer to g and hands it the action, without recording a position.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer local = g.AddComponent<DelayPlayer>();
            local.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Adds a new DelayPlayer to this panel for every call and returns it. Unlike SDelayPlayer,
        /// it is not advanced from this class's Update.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer local = this.gameObject.AddComponent<DelayPlayer>();
            return local.DelayDo(action, v);
        }

        private bool isPrologue = false;


        /// <summary>
        /// DOTween.KillAll stops every tween in the scene, not just this panel's. The pause handler
        /// is unregistered and pending SDelayPlayer callbacks are stopped, so none runs after
        /// destruction.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll(false);
            OtherEx.Clear();

            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }


        #endregion

        #region P2P

        List<GameObject> toShowList;

        private Dictionary<GameObject, GameObject> remapCursor;

        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        #endregion

        #region UnitTool
        /// <summary>
        /// Starts an empty map from layer number to the objects selectable on that layer.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var item in gameObjects)
            {
                AddCheckTarget(item, layer);
            }
        }

        /// <summary>
        /// Creates the layer's list on first use and ignores duplicates, so an object appears at
        /// most once per layer, though it may sit in several layers.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (inputLayerChecks.ContainsKey(layer) == false)
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> inputLayers = inputLayerChecks[layer];

            if (inputLayers.Contains(gameObject) == false)
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object only from the first layer that contains it. The break also ends the
        /// loop straight away.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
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
        /// Sum of absolute components; for example, (3, -4, 0) gives 7.
        /// </summary>
        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// Largest absolute component; for example, (3, -4, 0) gives 4.
        /// </summary>
        private float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Scans the layerID list and returns the object with the greatest x for right, the least x
        /// for left, the least y for up and the greatest y for down. Any other direction returns
        /// null. The layer must exist and be non-empty, because element 0 seeds the search.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            List<GameObject> layator = inputLayerChecks[layerID];


            if (dir == Vector3.right)
            {
                float min = layator[0].transform.position.x;
                GameObject nearestObject = layator[0];

                for (int i = 0; i < layator.Count; i++)
                {
                    var pos = layator[i].transform.position.x;
                    if ((pos) > min)
                    {
                        min = pos;
                        nearestObject = layator[i];
                    }
                }
                return nearestObject;
            }


            if (dir == Vector3.left)
            {
                float max = layator[0].transform.position.x;
                GameObject nearestObject = layator[0];

                for (int i = 0; i < layator.Count; i++)
                {
                    var pos = layator[i].transform.position.x;
                    if ((pos) < max)
                    {
                        max = pos;
                        nearestObject = layator[i];
                    }
                }
                return nearestObject;
            }


            if (dir == Vector3.up)
            {
                float min = layator[0].transform.position.y;
                GameObject nearestObject = layator[0];

                for (int i = 0; i < layator.Count; i++)
                {
                    var pos = layator[i].transform.position.y;
                    if ((pos) < min)
                    {
                        min = pos;
                        nearestObject = layator[i];
                    }
                }
                return nearestObject;
            }


            if (dir == Vector3.down)
            {
                float max = layator[0].transform.position.y;
                GameObject nearestObject = layator[0];

                for (int i = 0; i < layator.Count; i++)
                {
                    var pos = layator[i].transform.position.y;
                    if ((pos) > max)
                    {
                        max = pos;
                        nearestObject = layator[i];
                    }
                }
                return nearestObject;
            }

            return null;
        }

        /// <summary>
        /// Returns the object in currentLayer closest to lastCheck by Chebyshev distance, skipping
        /// lastCheck itself, or null when the layer holds a single object. For example, offsets (3,
        /// 1) and (2, 2.5) score 3 and 2.5, so the second wins. lastCheck must be set first.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> layator = inputLayerChecks[currentLayer];

            float minDistance = float.MaxValue;
            GameObject nearestObject = null;

            if (layator.Count == 1)
            {
                //hide button cannot choice !
                return null;
            }

            foreach (var item in layator)
            {
                if (item == lastCheck)
                {
                    continue;
                }
                var dir = item.transform.position - lastCheck.transform.position;
                float distance = ChebyshevDistance(dir);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestObject = item;
                }
            }
            return nearestObject;
        }

        /// <summary>
        /// Takes lastCheck and currentLayer from the first layer that contains g.
        /// currentChoiceTarget is set to g even when no layer holds it.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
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
            this.currentChoiceTarget = g;
        }

        /// <summary>
        /// Moves the selection to the nearest neighbour, highlights it, then removes the previous
        /// object from the layers so it cannot be chosen again. Nothing changes when no neighbour
        /// exists.
        /// </summary>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            //获取到下一个输入点
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            //移动到下一个输入点
            if (currentChoiceTarget != null)
            {

                lastCheck = currentChoiceTarget;
                HightLightTarget(lastCheck);
                RemoveCheckTarget(gameObject);
            }
            return currentChoiceTarget;
        }

        /// <summary>
        /// Returns the object in layer 1 nearest to center. Squared distance keeps the same order
        /// as true distance without a square root.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {

            Vector3 centerPoint = center.transform.position;
            float minDistance = float.MaxValue;
            GameObject nearestObject = null;
            List<GameObject> layer1 = inputLayerChecks[1];

            foreach (var item in layer1)
            {
                float distance = Vector3.SqrMagnitude(centerPoint - item.transform.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestObject = item;
                }
            }

            return nearestObject;
        }

        /// <summary>
        /// Picks the object nearest to lastCheck (by squared distance) whose direction lies within
        /// angleOfCheck of inputDirection, which needs a dot product above 0.5. For input right, an
        /// offset of (1, 1) gives a dot of about 0.707 and qualifies, while (0, 1) gives 0 and does
        /// not. If nothing qualifies, lastCheck is returned unchanged, so the selection stays put.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> layator = inputLayerChecks[currentLayer];
            float dot = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDistance = float.MaxValue;
            GameObject nearestObject = null;

            foreach (var item in layator)
            {
                if (item == lastCheck)
                {
                    continue;
                }
                var dir = item.transform.position - lastCheck.transform.position;
                var _dir = Vector3.Normalize(dir);
                var selfDot = Vector3.Dot(_dir, inputDirection);
                if (selfDot > dot)
                {
                    float distance = Vector3.SqrMagnitude(dir);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        nearestObject = item;
                    }
                }
            }

            if (nearestObject != null)
            {
                lastCheck = nearestObject;
            }
            return lastCheck;
        }

        private GameObject lastCheck;

        private Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// Deactivates every object in the list.
        /// </summary>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.SetActive(false);
            }
        }

        /// <summary>
        /// Applies the premultiply-alpha SkeletonGraphic shader to each object; each must carry a
        /// SkeletonGraphic.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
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
