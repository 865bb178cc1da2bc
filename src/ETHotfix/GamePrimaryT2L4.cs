/*
 * Runs a three-round memory game. In each round, pictures in three or four slots are hidden behind
 * question marks, and the player must press, in slot order, the button that carries the same
 * picture. FixedUpdate counts fixed steps in timerun and fires each phase at set tick values. The
 * tick-300 intro calls OnStartN, which jumps timerun to 1000 for the memorize view; the pictures
 * are hidden and the buttons appear at 1250, 1300 or 1480 depending on the round; the first slot
 * opens at runtime. The four button listeners compare the pressed button's imageName3 entry with
 * the expected imageName2 entry and advance runcount on a match. They lock input through
 * isCanEnter until FixedUpdate's moveTime, timeover and nextTime countdowns release it or move to
 * the next round. Outside PK mode a finished round chains into the next one, and round three ends
 * with GameOverSendScore; in PK mode a finished round reports a win and a miss reports a loss 1.5
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using ETModel;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// Pause state, GetPause, RegisterGetPauseEvent, isTips, currectCount, errorCount, timerCount
    /// and GameOverSendScore come from GameBasePanel. The ReferenceCollector read in Start sits on
    /// this same GameObject and must hold entries such as "Image_1" to "Image_4", "Button_1" to
    /// "Button_4", "Finger", "Image", "dui" and "cuo".
    /// </summary>
    public class GamePrimaryT2L4 : GameBasePanel
    {
        /// <summary>
        /// Filled from "Button_1" to "Button_4" in Start; button N is judged against column N-1 of
        /// the current imageName3 row.
        /// </summary>
        public Button button1;
        public Button button2;
        public Button button3;
        public Button button4;
        
        public Image image1;
        public Image image2;
        public Image image3;
        public Image image4;

        public Image Image_move;
        public Image Imageguangquan;       
        
        public Image image_quan;
        public Image image_que;
        public GameObject youxi_kaichangdonghua;
        /// <summary>
        /// Round number, from 1 to 3; every table lookup uses gameType-1 as the row. Start sets it,
        /// PK mode may overwrite it, and each OnStartN sets it again.
        /// </summary>
        public int gameType = 1;


        /// <summary>
        /// For each round, the child node under Image_1 to Image_4 that stands in each slot and
        /// reacts to answers; column N-1 belongs to slot N. Rounds 1 and 2 fill three slots, round
        /// 3 all four.
        /// </summary>
        public string[,] imageName =new string[,]
        {
            {
                "xiongguo",
                "tumeimei",
                "yali",
                ""
            },
            {
                "hutao",
                "xiongguo",
                "shushu",
                ""
            },
            {
                "tumeimei" ,
                "xiongguo",
                "hutao",
                "yali"
            }
        };
        
        
        /// <summary>
        /// For each round, the picture hidden in each slot, in the order the player must find them;
        /// imageName2[gameType-1, runcount] is the answer expected next. Example: round 1 expects
        /// "xiangjiao", then "pingguo", then "caomei".
        /// </summary>
        public string[,] imageName2 =new string[,]
        {
            {
                "xiangjiao",
                "pingguo",
                "caomei",
                ""
            },
            {
                "boluo",
                "xigua",
                "putao",
                ""
            },
            {
                "putao",
                "nihoutao",
                "pingguo",
                "boluo"
            }
        };
        
        
        /// <summary>
        /// For each round, the picture node shown on Button_1 to Button_4. Example: the round 1 row
        /// is "pingguo", "xiangjiao", "caomei", "lizi", so the winning press order is button 2,
        /// button 1, button 3, and button 4 never matches.
        /// </summary>
        public string[,] imageName3 =new string[,]
        {
            {
                "pingguo",
                "xiangjiao",
                "caomei" ,"lizi"
            },
            {
                "pingguo",
                "boluo",
                "xigua",
                "putao"
            },
            {
                "putao",
                "pingguo",
                "boluo",
                "nihoutao"
            }
        };

        /// <summary>
        /// Tick at which OnDoing1 opens the first slot; after this tick, arrow-key sounds and the
        /// moveTime countdown run. FixedUpdate raises it to 1500 once gameType is 3 and never
        /// lowers it again.
        /// </summary>
        private int runtime = 1300;
        private ReferenceCollector rc;
        /// <summary>
        /// Fixed-step counter that drives the whole timeline; OnStart1, OnStart2 and OnStart3 set
        /// it back to 1000, so each round replays the stretch from 1000 to runtime.
        /// </summary>
        public int timerun;
        /// <summary>
        /// Slots answered correctly in the current round. Before a hit it is the imageName2 column
        /// expected next; right after the increment it is the 1-based slot just solved.
        /// </summary>
        public int runcount;
        public int timeout;
        public int timesha;
        public int buttemout;
        /// <summary>
        /// Fixed-step countdown while a result mark is shown; when it reaches zero, "dui" and "cuo"
        /// are hidden, and input reopens unless a round change is pending.
        /// </summary>
        public int timeover;
        /// <summary>
        /// Input gate for the four buttons: 0 ignores presses, 1 accepts one press, which sets it
        /// back to 0.
        /// </summary>
        public int isCanEnter;
        /// <summary>
        /// Seconds left after a completed round before moving on to the next round, the PK win
        /// report or score submission; while it is positive, timeover expiry does not reopen input.
        /// </summary>
        public float nextTime;
        /// <summary>
        /// Seconds of pause after a correct answer before FixedUpdate opens the next slot or
        /// finishes the round.
        /// </summary>
        public float moveTime;

        /// <summary>
        /// Whether the finger hint object was active at the last pause; written by HideFinger.
        /// </summary>
        private bool figerViewState = true;

        /// <summary>
        /// Pause callback that receives the bool passed by the base class's pause event; true takes
        /// the pausing branch. That branch disables only the finger's child Image, not the finger
        /// GameObject, and records whether the finger was active at that moment.
        /// </summary>
        private void HideFinger(bool isp)
        {
            if (isp)
            {
                Debug.Log("隐藏手指");
                if (rc.Get<GameObject>("Finger").activeSelf)
                {
                    figerViewState = true;
                    rc.Get<GameObject>("Finger").GetComponentInChildren<Image>().enabled = false;
                }
                else
                {
                    figerViewState = false;
                }
               
                
                return;
            }

            // On resume, both branches enable the child Image, so figerViewState does not change
            // the outcome here; the Image only becomes visible if the finger GameObject is active.
            if (figerViewState)
            {
                rc.Get<GameObject>("Finger").GetComponentInChildren<Image>().enabled = true;
                return;
            }
            rc.Get<GameObject>("Finger").GetComponentInChildren<Image>().enabled = true;
        }
        
        /// <summary>
        /// The order in Start matters: rc must be read before any rc.Get call, and the Finger and
        /// Image stay hidden until startTime shows them. gameType is settled last, after the
        /// listeners are attached; the listeners read gameType at click time, so they see that
        /// final value.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            // From here on, HideFinger is called by the base class with its pause flag.
            RegisterGetPauseEvent(HideFinger);
            timerun = 0;
            runcount = 0;
            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timeover = 0;

            gameType = 1;
            isCanEnter = 0;
            nextTime = 0;
            moveTime = 0;
            // Every later lookup by name goes through this collector, so it must be read before
            // the rc.Get calls below.
            rc = transform.GetComponent<ReferenceCollector>();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT2L4");
            button1 = rc.Get<GameObject>("Button_1").GetComponent<Button>();
            button2 = rc.Get<GameObject>("Button_2").GetComponent<Button>();
            button3 = rc.Get<GameObject>("Button_3").GetComponent<Button>();
            button4 = rc.Get<GameObject>("Button_4").GetComponent<Button>();

            // Both stay hidden through the intro and the memorize phase until startTime activates
            // them at the round's setup tick.
            rc.Get<GameObject>("Finger").SetActive(false);
            rc.Get<GameObject>("Image").SetActive(false);


          
            
            
            // Button 1 compares column 0 of imageName3 with the expected picture
            // imageName2[gameType-1, runcount]; buttons 2 to 4 repeat the same flow with columns 1
            // to 3.
            button1.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Presses are dropped before slot 1 opens, during the moveTime pause after a hit,
                // during the 180-step display after a miss, and once the round is finished.
                if (isCanEnter==0)
                {
                    return;
                }

                // Closed at once so that a second press before FixedUpdate reopens input cannot be
                // judged against the same slot again.
                isCanEnter = 0;
              
                // string.Compare returns 0 only on an exact match. Example: in round 1 with
                // runcount 0 the expected picture is "xiangjiao"; button 1 holds "pingguo" and
                // misses, while button 2 holds "xiangjiao" and hits.
                if (string.Compare(imageName3[gameType-1,0],imageName2[gameType-1,runcount]) ==0)
                {
                    
                   
                    
                    // After this increment runcount is the slot just solved, so the chain below
                    // reveals that slot's hidden picture and removes its question mark.
                    runcount++;
                    if (runcount==1)
                    {
                        OnOpen1();

                   
                       
                    }
                    else if (runcount==2)
                    {
                        OnOpen2();
                    }
                    else if (runcount==3)
                    {
                       OnOpen3();

                    }
                    else if (runcount==4)
                    {
                        OnOpen4();

                    }

                  

                    // One second until FixedUpdate opens the next slot or, after the round's last
                    // slot, shows "dui" and schedules the round change; isCanEnter stays 0 until
                    // then.
                    moveTime=1f;

                    
                    // The solved slot's own figure plays the correct-answer animation once; the
                    // next line queues "daiji" on the same track with a 2-second delay.
                    rc.Get<GameObject>("Image_"+runcount).transform.Find(imageName[gameType-1,runcount-1]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                    
                    rc.Get<GameObject>("Image_"+runcount).transform.Find(imageName[gameType-1,runcount-1]).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", false,2);
                    // Random.Range with int arguments excludes the upper bound, so the voice clip
                    // suffix is 1 to 11 and the effect clip suffix is always 1.
                    SingletonMono<SoundMgr>.Instance.PlayClip( "SoundCurrect"+Random.Range(1,12),false,1);
                    SingletonMono<SoundMgr>.Instance.PlayClip( "EffectCurrect"+Random.Range(1,2),false,1);
                    // Base-class tally of hits.
                    currectCount++;
               
                }
                else
                {
                    
                    // Suffix is 1 to 5 here, and the effect suffix again is always 1.
                    SingletonMono<SoundMgr>.Instance.PlayClip( "SoundError"+Random.Range(1,6),false,1);
                    SingletonMono<SoundMgr>.Instance.PlayClip( "EffectError"+Random.Range(1,2),false,1);
                    // Miss mark; FixedUpdate hides it again when timeover runs out.
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    // Shows the miss for 180 fixed steps, after which FixedUpdate hides "cuo" and
                    // reopens input; runcount is unchanged, so the same slot is asked again.
                    timeover = 180;
                    
                    
                    // runcount was not advanced, so runcount+1 is the slot still being asked and
                    // imageName[gameType-1, runcount] is its figure, which plays the wrong-answer
                    // animation.
                    rc.Get<GameObject>("Image_"+(runcount+1)).transform.Find(imageName[gameType-1,runcount]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                    rc.Get<GameObject>("Image_"+(runcount+1)).transform.Find(imageName[gameType-1,runcount]).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", false,2);
                    
                    // The coroutine started next reports a PK loss 1.5 seconds later; outside PK
                    // mode it ends without effect.
                    errorCount++;
                    //通用是否PK模式直接切换游戏😄
                    StartCoroutine(DelayQuiteGamePK());
                    
                }

            });
            
          
            // Same flow as button 1, judged on column 1 of imageName3; in round 1 this button,
            // holding "xiangjiao", is the correct first press.
            button2.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (isCanEnter==0)
                {
                    return;
                }

                isCanEnter = 0;
                
             
                // Example for round 2: column 1 is "boluo", which equals imageName2[1,0], so this
                // button answers slot 1 of round 2.
                if (string.Compare(imageName3[gameType-1,1],imageName2[gameType-1,runcount]) ==0)
                {
                   
                    
                    runcount++;
                    if (runcount==1)
                    {
                        OnOpen1();

                   
                       
                    }
                    else if (runcount==2)
                    {
                        OnOpen2();
                    }
                    else if (runcount==3)
                    {
                       OnOpen3();

                    }
                    else if (runcount==4)
                    {
                        OnOpen4();

                    }
                    moveTime=1f;

                    
                    rc.Get<GameObject>("Image_"+runcount).transform.Find(imageName[gameType-1,runcount-1]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                    
                    rc.Get<GameObject>("Image_"+runcount).transform.Find(imageName[gameType-1,runcount-1]).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", false,2);
                    
                    SingletonMono<SoundMgr>.Instance.PlayClip( "SoundCurrect"+Random.Range(1,12),false,1);
                    SingletonMono<SoundMgr>.Instance.PlayClip( "EffectCurrect"+Random.Range(1,2),false,1);
                    
                    currectCount++;
               
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip( "SoundError"+Random.Range(1,6),false,1);
                    SingletonMono<SoundMgr>.Instance.PlayClip( "EffectError"+Random.Range(1,2),false,1);

                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    timeover = 180;
                    
                    
                    rc.Get<GameObject>("Image_"+(runcount+1)).transform.Find(imageName[gameType-1,runcount]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                    rc.Get<GameObject>("Image_"+(runcount+1)).transform.Find(imageName[gameType-1,runcount]).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", false,2);
                    
                    errorCount++;
                    //通用是否PK模式直接切换游戏😄
                    StartCoroutine(DelayQuiteGamePK());
                }

            });
            
            
            // Same flow as button 1, judged on column 2 of imageName3.
            button3.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (isCanEnter==0)
                {
                    return;
                }

                isCanEnter = 0;
                
                // Example: the round 1 column 2 is "caomei", equal to imageName2[0,2], so this
                // button answers slot 3 of round 1.
                if (string.Compare(imageName3[gameType-1,2],imageName2[gameType-1,runcount]) ==0)
                {
                  
                    
                    runcount++;
                    
                    if (runcount==1)
                    {
                        OnOpen1();

                   
                       
                    }
                    else if (runcount==2)
                    {
                        OnOpen2();
                    }
                    else if (runcount==3)
                    {
                       OnOpen3();

                    }
                    else if (runcount==4)
                    {
                        OnOpen4();

                    }

                    moveTime=1;

                    
                    rc.Get<GameObject>("Image_"+runcount).transform.Find(imageName[gameType-1,runcount-1]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                    
                    rc.Get<GameObject>("Image_"+runcount).transform.Find(imageName[gameType-1,runcount-1]).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", false,2);
                    SingletonMono<SoundMgr>.Instance.PlayClip( "SoundCurrect"+Random.Range(1,12),false,1);
                    SingletonMono<SoundMgr>.Instance.PlayClip( "EffectCurrect"+Random.Range(1,2),false,1);

                    currectCount++;
               
                }
                else
                {
                    
                    SingletonMono<SoundMgr>.Instance.PlayClip( "SoundError"+Random.Range(1,6),false,1);
                    SingletonMono<SoundMgr>.Instance.PlayClip( "EffectError"+Random.Range(1,2),false,1);
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    timeover = 180;
                    
                    
                    rc.Get<GameObject>("Image_"+(runcount+1)).transform.Find(imageName[gameType-1,runcount]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                    rc.Get<GameObject>("Image_"+(runcount+1)).transform.Find(imageName[gameType-1,runcount]).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", false,2);
                    
                    errorCount++;
                    //通用是否PK模式直接切换游戏😄
                    StartCoroutine(DelayQuiteGamePK());
                }

            });
            
            // Same flow as button 1, judged on column 3 of imageName3.
            button4.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (isCanEnter==0)
                {
                    return;
                }

                isCanEnter = 0;
                
                // Example: the round 3 column 3 is "nihoutao", equal to imageName2[2,1], so this
                // is the second correct press of round 3; in round 1 its "lizi" matches no slot.
                if (string.Compare(imageName3[gameType-1,3],imageName2[gameType-1,runcount]) ==0)
                {
                 
                    
                    runcount++;
                    if (runcount==1)
                    {
                        OnOpen1();

                   
                       
                    }
                    else if (runcount==2)
                    {
                        OnOpen2();
                    }
                    else if (runcount==3)
                    {
                       OnOpen3();

                    }
                    else if (runcount==4)
                    {
                        OnOpen4();

                    }

                    moveTime=1;

                    
                    rc.Get<GameObject>("Image_"+runcount).transform.Find(imageName[gameType-1,runcount-1]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                    
                    rc.Get<GameObject>("Image_"+runcount).transform.Find(imageName[gameType-1,runcount-1]).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", false,2);
                    SingletonMono<SoundMgr>.Instance.PlayClip( "SoundCurrect"+Random.Range(1,12),false,1);
                    SingletonMono<SoundMgr>.Instance.PlayClip( "EffectCurrect"+Random.Range(1,2),false,1);

                    currectCount++;
               
                }
                else
                {
                    
                    SingletonMono<SoundMgr>.Instance.PlayClip( "EffectError"+Random.Range(1,2),false,1);
                    SingletonMono<SoundMgr>.Instance.PlayClip( "SoundError"+Random.Range(1,6),false,1);
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    timeover = 180;
                    
                    
                    rc.Get<GameObject>("Image_"+(runcount+1)).transform.Find(imageName[gameType-1,runcount]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                    rc.Get<GameObject>("Image_"+(runcount+1)).transform.Find(imageName[gameType-1,runcount]).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", false,2);
                    
                    errorCount++;
                    //通用是否PK模式直接切换游戏😄
                    StartCoroutine(DelayQuiteGamePK());
                }

            });
            
            
            
           
            
            // In PK mode PkQuestionMgr chooses a single round to play. The value has to be 1, 2 or
            // 3, because the tick-300 dispatch and every gameType-1 row index depend on it.
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                gameType = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                
            }
            else
            {
                gameType = 1;
            }
            
        }
        

        
        
        /// <summary>
        /// Advances the timeline by one tick per unpaused fixed step. Round 1 trace: tick 150 hides
        /// the opening animation, tick 300 runs OnStart1, which resets timerun to 1000, and tick
        /// 1300 hides the pictures, shows the buttons and opens slot 1. Round 2 runs setup at 1250
        /// and opens at 1300; round 3 runs setup at 1480 and opens at 1500.
        /// </summary>
        public void FixedUpdate()
        {
            // Grows before the pause check, so it keeps counting while paused; inside FixedUpdate,
            // Time.deltaTime returns the fixed step length.
            timerCount += Time.deltaTime;

            if (GetPause())
            {
                return;
            }
            

            
            
            
            
            timerun++;

            if (timerun==150)
            {
                
                // The opening animation object is switched off after 150 steps.
                rc.Get<GameObject>("youxi_kaichangdonghua").SetActive(false);

            }
            // Tick 300 plays the intro and lays out the round picked by gameType. OnStartN sets
            // timerun to 1000 within this same call, so ticks 301 to 999 never occur. If gameType
            // is outside 1 to 3, no OnStart runs and timerun carries on from 300.
            if (timerun==300)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT2L4");
                
                SingletonMono<SoundMgr>.Instance.PlayClip("T2L4HumenOut");
                timesha = 20;
                 // Gives the EventSystem a current selection, which the finger follows once
                 // timerun passes 1000.
                 button1.GetComponent<Button>().Select();
                 
                 if (gameType == 1)
                 {
                     runcount = 0;
                     OnStart1();
                 }
                else if (gameType == 2)
                {
                    runcount = 0;
                    OnStart2();
                }
                else if (gameType == 3)
                {
                    
                    runcount = 0;
                    OnStart3();
                }
                
                buttemout = 1200;
                
                
   
                 button1.GetComponent<Button>().Select();
                
  
			}

			if (timerun==1000)
			{
			}
			
			
		


			// After tick 1000, the finger is placed each step 50 units right of and 50 below the
			// selected UI object, so it tracks whatever the EventSystem has selected.
			if (timerun>1000)
			{

				if (null != rc.Get<GameObject>("Finger"))
				{
					rc.Get<GameObject>("Finger").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition+new Vector3(50,-50,0);
				}
				
			}



			// Round setup tick: 1300 for round 1, 1250 for round 2, 1480 for round 3. OnClose1
			// hides the memorized pictures and frames, startTime brings in the button pictures and
			// the finger, and OnDoing loops the idle animations. Only one of these branches can
			// fire in a step, since timerun holds a single value.
			if (timerun == 1300)
			{
				Debug.Log("111111111111111111111");
				
				if (gameType==1)
				{
                    OnClose1();

                    startTime();
                    OnDoing();
                } 
				
				

			}else if (timerun==1250)
			{
			  if (gameType==2)
			  {
			      OnClose1();

			      startTime();
			      OnDoing();
			  }
				
			}
			else if (timerun==1480)
			{
				
				if (gameType==3)
				{
                    OnClose1();

                    startTime();
					OnDoing();
				}
				
			}

			
			
				if (timerun==1360)
				{
				}
			
			
			
			if (timerun==1350)
				{
				}


			// Checked every step before the runtime comparison, so round 3 opens its first slot at
			// 1500, 20 steps after its 1480 setup; rounds 1 and 2 keep 1300.
			if (gameType.Equals(3))
			{
				
			 runtime=1500;   
			    

			}
			// OnDoing1 shows the frame and question mark of slot 1 and opens input; in round 1
			// this happens in the same step as the 1300 setup.
			if (timerun == runtime)
			{
				

			  OnDoing1();

			}

			if (timerun>runtime)
			{
			    // Arrow keys only trigger a selection sound here.
			    if (Input.GetKeyDown(KeyCode.UpArrow)||Input.GetKeyDown(KeyCode.LeftArrow)||Input.GetKeyDown(KeyCode.RightArrow)||Input.GetKeyDown(KeyCode.DownArrow))
			    {
			        SingletonMono<SoundMgr>.Instance.PlayClip("effectselect");
                }
			    
			  // Counts down in seconds after each hit; when it expires, runcount decides what
			  // follows. Example: in round 1 the third hit leaves runcount at 3, so "dui" shows
			  // and nextTime starts at 4 seconds; in round 3, runcount 3 opens slot 4 instead, and
			  // the round ends at runcount 4.
			  if (moveTime>0)
			  {
			    moveTime=moveTime-Time.deltaTime;
			    if (moveTime<=0)
			    {
			        if (runcount==1)
			        {
			            OnDoing2();
			            isCanEnter=1;
			        }
			        else if (runcount==2)
			        {
			            OnDoing3();
			            isCanEnter=1;
			        }
			        else if (runcount==3)
			       {
			            // Rounds 1 and 2 have three slots, so the third hit finishes the round;
			            // isCanEnter is not set here, so input stays closed.
			            if (gameType==1||gameType==2)
			            {
			                nextTime = 4f;
			                rc.Get<GameObject>("dui").SetActive(true);
			                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
			                rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
					        
			                
			                // When timeover expires it hides "dui", but with nextTime positive it
			                // does not reopen input.
			                timeover = 180;

			            }

			            else
			            {
			              OnDoing4();
			              isCanEnter=1;
			            }
			       }
			       else if (runcount == 4)
			        {
                      // Only round 3 reaches a fourth slot.
                      if (gameType==3)
			          {
                        
                       nextTime = 4f;

					   rc.Get<GameObject>("dui").SetActive(true);
					   SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();

                       rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
					        
                        timeover = 180;
					}
					}
			          
			         
			    }
			  }
			    

			 
			 
			 

			}
			// Counts fixed steps, not seconds.
			if (timeover>0)
            {
                timeover--;
                if (timeover==0)
                {
                    
                    
                    
                    rc.Get<GameObject>("dui").SetActive(false);
                    rc.Get<GameObject>("cuo").SetActive(false);

                    // Input reopens only when no round change is pending; after a miss nextTime is
                    // 0, so the player can try the same slot again.
                    if (nextTime<=0)
                    {
                        isCanEnter=1;
                    }
                    
                }
            }
            
            
            // Counts seconds. On expiry, PK mode reports a win to PkQuestionMgr; otherwise round 1
            // moves to round 2, round 2 moves to round 3, and round 3 submits the score.
            if (nextTime>0)
            {
                nextTime = nextTime - Time.deltaTime;
                if (nextTime<=0)
                {
                    //PK模式切换游戏状态！！！
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);

                    }
                    else
                    {
                        if (gameType==1)
             {
					    // OnCloseAll must run before OnStart2, because it looks up nodes with the
					    // current gameType, which OnStart2 then overwrites.
					    OnCloseAll();
					     OnStart2();
				 	}
				else if (gameType == 2)
                {

			  
					    OnCloseAll();
					    OnStart3();

				}else if (gameType==3)
                {
                    if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
                    {
                        GameOverSendScore();
                    }

                }
                        
                    }

                    
                   
			     
                    
				  
				   
                }
            }

            
         
	
	
        }
		
		
		
		/// <summary>
		/// When not paused and isTips is set, plays the tips sound and starts an iTween scale tween
		/// on go, built from the Hashtable of named iTween arguments below: one second long after a
		/// 0.1-second delay, easeInOutExpo, with a pingPong loop so it keeps swinging back and
		/// forth.
		/// </summary>
		public void OnItween(GameObject go)
        {
			if (GetPause())
            {
                return;
            }
			
			
			if (isTips==false)
			 {
			     return;
			 }
			
			 SingletonMono<SoundMgr>.Instance.PlaySoundTips();     
             Hashtable item1 = new Hashtable();
			 item1.Add("scale", new Vector3(1.5f, 1.5f, 1.0f));
             item1.Add("x", 1);
             item1.Add("y", 1);
             item1.Add("z", 1);
             item1.Add("time", 1.0f);
             item1.Add("delay", 0.1f);
             item1.Add("easeType", iTween.EaseType.easeInOutExpo);
             item1.Add("loopType", iTween.LoopType.pingPong);
             iTween.ScaleTo(go, item1);
        }
        
        
        
         /// <summary>
         /// Clears the board the current round left behind: the frames and question marks on all
         /// four slots, the figures and hidden pictures from the current gameType row, and the
         /// button pictures. It uses gameType as it stands, so it must be called before gameType
         /// changes.
         /// </summary>
         public void OnCloseAll()
         {
		  rc.Get<GameObject>("Image_1").transform.Find("kuang").gameObject.SetActive(false);
		            rc.Get<GameObject>("Image_2").transform.Find("kuang").gameObject.SetActive(false);
		            rc.Get<GameObject>("Image_3").transform.Find("kuang").gameObject.SetActive(false);
		            rc.Get<GameObject>("Image_4").transform.Find("kuang").gameObject.SetActive(false);
		            rc.Get<GameObject>("Image_1").transform.Find("wenhao").gameObject.SetActive(false);
		            rc.Get<GameObject>("Image_2").transform.Find("wenhao").gameObject.SetActive(false);
		            rc.Get<GameObject>("Image_3").transform.Find("wenhao").gameObject.SetActive(false);
		            rc.Get<GameObject>("Image_4").transform.Find("wenhao").gameObject.SetActive(false);

		            rc.Get<GameObject>("Image_1").transform.Find(imageName[gameType-1,0]).gameObject.SetActive(false);
					rc.Get<GameObject>("Image_2").transform.Find(imageName[gameType-1,1]).gameObject.SetActive(false);
					rc.Get<GameObject>("Image_3").transform.Find(imageName[gameType-1,2]).gameObject.SetActive(false);
					rc.Get<GameObject>("Image_4").transform.Find(imageName[gameType-1,3]).gameObject.SetActive(false);
					
					
					rc.Get<GameObject>("Image_1").transform.Find(imageName2[gameType-1,0]).gameObject.SetActive(false);
					rc.Get<GameObject>("Image_2").transform.Find(imageName2[gameType-1,1]).gameObject.SetActive(false);
					rc.Get<GameObject>("Image_3").transform.Find(imageName2[gameType-1,2]).gameObject.SetActive(false);
					rc.Get<GameObject>("Image_4").transform.Find(imageName2[gameType-1,2]).gameObject.SetActive(false);
					
					//同时更改水果数量，避免都开启的情况，因为是一次性的！！！
          
                    rc.Get<GameObject>("Button_1").transform.Find(imageName3[gameType-1,0]).gameObject.SetActive(false);
					rc.Get<GameObject>("Button_2").transform.Find(imageName3[gameType-1,1]).gameObject.SetActive(false);
					rc.Get<GameObject>("Button_3").transform.Find(imageName3[gameType-1,2]).gameObject.SetActive(false);
					rc.Get<GameObject>("Button_4").transform.Find(imageName3[gameType-1,3]).gameObject.SetActive(false);
         }

         /// <summary>
         /// Starts looping "daiji" on the four button pictures of the current row and on the frames
         /// of slots 1 to 3; called at the round's setup tick right after startTime.
         /// </summary>
         public void OnDoing()
         {
            SkeletonGraphic lizi = rc.Get<GameObject>("Button_1").transform.Find(imageName3[gameType - 1, 0]).GetComponent<SkeletonGraphic>();

            SkeletonGraphic boluo = rc.Get<GameObject>("Button_2").transform.Find(imageName3[gameType - 1, 1]).GetComponent<SkeletonGraphic>();

            SkeletonGraphic shuang = rc.Get<GameObject>("Button_3").transform.Find(imageName3[gameType - 1, 2]).GetComponent<SkeletonGraphic>();

            SkeletonGraphic shuang2 = rc.Get<GameObject>("Button_4").transform.Find(imageName3[gameType - 1, 3]).GetComponent<SkeletonGraphic>();

            lizi.AnimationState.SetAnimation(0, "daiji", true);
            boluo.AnimationState.SetAnimation(0, "daiji", true);
            shuang.AnimationState.SetAnimation(0, "daiji", true);
            shuang2.AnimationState.SetAnimation(0, "daiji", true);
            
            
            rc.Get<GameObject>("Image_1").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("Image_2").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("Image_3").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            
         
         }


         /// <summary>
         /// Ends the memorize phase by hiding the frames on all four slots and the current row's
         /// hidden pictures; the figures from imageName stay visible, and OnDoing1 to OnDoing4
         /// bring back the frame and question mark one slot at a time.
         /// </summary>
         public void OnClose1()
         {
		     rc.Get<GameObject>("Image_1").transform.Find("kuang").gameObject.SetActive(false);
		     rc.Get<GameObject>("Image_2").transform.Find("kuang").gameObject.SetActive(false);
		     rc.Get<GameObject>("Image_3").transform.Find("kuang").gameObject.SetActive(false);
			rc.Get<GameObject>("Image_4").transform.Find("kuang").gameObject.SetActive(false);

		     rc.Get<GameObject>("Image_1").transform.Find(imageName2[gameType-1,0]).gameObject.SetActive(false);
			 rc.Get<GameObject>("Image_2").transform.Find(imageName2[gameType-1,1]).gameObject.SetActive(false);
			 rc.Get<GameObject>("Image_3").transform.Find(imageName2[gameType-1,2]).gameObject.SetActive(false);
			 rc.Get<GameObject>("Image_4").transform.Find(imageName2[gameType-1,3]).gameObject.SetActive(false);
		
         }


         public void OnClose2()
         {
         }

         public void OnClose3()
         {
         }


         /// <summary>
         /// Reveals slot 1's hidden picture and removes its question mark; a button listener calls
         /// it right after runcount becomes 1. OnOpen2 to OnOpen4 do the same for their slots.
         /// </summary>
         public void OnOpen1()
         {
          rc.Get<GameObject>("Image_1").transform.Find(imageName2[gameType-1,0]).gameObject.SetActive(true);
          rc.Get<GameObject>("Image_1").transform.Find("wenhao").gameObject.SetActive(false);
		     
         }

         public void OnOpen2()
         {
		     rc.Get<GameObject>("Image_2").transform.Find(imageName2[gameType-1,1]).gameObject.SetActive(true);
		     rc.Get<GameObject>("Image_2").transform.Find("wenhao").gameObject.SetActive(false);
         }

         public void OnOpen3()
         {
		     rc.Get<GameObject>("Image_3").transform.Find(imageName2[gameType-1,2]).gameObject.SetActive(true);
		     rc.Get<GameObject>("Image_3").transform.Find("wenhao").gameObject.SetActive(false);
         }


         public void OnOpen4()
         {
		     rc.Get<GameObject>("Image_4").transform.Find(imageName2[gameType-1,3]).gameObject.SetActive(true);
		     rc.Get<GameObject>("Image_4").transform.Find("wenhao").gameObject.SetActive(false);
         }



         /// <summary>
         /// Opens the round: enables input and shows slot 1's question mark and frame, both looping
         /// "daiji". FixedUpdate calls it once per round, when timerun equals runtime.
         /// </summary>
         public void OnDoing1()
         {
             isCanEnter=1;
		    rc.Get<GameObject>("Image_1").transform.Find("wenhao").gameObject.SetActive(true);
		    rc.Get<GameObject>("Image_1").transform.Find("wenhao").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
		    
		    rc.Get<GameObject>("Image_1").transform.Find("kuang").gameObject.SetActive(true);
            rc.Get<GameObject>("Image_1").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
         }
         /// <summary>
         /// Called when moveTime expires with runcount 1; the caller sets isCanEnter afterwards.
         /// </summary>
         public void OnDoing2()
         {
		    rc.Get<GameObject>("Image_2").transform.Find("kuang").gameObject.SetActive(true);
		    rc.Get<GameObject>("Image_2").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
             rc.Get<GameObject>("Image_2").transform.Find("wenhao").gameObject.SetActive(true);
             rc.Get<GameObject>("Image_2").transform.Find("wenhao").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
         }
         /// <summary>
         /// Called when moveTime expires with runcount 2.
         /// </summary>
         public void OnDoing3()
         {
		    rc.Get<GameObject>("Image_3").transform.Find("kuang").gameObject.SetActive(true);
		    rc.Get<GameObject>("Image_3").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
             rc.Get<GameObject>("Image_3").transform.Find("wenhao").gameObject.SetActive(true);
             rc.Get<GameObject>("Image_3").transform.Find("wenhao").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
         }
         /// <summary>
         /// Reached only in round 3, when moveTime expires with runcount 3.
         /// </summary>
         public void OnDoing4()
         {
		     rc.Get<GameObject>("Image_4").transform.Find("kuang").gameObject.SetActive(true);
		     rc.Get<GameObject>("Image_4").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
             rc.Get<GameObject>("Image_4").transform.Find("wenhao").gameObject.SetActive(true);
             rc.Get<GameObject>("Image_4").transform.Find("wenhao").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
         }

         /// <summary>
         /// Shows the figure for slot runcount, always taken from row 0 of imageName whatever the
         /// round, and hides that slot's question mark; runcount must be 1 to 4, or the table index
         /// goes out of range.
         /// </summary>
         public void OnDoDuiCuo()
         {
             rc.Get<GameObject>("Image_"+runcount).transform.Find(imageName[0,runcount-1]).gameObject.SetActive(true);
             rc.Get<GameObject>("Image_"+runcount).transform.Find("wenhao").gameObject.SetActive(false);
         }

 


         /// <summary>
         /// Activates the current row's button pictures, starts their one-shot "chuchang"
         /// animation, shows "Image", plays the fruit-frame clip, and brings in the finger with its
         /// Animator "isPlay" flag set. Runs at the round's setup tick, after OnClose1.
         /// </summary>
         public void startTime()
         {
			  //同时更改水果数量，避免都开启的情况，因为是一次性的！！！
            rc.Get<GameObject>("Button_1").transform.Find(imageName3[gameType-1,0]).gameObject.SetActive(true);
			rc.Get<GameObject>("Button_2").transform.Find(imageName3[gameType-1,1]).gameObject.SetActive(true);
			rc.Get<GameObject>("Button_3").transform.Find(imageName3[gameType-1,2]).gameObject.SetActive(true);
			rc.Get<GameObject>("Button_4").transform.Find(imageName3[gameType-1,3]).gameObject.SetActive(true);
            
            SkeletonGraphic lizi = rc.Get<GameObject>("Button_1").transform.Find(imageName3[gameType-1,0]).GetComponent<SkeletonGraphic>();

            SkeletonGraphic boluo = rc.Get<GameObject>("Button_2").transform.Find(imageName3[gameType-1,1]).GetComponent<SkeletonGraphic>();

            SkeletonGraphic shuang = rc.Get<GameObject>("Button_3").transform.Find(imageName3[gameType-1,2]).GetComponent<SkeletonGraphic>();

            SkeletonGraphic shuang2 = rc.Get<GameObject>("Button_4").transform.Find(imageName3[gameType-1,3]).GetComponent<SkeletonGraphic>();

            lizi.AnimationState.SetAnimation(0, "chuchang", false);
            boluo.AnimationState.SetAnimation(0, "chuchang", false);
            shuang.AnimationState.SetAnimation(0, "chuchang", false);
            shuang2.AnimationState.SetAnimation(0, "chuchang", false);
           
            
            // "Image" and "Finger" were hidden in Start before round 1, or by OnStart2 and
            // OnStart3 before later rounds; this is where they reappear.
            rc.Get<GameObject>("Image").SetActive(true);
            
            SingletonMono<SoundMgr>.Instance.PlayClip("T2L4FruitFrame");
            rc.Get<GameObject>("Finger").SetActive(true);
            
            rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay",true);
         }

         /// <summary>
         /// Lays out round 1 for memorizing: each of the three slots gets its figure looping
         /// "daiji", its frame playing "chuchang" once and its hidden picture looping "daiji". Row
         /// 0 is written out directly, which matches the gameType of 1 it sets.
         /// </summary>
         public  void OnStart1()
         {
	         gameType = 1;
	         runcount = 0;
	         timeout = 0;
	         timesha = 0;
	         buttemout = 0;
	         // Jumps the timeline so FixedUpdate reaches the 1300 setup tick 300 steps later.
	         timerun = 1000;
	         
	         SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT2L4");
	         
	         rc.Get<GameObject>("Image_1").transform.Find(imageName[0,0]).gameObject.SetActive(true);        
             rc.Get<GameObject>("Image_2").transform.Find(imageName[0,1]).gameObject.SetActive(true);
             rc.Get<GameObject>("Image_3").transform.Find(imageName[0,2]).gameObject.SetActive(true);
             
             rc.Get<GameObject>("Image_1").transform.Find("kuang").gameObject.SetActive(true);
             rc.Get<GameObject>("Image_2").transform.Find("kuang").gameObject.SetActive(true);
           
             rc.Get<GameObject>("Image_3").transform.Find("kuang").gameObject.SetActive(true);
             
             rc.Get<GameObject>("Image_1").transform.Find(imageName[0,0]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_2").transform.Find(imageName[0,1]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_3").transform.Find(imageName[0,2]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             
             
             
            rc.Get<GameObject>("Image_1").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
            rc.Get<GameObject>("Image_2").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
           
            rc.Get<GameObject>("Image_3").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);


             rc.Get<GameObject>("Image_1").transform.Find(imageName2[0,0]).gameObject.SetActive(true);
             rc.Get<GameObject>("Image_2").transform.Find(imageName2[0,1]).gameObject.SetActive(true);
             rc.Get<GameObject>("Image_3").transform.Find(imageName2[0,2]).gameObject.SetActive(true);
             
             rc.Get<GameObject>("Image_1").transform.Find(imageName2[0,0]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_2").transform.Find(imageName2[0,1]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_3").transform.Find(imageName2[0,2]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
			
        }
         /// <summary>
         /// Same layout as OnStart1 using row 1, preceded by hiding the "Image" and "Finger" left
         /// from round 1 so that startTime can bring them back at tick 1250; timerun 1000 restarts
         /// the timeline.
         /// </summary>
         public  void OnStart2()
         {
             gameType=2;
             runcount = 0;
	         timeout = 0;
	         timesha = 0;
	         buttemout = 0;
	         timerun = 1000;
	           SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT2L4");
             rc.Get<GameObject>("Image").SetActive(false);
             
             rc.Get<GameObject>("Finger").SetActive(false);
             
             
			 rc.Get<GameObject>("Image_1").transform.Find(imageName[0+1,0]).gameObject.SetActive(true);        
             rc.Get<GameObject>("Image_2").transform.Find(imageName[0+1,1]).gameObject.SetActive(true);
             rc.Get<GameObject>("Image_3").transform.Find(imageName[0+1,2]).gameObject.SetActive(true);
             
             rc.Get<GameObject>("Image_1").transform.Find("kuang").gameObject.SetActive(true);
             rc.Get<GameObject>("Image_2").transform.Find("kuang").gameObject.SetActive(true);
           
             rc.Get<GameObject>("Image_3").transform.Find("kuang").gameObject.SetActive(true);
             
             rc.Get<GameObject>("Image_1").transform.Find(imageName[0+1,0]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_2").transform.Find(imageName[0+1,1]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_3").transform.Find(imageName[0+1,2]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             
             
             
             rc.Get<GameObject>("Image_1").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
            rc.Get<GameObject>("Image_2").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
           
            rc.Get<GameObject>("Image_3").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
            
             rc.Get<GameObject>("Image_1").transform.Find(imageName2[0+1,0]).gameObject.SetActive(true);
             rc.Get<GameObject>("Image_2").transform.Find(imageName2[0+1,1]).gameObject.SetActive(true);
             rc.Get<GameObject>("Image_3").transform.Find(imageName2[0+1,2]).gameObject.SetActive(true);
             
             rc.Get<GameObject>("Image_1").transform.Find(imageName2[0+1,0]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_2").transform.Find(imageName2[0+1,1]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_3").transform.Find(imageName2[0+1,2]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             
			 SingletonMono<SoundMgr>.Instance.PlayClip("T2L4HumenOut");
        }
         /// <summary>
         /// Lays out round 3 with four slots: activates Image_4 and moves the slots before filling
         /// them from row 2, then resets timerun to 1000 so setup fires at 1480 and slot 1 opens at
         /// 1500.
         /// </summary>
         public  void OnStart3()
         {
	         gameType = 3;
	         runcount = 0;
	         timeout = 0;
	         timesha = 0;
	         buttemout = 0;
	         timerun = 1000;
	           SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT2L4");
             rc.Get<GameObject>("Image").SetActive(false);
             
             rc.Get<GameObject>("Finger").SetActive(false);
             rc.Get<GameObject>("Image_4").SetActive(true);
             
             
             
             
             // Positions are shifted relative to their current values, so each call moves them
             // again. Image_4 takes Image_3's position before Image_3 moves: with Image_3 at (x,
             // y), Image_4 ends at (x, y) and Image_3 at (x-400, y), while Image_2 moves 250 left.
             rc.Get<GameObject>("Image_2").transform.localPosition = rc.Get<GameObject>("Image_2").transform.localPosition - new Vector3(250,0,0);
             rc.Get<GameObject>("Image_4").transform.localPosition = rc.Get<GameObject>("Image_3").transform.localPosition+ new Vector3(0,0,0);
             rc.Get<GameObject>("Image_3").transform.localPosition = rc.Get<GameObject>("Image_3").transform.localPosition - new Vector3(400,0,0);

             rc.Get<GameObject>("Image_1").transform.Find(imageName[0+2,0]).gameObject.SetActive(true);
             rc.Get<GameObject>("Image_2").transform.Find(imageName[0+2,1]).gameObject.SetActive(true);
             rc.Get<GameObject>("Image_3").transform.Find(imageName[0+2,2]).gameObject.SetActive(true);
             rc.Get<GameObject>("Image_4").transform.Find(imageName[0+2,3]).gameObject.SetActive(true);
             
             rc.Get<GameObject>("Image_1").transform.Find("kuang").gameObject.SetActive(true);
             rc.Get<GameObject>("Image_2").transform.Find("kuang").gameObject.SetActive(true);
           
             rc.Get<GameObject>("Image_3").transform.Find("kuang").gameObject.SetActive(true);
             rc.Get<GameObject>("Image_4").transform.Find("kuang").gameObject.SetActive(true);
             
             
             rc.Get<GameObject>("Image_1").transform.Find(imageName[0+2,0]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_2").transform.Find(imageName[0+2,1]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_3").transform.Find(imageName[0+2,2]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_4").transform.Find(imageName[0+2,3]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             
             
             
             rc.Get<GameObject>("Image_1").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
            rc.Get<GameObject>("Image_2").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
           
            rc.Get<GameObject>("Image_3").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
            rc.Get<GameObject>("Image_4").transform.Find("kuang").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
            
             rc.Get<GameObject>("Image_1").transform.Find(imageName2[0+2,0]).gameObject.SetActive(true);
             rc.Get<GameObject>("Image_2").transform.Find(imageName2[0+2,1]).gameObject.SetActive(true);
             rc.Get<GameObject>("Image_3").transform.Find(imageName2[0+2,2]).gameObject.SetActive(true);
             rc.Get<GameObject>("Image_4").transform.Find(imageName2[0+2,3]).gameObject.SetActive(true);
             
             rc.Get<GameObject>("Image_1").transform.Find(imageName2[0+2,0]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_2").transform.Find(imageName2[0+2,1]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_3").transform.Find(imageName2[0+2,2]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             rc.Get<GameObject>("Image_4").transform.Find(imageName2[0+2,3]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
             
			 SingletonMono<SoundMgr>.Instance.PlayClip("T2L4HumenOut");
        }
         /// <summary>
         /// Started on every miss. It waits 1.5 seconds of scaled time and then checks the play
         /// mode again; only in PK mode does it report the round as lost to PkQuestionMgr.
         /// </summary>
         private IEnumerator DelayQuiteGamePK()
        {
            yield return new WaitForSeconds(1.5f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode==GamePlayModeEnum.Pk)
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }

    } 

}
