/*
 * Runs the timed rounds of the cloud game. StartGame resets the plane's HP and the countdown text,
 * draws the round's target numbers and sets isStart. From then on the panel's Update calls
 * CreatingClouds and TimeCounting every unpaused frame, and each spawned Cloud reads targetNumList
 * as it sets itself up. When the 61-second countdown runs out, GameRoundOver clears the clouds,
 * scores the round on gamePnl by the plane's remaining HP and, after a delay, replays or advances
 * the round, reports to PkQuestionMgr in Pk mode, or raises senfScoreEvent once subjectIndex
 * passes 3.
 */
using ETHotfix;
using SolmeLia;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameT12L4
{
    public class GameMgr : SingletonMono<GameMgr>
    {
        /// <summary>
        /// Handlers added through RegisterSenfScoreEvent, raised only after a win outside Pk mode
        /// pushes subjectIndex past 3.
        /// </summary>
        private event Action senfScoreEvent;
        public GameObject cloud; //云层预制体
        public Transform pool; //云层缓存池
        public Planefly myPlane; //自机
        public List<int> targetNumList;//目标数字
        /// <summary>
        /// Clouds spawned this round; RemoveCloud and RemoveAllClouds destroy only objects listed
        /// here.
        /// </summary>
        private List<GameObject> clouds = new List<GameObject>(); //在屏幕的云层
        // 时间间隔
        private float timeInterval = 4f;
        /// <summary>
        /// Gates both CreatingClouds and TimeCounting; StartGame sets it and the end of a round
        /// clears it.
        /// </summary>
        private bool isStart = false;
        //挑战时间总时长
        private float timeCount = 61;
        // 倒计时
        private float timer = 61;
        // 游戏计时器
        private float gameTimer;
        // 关卡
        public int subjectIndex = 1;
        /// <summary>
        /// Panel that holds the pause state and the right and wrong counters; it must be set
        /// through SetGamePnl before a round ends.
        /// </summary>
        public GamePrimaryT12L4 gamePnl;

        void Start()
        {
            // GameUI redraws the HP bar whenever the plane's HP is reset.
            myPlane.RegisterResetHpEvent(SingletonMono<GameUI>.Instance.InitHp);
        }

        /// <summary>
        ///装载云层
        /// </summary>
        public GameObject LoadCloud()
        {
            // Each clone starts at world position (-1280, 720, 0) under pool, and Cloud.InitObjCrt
            // later moves it to a start slot.
            GameObject go = GameObject.Instantiate( cloud, new Vector3(-1280, 720, 0), Quaternion.identity, pool);
            go.name = "cloud";
            return go;
        }

        public void SetGamePnl(GamePrimaryT12L4 gamepnl)
        {
            gamePnl = gamepnl;
        }

        public void RegisterSenfScoreEvent(Action senfScoreEvent) {
            this.senfScoreEvent += senfScoreEvent;
        }

        /// <summary>
        /// 开始第一局
        /// </summary>
        public void StartGame(int gameIndex)
        {
            Debuger.Log("开始第" + gameIndex + "个游戏");
            //背景音效
            SingletonMono<SoundMgr>.Instance.PlayClip("T12L4RadarScan", true, .3f);
            SingletonMono<SoundMgr>.Instance.StopClip("T12L4Alert");

            // The round number also selects the cloud speed and the cloud art inside Cloud.
            subjectIndex = gameIndex; //设置游戏进度
            SingletonMono<GameUI>.Instance.ShowBg(gameIndex);
            Debuger.Log("初始化血条");
            myPlane.ResetHp();//重置血条
            Debuger.Log("初始化倒计时文字状态");
            SingletonMono<GameUI>.Instance.InitPlayTimeCountTxtState();// 初始化倒计时文字状态
            // Targets must exist before any cloud spawns, since each Cloud either picks one of
            // them or excludes them all.
            CreateTargetNums(gameIndex);
            myPlane.ComeIn(gameIndex);

            //开启雷达警报声音
            SingletonMono<SoundMgr>.Instance.PlayClip("T12L4Thunder", true, 1f);
            isStart = true; //开启时间开关
            // Starting at 3 with a 4-second interval makes the first batch spawn about one second
            // into the round.
            gameTimer = 3f;
        }

        public void RemoveCloud(GameObject cloudObj)
        {
            // An object that is not listed is ignored, so a second call for the same cloud does
            // nothing.
            if (clouds.Contains(cloudObj))
            {
                clouds.Remove(cloudObj);
                Destroy(cloudObj);
            }
        }

        public void RemoveAllClouds()
        {
            if (null == clouds || 0 == clouds.Count)
            {
                return;
            }
            // Empties the list from the front and destroys each cloud, so none keep moving after
            // the round.
            while (clouds.Count > 0)
            {
                GameObject cloudObj = clouds[0];
                clouds.RemoveAt(0);
                Destroy(cloudObj);
            }
        }

        //创建目标数字(要收到的数字)第一局3个 第二局4个 第三局5个
        public void CreateTargetNums(int subjectIndex)
        {
            // Indexes other than 1 to 3 fall back to 3 targets.
            int numCount = 3;
            switch (subjectIndex)
            {
                case 1:
                    numCount = 3;
                    break;
                case 2:
                    numCount = 4;
                    break;
                case 3:
                    numCount = 5;
                    break;
                default:
                    break;
            }
            List<int> list = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            List<int> nums = new List<int>();
            // Draws without replacement, so the targets are distinct: taking index 4 from the full
            // list yields 5 and leaves eight values.
            for (int i = 0; i < numCount; i++)
            {
                int num = UnityEngine.Random.Range(0, list.Count);

                nums.Add(list[num]);
                list.RemoveAt(num);
            }
            targetNumList = nums;
            SingletonMono<GameUI>.Instance.ShowTargetNum(nums);
           
        }

        /// <summary>
        /// 创建云
        /// </summary>
        public IEnumerator CreateClouds(int subjectIndex)
        {
            // Range(0, 100) gives 0 to 99, so values 0 to 50 (51 of 100) spawn one cloud and the
            // rest spawn two.
            int rateColudNum = UnityEngine.Random.Range(0, 100);
            int coludNum = 1;
            if (rateColudNum <= 50)
            {
                coludNum = 1;
            }
            else
            {
                coludNum = 2;
            }
            if (coludNum == 1)
            {
                // The type is 0 or 1 and the start slot is 1, 2 or 3, each equally likely.
                int type = UnityEngine.Random.Range(0, 2);
                GameObject cd = LoadCloud();
                // The clone is listed and initialised one frame after it is instantiated.
                yield return null;
                clouds.Add(cd);
                Cloud cloadScp = cd.GetComponent<Cloud>();
                cloadScp.InitObj(type, subjectIndex, UnityEngine.Random.Range(1, 4));
            }
            else
            {
                int type = UnityEngine.Random.Range(0, 2);
                GameObject cd = LoadCloud();
                yield return null;
                clouds.Add(cd);
                Cloud cloadScp = cd.GetComponent<Cloud>();
                int locationIndex = UnityEngine.Random.Range(1, 4);
                cloadScp.InitObj(type, subjectIndex, locationIndex);

                int type2 = 0;
                int locationIndex2 = 1;
                // In round 1 a pair never holds two type 1 clouds, because a type 1 first cloud
                // forces the second to type 0.
                if (subjectIndex == 1)
                {
                    if (type == 1)
                    {
                        type2 = 0;
                    }
                    else
                    {
                        type2 = UnityEngine.Random.Range(0, 2);
                    }
                }
                else
                {
                    type2 = UnityEngine.Random.Range(0, 2);
                }
                // The second cloud takes one of the two slots the first did not use, so a first
                // cloud at slot 2 leaves slot 1 or 3.
                List<int> locationsList = new List<int>() { 1, 2, 3 };
                locationsList.Remove(locationIndex);
                int random = UnityEngine.Random.Range(0, 2);
                locationIndex2 = locationsList[random];
                
                GameObject cd2 = LoadCloud();
                yield return null;
                clouds.Add(cd2);
                Cloud cloadScp2 = cd2.GetComponent<Cloud>();
                cloadScp2.InitObj(type2,subjectIndex, locationIndex2);
            }
        }

        public void CreatingClouds()
        {
            // 创建计时
            if (isStart)//计时器启动
            {
                // gameTimer adds frame time and is reset to 0 after each batch, so a batch starts
                // roughly every timeInterval seconds.
                gameTimer += Time.deltaTime;
                if (gameTimer > timeInterval)
                {
                    StartCoroutine(CreateClouds(subjectIndex));
                    gameTimer = 0;
                }
            }
        }

        /// <summary>
        /// 挑战时间倒计时
        /// </summary>
        public void TimeCounting()
        {
            if (isStart)//计时器启动
            {
                timer -= Time.deltaTime;
                // The UI gets truncated whole seconds: a timer of 12.7 shows 12.
                SingletonMono<GameUI>.Instance.NumTimeCount((int)timer);
                SingletonMono<GameUI>.Instance.PlayTimeCountTxt((int)timer);
                // The warning clip starts once the shown value reaches 4 and is started again only
                // when it is not already playing.
                if ((int)timer <= 4 && !SingletonMono<SoundMgr>.Instance.isPlaying("T12L4Timer"))
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T12L4Timer", false, 1f);
                }
                if (timer <= 0)
                {
                    isStart = false; //关闭时间开关
                    timer = timeCount; //重置计时器
                    gameTimer = 0; //关闭创建时间
                    GameRoundOver();
                }
            }
        }

        //回合结束打印战况(逻辑)
        public void GameRoundOver()
        {
            Debuger.Log("第" + subjectIndex + "局挑战完毕");
            
            //关闭雷达警报声音
            SingletonMono<SoundMgr>.Instance.StopClip("T12L4Thunder");
            SingletonMono<SoundMgr>.Instance.StopClip("T12L4RadarScan");
            
            isStart = false; //关闭时间开关
            timer = timeCount; //重置计时器
            gameTimer = 0; //关闭创建时间
            RemoveAllClouds();
            SingletonMono<GameUI>.Instance.PlayAlert(false);//关闭红色雷达动画
            SingletonMono<SoundMgr>.Instance.StopClip("T12L4Alert");
            
            // Win or loss is judged only by the plane's HP at the moment this runs.
            if (myPlane.hp > 0)
            {
                Debuger.Log("挑战胜利");
                // The panel counters change only for rounds 1 to 3, but subjectIndex still
                // advances.
                if (subjectIndex <= 3)
                {
                    gamePnl.AddCurrect();
                }
                subjectIndex++;
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                myPlane.PlayPlaneBombWin();
                SingletonMono<GameUI>.Instance.PlayWinTxt();
                SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () =>
                {
                    // Unity's overloaded == makes a destroyed GameMgr equal null, so these delayed
                    // callbacks stop after the manager is gone.
                    if (null == this)
                    {
                        return;
                    }
                    // In Pk mode the win goes to PkQuestionMgr instead of starting the next round
                    // here.
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        myPlane.MoveOut();
                        SingletonMono<GameTool>.Instance.DelaySeconds(1, () =>
                        {
                            if (null == this)
                            {
                                return;
                            }
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        });
                        return;
                    }

                    myPlane.MoveOut();
                    // subjectIndex has already been incremented, so winning round 3 ends the game
                    // and raises senfScoreEvent.
                    if (subjectIndex > 3)
                    {
                        Debuger.Log("游戏全结束");
                        SingletonMono<GameTool>.Instance.DelaySeconds(2.4f, () =>
                         {
                            if (null == this)
                            {
                                return;
                            }
                            if (senfScoreEvent != null)
                            {
                                senfScoreEvent();
                            }
                        });
                    }
                    else
                    {
                        SingletonMono<GameTool>.Instance.DelaySeconds(2.4f, () =>
                         {
                             if (null == this)
                             {
                                 return;
                             }
                            StartGame(subjectIndex);
                        });
                    }
                });
            }
            else
            {
                Debuger.Log("挑战失败");
                if (subjectIndex <= 3)
                {
                    gamePnl.AddError();
                }
                SingletonMono<GameTool>.Instance.DelaySeconds(1.4f, () =>
                 {
                     if (null == this)
                     {
                         return;
                     }
                     if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                     {
                         SingletonMono<GameTool>.Instance.DelaySeconds(1.2f, () =>
                         {
                             if (null == this)
                             {
                                 return;
                             }
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                         });
                         return;
                     }
                    // Outside Pk mode a lost round is replayed with the same subjectIndex 1.4
                    // seconds later.
                    StartGame(subjectIndex);
                });
            }
        }
        private void OnDestroy()
        {
            // Clears references and stops coroutines, including any CreateClouds batch still
            // waiting a frame.
            cloud = null;
            pool = null;
            myPlane = null;
            targetNumList = null; //目标数字
            clouds = null; //在屏幕的云层
            senfScoreEvent = null;
            gamePnl = null;
            base.StopAllCoroutines();
        }
    }
}
