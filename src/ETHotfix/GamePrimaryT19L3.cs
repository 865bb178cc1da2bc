/*
 * Runs a three-round sorting game in which four shuffled items must be dragged, or picked with the
 * arrow keys and Enter, into four slots in the order given by their names. Two Spine characters
 * act out an attack after every placement. ShowTitle leads into NextGame, which advances gameLayer
 * (or, in PK mode, picks one round from the PK index) and calls StartGame1–3. The first such call
 * only plays the characters' entrance, and the entrance callback calls the same StartGame again to
 * build the round. OnChoiceGame1 records each placement and, once all four slots are filled,
 * judges the order. It then routes to OnAnswerCorrect or OnAnswerError, which schedule NextGame
 * again through DelayDo.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using TrackEntryDelegate = Spine.AnimationState.TrackEntryDelegate;
using Vector3 = UnityEngine.Vector3;
using Solraro;

namespace ETHotfix
{
    public class GamePrimaryT19L3 : GameBasePanel
    {
        private Stopwatch stopwatch = new Stopwatch();

        //单性提示时间
        private float tipMaxTime = 10f;

        private bool playPrologue = true;
        private bool isFirstGame = true;

        #region UnityEditorGameObject

        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;

        public GameObject ox_spine;
        public GameObject BackgroundObject;
        public GameObject timu;
        public GameObject tiban;
        public GameObject SortSlot1;
        public GameObject SortSlot2;
        public GameObject SortSlot3;
        public GameObject SortSlot4;

        public GameObject Layer1Root;
        public GameObject Layer1OptionA;
        public GameObject Layer1OptionA1;
        public GameObject Layer1OptionA2;
        public GameObject Layer1OptionA3;
        public GameObject Layer1OptionA4;
        public GameObject Layer1OptionB;
        public GameObject Layer1OptionB1;
        public GameObject Layer1OptionB2;
        public GameObject Layer1OptionB3;
        public GameObject Layer1OptionB4;

        public GameObject Layer2Root;
        public GameObject Layer2OptionA;
        public GameObject Layer2OptionA1;
        public GameObject Layer2OptionA2;
        public GameObject Layer2OptionA3;
        public GameObject Layer2OptionA4;
        public GameObject Layer2OptionB;
        public GameObject Layer2OptionB1;
        public GameObject Layer2OptionB2;
        public GameObject Layer2OptionB3;
        public GameObject Layer2OptionB4;

        public GameObject Layer3Root;
        public GameObject Layer3OptionA;
        public GameObject Layer3OptionA1;
        public GameObject Layer3OptionA2;
        public GameObject Layer3OptionA3;
        public GameObject Layer3OptionA4;
        public GameObject Layer3OptionB;
        public GameObject Layer3OptionB1;
        public GameObject Layer3OptionB2;
        public GameObject Layer3OptionB3;
        public GameObject Layer3OptionB4;

        public GameObject xiniu_spine;
        public GameObject tumeimei_spine;

        public GameObject tumeimei_beigongji_Texiao;
        public GameObject xiniu_beigongji1_texiao;
        public GameObject xiniu_beigongji2_texiao;

        #endregion

        private Canvas canvas;

        #region GameField

        /// <summary>
        /// Current round, 1 to 3. It starts at 0 so the first non-PK NextGame increments it to 1;
        /// values above 3 mean the game is over.
        /// </summary>
        private int gameLayer;
        private string introduceString = string.Empty;
        /// <summary>
        /// Rebuilt empty on every NextGame call and not read elsewhere in this class.
        /// </summary>
        private Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Set only in PK mode by OnAnswerCorrect/OnAnswerError, then read by the second PK
        /// NextGame call to report Win or Lose.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// Set true by a wrong answer outside PK mode, so the next NextGame replays the same round
        /// through RestartGame instead of advancing.
        /// </summary>
        private bool ReAnswer;
        /// <summary>
        /// tip enables the idle-tip countdown; doTip latches after the tip fires so it fires only
        /// once until PauseTip or ReTip resets it.
        /// </summary>
        private bool tip;
        private bool doTip;
        private float tipCurrentTime;
        /// <summary>
        /// In PK mode the first NextGame starts the single round and sets this; the following
        /// NextGame sees it set and reports the result instead of starting another round.
        /// </summary>
        private bool playedPK;
        /// <summary>
        /// The four option objects of the current round in shuffled order; index 0 receives the
        /// first highlight in AfterGameInit.
        /// </summary>
        private List<GameObject> toShowList;
        /// <summary>
        /// The object the keyboard cursor is on. Enter places it, and continued rounds re-highlight
        /// it.
        /// </summary>
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;

        /// <summary>
        /// Local position each option was placed at by RandomChoiceList, used to tween an item back
        /// when another item replaces it in a slot.
        /// </summary>
        private Dictionary<GameObject, Vector3> dragObjsBasePosition;

        /// <summary>
        /// Drag handlers that SetCanChoice/SetCannotChoice toggle. An item dropped onto a slot is
        /// removed so later SetCanChoice calls leave it locked; an item displaced from a slot is
        /// added back.
        /// </summary>
        private List<DragContent> dragContents;

        /// <summary>
        /// Parallel arrays: sorts[i] is slot i and sortContents[i] is the item placed in it, or
        /// null while empty.
        /// </summary>
        private GameObject[] sorts;
        private GameObject[] sortContents;

        //开场白中
        private bool isPrologue = false;

        /// <summary>
        /// When true, Update replays introduceString every 10 seconds of unpaused play.
        /// </summary>
        private bool isReIntroduce;
        private float reIntroduceTime;
        /// <summary>
        /// Key into inputLayerChecks used by keyboard navigation. It stays -1 until
        /// SetDefaultInputObject finds the default target in a layer list.
        /// </summary>
        private int currentLayer = -1;

        #endregion

        private bool isGameStart = false;

        private bool canChoice = false;

        /// <summary>
        /// PK round index from PkQuestionMgr: 1 or 2 select those rounds, and any other value
        /// selects round 3.
        /// </summary>
        private int pkRound;
        private bool isPKModel;
        /// <summary>
        /// First-seen local position of each object passed to DoAndDelayShowGameObject, so later
        /// calls restore that position even if the object has moved since.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Keyboard-navigation candidates grouped by an integer key. The rounds here register their
        /// four options under key 1, and placed items are removed as they land.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// Anchor for navigation: arrow keys search from this object, and the nearest-remaining
        /// search after a placement measures from it.
        /// </summary>
        private GameObject lastCheck;
        /// <summary>
        /// Half-angle in degrees of the cone an arrow press searches in; 60° gives a cosine
        /// threshold of 0.5.
        /// </summary>
        private float angleOfCheck = 60;
        #region 音频播放

        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT19L3", false, 1);
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1);
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT19L3");
        }

        #endregion

        #region Unity

        /// <summary>
        /// Walks up from the parent (not this object) until a transform with a Canvas is found,
        /// caches it, and returns the cached Canvas on later calls. The panel must sit under a
        /// Canvas for the walk to stop.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform p = gameObject.transform.parent;
                while (true)
                {
                    if (p.GetComponent<Canvas>() != null)
                    {
                        break;
                    }

                    p = p.transform.parent;
                }

                canvas = p.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }
        }

        /// <summary>
        /// Sizes g to cover the screen in canvas units by dividing pixel size by the canvas scale
        /// factor. For example, 1920×1080 at scale 1.5 gives 1280×720.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform rectTransform = g.GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        protected override void Start()
        {
            // Pausing sets Time.timeScale to 0, which stops every Time.deltaTime-driven timer in
            // Update; resuming restores 1. OnDestroy also restores 1 so a destroy while paused
            // does not leave the game frozen.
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
                                  }
                                 );
            // Reassigns shaders by name on the tick/cross images and on every particle renderer of
            // the three hit effects. Each named child must exist, since a missing one would make
            // GetComponent throw and stop Start before base.Start runs.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            tumeimei_beigongji_Texiao.transform.Find("FireworkYellow").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            tumeimei_beigongji_Texiao.transform.Find("FireworkYellow/Flash").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            tumeimei_beigongji_Texiao.transform.Find("FireworkYellow/SwordSpinYellow").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            tumeimei_beigongji_Texiao.transform.Find("FireworkYellow/SpinLinger").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            tumeimei_beigongji_Texiao.transform.Find("FireworkYellow/Glow").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            tumeimei_beigongji_Texiao.transform.Find("FireworkYellow/Sparks").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            tumeimei_beigongji_Texiao.transform.Find("FireworkYellow/Nova").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            tumeimei_beigongji_Texiao.transform.Find("FireworkYellow/NovaGlow").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            tumeimei_beigongji_Texiao.transform.Find("FireworkYellow/Sparks2").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            tumeimei_beigongji_Texiao.transform.Find("FireworkYellow/MagicSoftExplosionFire").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            tumeimei_beigongji_Texiao.transform.Find("FireworkYellow/CentralOrb").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            tumeimei_beigongji_Texiao.transform.Find("FireworkYellow/MagicChargeOrbs").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            tumeimei_beigongji_Texiao.transform.Find("FireworkYellow/MagicNova").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji1_texiao.transform.Find("MagicSoftExplosionPink").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji1_texiao.transform.Find("MagicSoftExplosionPink/CentralOrb").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji1_texiao.transform.Find("MagicSoftExplosionPink/MagicChargeOrbs").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            // This one child is deactivated rather than given a shader.
            xiniu_beigongji1_texiao.transform.Find("MagicSoftExplosionPink/MagicNova").gameObject.SetActive(false);
            xiniu_beigongji1_texiao.transform.Find("MagicSoftExplosionPink/MagicExplosionPink").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji1_texiao.transform.Find("MagicSoftExplosionPink/Nova").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji1_texiao.transform.Find("MagicSoftExplosionPink/StarDust").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji1_texiao.transform.Find("MagicSoftExplosionPink/Sphere").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji1_texiao.transform.Find("MagicSoftExplosionPink/Glow").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji1_texiao.transform.Find("MagicSoftExplosionPink/ExplosionFireballPink").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            xiniu_beigongji1_texiao.transform.Find("MagicSoftExplosionPink/Sparks").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            xiniu_beigongji1_texiao.transform.Find("MagicSoftExplosionPink/FireCurve").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji1_texiao.transform.Find("MagicSoftExplosionPink/Glow2").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink/FireCurve").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink/Sparks").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink/Glow").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink/FireBall").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink/SoulExplosionPurple").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink/Stars").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink/Poof").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink/SoulRelease").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink/MagicSoftExplosionPink").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink/CentralOrb").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink/MagicChargeOrbs").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink/MagicNova").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiniu_beigongji2_texiao.transform.Find("ExplosionNovaPink/Cloud").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            // The base Start runs after the shader setup. The layer dictionary must exist before
            // IsPKMode and ShowTitle lead into the first round.
            base.Start();
            isPrologue = false;
            InitLayerChecks();
            // Also stores pkRound as a side effect when in PK mode.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title with music and a name clip, then after 4 seconds swaps to the game
        /// content and calls NextGame, which starts the first round.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT19L3", false, 1f);
            DelayDo(() =>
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

        /// <summary>
        /// Central dispatcher, called after the title and again after every answer. A retry replays
        /// the current layer; PK mode runs exactly one round chosen by pkRound and then reports
        /// Win/Lose; otherwise gameLayer advances 1→2→3 and then ends the game. For example, after
        /// a correct round 3 gameLayer becomes 4 and GameOverSendScore is called.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Resets the idle-tip countdown only if tips were running; the StartGame methods pause
            // tips again anyway.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            if (ReAnswer)
            {
                RestartGame();
            }
            else
            {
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
                        if (PKResult)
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
                        //游戏结束
                        GameOverSendScore();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the current layer from scratch, reshuffling items and possibly choosing the
        /// other option group. gameLayer outside 1–3 does nothing.
        /// </summary>
        public void RestartGame()
        {
            if (gameLayer == 1)
            {
                StartGame1();
            }
            else if (gameLayer == 2)
            {
                StartGame2();
            }
            else if (gameLayer == 3)
            {
                StartGame3();
            }
        }

        /// <summary>
        /// Moves the single cursor onto defaultTarget, makes it the current choice and draws it
        /// above its siblings. With a null target it returns after assigning currentCursor, leaving
        /// the cursor's visibility unchanged.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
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

            currentCursor = cursor1;
            if (defaultTarget == null)
            {
                return;
            }

            currentCursor.transform.position = defaultTarget.transform.position;
            currentChoiceTarget = defaultTarget;
            currentCursor.SetActive(true);
            defaultTarget.transform.SetAsLastSibling();
        }

        #endregion

        public void DoGameProgress()
        {
            SetCanChoice();
        }

        /// <summary>
        /// Opens input for a round and restarts the tip countdown. A fresh round highlights the
        /// first shuffled item; continueGame keeps the target chosen by the nearest-remaining
        /// search after a placement. SetDefaultInputObject runs first because it sets lastCheck and
        /// currentLayer, which arrow-key navigation needs.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            ReTip();
            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
            else if (gameLayer == 2)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
            else if (gameLayer == 3)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
            SetCanChoice();
        }

        #region Optmized

        /// <summary>
        /// Shuffles gameObjects into toShowList by repeatedly drawing a random remaining index,
        /// which empties the caller's list. It then gives the shuffled objects the original
        /// positions in their old order, so the set of positions is kept and only the assignment
        /// changes.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> vector3List = new List<Vector3>();
            foreach (var gameObject in gameObjects)
            {
                vector3List.Add(gameObject.transform.position);
            }

            toShowList = new List<GameObject>();
            int count = gameObjects.Count;
            for (int i = count; i > 0; i--)
            {
                int index = Random.Range(0, i);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }

            for (int i = 0; i < vector3List.Count; i++)
            {
                toShowList[i].transform.position = vector3List[i];
            }
        }

        private void prologue()
        {
        }

        /// <summary>
        /// Plays both characters' entrance ("ruchang") in parallel and then their second entrance
        /// ("dengchang") before each settles into its idle loop. Only the first character's chain
        /// starts the round, by calling StartGame for the current gameLayer; isFirstGame is already
        /// false, so that call builds the round.
        /// </summary>
        public void DogameStartContent()
        {
            TrackEntryDelegate play = null;
            play = (v) =>
                   {
                       // Each completion handler unsubscribes itself first, because Complete fires
                       // for every animation that finishes on this state and the handler must run
                       // only once.
                       tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= play;
                       TrackEntryDelegate play1 = null;
                       play1 = (v1) =>
                               {
                                   tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= play1;
                                   tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                                   if (gameLayer == 1)
                                   {
                                       StartGame1();
                                   }
                                   else if (gameLayer == 2)
                                   {
                                       StartGame2();
                                   }
                                   else
                                   {
                                       StartGame3();
                                   }
                               };
                       SingletonMono<SoundMgr>.Instance.PlayClip("T19L3TumeimeiDengchang", false, 1f);
                       tumeimei_spine.GetComponent<SkeletonGraphic>()
                                     .AnimationState.SetAnimation(0, "dengchang", false)
                                     .Complete += play1;
                   };
            TrackEntryDelegate play2 = null;
            play2 = (v) =>
                    {
                        xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= play2;
                        TrackEntryDelegate play4 = null;
                        play4 = (v4) =>
                                {
                                    xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= play4;
                                    xiniu_spine.GetComponent<SkeletonGraphic>()
                                               .AnimationState.SetAnimation(0, "daiji", true);
                                };
                        SingletonMono<SoundMgr>.Instance.PlayClip("T19L3XiniuDengchang", false, 1f);
                        xiniu_spine.GetComponent<SkeletonGraphic>()
                                   .AnimationState.SetAnimation(0, "dengchang", false)
                                   .Complete += play4;
                    };
            tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false)
                          .Complete += play;
            xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false)
                       .Complete += play2;
            // Both characters are moved back to their local origin 0.2 seconds after their
            // entrances start.
            DelayDo(() =>
                    {
                        tumeimei_spine.transform.localPosition = new Vector3(0, 0, 0);
                        xiniu_spine.transform.localPosition = new Vector3(0, 0, 0);
                    }, 0.2f);
        }

        /// <summary>
        /// Randomises which of four fixed local x positions (-340, -140, 60, 260) each item gets,
        /// and records those base positions for later returns. It does five swaps of two distinct
        /// random indices; a draw that picks the same index twice is retried through i--, so
        /// exactly five real swaps happen. The list may hold at most four items.
        /// </summary>
        public void RandomChoiceList(List<GameObject> toRandomList)
        {
            dragObjsBasePosition = new Dictionary<GameObject, Vector3>();
            List<Vector3> vector3List = new List<Vector3>();
            vector3List.Add(new Vector3(-340, 0, 0));
            vector3List.Add(new Vector3(-140, 0, 0));
            vector3List.Add(new Vector3(60, 0, 0));
            vector3List.Add(new Vector3(260, 0, 0));

            int length = toRandomList.Count;
            for (int i = 0; i < 5; i++)
            {
                int index1 = Random.Range(0, length);
                int index2 = Random.Range(0, length);
                if (index1 != index2)
                {
                    GameObject temp = toRandomList[index1];
                    toRandomList[index1] = toRandomList[index2];
                    toRandomList[index2] = temp;
                }
                else
                {
                    i--;
                }
            }

            for (int i = 0; i < toRandomList.Count; i++)
            {
                toRandomList[i].transform.localPosition = vector3List[i];
                dragObjsBasePosition.Add(toRandomList[i], vector3List[i]);
            }
        }

        /// <summary>
        /// Replaces any drag handler on g with a new one. Drag start brings g to the front. Drag
        /// end either snaps g into the nearest slot or lets it spring back, and both ignore input
        /// while paused, locked or in the prologue.
        /// </summary>
        public void AddDragEvent(GameObject g)
        {
            OtherEx.RemoveDragEvent(g);

            DragContent dragContent = null;
            dragContent = OtherEx.AddDragEvent(g)
                                 .BeginDrag(() =>
                                            {
                                                bool r = false;
                                                if (isPause) r = true;
                                                if (canChoice == false) r = true;
                                                if (r == true) return;
                                                if (isPrologue) return;
                                                g.transform.SetAsLastSibling();
                                            })
                                 .EndDrag(() =>
                                          {
                                              bool r = false;
                                              if (isPause) r = true;
                                              if (canChoice == false) r = true;
                                              if (r == true) return;
                                              if (isPrologue) return;
                                              Vector3 pos = g.transform.position;
                                              Vector3 slot1 = SortSlot1.transform.position;
                                              Vector3 slot2 = SortSlot2.transform.position;
                                              Vector3 slot3 = SortSlot3.transform.position;
                                              Vector3 slot4 = SortSlot4.transform.position;
                                              GameObject target = null;
                                              float minValue = float.MaxValue;
                                              // Squared world-space distance limit, so a slot
                                              // accepts a drop only within about 1.41 units of its
                                              // centre. For example, a drop 1 unit from slot 1 and
                                              // 1.2 from slot 2 gives 1.0 and 1.44; both pass and
                                              // slot 1 wins as nearer.
                                              float maxSqrtDistance = 2.0f;
                                              float tmp = Vector3.SqrMagnitude(pos - slot1);
                                              if (tmp < maxSqrtDistance && tmp < minValue)
                                              {
                                                  minValue = tmp;
                                                  target = SortSlot1;
                                              }

                                              tmp = Vector3.SqrMagnitude(pos - slot2);
                                              if (tmp < maxSqrtDistance && tmp < minValue)
                                              {
                                                  minValue = tmp;
                                                  target = SortSlot2;
                                              }

                                              tmp = Vector3.SqrMagnitude(pos - slot3);
                                              if (tmp < maxSqrtDistance && tmp < minValue)
                                              {
                                                  minValue = tmp;
                                                  target = SortSlot3;
                                              }

                                              tmp = Vector3.SqrMagnitude(pos - slot4);
                                              if (tmp < maxSqrtDistance && tmp < minValue)
                                              {
                                                  minValue = tmp;
                                                  target = SortSlot4;
                                              }

                                              // On a hit, input is locked and this item's handler
                                              // is disabled and dropped from dragContents so it
                                              // stays locked in its slot. lastCheck is set to g so
                                              // the next keyboard target is searched from where
                                              // the item was picked.
                                              if (target != null)
                                              {
                                                  SetCannotChoice();
                                                  dragContent.SetAutoBack(false, 0.5f);
                                                  dragContent.SetCanDrag(false);
                                                  dragContents.Remove(dragContent);
                                                  HightLightTarget(g);
                                                  lastCheck = g;
                                                  OnChoiceGame1(g, target);
                                              }
                                              else
                                              {
                                                  // Not near any slot: the item returns to its drag
                                                  // start over 0.2 seconds.
                                                  dragContent.SetAutoBack(true, 0.2f);
                                              }
                                          });
            dragContents.Add(dragContent);
        }

        /// <summary>
        /// Builds round 1, unless this is the very first round, in which case it only plays the
        /// entrance, whose callback calls this method again. The build resets the slot arrays,
        /// shows this layer's root, picks option group A or B at random and shuffles its four
        /// items. It then registers them as keyboard candidates under key 1, attaches drag handlers
        /// and opens input through AfterGameInit on a zero-second delay.
        /// </summary>
        public void StartGame1()
        {
            // Clears all registered drag handlers before new ones are attached.
            OtherEx.Clear();
            dragContents = new List<DragContent>();
            isReIntroduce = false;
            PauseTip();
            float delayTime = 0f;

            if (isFirstGame)
            {
                isFirstGame = false;
                DogameStartContent();
            }
            else
            {
                PlaySoundDetal();
                sorts = new GameObject[4];
                sorts[0] = SortSlot1;
                sorts[1] = SortSlot2;
                sorts[2] = SortSlot3;
                sorts[3] = SortSlot4;
                sortContents = new GameObject[4];
                sortContents[0] = null;
                sortContents[1] = null;
                sortContents[2] = null;
                sortContents[3] = null;

                Layer1Root.SetActive(true);
                Layer2Root.SetActive(false);
                Layer3Root.SetActive(false);
                tiban.SetActive(true);

                int random = Random.Range(0, 2);
                if (random == 0)
                {
                    Layer1OptionA.SetActive(true);
                    Layer1OptionB.SetActive(false);
                    toShowList = new List<GameObject>() {Layer1OptionA1, Layer1OptionA2, Layer1OptionA3, Layer1OptionA4};
                    RandomChoiceList(toShowList);
                }
                else
                {
                    Layer1OptionB.SetActive(true);
                    Layer1OptionA.SetActive(false);
                    toShowList = new List<GameObject>() {Layer1OptionB1, Layer1OptionB2, Layer1OptionB3, Layer1OptionB4};
                    RandomChoiceList(toShowList);
                }

                // The candidate dictionary is recreated per round, so leftovers from a previous
                // attempt cannot be navigated to.
                InitLayerChecks();
                List<GameObject> toCheckObjs = new List<GameObject>();
                toCheckObjs.AddRange(toShowList.ToArray());
                AddCheckTargets(toCheckObjs, 1);

                foreach (var item1 in toShowList)
                {
                    AddDragEvent(item1);
                }

                DelayDo(() =>
                        {
                            AfterGameInit(1);
                        }, delayTime);
            }
        }

        /// <summary>
        /// Same build as StartGame1 but for the layer 2 objects. Items are still registered under
        /// candidate key 1.
        /// </summary>
        public void StartGame2()
        {
            OtherEx.Clear();
            dragContents = new List<DragContent>();
            isReIntroduce = false;
            PauseTip();
            float delayTime = 0f;

            if (isFirstGame)
            {
                isFirstGame = false;
                DogameStartContent();
            }
            else
            {
                PlaySoundDetal();
                sorts = new GameObject[4];
                sorts[0] = SortSlot1;
                sorts[1] = SortSlot2;
                sorts[2] = SortSlot3;
                sorts[3] = SortSlot4;
                sortContents = new GameObject[4];
                sortContents[0] = null;
                sortContents[1] = null;
                sortContents[2] = null;
                sortContents[3] = null;

                Layer1Root.SetActive(false);
                Layer2Root.SetActive(true);
                Layer3Root.SetActive(false);
                tiban.SetActive(true);

                int random = Random.Range(0, 2);
                if (random == 0)
                {
                    Layer2OptionA.SetActive(true);
                    Layer2OptionB.SetActive(false);
                    toShowList = new List<GameObject>() {Layer2OptionA1, Layer2OptionA2, Layer2OptionA3, Layer2OptionA4};
                    RandomChoiceList(toShowList);
                }
                else
                {
                    Layer2OptionB.SetActive(true);
                    Layer2OptionA.SetActive(false);
                    toShowList = new List<GameObject>() {Layer2OptionB1, Layer2OptionB2, Layer2OptionB3, Layer2OptionB4};
                    RandomChoiceList(toShowList);
                }


                InitLayerChecks();
                List<GameObject> toCheckObjs = new List<GameObject>();
                toCheckObjs.AddRange(toShowList.ToArray());
                AddCheckTargets(toCheckObjs, 1);

                foreach (var item1 in toShowList)
                {
                    AddDragEvent(item1);
                }

                DelayDo(() =>
                        {
                            AfterGameInit(2);
                        }, delayTime);
            }
        }

        /// <summary>
        /// Same build as StartGame1 but for the layer 3 objects. Items are still registered under
        /// candidate key 1.
        /// </summary>
        public void StartGame3()
        {
            OtherEx.Clear();
            dragContents = new List<DragContent>();
            isReIntroduce = false;
            PauseTip();

            float delayTime = 0f;

            if (isFirstGame)
            {
                isFirstGame = false;
                DogameStartContent();
            }
            else
            {
                PlaySoundDetal();
                sorts = new GameObject[4];
                sorts[0] = SortSlot1;
                sorts[1] = SortSlot2;
                sorts[2] = SortSlot3;
                sorts[3] = SortSlot4;
                sortContents = new GameObject[4];
                sortContents[0] = null;
                sortContents[1] = null;
                sortContents[2] = null;
                sortContents[3] = null;

                Layer1Root.SetActive(false);
                Layer2Root.SetActive(false);
                Layer3Root.SetActive(true);
                tiban.SetActive(true);

                int random = Random.Range(0, 2);
                if (random == 0)
                {
                    Layer3OptionA.SetActive(true);
                    Layer3OptionB.SetActive(false);
                    toShowList = new List<GameObject>() {Layer3OptionA1, Layer3OptionA2, Layer3OptionA3, Layer3OptionA4};
                    RandomChoiceList(toShowList);
                }
                else
                {
                    Layer3OptionB.SetActive(true);
                    Layer3OptionA.SetActive(false);
                    toShowList = new List<GameObject>() {Layer3OptionB1, Layer3OptionB2, Layer3OptionB3, Layer3OptionB4};
                    RandomChoiceList(toShowList);
                }


                InitLayerChecks();
                List<GameObject> toCheckObjs = new List<GameObject>();
                toCheckObjs.AddRange(toShowList.ToArray());
                AddCheckTargets(toCheckObjs, 1);

                foreach (var item1 in toShowList)
                {
                    AddDragEvent(item1);
                }

                DelayDo(() =>
                        {
                            AfterGameInit(3);
                        }, delayTime);
            }
        }

        /// <summary>
        /// Per frame, when not paused or in the prologue: advances the play timer and optional
        /// re-introduction clip, and moves the cursor with the arrow keys. It places the current
        /// target on Enter and fires the idle tip once its time is up. Keyboard handling runs only
        /// while canChoice is true.
        /// </summary>
        private void Update()
        {
            if (GetPause())
            {
                return;
            }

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
                    // Subtracting rather than zeroing keeps the leftover fraction, so the clip
                    // repeats every 10 seconds of accumulated time.
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);
                    }
                }
            }

            //第一部分，物体的下一个选中状态
            if (canChoice == true)
            {
                // Arrow keys pressed in the same frame add up. For example, Up+Right gives
                // (1,1,0), which GetNextInputObject normalises to a diagonal search.
                Vector3 input = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    input += Vector3.up;
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    input += Vector3.down;
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    input += Vector3.right;
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    input += Vector3.left;
                }

                if (input != Vector3.zero)
                {
                    //选择查找范围物体
                    GameObject target = GetNextInputObject(input);
                    currentChoiceTarget = target;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(target);
                }

                //第二部分，物体的选中状态
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    Debug.Log("key down");
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    Debug.Log("in choice state");
                    // All three layers use the same placement handler.
                    if (gameLayer == 1)
                    {
                        OnKeyChoiceGame1(currentChoiceTarget);
                    }
                    else if (gameLayer == 2)
                    {
                        OnKeyChoiceGame1(currentChoiceTarget);
                    }
                    else if (gameLayer == 3)
                    {
                        OnKeyChoiceGame1(currentChoiceTarget);
                    }
                }
            }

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

        /// <summary>
        /// Stops the idle-tip countdown and clears any shown tip; ReTip restarts the countdown from
        /// zero.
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

        /// <summary>
        /// Keyboard placement: drops the given object into the first empty slot in order 1 to 4. If
        /// every slot is full nothing is placed, and input stays locked.
        /// </summary>
        public void OnKeyChoiceGame1(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
            for (int i = 0; i < 4; i++)
            {
                if (sortContents[i] == null)
                {
                    OnChoiceGame1(currentChoiceTarget, sorts[i]);
                    break;
                }
            }
        }

        private void PlayEffectTumeimeiBeigongji()
        {
            tumeimei_beigongji_Texiao.SetActive(true);
            DelayDo(() =>
                    {
                        tumeimei_beigongji_Texiao.SetActive(false);
                    }, 1f);
        }

        private void PlayEffectXiniuBeigongji1()
        {
            xiniu_beigongji1_texiao.SetActive(true);
            DelayDo(() =>
                    {
                        xiniu_beigongji1_texiao.SetActive(false);
                    }, 1f);
        }

        private void PlayEffectXiniuBeigongji2()
        {
            xiniu_beigongji2_texiao.SetActive(true);
            DelayDo(() =>
                    {
                        xiniu_beigongji2_texiao.SetActive(false);
                    }, 1f);
        }

        /// <summary>
        /// Records sortContent in slot sort. If the slot held another item, that item is tweened
        /// back to its base position and made draggable and navigable again. While candidates
        /// remain, it plays the minor attack exchange and reopens input on the nearest remaining
        /// item. When none remain, every slot is filled: the order is judged, and the matching
        /// animation chain ends in OnAnswerCorrect or OnAnswerError. Finally the item itself tweens
        /// onto the slot over 0.5 seconds.
        /// </summary>
        public void OnChoiceGame1(GameObject sortContent, GameObject sort)
        {
            HideAllCursor();
            int sortIndex = -1;
            for (int i = 0; i < 4; i++)
            {
                if (sorts[i] == sort)
                {
                    sortIndex = i;
                    break;
                }
            }

            // sort must be one of the four slots in sorts; otherwise sortIndex stays -1 and
            // indexing throws.
            GameObject beforeContent = sortContents[sortIndex];
            sortContents[sortIndex] = sortContent;
            if (beforeContent != null)
            {
                //回撤操作
                DragContent dragContent = OtherEx.GetDragEvent(beforeContent);
                if (dragContent != null)
                {
                    if (!dragContents.Contains(dragContent))
                    {
                        dragContents.Add(dragContent);
                    }
                }

                beforeContent.transform.DOLocalMove(dragObjsBasePosition[beforeContent], 0.5f);
                AddCheckTarget(beforeContent, 1);
            }

            // Returns null when the placed item is the only candidate left, which is the signal
            // that all four slots are filled. Otherwise it picks the remaining item nearest
            // lastCheck and removes the placed item from the candidates.
            GameObject newTarget = GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(sortContent);
            if (newTarget == null)
            {
                HideAllCursor();
                // Item names must parse as integers: the order is correct only if slot i holds the
                // item named i+1, e.g. names "1","2","3","4" left to right. Any mismatch stops the
                // check early.
                bool chooseCorrect = true;
                for (int i = 0; i < 4; i++)
                {
                    Debug.Log(sortContents[i].name);
                    if (int.Parse(sortContents[i].name) != i + 1)
                    {
                        chooseCorrect = false;
                        break;
                    }
                }

                if (chooseCorrect)
                {
                    // Correct chain: the first character's "gongji2" is followed by the second
                    // character's "beigongji2" with its hit effect, and only when that finishes
                    // does OnAnswerCorrect run.
                    TrackEntryDelegate P1 = null;
                    P1 = (v) =>
                         {
                             tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= P1;
                             tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                             PlayEffectXiniuBeigongji2();
                             TrackEntryDelegate P2 = null;
                             P2 = (v1) =>
                                  {
                                      xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= P2;
                                      OnAnswerCorrect();
                                  };
                             SingletonMono<SoundMgr>.Instance.PlayClip("T19L3Xiniu2", false, 1f);
                             xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji2", false).Complete += P2;
                         };
                    SingletonMono<SoundMgr>.Instance.PlayClip("T19L3TumeimeiGongji2", false, 1f);
                    tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji2", false).Complete += P1;
                }
                else
                {
                    // Wrong chain: the second character attacks, and 0.5 seconds later the first
                    // character plays its hit reaction and OnAnswerError runs without waiting for
                    // the animations to end.
                    TrackEntryDelegate P1 = null;
                    P1 = (v) =>
                         {
                             xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= P1;
                             xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                         };
                    SingletonMono<SoundMgr>.Instance.PlayClip("T19L3XiniuGongji", false, 1f);
                    xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += P1;
                    DelayDo(() =>
                            {
                                PlayEffectTumeimeiBeigongji();
                                SingletonMono<SoundMgr>.Instance.PlayClip("T19L3Tumeimei", false, 1f);
                                tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
                                OnAnswerError();
                            }, 0.5f);
                }
            }
            else
            {
                // Intermediate placement: after the attack and hit animations complete,
                // AfterGameInit(gameLayer, true) reopens input with the cursor on the target
                // chosen above.
                TrackEntryDelegate P1 = null;
                P1 = (v) =>
                     {
                         tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= P1;
                         tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                         PlayEffectXiniuBeigongji1();
                         TrackEntryDelegate P2 = null;
                         P2 = (v1) =>
                              {
                                  xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= P2;
                                  xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                                  AfterGameInit(gameLayer, true);
                                  SetCanChoice();
                              };
                         SingletonMono<SoundMgr>.Instance.PlayClip("T19L3Xiniu", false, 1f);
                         xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji1", false).Complete += P2;
                     };
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L3TumeimeiGongji1", false, 1f);
                tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji1", false).Complete += P1;
            }

            sortContent.transform.DOMove(sort.transform.position, 0.5f).SetEase(Ease.OutQuad);
        }

        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Counts the success (non-PK) or records a PK win, clears the retry flag, and shows the
        /// tick 1 second later. At 2.5 seconds it schedules the second character's re-entrance 1
        /// second later when another non-PK round follows, and NextGame after t2. For example,
        /// after round 1: tick at 1 s, re-entrance at 3.5 s, next round at 6.5 s; after round 3 or
        /// in PK mode, NextGame comes at 3.5 s.
        /// </summary>
        public void OnAnswerCorrect()
        {
            isReIntroduce = false;
            reIntroduceTime = 0;
            StopSoundDetal();
            HideAllCursor();
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                currectCount++;
                ReAnswer = false;
            }

            float delayTime1 = 1f;
            DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayCorrect();
                        DoAndDelayShowGameObject(ox_spine, () =>
                                                           {
                                                               ox_spine.GetComponent<Animator>().Play("dui");
                                                           });
                    }, delayTime1);
            float delayTime2 = 1.5f;
            DelayDo(() =>
                    {
                        if (gameLayer + 1 <= 3 && !isPKModel)
                        {
                            DelayDo(() =>
                                    {
                                        DoGameFadeOut();
                                    }, 1f);
                        }

                        float t2 = 4;
                        if (isPKModel || gameLayer == 3)
                        {
                            t2 = 1f;
                        }

                        DelayDo(() =>
                                {
                                    NextGame();
                                }, t2);
                    }, delayTime1 + delayTime2);
        }

        public void DoGameFadeOut2()
        {
            tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
        }

        /// <summary>
        /// Replays the second character's two-part entrance ending in its idle loop, and resets its
        /// local position immediately.
        /// </summary>
        public void DoGameFadeOut()
        {
            TrackEntryDelegate X1 = null;
            X1 = (v) =>
                 {
                     xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= X1;
                     TrackEntryDelegate X2 = null;
                     X2 = (v4) =>
                          {
                              xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= X2;
                              xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                          };
                     SingletonMono<SoundMgr>.Instance.PlayClip("T19L3XiniuDengchang", false, 1f);
                     xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dengchang", false).Complete += X2;
                 };
            xiniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += X1;
            xiniu_spine.transform.localPosition = new Vector3(0, 0, 0);
        }

        /// <summary>
        /// Counts the error and marks a retry (non-PK) or records a PK loss, then plays the error
        /// sound and cross at once. Outside PK mode the first character returns to idle and
        /// NextGame replays the layer after 1 second; in PK mode NextGame reports the loss after 2
        /// seconds.
        /// </summary>
        public void OnAnswerError()
        {
            StopSoundDetal();
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                errorCount++;
                ReAnswer = true;
            }

            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine, () =>
                                               {
                                                   ox_spine.GetComponent<Animator>().Play("cuo");
                                               });
            float delayTime = 1f;

            if (isPKModel)
            {
                delayTime = 2f;
            }
            else
            {
                DelayDo(() =>
                        {
                            DoGameFadeOut2();
                        }, 1f);
            }

            DelayDo(() =>
                    {
                        NextGame();
                    }, delayTime);
        }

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

            Debug.Log("do tip content");
        }

        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }

        /// <summary>
        /// Opens input and re-enables dragging and raycasts for every handler still in
        /// dragContents; items already dropped onto a slot were removed from it and stay locked.
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
            if (dragContents != null)
            {
                foreach (var item1 in dragContents)
                {
                    item1.SetCanDrag(true);
                    if (item1.target != null)
                    {
                        item1.target.GetComponent<Image>().raycastTarget = true;
                    }
                }
            }
        }

        //设置不可选择
        public void SetCannotChoice()
        {
            canChoice = false;
            if (dragContents != null)
            {
                foreach (var item1 in dragContents)
                {
                    item1.SetCanDrag(false);
                    if (item1.target != null)
                    {
                        item1.target.GetComponent<Image>().raycastTarget = false;
                    }
                }
            }
        }

        private void SetDefaultSpineAnimation(GameObject g)
        {
            var skeletonGraphic = g.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Reads the play mode: only Pk returns true, and in that case it also loads pkRound from
        /// PkQuestionMgr. Review, daily-task and any other mode return false.
        /// </summary>
        private bool IsPKMode()
        {
            bool pkMode = false;
            if (!pkMode)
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
        /// Adds a new DelayPlayer to g on each call and passes it the position cached on g's first
        /// use, so repeated shows of the tick/cross start from the same place.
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

            DelayPlayer d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Each call adds a fresh DelayPlayer component to this object to run action after v
        /// seconds and returns it.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer d = gameObject.AddComponent<DelayPlayer>();
            return d.DelayDo(action, v);
        }

        #endregion

        /// <summary>
        /// Undoes global side effects this panel may leave: a paused time scale, running tweens
        /// (DOTween.KillAll stops every tween, not only this panel's) and registered drag handlers.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            UnRegisterGetPauseEvent();
            Time.timeScale = 1;
            DOTween.KillAll();
            OtherEx.Clear();
        }

        /// <summary>
        /// InitLayerDictionary
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var gameObject in gameObjects)
            {
                AddCheckTarget(gameObject, layer);
            }
        }

        /// <summary>
        /// Creates the list for layer on first use and ignores duplicates, so re-adding a displaced
        /// item does not make it a candidate twice.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var list = inputLayerChecks[layer];
            if (!list.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes gameObject from the first layer list that contains it; only one list is changed.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            var keys = inputLayerChecks.Keys;
            foreach (var checkLayerKey in keys)
            {
                if (inputLayerChecks[checkLayerKey].Contains(gameObject))
                {
                    inputLayerChecks[checkLayerKey].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the candidate in currentLayer nearest to lastCheck, skipping lastCheck itself,
        /// or null when the list holds a single object. That single object is the item just placed,
        /// so null means nothing is left to choose.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var gameObjectList = inputLayerChecks[currentLayer];
            float nearestSqrDistance = float.MaxValue;
            GameObject nearestGameObject = null;
            if (gameObjectList.Count == 1)
            {
                nearestGameObject = null;
            }
            else
            {
                foreach (var checkGameObject in gameObjectList)
                {
                    if (checkGameObject != lastCheck)
                    {
                        Vector3 delta = checkGameObject.transform.position - lastCheck.transform.position;
                        float tempSqrDistance = Vector3.SqrMagnitude(delta);
                        if (tempSqrDistance < nearestSqrDistance)
                        {
                            nearestSqrDistance = tempSqrDistance;
                            nearestGameObject = checkGameObject;
                        }
                    }
                }
            }

            return nearestGameObject;
        }

        /// <summary>
        /// Makes g the current choice and, if g is a registered candidate, sets it as the
        /// navigation anchor and records its layer as currentLayer.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            var keys = inputLayerChecks.Keys;
            foreach (var checkLayerKey in keys)
            {
                if (inputLayerChecks[checkLayerKey].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = checkLayerKey;
                    break;
                }
            }

            currentChoiceTarget = g;
        }

        /// <summary>
        /// Used after each placement: finds the next item to highlight and, if one exists, makes it
        /// the anchor and drops the placed item from the candidates. When null comes back the
        /// placed item stays registered.
        /// </summary>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                RemoveCheckTarget(gameObject);
            }

            return currentChoiceTarget;
        }

        //获取最近的输入物体
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 centerPosition = center.transform.position;
            float nearestSqrDistance = float.MaxValue;
            GameObject nearestGameObject = null;
            var gameObjectList = inputLayerChecks[1];
            foreach (var gameObject in gameObjectList)
            {
                float tempSqrDistance = Vector3.SqrMagnitude(centerPosition - gameObject.transform.position);
                if (tempSqrDistance < nearestSqrDistance)
                {
                    nearestSqrDistance = tempSqrDistance;
                    nearestGameObject = gameObject;
                }
            }

            return nearestGameObject;
        }

        //获取最近的输入物体
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var gameObjectList = inputLayerChecks[currentLayer];
            float d = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float nearestSqrDistance = float.MaxValue;
            GameObject nearestGameObject = null;
            foreach (var gameObject in gameObjectList)
            {
                if (gameObject != lastCheck)
                {
                    Vector3 checkDirection = gameObject.transform.position - lastCheck.transform.position;
                    Vector3 nextInputDirection = Vector3.Normalize(checkDirection);
                    float dotValue = Vector3.Dot(nextInputDirection, inputDirection);
                    if (dotValue > d)
                    {
                        float tempSqrDistance = Vector3.SqrMagnitude(checkDirection);
                        if (tempSqrDistance < nearestSqrDistance)
                        {
                            nearestSqrDistance = tempSqrDistance;
                            nearestGameObject = gameObject;
                        }
                    }
                }
            }

            if (nearestGameObject != null)
            {
                lastCheck = nearestGameObject;
            }

            return lastCheck;
        }
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var gameObject in gameObjects)
            {
                gameObject.SetActive(false);
            }
        }

        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var gameObject in gameObjects)
            {
                gameObject.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
        public void ClearEvents()
        {
        }
    }
}
