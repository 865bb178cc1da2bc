/*
 * Runs a timed catching round. Items spawn above four columns and fall on each fixed step, and an
 * object named panzi_anim follows whichever UI button is selected and checks each item that comes
 * within 20 units of it against the next name the current round expects. Start caches scene
 * references and fills a pool of eight items. FixedUpdate advances a step counter that plays the
 * intro, starts the round through OnStart1, OnStart2 or OnStart3, and then calls OnMove on every
 * step; OnMove recycles items into the pool, refills empty columns through OnNewShow, counts
 * correct layers in runcount and shows them under the ceng objects. A wrong catch or a finished
 * round sets the countdowns overTime, nextTime and timeover, which FixedUpdate later turns into a
 * reset through InitMoveZero, the next round, a score report or a Pk result.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// Panel whose round is chosen by gameType 1 to 3. In Pk mode only the round given by
    /// PkQuestionMgr is played; otherwise rounds run 1, 2, 3 in sequence and the third ends with
    /// GameOverSendScore.
    /// </summary>
    public class GamePrimaryT3L5 : GameBasePanel
    {
        /// <summary>
        /// Counts fixed steps and acts as a timeline: at 340 the intro is hidden, at 360 the round
        /// starts, from 400 panzi_anim tracks the selection, and above 600 items move. Each OnStart
        /// call sets it back to 500, so every round starts with about 100 steps before items move.
        /// </summary>
        public int timerun;
        /// <summary>
        /// Spawn counter for OnNewShow; when it reaches 4 the spawn is forced to be the expected
        /// item and the counter goes back to 0.
        /// </summary>
        private int foodIndex;
        public int gameType=1;
        /// <summary>
        /// Set by a wrong catch; while it is true OnMove returns at once, until the next OnStart
        /// call clears it.
        /// </summary>
        private bool answerError;
        /// <summary>
        /// Set when round 3 is completed; it stops OnMove and blocks the round 3 restart in
        /// FixedUpdate.
        /// </summary>
        private bool isThirdRoundOver;

        /// <summary>
        /// Expected catch order per round: the row is gameType - 1 and the column is runcount.
        /// Rounds 1 and 2 need five catches and pad the sixth slot with an empty string, while
        /// round 3 needs all six. For example, in round 1 with runcount 2 the next item must be
        /// roubing.
        /// </summary>
        public string[,] imageName = new string[3, 6] {
            {"mianbaodi","shengcai","roubing","shengcai", "mianbaoding","" },
            {"mianbaodi","roubing","fanqie","rulao", "mianbaoding","" },
            {"mianbaodi","shengcai","roubing","fanqie","rulao", "mianbaoding"}
        };
        public string[,] imageName2 = new string[3, 4] {
            {"xiangjiao","pingguo","caomei","" },
            { "boluo", "xigua", "putao","" },
            {"putao", "nihoutao", "pingguo","boluo"}
        };
        public string[,] imageName3 = new string[3, 4] {
            {"pingguo","xiangjiao","caomei","lizi" },
            { "pingguo", "boluo", "xigua", "putao" },
            {"putao", "pingguo", "boluo","nihoutao"}
        };

        /// <summary>
        /// The six child names that each pooled item and each ceng object carries; OnNewShow picks
        /// one by index, and initshiwu and OnCloseAll hide children by these names.
        /// </summary>
        public string[] name1 = new string[] { "fanqie", "mianbaodi", "mianbaoding", "roubing", "rulao", "shengcai"};

        /// <summary>
        /// Items now falling in column 1. Each column list has a name list that must stay aligned
        /// with it index for index, because OnMove compares youceshiwuxianshiname1[i] for
        /// youceshiwuxianshi1[i] and removes both at the same index.
        /// </summary>
        public List<GameObject> youceshiwuxianshi1 = new List<GameObject>();
        public List<GameObject> youceshiwuxianshi2 = new List<GameObject>();
        public List<GameObject> youceshiwuxianshi3 = new List<GameObject>();
        public List<GameObject> youceshiwuxianshi4 = new List<GameObject>();
        /// <summary>
        /// Pool of hidden items. OnNewShow takes from its end and every recycle path appends back,
        /// so items move between this list and the four column lists rather than being created or
        /// destroyed.
        /// </summary>
        public List<GameObject> youceshiwuyingchan = new List<GameObject>();
        /// <summary>
        /// Names of the variant shown on each item in column 1, added by OnNewShow in step with
        /// youceshiwuxianshi1.
        /// </summary>
        public List<string> youceshiwuxianshiname1 = new List<string>();
        public List<string> youceshiwuxianshiname2 = new List<string>();
        public List<string> youceshiwuxianshiname3 = new List<string>();
        public List<string> youceshiwuxianshiname4 = new List<string>();
        /// <summary>
        /// Set in Start; every scene lookup in this class goes through it, so FixedUpdate and the
        /// round methods depend on Start having run.
        /// </summary>
        ReferenceCollector rc;
        public Button button1;
        public Button button2;
        public Button button3;
        public Button button4;

        public GameObject youxi_kaichangdonghua;

        /// <summary>
        /// Number of correct layers stacked in the current round. It is also the column index into
        /// imageName for the next expected item, and runcount + 1 names the ceng object where the
        /// next correct catch appears.
        /// </summary>
        public int runcount;

        /// <summary>
        /// Countdown in fixed steps for the right and wrong marks; 120 steps after it is set, dui
        /// and cuo are hidden and isCanEnter is set.
        /// </summary>
        public int timeover;

        /// <summary>
        /// 整个游戏结束防止二次操作
        /// </summary>
        public int isGameOver;

        /// <summary>
        /// 是否可以下一次
        /// </summary>
        public int isCanEnter;

        /// <summary>
        /// 下一轮游戏开关倒计时
        /// </summary>
        public float nextTime;

        /// <summary>
        /// Seconds left before the current round is reset. InitMoveCeng sets it to 4; when it runs
        /// out, FixedUpdate restarts or clears the round and calls InitMoveZero.
        /// </summary>
        public float moveTime;
        public float overTime;

        /// <summary>
        /// Set in Pk mode when a round is completed, so the overTime expiry does not restart a
        /// round that the Pk flow is about to leave.
        /// </summary>
        private bool PkIsOver;
        GameObject panZi;

        /// <summary>
        /// Marks a round as already reached. OnStart1 and OnStart2 then skip their intro sound and
        /// card animation when they run again, and FixedUpdate does not restart round 3 once it is
        /// done.
        /// </summary>
        private bool roundFristHavePlay;
        private bool roundSecondHavePlay;
        private bool roundThridHavePlay;

        public GamePrimaryT3L5()
        {
        }

        /// <summary>
        /// Resets the counters, caches lookups and fills the pool before FixedUpdate runs; the
        /// chosen gameType is only acted on at timerun 360.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            timerun = 0;
            runcount = 0;
            timeover = 0;
            gameType = 1;
            isGameOver = 0;
            isCanEnter = 0;
            nextTime = 0;
            moveTime = 0;
            overTime = 0;
            rc = transform.GetComponent<ReferenceCollector>();
            panZi = rc.Get<GameObject>("panzi_anim");
            // The title clip plays here, while the intro clip waits for step 360 in FixedUpdate.
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT3L5");


            button1 = rc.Get<GameObject>("Button_1").GetComponent<Button>();
            button2 = rc.Get<GameObject>("Button_2").GetComponent<Button>();
            button3 = rc.Get<GameObject>("Button_3").GetComponent<Button>();
            button4 = rc.Get<GameObject>("Button_4").GetComponent<Button>();
            // Eight pooled items. In OnMove a column draws from the pool only when it is empty, so
            // at most four are out at once in that flow.
            youceshiwuyingchan.Add(rc.Get<GameObject>("youce_shiwu_1"));
            youceshiwuyingchan.Add(rc.Get<GameObject>("youce_shiwu_2"));
            youceshiwuyingchan.Add(rc.Get<GameObject>("youce_shiwu_3"));
            youceshiwuyingchan.Add(rc.Get<GameObject>("youce_shiwu_4"));
            youceshiwuyingchan.Add(rc.Get<GameObject>("youce_shiwu_5"));
            youceshiwuyingchan.Add(rc.Get<GameObject>("youce_shiwu_6"));
            youceshiwuyingchan.Add(rc.Get<GameObject>("youce_shiwu_7"));
            youceshiwuyingchan.Add(rc.Get<GameObject>("youce_shiwu_8"));

            // panzi_anim starts hidden with its child animator off; the animator on panzi_anim
            // itself is switched on only when a wrong catch plays the isPlay animation.
            rc.Get<GameObject>("panzi_anim").GetComponentInChildren<Animator>().enabled = false;
            rc.Get<GameObject>("panzi_anim").SetActive(false);
            rc.Get<GameObject>("Finger").SetActive(false);

            button1.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                
            });

            button2.GetComponent<Button>().onClick.AddListener(delegate (){
                
            });
            button3.GetComponent<Button>().onClick.AddListener(delegate (){
                
            });
            button4.GetComponent<Button>().onClick.AddListener(delegate (){
                
            });

            // In Pk mode the round index comes from PkQuestionMgr, so a Pk game goes straight to
            // round 1, 2 or 3.
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                this.gameType = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
            }
            else
            {
                this.gameType = 1;
            }

        }

        /// <summary>
        /// Inside FixedUpdate, Time.deltaTime is the fixed step. The second-based countdowns
        /// moveTime, nextTime and overTime therefore drop by that amount on each call, while
        /// timerun and timeover count calls.
        /// </summary>
        public void FixedUpdate()
        {
            // This runs before the pause check, so timerCount keeps growing while the game is
            // paused and everything below does not.
            timerCount += Time.deltaTime;

            if(GetPause())
            {
                return;
            }
            timerun++;

            // The intro object is looked up through rc here instead of through the
            // youxi_kaichangdonghua field.
            if (timerun == 340)
            {
                rc.Get<GameObject>("youxi_kaichangdonghua").SetActive(false);
            }
            // One-time round start: panzi_anim is shown at Button_1's position, the round for
            // gameType begins, and the selection moves to Button_2. The OnStart call sets timerun
            // to 500, so this branch does not fire again.
            if (timerun == 360)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT3L5");
                rc.Get<GameObject>("panzi_anim").SetActive(true);
                rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
                rc.Get<GameObject>("panzi_anim").transform.localPosition = rc.Get<GameObject>("Button_1").transform.localPosition;
                if (gameType == 1)
                {
                    runcount = 0;
                    OnStart1();
                }else if (gameType == 2)
                {
                    runcount = 0;
                    OnStart2();
                }else if (gameType == 3)
                {
                    runcount = 0;
                    OnStart3();
                } 
                rc.Get<GameObject>("Button_2").GetComponent<Button>().Select();
            }
            // From here on panzi_anim copies the local position of the selected UI object, so
            // moving the selection with the arrow keys moves it between the buttons. Something
            // must stay selected, or currentSelectedGameObject is null.
            if (timerun >= 400)
            {
                rc.Get<GameObject>("panzi_anim").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
            }
            // Items move only after step 600. isGameOver stops OnMove once a round is finished or,
            // in Pk mode, after a wrong catch.
            if (timerun >600)
            {
                if (isGameOver == 0)
                {
                    OnMove();
                }
                if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) 
                    || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
                {
                    // Only plays a sound; the movement itself comes from the UI selection change
                    // read at step 400 and later.
                    SingletonMono<SoundMgr>.Instance.PlayClip("effectselect");
                }
                // When moveTime runs out, runcount 1 to 3 set isCanEnter, and runcount 4 in round
                // 3 starts a one-second nextTime.
                if (moveTime > 0)
                {
                    moveTime -= Time.deltaTime;
                    if (moveTime <= 0)
                    {
                        if (runcount == 1)
                        {
                            isCanEnter = 1;
                        }
                        else if(runcount == 2)
                        {
                            isCanEnter = 1;
                        }
                        else if(runcount == 3)
                        {
                            isCanEnter = 1;
                        }
                        else if(runcount == 4)
                        {
                            if (gameType == 3)
                            {
                                nextTime = 1;
                            }
                        }

                    }

                }
            }
            // Counts down the 120 steps set by a wrong or finished round, then hides both marks
            // and sets isCanEnter.
            if (timeover > 0)
            {
                timeover--;
                if (timeover == 0)
                {
                    rc.Get<GameObject>("dui").SetActive(false);
                    rc.Get<GameObject>("cuo").SetActive(false);

                    isCanEnter = 1;
                }
            }
            // This is checked before overTime. After a finished round nextTime is 6 s and overTime
            // is 4 s; with a 0.02 s step, overTime expires after 200 calls and clears the stack,
            // and nextTime expires after 300 calls and moves on.
            if (nextTime > 0)
            {
                nextTime -= Time.deltaTime;
                if (nextTime <= 0)
                {
                    // A Pk game ends with a win as soon as its single round is completed, with no
                    // move to another round.
                    if(SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }
                    else
                    {if (gameType == 1)
                        {
                            roundFristHavePlay = true;
                            OnStart2();
                        }
                        else if (gameType == 2)
                        {
                            roundSecondHavePlay = true;
                            OnStart3();
                        }
                        else if (gameType == 3)
                        {
                            //发送分数
                            roundThridHavePlay = true;
                            // Round 3 is the last one; outside Pk mode it reports the score
                            // instead of starting another round.
                            if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
                            {
                                GameOverSendScore();
                            }
                        }
                    }
                    
                }
            }
            // After a wrong catch this restarts the current round. After a finished round 1 or 2
            // it calls OnStart1 or OnStart2 again with the intro skipped, two seconds before
            // nextTime moves on. InitMoveZero then empties the stack and returns falling items to
            // the pool.
            if (overTime > 0)
            {
                overTime -= Time.deltaTime;
                if (overTime <= 0)
                {
                    if (gameType == 1)
                    {
                        if(PkIsOver)
                        {
                            return;
                        }
                        OnStart1();
                    }
                    else if (gameType == 2)
                    {
                        if(PkIsOver)
                        {
                            return;
                        }
                        Debug.Log("2222222222222222222");
                        OnStart2();
                    }
                    else if (gameType == 3)
                    {
                        // Each return leaves the whole FixedUpdate call, so InitMoveZero is
                        // skipped when round 3 is done or the Pk round is over.
                        if (roundThridHavePlay)
                        {
                            return;
                        }
                        if (PkIsOver)
                        {
                            
                            return;
                        }
                        if (isThirdRoundOver)
                        {
                            return;
                        }
                        OnStart3();
                    }

                    InitMoveZero();
                }
            }
        }

        /// <summary>
        /// Moves every falling item one step, checks catches and refills columns, with the same
        /// steps for each of the four columns. Each loop runs backwards, so RemoveAt(i) does not
        /// shift items still to be visited.
        /// </summary>
        public void OnMove()
        {
            if(this.isThirdRoundOver)
            {
                return;
            }
            if (this.answerError)
            {
                return;
            }
            // An item that is neither caught nor below -640 falls 2 + gameType + 1 units per step:
            // 4 in round 1, 5 in round 2 and 6 in round 3.
            for (int i = youceshiwuxianshi1.Count - 1; i >= 0; i--)
            {
                float disY = youceshiwuxianshi1[i].transform.localPosition.y - rc.Get<GameObject>("panzi_anim").transform.localPosition.y;
                float disX = youceshiwuxianshi1[i].transform.localPosition.x - rc.Get<GameObject>("panzi_anim").transform.localPosition.x;

                // A catch needs the item within 20 units of panzi_anim horizontally (inclusive)
                // and less than 20 vertically, measured on local positions.
                if (Mathf.Abs(disX) <= 20 && Mathf.Abs(disY) < 20)//position
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T3L5DiskHitFood", false, 1.0f);
                    // A catch is correct when the item's name equals imageName for this round at
                    // runcount. For example, in round 1 at runcount 0, catching mianbaodi shows
                    // ceng1/mianbaodi and runcount becomes 1.
                    if (string.Compare(youceshiwuxianshiname1[i], imageName[gameType - 1, runcount]) == 0)
                    {
                        GameObject go1 = rc.Get<GameObject>("ceng" + (runcount + 1)).transform.Find(youceshiwuxianshiname1[i]).gameObject;
                        go1.SetActive(true);
                        ++runcount;
                        ++currectCount;
                    }
                    else
                    {
                        // A wrong catch in Pk mode stops OnMove through isGameOver. In every mode
                        // it plays the isPlay animation, schedules a reset 4 s later through
                        // InitMoveCeng and freezes OnMove through answerError.
                        if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                        {
                            isGameOver = 1;
                        }
                        rc.Get<GameObject>("panzi_anim").GetComponent<Animator>().enabled = true;
                        rc.Get<GameObject>("panzi_anim").GetComponent<Animator>().SetBool("isPlay",true);
                        InitMoveCeng();
                        // Random.Range on ints excludes the maximum, so this picks SoundError1 to
                        // SoundError5, and the next line always picks EffectError1.
                        SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));

                        rc.Get<GameObject>("cuo").SetActive(true);
                        rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                        // Starts the 120-step countdown that hides cuo again. DelayQuiteGamePK
                        // runs in every mode but reports a loss only in Pk mode.
                        timeover = 120;
                        ++errorCount;
                        answerError = true;
                        StartCoroutine(this.DelayQuiteGamePK());
                    }
                    // Caught items, right or wrong, are hidden and returned to the pool.
                    initshiwu(youceshiwuxianshi1[i]);
                    youceshiwuyingchan.Add(youceshiwuxianshi1[i]);
                    youceshiwuxianshi1.Remove(youceshiwuxianshi1[i]);
                    youceshiwuxianshiname1.RemoveAt(i);
                }
                else if (youceshiwuxianshi1[i].transform.localPosition.y < -640)
                {
                    // An item that falls below -640 is recycled without being checked.
                    initshiwu(youceshiwuxianshi1[i]);
                    youceshiwuyingchan.Add(youceshiwuxianshi1[i]);
                    youceshiwuxianshi1.Remove(youceshiwuxianshi1[i]);
                    youceshiwuxianshiname1.RemoveAt(i);
                }
                else
                    youceshiwuxianshi1[i].transform.localPosition -= new Vector3(0, 2 + gameType + 1, 0);
            }
            // An empty column gets a new item at once, so each column keeps one item in play.
            if (youceshiwuxianshi1.Count < 1)
            {
                OnNewShow(1);
            }


            // Column 2 repeats the catch, recycle and move steps with its own lists.
            for (int i = youceshiwuxianshi2.Count - 1; i >= 0; i--)
            {
                float disY = youceshiwuxianshi2[i].transform.localPosition.y - rc.Get<GameObject>("panzi_anim").transform.localPosition.y;
                float disX = youceshiwuxianshi2[i].transform.localPosition.x - rc.Get<GameObject>("panzi_anim").transform.localPosition.x;
                if (Mathf.Abs(disX) <= 20 && Mathf.Abs(disY) < 20)//position
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T3L5DiskHitFood", false, 1.0f);
                    if (string.Compare(youceshiwuxianshiname2[i], imageName[gameType - 1,runcount]) == 0)
                    {
                        GameObject go1 = rc.Get<GameObject>("ceng" + (runcount + 1)).transform.Find(youceshiwuxianshiname2[i]).gameObject;
                        go1.SetActive(true);
                        ++runcount;
                    }
                    else
                    {
                        if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                        {
                            isGameOver = 1;
                        }
                        rc.Get<GameObject>("panzi_anim").GetComponent<Animator>().enabled = true;
                        rc.Get<GameObject>("panzi_anim").GetComponent<Animator>().SetBool("isPlay",true);
                        InitMoveCeng();
                        SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));

                        rc.Get<GameObject>("cuo").SetActive(true);
                        rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                        timeover = 120;
                        ++errorCount;
                        answerError = true;
                        StartCoroutine(this.DelayQuiteGamePK());
                    }
                    initshiwu(youceshiwuxianshi2[i]);
                    youceshiwuyingchan.Add(youceshiwuxianshi2[i]);
                    youceshiwuxianshi2.Remove(youceshiwuxianshi2[i]);
                    youceshiwuxianshiname2.RemoveAt(i);
                }
                else if (youceshiwuxianshi2[i].transform.localPosition.y < -640)
                {
                    initshiwu(youceshiwuxianshi2[i]);
                    youceshiwuyingchan.Add(youceshiwuxianshi2[i]);
                    youceshiwuxianshi2.Remove(youceshiwuxianshi2[i]);
                    youceshiwuxianshiname2.RemoveAt(i);
                }
                else
                    youceshiwuxianshi2[i].transform.localPosition -= new Vector3(0, 2 + gameType + 1, 0);
            }
            if (youceshiwuxianshi2.Count < 1)
            {
                OnNewShow(2);
            }
            // Column 3 repeats the same steps with its own lists.
            for (int i = youceshiwuxianshi3.Count - 1; i >= 0; i--)
            {
                float disY = youceshiwuxianshi3[i].transform.localPosition.y - rc.Get<GameObject>("panzi_anim").transform.localPosition.y;
                float disX = youceshiwuxianshi3[i].transform.localPosition.x - rc.Get<GameObject>("panzi_anim").transform.localPosition.x;

                if (Mathf.Abs(disX) <= 20 && Mathf.Abs(disY) < 20)//position
                {

                    SingletonMono<SoundMgr>.Instance.PlayClip("T3L5DiskHitFood", false, 1.0f);
                    if (string.Compare(youceshiwuxianshiname3[i], imageName[gameType - 1,runcount]) == 0)
                    {
                        GameObject go1 = rc.Get<GameObject>("ceng" + (runcount + 1)).transform.Find(youceshiwuxianshiname3[i]).gameObject;
                        go1.SetActive(true);
                        ++runcount;
                    }
                    else
                    {
                        if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                        {
                            isGameOver = 1;
                        }
                        rc.Get<GameObject>("panzi_anim").GetComponent<Animator>().enabled = true;
                        rc.Get<GameObject>("panzi_anim").GetComponent<Animator>().SetBool("isPlay",true);
                        InitMoveCeng();
                        SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));

                        rc.Get<GameObject>("cuo").SetActive(true);
                        rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                        timeover = 120;
                        ++errorCount;
                        answerError = true;
                        StartCoroutine(this.DelayQuiteGamePK());
                    }
                    initshiwu(youceshiwuxianshi3[i]);
                    youceshiwuyingchan.Add(youceshiwuxianshi3[i]);
                    youceshiwuxianshi3.Remove(youceshiwuxianshi3[i]);
                    youceshiwuxianshiname3.RemoveAt(i);
                }
                else if (youceshiwuxianshi3[i].transform.localPosition.y < -640)
                {
                    initshiwu(youceshiwuxianshi3[i]);
                    youceshiwuyingchan.Add(youceshiwuxianshi3[i]);
                    youceshiwuxianshi3.Remove(youceshiwuxianshi3[i]);
                    youceshiwuxianshiname3.RemoveAt(i);
                }
                else
                    youceshiwuxianshi3[i].transform.localPosition -= new Vector3(0, 2 + gameType + 1, 0);
            }
            if (youceshiwuxianshi3.Count < 1)
            {
                OnNewShow(3);
            }


            // Column 4 repeats the same steps with its own lists.
            for (int i = youceshiwuxianshi4.Count - 1; i >= 0; i--)
            {
                float disY = youceshiwuxianshi4[i].transform.localPosition.y - rc.Get<GameObject>("panzi_anim").transform.localPosition.y;
                float disX = youceshiwuxianshi4[i].transform.localPosition.x - rc.Get<GameObject>("panzi_anim").transform.localPosition.x;

                if (Mathf.Abs(disX) <= 20 && Mathf.Abs(disY) < 20)//position
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T3L5DiskHitFood", false, 1.0f);
                    if (string.Compare(youceshiwuxianshiname4[i], imageName[gameType - 1,runcount]) == 0)
                    {
                        GameObject go1 = rc.Get<GameObject>("ceng" + (runcount + 1)).transform.Find(youceshiwuxianshiname4[i]).gameObject;
                        go1.SetActive(true);
                        ++runcount;
                    }
                    else
                    {
                        if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                        {
                            isGameOver = 1;
                        }
                        rc.Get<GameObject>("panzi_anim").GetComponent<Animator>().enabled = true;
                        rc.Get<GameObject>("panzi_anim").GetComponent<Animator>().SetBool("isPlay",true);
                        InitMoveCeng();
                        SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));

                        rc.Get<GameObject>("cuo").SetActive(true);
                        rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                        timeover = 120;
                        ++errorCount;
                        answerError = true;
                        StartCoroutine(this.DelayQuiteGamePK());
                    }
                    initshiwu(youceshiwuxianshi4[i]);
                    youceshiwuyingchan.Add(youceshiwuxianshi4[i]);
                    youceshiwuxianshi4.Remove(youceshiwuxianshi4[i]);
                    youceshiwuxianshiname4.RemoveAt(i);
                }
                else if (youceshiwuxianshi4[i].transform.localPosition.y < -640)
                {
                    initshiwu(youceshiwuxianshi4[i]);
                    youceshiwuyingchan.Add(youceshiwuxianshi4[i]);
                    youceshiwuxianshi4.Remove(youceshiwuxianshi4[i]);
                    youceshiwuxianshiname4.RemoveAt(i);
                }
                else
                    youceshiwuxianshi4[i].transform.localPosition -= new Vector3(0, 2 + gameType + 1, 0);
            }
            if (youceshiwuxianshi4.Count < 1)
            {
                OnNewShow(4);
            }

            // The round ends at 5 layers for rounds 1 and 2 and at 6 for round 3, matching the
            // non-empty entries in their imageName rows. Completion stops OnMove, shows dui,
            // starts both the 4 s overTime and the 6 s nextTime, and marks the round as played.
            if (gameType == 1 || gameType == 2)
            {
                if (runcount == 5)
                {
                    isGameOver = 1;

                    InitMoveCeng();

                    nextTime = 6;
                    timeover = 120;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    rc.Get<GameObject>("dui").SetActive(true);
                    rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode==GamePlayModeEnum.Pk)
                    {
                        this.PkIsOver = true;
                    }

                    if (gameType == 1)
                    {
                        roundFristHavePlay = true;
                    }

                    if (gameType == 2)
                    {
                        roundSecondHavePlay = true;
                    }
                }
            }
            else if (gameType == 3)
            {
                if (runcount == 6)
                {
                    isGameOver = 1;

                    InitMoveCeng();

                    nextTime = 6;
                    timeover = 120;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    rc.Get<GameObject>("dui").SetActive(true);
                    rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));

                    if (gameType == 3)
                    {
                        roundThridHavePlay = true;
                    }

                    // Keeps OnMove and the overTime restart from running again after the final
                    // round.
                    this.isThirdRoundOver = true;

                    if (SingletonMono<DataMgr>.Instance.GamePlayMode==GamePlayModeEnum.Pk)
                    {
                        this.PkIsOver = true;
                    }
                }
            }
        }
        /// <summary>
        /// Hides all six variants of an item so it goes back to the pool blank; each item needs a
        /// child for every name in name1.
        /// </summary>
        public void initshiwu(GameObject obj)
        {
            for (int i = 0; i < 6; i++)
            {
                obj.transform.Find(name1[i]).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Takes the last pooled item, shows one variant on it and places it above column col, then
        /// adds the item and its name to that column's lists. The pool must hold at least one item.
        /// </summary>
        public GameObject OnNewShow(int col)
        {
            foodIndex++;

            GameObject go1 = youceshiwuyingchan[youceshiwuyingchan.Count - 1];
            youceshiwuyingchan.RemoveAt(youceshiwuyingchan.Count - 1);
            for (int i = 0; i < 6; i++)
            {
                go1.transform.Find(name1[i]).gameObject.SetActive(false);
            }
            // Random.Range(0, 6) gives 0 to 5, one of name1's indexes.
            int x = UnityEngine.Random.Range(0, 6);

            // foodIndex / 4 equals 1 only when foodIndex reaches 4, so every fourth spawn replaces
            // the random pick with the index of the expected name; an expected roubing, for
            // example, gives x = 3. If the expected entry is empty it matches nothing, and any
            // exception from the lookup is swallowed; in both cases x stays random.
            if ((foodIndex / 4).Equals(1))
            {
                foodIndex = 0;

                for (int i = 0; i < this.name1.Length; i++)
                {
                    try
                    {
                        if (this.name1[i].Equals(this.imageName[gameType - 1, this.runcount]))
                        {
                            x = i;
                            continue;
                        }
                    }
                    catch
                    {

                    }
                }
            }

            // The shown variant replays its animation clip once from the start.
            go1.transform.Find(name1[x]).gameObject.SetActive(true);
            go1.transform.Find(name1[x]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
            // Column 1 starts 1200 to 1249 units above pos1, column 2 350 to 399 units above pos2,
            // column 3 750 to 799 units above pos3, and column 4 at pos4 itself, so items in
            // different columns reach panzi_anim at different times.
            if (col == 1)
            {
                youceshiwuxianshi1.Add(go1);
                go1.transform.localPosition = rc.Get<GameObject>("pos1").transform.localPosition + new Vector3(0, UnityEngine.Random.Range(1200, 1250), 0);
                youceshiwuxianshiname1.Add(name1[x]);
            }
            else if (col == 2)
            {
                youceshiwuxianshi2.Add(go1);
                go1.transform.localPosition = rc.Get<GameObject>("pos2").transform.localPosition + new Vector3(0, UnityEngine.Random.Range(350, 400), 0);
                youceshiwuxianshiname2.Add(name1[x]);
            }
            else if (col == 3)
            {
                youceshiwuxianshi3.Add(go1);
                go1.transform.localPosition = rc.Get<GameObject>("pos3").transform.localPosition + new Vector3(0, UnityEngine.Random.Range(750, 800), 0);
                youceshiwuxianshiname3.Add(name1[x]);
            }
            else if (col == 4)
            {
                youceshiwuxianshi4.Add(go1);
                go1.transform.localPosition = rc.Get<GameObject>("pos4").transform.localPosition;
                youceshiwuxianshiname4.Add(name1[x]);
            }
            return go1;
        }

        /// <summary>
        /// Scales go up to 1.5 and back in an endless ping-pong over 1 s, after a 0.1 s delay, only
        /// when the game is not paused and tips are on.
        /// </summary>
        public void OnItween(GameObject go)
        {
            if (GetPause())
            {
                return;
            }
            if (!isTips)
            {
                return;
            }
            Hashtable hashtable = new Hashtable();
            hashtable.Add("scale", new Vector3(1.5f, 1.5f, 1f));
            hashtable.Add("x", 1);
            hashtable.Add("y", 1);
            hashtable.Add("z", 1);
            hashtable.Add("time", 1.0f);
            hashtable.Add("delay", 0.1f);

            hashtable.Add("easeType", iTween.EaseType.easeInOutExpo);
            hashtable.Add("loopType", iTween.LoopType.pingPong);
            iTween.ScaleTo(go, hashtable);
        }

        /// <summary>
        /// Hides every variant in ceng1 to ceng6, which clears the displayed stack.
        /// </summary>
        public void OnCloseAll()
        {
            for (int i = 0; i < 6; i++)
            {
                rc.Get<GameObject>("ceng1").transform.Find(name1[i]).gameObject.SetActive(false);
            }
            for (int i = 0; i < 6; i++)
            {
                rc.Get<GameObject>("ceng2").transform.Find(name1[i]).gameObject.SetActive(false);
            }
            for (int i = 0; i < 6; i++)
            {
                rc.Get<GameObject>("ceng3").transform.Find(name1[i]).gameObject.SetActive(false);
            }
            for (int i = 0; i < 6; i++)
            {
                rc.Get<GameObject>("ceng4").transform.Find(name1[i]).gameObject.SetActive(false);
            }
            for (int i = 0; i < 6; i++)
            {
                rc.Get<GameObject>("ceng5").transform.Find(name1[i]).gameObject.SetActive(false);
            }
            for (int i = 0; i < 6; i++)
            {
                rc.Get<GameObject>("ceng6").transform.Find(name1[i]).gameObject.SetActive(false);
            }


        }
        public void OnDoing()
        {
        }

        public void OnDoDuiCuo()
        {

        }

        /// <summary>
        /// Sets up round 1: clears the error freeze, moves the selection back to Button_2, zeroes
        /// timeover, overTime and runcount, and sets timerun to 500 so items move again about 100
        /// steps later.
        /// </summary>
        public void OnStart1()
        {
            Debuger.Log("开始第一关游戏");
            this.answerError = false;
            rc.Get<GameObject>("Button_2").GetComponent<Button>().Select();
            timeover = 0;
            gameType = 1;
            runcount = 0;
            overTime = 0;
            timerun = 500;

            // On the first entry only, ruchang plays once on the ti1 card and daiji is queued to
            // loop after it with a 2 s delay.
            if (!this.roundFristHavePlay)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT3L5");
                rc.Get<GameObject>("zuoce").transform.Find("ti1").gameObject.SetActive(true);
                rc.Get<GameObject>("zuoce").transform.Find("ti1").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                rc.Get<GameObject>("zuoce").transform.Find("ti1").GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 2f);

                SingletonMono<SoundMgr>.Instance.PlayClip("T3L5HambegFall");
            }

        }
        /// <summary>
        /// Sets up round 2 like OnStart1 and also clears isGameOver so OnMove runs again; on first
        /// entry it swaps the ti1 card for ti2.
        /// </summary>
        public void OnStart2()
        {
            this.answerError = false;
            Debuger.Log("开始第二关游戏");
            rc.Get<GameObject>("Button_2").GetComponent<Button>().Select();
            timeover = 0;
            gameType = 2;
            runcount = 0;
            overTime = 0;
            timerun = 500;
            isGameOver = 0;
            if (!this.roundSecondHavePlay)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT3L5");
                rc.Get<GameObject>("zuoce").transform.Find("ti1").gameObject.SetActive(false);
                rc.Get<GameObject>("zuoce").transform.Find("ti2").gameObject.SetActive(true);
                rc.Get<GameObject>("zuoce").transform.Find("ti2").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                rc.Get<GameObject>("zuoce").transform.Find("ti2").GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 2f);
                SingletonMono<SoundMgr>.Instance.PlayClip("T3L5HambegFall");
            }
        }
        /// <summary>
        /// Sets up round 3. Unlike the first two rounds it plays the intro and swaps ti2 for ti3
        /// each time it runs, and it clears isGameOver.
        /// </summary>
        public void OnStart3()
        {
            this.answerError = false;
            Debuger.Log("开始第三关游戏");
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT3L5");
            rc.Get<GameObject>("Button_2").GetComponent<Button>().Select();
            timeover = 0;
            gameType = 3;
            runcount = 0;
            overTime = 0;
            timerun = 500;
            isGameOver = 0;
            rc.Get<GameObject>("zuoce").transform.Find("ti2").gameObject.SetActive(false);
            rc.Get<GameObject>("zuoce").transform.Find("ti3").gameObject.SetActive(true);
            rc.Get<GameObject>("zuoce").transform.Find("ti3").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            rc.Get<GameObject>("zuoce").transform.Find("ti3").GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 2f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T3L5HambegFall");
        }

        /// <summary>
        /// Only schedules the reset; FixedUpdate acts when the 4 s overTime runs out.
        /// </summary>
        public void InitMoveCeng()
        {

            overTime = 4;
        }
        /// <summary>
        /// Called from FixedUpdate after overTime expires. It sets runcount to 0, hides the stack,
        /// then moves every falling item back to the pool, iterating backwards so removals keep the
        /// remaining indexes valid.
        /// </summary>
        public void InitMoveZero()
        {
            runcount = 0;

            OnCloseAll();
            //show 集合

            for (int i = youceshiwuxianshi1.Count - 1; i >= 0; i--)
            {
                initshiwu(youceshiwuxianshi1[i]);
                youceshiwuyingchan.Add(youceshiwuxianshi1[i]);
                youceshiwuxianshi1.Remove(youceshiwuxianshi1[i]);
                youceshiwuxianshiname1.RemoveAt(i);

            }
            for (int i = youceshiwuxianshi2.Count - 1; i >= 0; i--)
            {
                initshiwu(youceshiwuxianshi2[i]);
                youceshiwuyingchan.Add(youceshiwuxianshi2[i]);
                youceshiwuxianshi2.Remove(youceshiwuxianshi2[i]);
                youceshiwuxianshiname2.RemoveAt(i);
            }
            for (int i = youceshiwuxianshi3.Count - 1; i >= 0; i--)
            {
                initshiwu(youceshiwuxianshi3[i]);
                youceshiwuyingchan.Add(youceshiwuxianshi3[i]);
                youceshiwuxianshi3.Remove(youceshiwuxianshi3[i]);
                youceshiwuxianshiname3.RemoveAt(i);
            }
            for (int i = youceshiwuxianshi4.Count - 1; i >= 0; i--)
            {
                initshiwu(youceshiwuxianshi4[i]);
                youceshiwuyingchan.Add(youceshiwuxianshi4[i]);
                youceshiwuxianshi4.Remove(youceshiwuxianshi4[i]);
                youceshiwuxianshiname4.RemoveAt(i);

            }

        }

        /// <summary>
        /// Started on every wrong catch. After 1.5 s, and only in Pk mode, it tells PkQuestionMgr
        /// to move on with a loss; outside Pk mode the overTime reset handles the error instead.
        /// </summary>
        private IEnumerator DelayQuiteGamePK()
        {
            yield return new WaitForSeconds(1.5f);
            if(SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }

    }
}
