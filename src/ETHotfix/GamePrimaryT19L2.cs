/*
 * Runs a three-round number game in which five cloned bat figures, each showing a number, fly
 * toward a character, and the player must pick them in order: smallest first in rounds 1 and 3,
 * largest first in round 2. Start prepares shaders, number textures and pause handling. ShowTitle
 * then calls NextGame, which chooses the round by counter or by PK round index, and a StartGame
 * method builds the bats and, after a delay, hands input to AfterGameInit. Choices come from
 * clicks or from arrow keys and Enter, pass through OnChoiceGame1, and finish in Spine completion
 * callbacks that reach OnAnswerCorrect or OnAnswerError. Those loop back through NextGame or
 * RestartGame, sharing gameLayer, health, randomNumbers, the bat-to-number map, a queue of choices
 * made during answer animations, and the navigation lists keyed by layer.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ETModel;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;

namespace ETHotfix
{
    /// <summary>
    /// Panel for one game scene; rounds, lives, keyboard navigation and answer animations are all
    /// driven from the members below through DelayPlayer timers and Spine completion callbacks.
    /// </summary>
    public class GamePrimaryT19L2 : GameBasePanel
    {
        //title
        public GameObject title;

        //游戏内容
        public GameObject gameContent;

        /// <summary>
        /// The only cursor used here; HightLightTarget moves it onto the chosen bat and Update
        /// hides or re-shows it with pause.
        /// </summary>
        public GameObject cursor1;

        //对错反馈
        public GameObject ox_spine;

        //蝙蝠

        public GameObject bg;
        /// <summary>
        /// Template bat that is cloned five times per round under bianfusRoot; its material's
        /// _UseAlpha value is reset each round and animated on a loss.
        /// </summary>
        public GameObject bianfu_spine;
        /// <summary>
        /// Number-sign object belonging to the bat; the number sprite itself is set on each clone's
        /// child Image.
        /// </summary>
        public GameObject bianfu_spine_shuzi;

        /// <summary>
        /// Attack effect that is reused for every correct answer: it is placed above the character,
        /// tweened to the picked bat, then hidden again.
        /// </summary>
        public GameObject yali_gongji_texiao;

        /// <summary>
        /// Character object driven two ways: its SkeletonGraphic tracks play attack, hit, idle and
        /// failure clips, while its Animator plays enter, move1..3 and fade, and setting Animator
        /// speed to 0 freezes it in place.
        /// </summary>
        public GameObject yali_spine;

        
        /// <summary>
        /// Cached from yali_spine in Start so that attack and hit callbacks can be attached without
        /// looking the component up again.
        /// </summary>
        private Spine.AnimationState yaliAnimationState;
        /// <summary>
        /// True from the moment OnChoiceGame1 starts an answer animation until OnAnswerCorrect or
        /// OnAnswerError clears it; while true, Enter presses are queued instead of answered at
        /// once.
        /// </summary>
        private bool isPlayingMovie;

        /// <summary>
        /// Container for the three heart icons, moved back to local (513, 310) at the start of each
        /// round.
        /// </summary>
        public GameObject aixin;
        public GameObject aixin1_spine;
        public GameObject aixin2_spine;
        public GameObject aixin3_spine;


        /// <summary>
        /// Maps each displayable number to its texture; keys run 1..20, which covers every value
        /// the rounds can generate (1..20 in rounds 1 and 2, 10..19 in round 3).
        /// </summary>
        Dictionary<int, Texture2D> numberTextures;
        public Texture2D texture1;
        public Texture2D texture2;
        public Texture2D texture3;
        public Texture2D texture4;
        public Texture2D texture5;
        public Texture2D texture6;
        public Texture2D texture7;
        public Texture2D texture8;
        public Texture2D texture9;
        public Texture2D texture10;
        public Texture2D texture11;
        public Texture2D texture12;
        public Texture2D texture13;
        public Texture2D texture14;
        public Texture2D texture15;
        public Texture2D texture16;
        public Texture2D texture17;
        public Texture2D texture18;
        public Texture2D texture19;
        public Texture2D texture20;

        /// <summary>
        /// Full-screen overlay that is activated and plays its "red" state only when the player
        /// runs out of health.
        /// </summary>
        public GameObject redScreen;
        /// <summary>
        /// Parent under which the five bat clones of each round are created.
        /// </summary>
        public GameObject bianfusRoot;

        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Current round, 1..3; it starts at 0, so the first non-PK NextGame moves it to 1, and a
        /// value of 4 ends the game through GameOverSendScore.
        /// </summary>
        private int gameLayer;
        private Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Hint timer state: tip lets Update count time, doTip records that the hint already fired,
        /// and tipCurrentTime counts up to tipMaxTime seconds; the hint also requires the base
        /// class isTips flag.
        /// </summary>
        private bool tip;
        private bool doTip;
        private float tipCurrentTime;
        private float tipMaxTime = 10f;
        /// <summary>
        /// The first StartGame call plays the character's entrance instead of building bats and
        /// then clears this flag, so only a later call actually starts the round.
        /// </summary>
        private bool playPrologue = true;
        /// <summary>
        /// Lives left in a round; reset to 3 by every StartGame method, lowered by OnAnswerError
        /// and set to -1 by OnEndMove.
        /// </summary>
        private int health = 3;
        /// <summary>
        /// Name of the round's instruction clip; Update replays it every 10 seconds while
        /// isReIntroduce is set, and OnChoiceGame1 stops it.
        /// </summary>
        private string introduceString = string.Empty;

        /// <summary>
        /// Plays the general instruction clip once, at full volume; StopSoundDetal stops the same
        /// clip by name.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT19L2", false, 1f);
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT19L2");
        }

        /// <summary>
        /// Finds the nearest ancestor holding a Canvas on the first call, walking parent by parent,
        /// and caches it in the canvas field for later calls.
        /// </summary>
        Canvas getCanvas()
        {
            if (canvas == null)
            {
                var parent = gameObject.transform.parent;
                while (true)
                {
                    if (parent.GetComponent<Canvas>() != null)
                        break;
                    parent = parent.transform.parent;
                }
                this.canvas = parent.GetComponent<Canvas>();
                return this.canvas;
            }

            return this.canvas;
        }

        /// <summary>
        /// Sizes a RectTransform to cover the screen in canvas units; for example, a 1920x1080
        /// screen with scaleFactor 2 gives a sizeDelta of 960x540.
        /// </summary>
        void FullScreenTarget(GameObject g)
        {
            var rect = g.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(Screen.width, Screen.height)/getCanvas().scaleFactor;
        }

        /// <summary>
        /// Sets up the scene once; the title sequence it ends with is what leads, four seconds
        /// later, to the first round.
        /// </summary>
        protected override void Start()
        {
            // Clears bit 10 of the main camera's culling mask, so objects on layer 10 are no
            // longer rendered by that camera.
            Camera.main.cullingMask &= (~(1 << 10));

            // Pausing sets Time.timeScale to 0, which stops timescaled animation and tweens;
            // resuming sets it back to 1, and OnDestroy also restores 1.
            RegisterGetPauseEvent((isPause) =>
            {
                if (isPause)
                {
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = 1;
                }
            });

            // The attack effect stays hidden until a correct answer launches it.
            this.yali_gongji_texiao.SetActive(false);

            yaliAnimationState = this.yali_spine.GetComponent<SkeletonGraphic>().AnimationState;

            // Hearts start hidden; each StartGame method activates them again and plays their
            // "ruchang" entrance.
            this.aixin1_spine.SetActive(false);
            this.aixin2_spine.SetActive(false);
            this.aixin3_spine.SetActive(false);

            // Keys must match the numbers the rounds generate, because StartGame looks up
            // numberTextures[randomNumbers[i]] for every bat.
            numberTextures = new Dictionary<int, Texture2D>();
            numberTextures.Add(1, texture1);
            numberTextures.Add(2, texture2);
            numberTextures.Add(3, texture3);
            numberTextures.Add(4, texture4);
            numberTextures.Add(5, texture5);
            numberTextures.Add(6, texture6);
            numberTextures.Add(7, texture7);
            numberTextures.Add(8, texture8);
            numberTextures.Add(9, texture9);
            numberTextures.Add(10, texture10);
            numberTextures.Add(11, texture11);
            numberTextures.Add(12, texture12);
            numberTextures.Add(13, texture13);
            numberTextures.Add(14, texture14);
            numberTextures.Add(15, texture15);
            numberTextures.Add(16, texture16);
            numberTextures.Add(17, texture17);
            numberTextures.Add(18, texture18);
            numberTextures.Add(19, texture19);
            numberTextures.Add(20, texture20);

            // The bat template becomes active one second after Start.
            DelayDo(() => { this.bianfu_spine.SetActive(true); }, 1);

            // Assigns the premultiplied-alpha SkeletonGraphic shader, found by name, to the
            // character's material.
            SetDefaultShader(this.yali_spine);


            // Each particle part of the attack effect is assigned a mobile particle shader by
            // name: Additive for most parts and Alpha Blended for WhiteGlobe, Center and Glow2.
            yali_gongji_texiao.transform.Find("NovaMissileBlue").GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Additive");
            yali_gongji_texiao.transform.Find("NovaMissileBlue/SparkTrail").GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Additive");
            yali_gongji_texiao.transform.Find("NovaMissileBlue/Glow1").GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Additive");
            yali_gongji_texiao.transform.Find("NovaMissileBlue/WhiteGlobe").GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Alpha Blended");
            yali_gongji_texiao.transform.Find("NovaMissileBlue/Nova").GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Additive");
            yali_gongji_texiao.transform.Find("NovaMissileBlue/LightningOrbSharp").GetComponent<Renderer>().material
                    .shader =
                Shader.Find("Mobile/Particles/Additive");
            yali_gongji_texiao.transform.Find("NovaMissileBlue/Center").GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Alpha Blended");
            yali_gongji_texiao.transform.Find("NovaMissileBlue/Glow2").GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Alpha Blended");
            yali_gongji_texiao.transform.Find("NovaMissileBlue/Ring").GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Additive");

            // The tick and cross images and the bat's number image and skeleton get custom UI
            // shaders by name; the bat shaders read the _UseAlpha property set later in this
            // class.
            this.ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            this.ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            this.bianfu_spine.transform.Find("shuzi").GetComponent<Image>().material.shader = Shader.Find("UI/bianfu");
            this.bianfu_spine.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/bianfu");

            base.Start();

            // With isPrologue false, Update can run its timers and input handling.
            isPrologue = false;

            // Creates an empty navigation table; each round fills it again after building its
            // bats.
            InitLayerChecks();

            // Caches the PK flag; IsPKMode also stores the PK round index in pkRound as a side
            // effect.
            isPKModel = IsPKMode();

           

            ShowTitle();
        }

        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title, starts looping background music and plays the game-name clip; the title
        /// stays up for four seconds.
        /// </summary>
        public void ShowTitle()
        {
            this.title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);

            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT19L2", false, 1f);
            // After four seconds the title is swapped for the game content and NextGame starts
            // round selection.
            DelayDo(() =>
            {
                this.title.SetActive(false);
                this.gameContent.SetActive(true);
                this.InitAllGameStates();
                this.NextGame();
            }, 4);
        }

        public void InitAllGameStates()
        {
        }

        /// <summary>
        /// Outcome reported to the PK manager on the NextGame call that follows the answer: true
        /// after clearing all bats, false after a wrong answer.
        /// </summary>
        private bool PKResult;

        /// <summary>
        /// Set by OnAnswerError outside PK mode; the next NextGame call then resumes the same round
        /// through RestartGame instead of advancing.
        /// </summary>
        private bool ReAnswer;
        /// <summary>
        /// Central round switch; it is called after the title, after errors and after the last
        /// round is cleared, and the flags checked in turn decide whether to resume, start a round
        /// or report a result.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            this.remapCursor = new Dictionary<GameObject, GameObject>();
            // A running hint timer is restarted from zero and may fire again.
            if (tip)
            {
                this.tipCurrentTime = 0;
                doTip = false;
            }
            // Resuming takes priority over both PK and normal round selection, so a wrong answer
            // outside PK never moves gameLayer.
            if (this.ReAnswer)
            {
                RestartGame();
                return;
            }
            // In PK mode only one round is played: the first call starts the round given by
            // pkRound, and every later call reports PKResult to the PK manager.
            if (isPKModel)
            {
                if (!playedPK)
                {
                    playedPK = true;
                    if (pkRound == 1)
                    {
                        PauseTip();
                        ReTip();
                        this.gameLayer = 1;
                        this.StartGame1();
                    }
                    else if (pkRound == 2)
                    {
                        PauseTip();
                        ReTip();
                        this.gameLayer = 2;
                        this.StartGame2();
                    }
                    else
                    {
                        PauseTip();
                        ReTip();
                        this.gameLayer = 3;
                        this.StartGame3();
                    }

                }
                else
                {
                    if (this.PKResult)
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
                // Outside PK the counter moves forward one round per call; for example, after
                // round 3 it reaches 4 and the score is sent.
                this.gameLayer++;
                if (this.gameLayer == 1)
                {
                    PauseTip();
                    this.StartGame1();
                }
                else if (this.gameLayer == 2)
                {
                    PauseTip();
                    this.StartGame2();
                }
                else if (this.gameLayer == 3)
                {
                    PauseTip();
                    this.StartGame3();
                }
                else
                {
                    GameOverSendScore();
                }
            }
        }

        /// <summary>
        /// Resumes after a wrong answer or a queued choice only while lives remain; otherwise it
        /// plays the character's fade state, which freezes nothing new and just starts that
        /// Animator clip at normal speed.
        /// </summary>
        public void RestartGame()
        {
            if (this.health > 0)
            {
                // Clearing ReAnswer here keeps the next NextGame from resuming the round again.
                ReAnswer = false;
                this.SetCanChoice();
                PauseTip();
                ReTip();
                // With continueGame true, AfterGameInit keeps the current choice instead of
                // returning to the second bat.
                this.AfterGameInit(this.gameLayer, true);
            }
            else
            {
                yali_spine.GetComponent<Animator>().Play("fade");
                yali_spine.GetComponent<Animator>().speed = 1;
            }
        }

        /// <summary>
        /// Puts the cursor on a target and records it as currentChoiceTarget; a null target is
        /// ignored without moving the cursor.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (defaultTarget == null)
                return;
            if (playEffectChoice)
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

           

            // The cursor is first placed on the target's world position, then shifted by (70,
            // -100) in local units so it sits to the lower right of the target.
            currentCursor = this.cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(70, -100, 0);
            // Setting isPlay restarts the cursor's pointing animation; Update sets it again
            // whenever the cursor is re-shown after a pause.
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;
        }

        public void DoGameProgress()
        {
           
        }

        /// <summary>
        /// Finishes the setup of a new or resumed round: it restarts instruction replay and hints,
        /// picks the starting bat for navigation, moves the cursor there and enables choosing.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            // Restarts the 10-second instruction replay counted in Update.
            isReIntroduce = true;
            reIntroduceTime = 0;
            ReTip();
            if (gameLayer == 1)
            {

                // A fresh round starts on toShowList[1], which holds the bats in creation order,
                // so the cursor begins on the second bat, named "2".
                if (!continueGame)
                {

                    SetDefaultInputObject(this.toShowList[1]);
                    HightLightTarget(toShowList[1], false);

                }
                else
                {
                    SetDefaultInputObject(this.currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }



            }

            if (gameLayer == 2)
            {

                if (!continueGame)
                {

                    SetDefaultInputObject(this.toShowList[1]);
                    HightLightTarget(toShowList[1], false);

                }
                else
                {
                    SetDefaultInputObject(this.currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }


            }

            if (gameLayer == 3)
            {

                if (!continueGame)
                {

                    SetDefaultInputObject(this.toShowList[1]);
                    HightLightTarget(toShowList[1], false);

                }
                else
                {
                    SetDefaultInputObject(this.currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }


            }
           
            // Choosing is enabled only after the starting target is set, so arrow keys and Enter
            // never act before lastCheck and currentLayer exist.
            SetCanChoice();
        }

        /// <summary>
        /// Shuffles the given objects into toShowList and moves them onto the original positions,
        /// so the same set of spots ends up filled in a random order.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // Positions are read before the list is changed, since the loop below empties
            // gameObjects.
            var locations = new List<Vector3>();
            foreach (var go in gameObjects)
            {
                locations.Add(go.transform.position);
            }

            int total = gameObjects.Count;

            this.toShowList = new List<GameObject>();

            // Draws without replacement: each pass takes a random remaining object and removes it
            // from the caller's list, which is empty afterwards.
            for (int i = total; i > 0; i--)
            {
                int r = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[r]);
                gameObjects.RemoveAt(r);
            }

            // The i-th shuffled object gets the i-th original position.
            for (int i = 0; i < locations.Count; i++)
            {
                this.toShowList[i].transform.position = locations[i];
            }
        }

        public void AEnemyEnter(GameObject target)
        {
            UnityEngine.Debug.Log("进入一个敌人");
            
        }

        /// <summary>
        /// A target that is not one of the current round's bats has its Animator stopped where it
        /// is; the current bats keep moving.
        /// </summary>
        public void AEnemyUpdateHalf(GameObject target)
        {
            if (!bianfus.Contains(target))
            {
                target.GetComponent<Animator>().speed = 0;
            }

            Debug.Log("一个敌人已经跑了一半");

        }

        public void AEnemyArrived(GameObject target)
        {
            UnityEngine.Debug.Log("一个敌人已经到达了目的地");
            
        }

        /// <summary>
        /// Handles the character reaching the end of its move: choosing stops, isArrived makes
        /// every pending attack or hit callback return early, and the round is lost.
        /// </summary>
        public void OnEndMove()
        {
            this.SetCannotChoice();
            isArrived = true;
            // Setting health to -1 means OnAnswerError lowers it to -2, so no heart index is used
            // and its loss branch (health <= 0) runs.
            health = -1;
            // Detaches any pending attack callback so an attack still in progress does not resume
            // the idle loop or launch the effect.
            if (yaliGongjiEvent!=null)
            {
                yaliAnimationState.Complete -= yaliGongjiEvent;
            }

            // The character is reset to its setup pose with its tracks cleared before the one-shot
            // failure clip "shibai" is played.
            SetDefaultSpineAnimation(yali_spine);

            SingletonMono<SoundMgr>.Instance.PlayClip("T19L2YaliBeiGongji", false, 1f);
            yaliAnimationState.SetAnimation(0, "shibai", false);
            OnAnswerError();


        }

        /// <summary>
        /// Starts the round named by gameLayer; after the prologue, or after OnAnswerCorrect
        /// advances gameLayer, this is the call that actually builds the next round's bats.
        /// </summary>
        public void OnEndEnter()
        {
            if (gameLayer == 1)
            {
                StartGame1();
            }

            if (gameLayer == 2)
            {
                StartGame2();
            }

            if (gameLayer == 3)
            {
                StartGame3();
            }
        }

       

        /// <summary>
        /// Plays the character's entrance in its Animator; while isPrologue stays true, Update and
        /// click handlers ignore input.
        /// </summary>
        private void prologue()
        {
            yali_spine.GetComponent<Animator>().Play("enter");
        }

        /// <summary>
        /// Registers a click handler for a bat; a click counts only when the game is not paused,
        /// choosing is enabled and no prologue is running.
        /// </summary>
        public void AddClickEvent(GameObject g)
        {
            g.AddClickEvent().OnClick(() =>
            {
                
                bool flag = false;
                if (isPause)
                {
                    flag = true;
                }

                if (!canChoice)
                    flag = true;

                if (flag)
                    return;
                if (isPrologue)
                    return;

                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                // A click also updates the navigation anchor and cursor, so keyboard movement
                // afterwards starts from the clicked bat.
                lastCheck = g;
                currentChoiceTarget = g;
                HightLightTarget(g, false);
                // Clicks disable further choosing at once, unlike Enter, and the answer is
                // evaluated 0.2 seconds later; RestartGame enables choosing again.
                SetCannotChoice();
                DelayDo(()=>{OnChoiceGame1(g);},0.2f);
                
            });
        }
        /// <summary>
        /// Builds round 1, where the smallest remaining number must be picked each time; rounds 2
        /// and 3 repeat the same steps with different number ranges, clips and movement states.
        /// </summary>
        public void StartGame1()
        {
            isPlayingMovie = false;
            // Clears choices queued during the previous round so they cannot be replayed against
            // the new bats.
            choiceBianfuQueues = new List<GameObject>();

            // Unfreezes the character in case the previous round stopped its Animator at speed 0.
            yali_spine.GetComponent<Animator>().speed = 1;
            this.isArrived = false;
            aixin.transform.localPosition = new Vector3(513, 310, 0);
            healthIcons = new List<GameObject>() { aixin1_spine, aixin2_spine, aixin3_spine };
            foreach (var go in healthIcons)
            {
                go.SetActive(true);
                go.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
            }
            
            // Resets the fade value on the template materials, since a loss tweens _UseAlpha up to
            // 1 and back.
            bianfu_spine.GetComponent<SkeletonGraphic>().material.SetFloat("_UseAlpha", 0);
            bianfu_spine.transform.Find("shuzi").GetComponent<Image>().material.SetFloat("_UseAlpha", 0);
            this.health = 3;
            // Builds five strictly increasing numbers, each 1 to 4 above the one before: for
            // example, c=3 then 5, 6, 10, 12. The range is 1..20, and the values are distinct,
            // which the number-keyed removal in OnChoiceGame1 depends on.
            int c = UnityEngine.Random.Range(1, 5);
            int d = UnityEngine.Random.Range(c + 1, c + 5);
            int e = UnityEngine.Random.Range(d + 1, d + 5);
            int f = UnityEngine.Random.Range(e + 1, e + 5);
            int g = UnityEngine.Random.Range(f + 1, f + 5);
            randomNumbers = new List<int>();
            randomNumbers.Add(c);
            randomNumbers.Add(d);
            randomNumbers.Add(e);
            randomNumbers.Add(f);
            randomNumbers.Add(g);
            // Five swaps of two random positions mix the display order; the two indices can
            // coincide, in which case a swap changes nothing.
            for (int i = 0; i < 5; i++)
            {
                int swapIndexA = UnityEngine.Random.Range(0, this.randomNumbers.Count);
                int swapIndexB = UnityEngine.Random.Range(0, this.randomNumbers.Count);
                int tempForSwap = this.randomNumbers[swapIndexA];
                this.randomNumbers[swapIndexA] = this.randomNumbers[swapIndexB];
                this.randomNumbers[swapIndexB] = tempForSwap;
            }

            // Instruction replay stays off until AfterGameInit turns it on again.
            isReIntroduce = false;
            introduceString = "PrimaryIntroduceT19L2_1";
            PauseTip();
            PlaySoundDetal();
            float delayTime = 1;
            // On the very first call the method stops here after starting the prologue, and none
            // of the bats for this round are created.
            if (playPrologue)
            {
                playPrologue = false;
                isPrologue = true;
                prologue();
                return;
            }

            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);
            isPrologue = false;

            // Creates five fresh bats from the template under bianfusRoot; the list is replaced,
            // and bats from earlier rounds are not reused.
            this.bianfus = new List<GameObject>();
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));

            foreach (var items in bianfus)
            {
                AddClickEvent(items);
            }
            this.bianfuAndIDsMap = new Dictionary<GameObject, int>();

            for (int i = 0; i < this.bianfus.Count; i++)
            {
                GameObject main = this.bianfus[i];
                // Names "1".."5" select the matching "fei" flight state here and the timings of
                // the fired ball after a wrong answer.
                main.name = (i + 1).ToString();
                Animator animator = main.GetComponent<Animator>();
                animator.enabled = true;
                animator.Play("fei" + (i + 1));
                // Bat i shows randomNumbers[i] as it stood after shuffling; the map keeps that
                // number even after the list shrinks through removals.
                this.bianfuAndIDsMap.Add(main, this.randomNumbers[i]);
                Texture2D tex = this.numberTextures[this.randomNumbers[i]];


                // The number sprite is made from the whole texture with a centered pivot, and
                // SetNativeSize sizes the Image to the texture's pixel size.
                var img = main.GetComponentInChildren<Image>();
                img.sprite =
                    Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                        new Vector2(0.5f, 0.5f));
                img.SetNativeSize();
            }

            // Changes the bats' draw order among their siblings, which in UI decides what is drawn
            // on top: bat 1 is moved just after bat 2, and bats 3 and 4 are moved to bat 0's
            // current position, so they are drawn before it.
            this.bianfus[1].transform.SetSiblingIndex(this.bianfus[2].transform.GetSiblingIndex() + 1);
            this.bianfus[3].transform.SetSiblingIndex(this.bianfus[0].transform.GetSiblingIndex());
            this.bianfus[4].transform.SetSiblingIndex(this.bianfus[0].transform.GetSiblingIndex());

            // After one second the bats' idle sound loops, the character starts its "move1" path,
            // the bats become the only navigation targets under layer 1, and AfterGameInit(1)
            // places the cursor and enables choosing.
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L2BianfuDaiji",true,1f);
                this.yali_spine.GetComponent<Animator>().Play("move1");
                this.toShowList = new List<GameObject>();
                this.toShowList.AddRange(this.bianfus.ToArray());
                InitLayerChecks();
                var bans = new List<GameObject>();

                bans.AddRange(this.bianfus.ToArray());
                AddCheckTargets(bans, 1);
                this.AfterGameInit(1);
            }, delayTime);
        }

        /// <summary>
        /// Builds round 2 the same way as round 1, but plays the second instruction clip and
        /// "move2"; OnChoiceGame1 expects the largest remaining number first in this round.
        /// </summary>
        public void StartGame2()
        {
            Debug.Log("startgame2");
            isPlayingMovie = false;
            choiceBianfuQueues = new List<GameObject>();

            yali_spine.GetComponent<Animator>().speed = 1;
            this.isArrived = false;
            aixin.transform.localPosition = new Vector3(513, 310, 0);
            healthIcons = new List<GameObject>() { aixin1_spine, aixin2_spine, aixin3_spine };
            foreach (var go in healthIcons)
            {
                go.SetActive(true);
                go.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }

            bianfu_spine.GetComponent<SkeletonGraphic>().material.SetFloat("_UseAlpha", 0);
            bianfu_spine.transform.Find("shuzi").GetComponent<Image>().material.SetFloat("_UseAlpha", 0);
            this.health = 3;
            // Same generation rule as round 1: five distinct increasing numbers in 1..20, each 1
            // to 4 above the last.
            int c = UnityEngine.Random.Range(1, 5);
            int d = UnityEngine.Random.Range(c + 1, c + 5);
            int e = UnityEngine.Random.Range(d + 1, d + 5);
            int f = UnityEngine.Random.Range(e + 1, e + 5);
            int g = UnityEngine.Random.Range(f + 1, f + 5);
            randomNumbers = new List<int>();
            randomNumbers.Add(c);
            randomNumbers.Add(d);
            randomNumbers.Add(e);
            randomNumbers.Add(f);
            randomNumbers.Add(g);


            for (int i = 0; i < 5; i++)
            {
                int swapIndexA = UnityEngine.Random.Range(0, this.randomNumbers.Count);
                int swapIndexB = UnityEngine.Random.Range(0, this.randomNumbers.Count);
                int tempForSwap = this.randomNumbers[swapIndexA];
                this.randomNumbers[swapIndexA] = this.randomNumbers[swapIndexB];
                this.randomNumbers[swapIndexB] = tempForSwap;
            }

            isReIntroduce = false;
            introduceString = "PrimaryIntroduceT19L2_2";
            PauseTip();
            PlaySoundDetal();
            float delayTime = 1;
            if (playPrologue)
            {
                playPrologue = false;
                isPrologue = true;
                prologue();
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);

            isPrologue = false;

            this.bianfus = new List<GameObject>();
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            foreach (var items in bianfus)
            {
                AddClickEvent(items);
            }
            this.bianfuAndIDsMap = new Dictionary<GameObject, int>();

            for (int i = 0; i < this.bianfus.Count; i++)
            {
                GameObject main = this.bianfus[i];
                main.name = (i + 1).ToString();
                Animator animator = main.GetComponent<Animator>();
                animator.enabled = true;
                animator.Play("fei" + (i + 1));
                this.bianfuAndIDsMap.Add(main, this.randomNumbers[i]);
                Texture2D tex = this.numberTextures[this.randomNumbers[i]];


                var img = main.GetComponentInChildren<Image>();
                img.sprite =
                    Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                        new Vector2(0.5f, 0.5f));
                img.SetNativeSize();
            }

            this.bianfus[1].transform.SetSiblingIndex(this.bianfus[2].transform.GetSiblingIndex() + 1);
            this.bianfus[3].transform.SetSiblingIndex(this.bianfus[0].transform.GetSiblingIndex());
            this.bianfus[4].transform.SetSiblingIndex(this.bianfus[0].transform.GetSiblingIndex());

            // As in round 1, but the character plays "move2" and AfterGameInit receives layer 2.
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L2BianfuDaiji",true,1f);
                this.yali_spine.GetComponent<Animator>().Play("move2");
                this.toShowList=new List<GameObject>();
                this.toShowList.AddRange(this.bianfus.ToArray());
                InitLayerChecks();
                var bans = new List<GameObject>();

                bans.AddRange(this.bianfus.ToArray());
                AddCheckTargets(bans, 1);
                this.AfterGameInit(2);
            }, delayTime);
        }

        /// <summary>
        /// Builds round 3 with numbers close together; the pick order, like round 1, is smallest
        /// first.
        /// </summary>
        public void StartGame3()
        {
            Debug.Log("startgame3");
            isPlayingMovie = false;
            choiceBianfuQueues = new List<GameObject>();

            yali_spine.GetComponent<Animator>().speed = 1;
            this.isArrived = false;
            aixin.transform.localPosition = new Vector3(513, 310, 0);
            healthIcons = new List<GameObject>() { aixin1_spine, aixin2_spine, aixin3_spine };
            foreach (var go in healthIcons)
            {
                go.SetActive(true);
                go.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }

            bianfu_spine.GetComponent<SkeletonGraphic>().material.SetFloat("_UseAlpha", 0);
            bianfu_spine.transform.Find("shuzi").GetComponent<Image>().material.SetFloat("_UseAlpha", 0);
            this.health = 3;

            // c is 10 or 11, and each next value is 1 or 2 higher: for example, 11, 12, 14, 15,
            // 17. The largest possible value is 19, which is still a key in numberTextures.
            int c = UnityEngine.Random.Range(10, 12);
            int d = UnityEngine.Random.Range(c + 1, c + 3);
            int e = UnityEngine.Random.Range(d + 1, d + 3);
            int f = UnityEngine.Random.Range(e + 1, e + 3);
            int g = UnityEngine.Random.Range(f + 1, f + 3);
            randomNumbers = new List<int>();

            randomNumbers.Add(c);
            randomNumbers.Add(d);
            randomNumbers.Add(e);
            randomNumbers.Add(f);
            randomNumbers.Add(g);


            for (int i = 0; i < 5; i++)
            {
                int swapIndexA = UnityEngine.Random.Range(0, this.randomNumbers.Count);
                int swapIndexB = UnityEngine.Random.Range(0, this.randomNumbers.Count);
                int tempForSwap = this.randomNumbers[swapIndexA];
                this.randomNumbers[swapIndexA] = this.randomNumbers[swapIndexB];
                this.randomNumbers[swapIndexB] = tempForSwap;
            }

            isReIntroduce = false;
            // Round 3 plays the same instruction clip name as round 1.
            introduceString = "PrimaryIntroduceT19L2_1";
            PauseTip();
            PlaySoundDetal();
            float delayTime = 1;
            if (playPrologue)
            {
                playPrologue = false;
                isPrologue = true;
                prologue();
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);
            isPrologue = false;

            this.bianfus = new List<GameObject>();
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            this.bianfus.Add(GameObject.Instantiate(bianfu_spine, bianfusRoot.transform));
            foreach (var items in bianfus)
            {
                AddClickEvent(items);
            }
            this.bianfuAndIDsMap = new Dictionary<GameObject, int>();

            for (int i = 0; i < this.bianfus.Count; i++)
            {
                GameObject main = this.bianfus[i];
                main.name = (i + 1).ToString();
                Animator animator = main.GetComponent<Animator>();
                animator.enabled = true;
                animator.Play("fei" + (i + 1));
                this.bianfuAndIDsMap.Add(main, this.randomNumbers[i]);
                Texture2D tex = this.numberTextures[this.randomNumbers[i]];


                var img = main.GetComponentInChildren<Image>();
                img.sprite =
                    Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                        new Vector2(0.5f, 0.5f));
                img.SetNativeSize();
            }

            this.bianfus[1].transform.SetSiblingIndex(this.bianfus[2].transform.GetSiblingIndex() + 1);
            this.bianfus[3].transform.SetSiblingIndex(this.bianfus[0].transform.GetSiblingIndex());
            this.bianfus[4].transform.SetSiblingIndex(this.bianfus[0].transform.GetSiblingIndex());

            // As in round 1, but the character plays "move3" and AfterGameInit receives layer 3.
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L2BianfuDaiji", true, 1f);
                this.yali_spine.GetComponent<Animator>().Play("move3");
                this.toShowList=new List<GameObject>();
                this.toShowList.AddRange(this.bianfus.ToArray());
                InitLayerChecks();
                var bans = new List<GameObject>();
                bans.AddRange(this.bianfus.ToArray());
                AddCheckTargets(bans, 1);
                this.AfterGameInit(3);
            }, delayTime);
        }

        /// <summary>
        /// Runs each frame: it syncs the cursor with pause, keeps the instruction replay and hint
        /// timers, and turns arrow keys and Enter into navigation and choices.
        /// </summary>
        private void Update()
        {
            // While paused the cursor is hidden and nothing else runs; on resume it is shown again
            // and its animation restarted.
            if (GetPause())
            {
                if (currentCursor != null)
                {
                    if (currentCursor.activeSelf)
                    {
                        currentCursor.SetActive(false);
                    }
                }

                return;
            }
            else
            {
                if (currentCursor != null)
                {
                    if (!currentCursor.activeSelf)
                    {
                        currentCursor.SetActive(true);
                        currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    }
                }
            }
            if (isPrologue)
                return;
            if (this.isGameStart)
            {
                // Time is only counted after NextGame has run once.
                timerCount += Time.deltaTime;
                if (this.isReIntroduce)
                {
                    this.reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 instead of zeroing keeps the overshoot: for example, 10.03
                    // becomes 0.03, so replays stay 10 seconds apart.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);

                    }


                }
            }
            
            if (this.canChoice)
            {
                
                // Directions add up, so Up and Right in the same frame give (1, 1, 0), which
                // GetNextInputObject normalizes to a diagonal.
                Vector3 inputDirection = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    inputDirection += Vector3.up;
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    inputDirection += Vector3.down;
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    inputDirection += Vector3.right;
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    inputDirection += Vector3.left;
                }

                if (inputDirection != Vector3.zero)
                {
                    // Navigation moves to the nearest bat in the pressed direction, or stays on
                    // the current one if none qualifies.
                    GameObject target = GetNextInputObject(inputDirection);
                    this.currentChoiceTarget = target;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(target);
                }

                // Enter does not disable choosing, so while an answer is still animating the
                // choice is queued and replayed later by OnAnswerCorrect or OnAnswerError.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    if (choiceBianfuQueues == null)
                    {
                        choiceBianfuQueues = new List<GameObject>();
                    }
                    if (isPlayingMovie)
                    {
                        // The same bat is queued only once in a row: pressing Enter twice on bat
                        // "3" during one animation adds it once.
                        if (lastChoiceBianfuTarget != currentChoiceTarget)
                        {
                            lastChoiceBianfuTarget = currentChoiceTarget;
                            choiceBianfuQueues.Add(currentChoiceTarget);
                        }
                    }
                    else
                    {
                        // With no animation running, the current bat is answered at once.
                        PauseTip();
                        lastChoiceBianfuTarget = currentChoiceTarget;
                        OnChoiceGame1(this.currentChoiceTarget);
                    }

                }
            }
            // The hint fires once per ReTip, after tipMaxTime seconds (10 by default) and only
            // while the base isTips flag is set.
            if (this.tip)
            {
                if (!doTip)
                {
                    this.tipCurrentTime += Time.deltaTime;
                    if (this.isTips)
                        if (this.tipCurrentTime >= this.tipMaxTime)
                        {
                            this.doTip = true;
                            DoTipContent();
                        }
                }
            }

        }


        /// <summary>
        /// Stops the hint timer and clears the hint; ReTip has to run before a hint can fire again.
        /// </summary>
        public void PauseTip()
        {
            this.tip = false;
            this.doTip = false;
            this.tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Restarts the hint countdown from zero.
        /// </summary>
        public void ReTip()
        {
            this.tipCurrentTime = 0;
            this.doTip = false;
            this.tip = true;
        }

        /// <summary>
        /// Judges one picked bat and starts its animation chain; every round uses this method, and
        /// the result reaches OnAnswerCorrect or OnAnswerError only when the Spine animations
        /// complete.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            isPlayingMovie = true;
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            this.isReIntroduce = false;
            this.reIntroduceTime = 0;
            // The bat's number comes from the map filled when the bats were created; a bat not in
            // the map throws here.
            int number = this.bianfuAndIDsMap[currentChoiceTarget];
            bool isCorrect = true;

            // Rounds 1 and 3 accept only the smallest remaining number: with {4, 7, 9} left,
            // picking 4 passes, while picking 7 fails because 4 < 7.
            if (this.gameLayer == 1)
            {
                for (int i = 0; i < this.randomNumbers.Count; i++)
                {
                    if (this.randomNumbers[i] < number)
                    {
                        isCorrect = false;
                        break;
                    }
                }
            }

            // Round 2 accepts only the largest remaining number: with {4, 7, 9} left, only 9
            // passes.
            if (this.gameLayer == 2)
            {
                for (int i = 0; i < this.randomNumbers.Count; i++)
                {
                    if (this.randomNumbers[i] > number)
                    {
                        isCorrect = false;
                        break;
                    }
                }
            }

            if (this.gameLayer == 3)
            {
                for (int i = 0; i < this.randomNumbers.Count; i++)
                {
                    if (this.randomNumbers[i] < number)
                    {
                        isCorrect = false;
                        break;
                    }
                }
            }

            // Removing the number at once means the next queued choice is judged against the
            // shrunken list, even before this bat's animation ends.
            if (isCorrect)
            {
                this.randomNumbers.Remove(number);
            }
            
            if (isCorrect)
            {

                SingletonMono<SoundMgr>.Instance.PlayClip("T19L2YaliGongji", false, 1f);
                // Runs when the character's attack clip ends: it returns the character to its idle
                // loop and, unless the round already ended, fires the effect at the bat.
                this.yaliGongjiEvent = (v) =>
                {
                    this.yaliAnimationState.Complete -= this.yaliGongjiEvent;
                    yaliAnimationState.SetAnimation(0, "daiji", true);
                    if (this.isArrived)
                    {
                        return;
                    }

                    // The effect starts 200 local units above the character and moves to the bat
                    // over 0.5 seconds with an OutExpo ease.
                    yali_gongji_texiao.transform.position = this.yali_spine.transform.position;
                    yali_gongji_texiao.transform.localPosition += new Vector3(0, 200, 0);
                    yali_gongji_texiao.SetActive(true);
                    yali_gongji_texiao.transform.DOMove(currentChoiceTarget.transform.position, 0.5f).SetEase(Ease.OutExpo).OnComplete(
                        () =>
                        {
                            yali_gongji_texiao.SetActive(false);
                            if (this.isArrived)
                            {
                                return;
                            }
                            var g = currentChoiceTarget;
                            if (isCorrect)
                            {
                                if (this.isArrived)
                                {
                                    return;
                                }

                                // Once no numbers remain, the looping idle sound of the bats is
                                // stopped.
                                if (this.randomNumbers.Count == 0)
                                {
                                    SingletonMono<SoundMgr>.Instance.StopClip("T19L2BianfuDaiji");
                                }
                                Spine.AnimationState.TrackEntryDelegate trackEntryDelegate = null;
                                // Runs when the bat's correct-answer clip ends: it removes the bat
                                // from the queue, moves the cursor on if this bat was the current
                                // target, reports the correct answer and destroys the bat.
                                trackEntryDelegate = (v1) =>
                                {
                                    g.GetComponent<SkeletonGraphic>().AnimationState.Complete -= trackEntryDelegate;
                                    if (choiceBianfuQueues != null)
                                    {
                                        // The queue may hold this bat more than once if other bats
                                        // were queued in between, so every copy is removed.
                                        choiceBianfuQueues.RemoveAll((obj) => { return obj == g; });
                                    }
                                    if (g == this.currentChoiceTarget)
                                    {
                                        // The nearest remaining bat becomes the new target and the
                                        // destroyed one leaves the navigation list; when it was
                                        // the last bat the target becomes null.
                                        var target = GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(currentChoiceTarget);
                                        this.lastCheck = target;
                                    }
                                    this.OnAnswerCorrect();

                                    GameObject.Destroy(g);
                                };
                                SingletonMono<SoundMgr>.Instance.PlayClip("T19L2BianfuZhengque", false, 0.3f);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T19L2BianfuJiao", false, 1f);
                                // The callback is attached to this track entry, so it runs once,
                                // when "huidazhengque" finishes.
                                g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete +=
                                    trackEntryDelegate;
                            }

                        });
                };
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L2YaliGongji", false, 1f);
                // Starting "gongji" on track 0 replaces whatever the character was playing; its
                // completion triggers yaliGongjiEvent.
                var entry = this.yaliAnimationState.SetAnimation(0, "gongji", false);
                entry.Complete += this.yaliGongjiEvent;
            }

            else
            {
                // Wrong pick: the bat plays its wrong-answer clip, then throws a copy of its "qiu"
                // child at the character, which plays a hit clip and ends in OnAnswerError.
                var g = currentChoiceTarget;
                Spine.AnimationState.TrackEntryDelegate trackEntryDelegate = null;
                trackEntryDelegate = (v) =>
                {
                    if (this.isArrived)
                    {
                        return;
                    }

                    // A clone of the bat's "qiu" child is thrown, so the original stays available
                    // for later wrong answers; the clone is destroyed when its tween ends.
                    var qiu = GameObject.Instantiate(g.transform.Find("qiu"), g.transform);
                    qiu.gameObject.SetActive(true);


                    // The ball flies to a point 2 world units above the character.
                    var target = this.yali_spine.transform.position + new Vector3(0, 2, 0);

                    float dotweenTime = 1;
                    float delayTime = 0.6f;
                    // Flight time and hit delay depend on the bat's name: bats "1" and "4" fly for
                    // 1 second with the hit at 0.5 seconds, the others for 0.5 seconds with the
                    // hit at 0.2 seconds.
                    if (g.name == "1")
                    {
                        dotweenTime = 1;
                        delayTime = 0.5f;
                    }
                    else if (g.name == "2")
                    {
                        dotweenTime = 0.5f;
                        delayTime = 0.2f;
                    }
                    else if (g.name == "3")
                    {
                        dotweenTime = 0.5f;
                        delayTime = 0.2f;
                    }
                    else if (g.name == "4")
                    {
                        dotweenTime = 1;
                        delayTime = 0.5f;
                    }
                    else
                    {
                        dotweenTime = 0.5f;
                        delayTime = 0.2f;
                    }
                    qiu.DOMove(target, dotweenTime).SetEase(Ease.OutExpo).OnComplete(() =>
                    {
                        GameObject.Destroy(qiu.gameObject);
                    });

                    // The character's hit reaction starts after delayTime, independent of the ball
                    // tween, and is skipped if the round already ended.
                    DelayDo(() =>
                    {
                        if (this.isArrived)
                        {
                            return;
                        }

                        Spine.AnimationState.TrackEntryDelegate trackEntryDelegate1 = null;
                        // When "beigongji" finishes, the character returns to its idle loop and
                        // the error is counted through OnAnswerError.
                        trackEntryDelegate1 = (v1) =>
                        {
                            this.yaliAnimationState.Complete -= trackEntryDelegate1;
                            yaliAnimationState.SetAnimation(0, "daiji", true);
                            OnAnswerError();

                        };
                        SingletonMono<SoundMgr>.Instance.PlayClip("T19L2YaliBeiGongji", false, 1f);

                        var beAttackedEntry = yaliAnimationState.SetAnimation(0, "beigongji", false);
                        beAttackedEntry.Complete += trackEntryDelegate1;


                    }, delayTime);

                    // The bat goes back to its idle loop right after launching the ball.
                    g.GetComponent<SkeletonGraphic>().AnimationState.Complete -= trackEntryDelegate;
                    g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
                };
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L2BianfuCuowu", false, 1f);
                // The wrong-answer chain starts only when this clip completes.
                var entry = g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                entry.Complete += trackEntryDelegate;
            }
            
            
           
        }

        /// <summary>
        /// Only turns choosing off; rounds 2 and 3 are also judged by OnChoiceGame1.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            this.SetCannotChoice();
        }

        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            this.SetCannotChoice();
        }

        /// <summary>
        /// Clearing currentCursor also stops Update from showing the cursor again after a pause.
        /// </summary>
        public void HideAllCursor()
        {
           
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Called after each correctly picked bat is destroyed: while numbers remain it continues
        /// the round, otherwise it finishes the round.
        /// </summary>
        public void OnAnswerCorrect()
        {
            isPlayingMovie = false;
            StopSoundDetal();
            // Bats remain, so the next queued choice is replayed, or, with nothing queued, the
            // round resumes through RestartGame.
            if (randomNumbers.Count > 0)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();

                if (choiceBianfuQueues != null)
                {
                    if (choiceBianfuQueues.Count > 0)
                    {
                        bool flag = false;
                        // The index only advances by removal: null entries, which include
                        // destroyed bats, are dropped, and the first live bat is taken out and
                        // answered.
                        for (int i = 0; i < choiceBianfuQueues.Count;)
                        {
                            if (choiceBianfuQueues[i] != null)
                            {
                                var target = choiceBianfuQueues[i];
                                choiceBianfuQueues.RemoveAt(i);
                                PauseTip();
                                if (gameLayer == 1)
                                {
                                    OnChoiceGame1(target);
                                }
                                else if (gameLayer == 2)
                                {
                                    OnChoiceGame1(target);
                                }
                                else if (gameLayer == 3)
                                {
                                    OnChoiceGame1(target);
                                }

                                flag = true;
                                break;
                            }
                            else
                            {
                                choiceBianfuQueues.RemoveAt(i);
                            }
                        }

                        if (!flag)
                        {
                            RestartGame();
                        }
                            
                    }
                    else
                    {
                        RestartGame();
                    }
                }
                else
                {
                    RestartGame();
                }
                return;
            }

            // All bats are cleared: the cursor goes away and the character freezes where it
            // stands.
            HideAllCursor();
            yali_spine.GetComponent<Animator>().speed = 0;
            // PK mode records a win for NextGame to report; otherwise the correct count rises.
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                this.currectCount++;
                ReAnswer = false;
            }
            // One second later the tick is shown, and 2.5 seconds after the start the next step is
            // decided.
            float onBianfuTime = 1;
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(this.ox_spine, () =>
                {
                    this.ox_spine.GetComponent<Animator>().Play("dui");
                });
            }, onBianfuTime);
            float oxTime = 1.5f;
            DelayDo(() =>
            {
                if (gameLayer + 1 <= 3 && !isPKModel)
                {
                    DoGameFadeOut();
                }
                
                float oxFadeTime = 1;
                DelayDo(() =>
                {
                    // Outside PK in rounds 1 and 2, gameLayer moves up and the character plays
                    // "fade"; the new round is built later by OnEndEnter. After round 3, or in PK,
                    // NextGame sends the score or reports the result.
                    if (gameLayer < 3 && !isPKModel)
                    {
                        gameLayer++;
                        yali_spine.GetComponent<Animator>().Play("fade");
                        yali_spine.GetComponent<Animator>().speed = 1;
                    }
                    else
                    {
                        NextGame();
                    }
                }, oxFadeTime);
            }, onBianfuTime + oxTime);
        }

        public void DoGameFadeOut()
        {
            if (this.gameLayer == 1)
            {
               
            }

            if (this.gameLayer == 2)
            {
                
            }

            if (this.gameLayer == 3)
            {
                
            }
            
        }
        /// <summary>
        /// Called after each wrong answer and when the character arrives: it costs one life, shows
        /// the cross, and either ends the round as lost or lets the round go on.
        /// </summary>
        public void OnAnswerError()
        {
            isPlayingMovie = false;
            // The heart at the new health index is played away: for example, health 3 becomes 2
            // and healthIcons[2] (the third heart) plays "xiaoshi".
            this.health--;
            if (this.health >= 0)
            {
                healthIcons[this.health].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"xiaoshi",false);
            }
            StopSoundDetal();
            // In PK a single wrong answer sets the loss; NextGame then reports it, because PK
            // rounds are not resumed.
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                this.errorCount++;
                ReAnswer = true;
            }

            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(this.ox_spine, () =>
            {
                this.ox_spine.GetComponent<Animator>().Play("cuo");
            });

            // Out of lives: the cursor is hidden, the character freezes, the bat template
            // materials fade, every bat is destroyed after one second, and the red screen plays.
            if (this.health <= 0)
            {
                HideAllCursor();
                this.yali_spine.GetComponent<Animator>().speed = 0;

                var m1 = bianfu_spine.GetComponent<SkeletonGraphic>().material;
                var m2 = bianfu_spine.transform.Find("shuzi").GetComponent<Image>().material;
                var x = 0f;
                // Tweens x from 0 to 1 over 0.5 seconds and back again (two yoyo loops), copying
                // each value into _UseAlpha of both template materials.
                DOTween.To(() => x, (v) => x = v, 1, 0.5f).OnUpdate(() =>
                {
                    
                    m1.SetFloat("_UseAlpha", x);
                    m2.SetFloat("_UseAlpha", x);
                }).SetLoops(2, LoopType.Yoyo);

                // Bats already destroyed compare equal to null and are skipped.
                foreach (var main in bianfus)
                {
                    if (main != null)
                    {
                        DelayDo(() =>
                        {
                            Destroy(main);
                        }, 1);
                    }
                }

                this.redScreen.SetActive(true);
                this.redScreen.GetComponent<Animator>().Play("red");


            }
            else
            {
                // With lives left outside PK, a queued choice is answered next and the method
                // returns before scheduling NextGame.
                if (choiceBianfuQueues != null)
                {
                    if (choiceBianfuQueues.Count > 0 && !isPKModel)
                    {
                        bool flag = false;
                        for (int i = 0; i < choiceBianfuQueues.Count;)
                        {
                            if (choiceBianfuQueues[i] != null)
                            {
                                var target = choiceBianfuQueues[i];
                                choiceBianfuQueues.RemoveAt(i);
                                PauseTip();
                                if (gameLayer == 1)
                                {
                                    OnChoiceGame1(target);
                                }
                                else if (gameLayer == 2)
                                {
                                    OnChoiceGame1(target);
                                }
                                else if (gameLayer == 3)
                                {
                                    OnChoiceGame1(target);
                                }

                                flag = true;
                                break;
                            }
                            else
                            {
                                choiceBianfuQueues.RemoveAt(i);
                            }
                        }

                        if (flag)
                            return;
                    }
                }
            }

            // Waits one second before moving on, or two seconds in PK mode, where choosing is also
            // turned off before NextGame reports the result.
            float gogo = 1;
            if (isPKModel)
            {
                gogo = 2;

            }
            DelayDo(() =>
            {
                if (isPKModel)
                {
                    SetCannotChoice();
                }
                NextGame();
            }, gogo);
        }

        private void DoTipContent()
        {
            if (this.gameLayer == 1)
            {
               
            }

            if (this.gameLayer == 2)
            {
                
            }

            if (this.gameLayer == 3)
            {
                
            }

            Debug.Log("do tip content");
        }

        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }

        /// <summary>
        /// canChoice gates clicks and all of Update's arrow-key and Enter handling.
        /// </summary>
        public void SetCanChoice()
        {
            this.canChoice = true;
        }

        public void SetCannotChoice()
        {
            this.canChoice = false;
        }

        /// <summary>
        /// Resets a Spine object to its setup pose and removes all animation tracks, but only once
        /// its skeleton exists.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic sg = g.GetComponent<SkeletonGraphic>();
            if (sg.Skeleton != null)
            {
                sg.Skeleton.SetToSetupPose();
                sg.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Set on the first NextGame call in PK mode, so later calls report a result instead of
        /// starting another round.
        /// </summary>
        private bool playedPK;
        /// <summary>
        /// Holds the current round's bats in creation order; AfterGameInit starts the cursor on
        /// index 1.
        /// </summary>
        private List<GameObject> toShowList;

        /// <summary>
        /// Bat under the cursor, which Enter answers; it is updated by navigation, clicks,
        /// HightLightTarget and the success callback.
        /// </summary>
        private GameObject currentChoiceTarget;

        /// <summary>
        /// Returns whether the game mode is PK; on that path it also stores the PK round index in
        /// pkRound for NextGame.
        /// </summary>
        private bool IsPKMode()
        {
            bool isPK = false;

            if (!isPK)
            {
                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Pk:
                        {
                            pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                            return true;
                        }
                    default:
                        return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Cursor shown by HightLightTarget; null after HideAllCursor.
        /// </summary>
        private GameObject currentCursor;

        /// <summary>
        /// Records g's local position the first time g is seen and hands it to a new DelayPlayer
        /// added to g, so each call adds another DelayPlayer component.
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
            var dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Set by OnEndMove when the character reaches its goal; attack and hit callbacks check it
        /// and stop, and each StartGame method clears it.
        /// </summary>
        private bool isArrived;
        /// <summary>
        /// Blocks input and timers while the character's entrance runs.
        /// </summary>
        private bool isPrologue;

        /// <summary>
        /// Live bats of the current round; entries can turn null once destroyed.
        /// </summary>
        private List<GameObject> bianfus;
        /// <summary>
        /// Number each bat shows, filled when the round is created and read by OnChoiceGame1.
        /// </summary>
        private Dictionary<GameObject, int> bianfuAndIDsMap;

        /// <summary>
        /// Numbers still to be picked; a correct answer removes one, and an empty list means the
        /// round is cleared.
        /// </summary>
        private List<int> randomNumbers;

        /// <summary>
        /// Heart icons in order; OnAnswerError uses the remaining health as the index of the next
        /// heart to remove.
        /// </summary>
        private List<GameObject> healthIcons;


        /// <summary>
        /// Turns the 10-second instruction replay in Update on or off; reIntroduceTime holds the
        /// seconds since the last replay.
        /// </summary>
        private bool isReIntroduce;
        private float reIntroduceTime;

        private Canvas canvas;

        /// <summary>
        /// Set by the first NextGame call; until then Update counts no time.
        /// </summary>
        private bool isGameStart;


        /// <summary>
        /// Choices made with Enter while an answer was animating, replayed one at a time after each
        /// result.
        /// </summary>
        private List<GameObject> choiceBianfuQueues;

        /// <summary>
        /// Last bat answered or queued with Enter, used to skip queuing the same bat twice in a
        /// row.
        /// </summary>
        private GameObject lastChoiceBianfuTarget;
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Attack-completion callback kept in a field so OnEndMove and the callback itself can
        /// detach it.
        /// </summary>
        Spine.AnimationState.TrackEntryDelegate yaliGongjiEvent;

        private bool canChoice;
        private int pkRound;
        private bool isPKModel;

        /// <summary>
        /// Navigation targets grouped by layer number; every round registers its bats under layer
        /// 1.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;

        void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();

        }

        /// <summary>
        /// Registers each object under the given layer through AddCheckTarget.
        /// </summary>
        void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var go in gameObjects)
            {
                AddCheckTarget(go, layer);
            }
        }

        /// <summary>
        /// Creates the layer's list on first use and ignores an object already in it, so no target
        /// is listed twice.
        /// </summary>
        void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            if (!inputLayerChecks[layer].Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer list that contains it and stops there.
        /// </summary>
        void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(gameObject))
                {
                    inputLayerChecks[layer].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// Navigation anchor: directions and distances are measured from this object.
        /// </summary>
        private GameObject lastCheck;

        /// <summary>
        /// Finds the registered object in the current layer closest to lastCheck, excluding
        /// lastCheck and destroyed entries, by comparing squared distances.
        /// </summary>
        GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var lst = inputLayerChecks[currentLayer];
            float minDistance = float.MaxValue;
            GameObject target = null;
            // With one entry left, that entry is the current bat, so there is nothing to move to
            // and null is returned.
            if (lst.Count == 1)
            {
                return null;
            }
            foreach (var go in lst)
            {
                if (go != null)
                {
                    if (go != lastCheck)
                    {
                        Vector3 distance = go.transform.position - lastCheck.transform.position;
                        float mag = Vector3.SqrMagnitude(distance);
                        if (mag < minDistance)
                        {
                            minDistance = mag;
                            target = go;
                        }
                    }
                }
            }

            return target;

        }

        /// <summary>
        /// Makes g the navigation anchor and takes its layer as currentLayer; g becomes
        /// currentChoiceTarget even if it is in no layer, in which case lastCheck and currentLayer
        /// keep their old values.
        /// </summary>
        void SetDefaultInputObject(GameObject g)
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

            this.currentChoiceTarget = g;
        }
        /// <summary>
        /// Moves the choice to the nearest remaining target, highlights it and unregisters the old
        /// one; when none is found, currentChoiceTarget becomes null and nothing is removed.
        /// </summary>
        GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                HightLightTarget(lastCheck);
                RemoveCheckTarget(gameObject);
            }

            return currentChoiceTarget;
        }

        /// <summary>
        /// Returns the layer-1 object closest to center by squared distance; if center itself is
        /// registered, it is returned, at distance zero.
        /// </summary>
        GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 centerVector = center.transform.position;
            float minDistance = float.MaxValue;
            GameObject target = null;


            var objs = inputLayerChecks[1];
            foreach (var go in objs)
            {
                float distance = Vector3.SqrMagnitude(centerVector - go.transform.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    target = go;
                }

            }

            return target;

        }

        /// <summary>
        /// Picks the nearest object lying within angleOfCheck degrees of the pressed direction,
        /// measured from lastCheck, makes it the new anchor and returns it; if none qualifies, the
        /// anchor and return value stay lastCheck.
        /// </summary>
        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var objs = inputLayerChecks[currentLayer];

            // With angleOfCheck 90 the threshold is cos 90° = 0, so any bat strictly ahead
            // qualifies: pressing Right, a bat at offset (1, 3) gives a dot of about 0.32 and
            // counts, while one at (0, 5) gives 0 and does not.
            float minIncludAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);

            float minDistance = float.MaxValue;
            GameObject target = null;
            foreach (var go in objs)
            {
                if (go != lastCheck)
                {
                    if (go != null)
                    {
                        var distance = go.transform.position - lastCheck.transform.position;
                        var directionVector = Vector3.Normalize(distance);
                        float dot = Vector3.Dot(directionVector, inputDirection);
                        if (dot > minIncludAngle)
                        {
                            float mag = Vector3.SqrMagnitude(distance);
                            if (mag < minDistance)
                            {
                                minDistance = mag;
                                target = go;
                            }
                        }

                    }
                }
            }

            if (target != null)
            {
                lastCheck = target;
            }

            return lastCheck;
        }

        /// <summary>
        /// Layer used for navigation; -1 until SetDefaultInputObject finds the starting target.
        /// </summary>
        int currentLayer = -1;
        /// <summary>
        /// Half-width in degrees of the cone GetNextInputObject searches in.
        /// </summary>
        float angleOfCheck = 90;


        void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var go in gameObjects)
            {
                go.SetActive(false);
            }
        }

        /// <summary>
        /// Gives each object's SkeletonGraphic material the premultiplied-alpha Spine shader, the
        /// same one SetDefaultShader applies to a single object.
        /// </summary>
        void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var go in gameObjects)
            {
                go.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        /// <summary>
        /// Leaves global state as it was: timeScale goes back to 1 in case the game was paused, and
        /// all DOTween tweens are killed without completing.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            UnRegisterGetPauseEvent();
            Time.timeScale = 1;
            DOTween.KillAll(false);
            OtherEx.Clear();
        }

        /// <summary>
        /// Schedules an action after v seconds by adding a new DelayPlayer component to this object
        /// for each call.
        /// </summary>
        DelayPlayer DelayDo(System.Action action, float v)
        {
            var dp = gameObject.AddComponent<DelayPlayer>();
            return dp.DelayDo(action, v);
        }


        public void ClearEvents()
        {
        }

        private static Action<bool> ckf;
    }

   
}
