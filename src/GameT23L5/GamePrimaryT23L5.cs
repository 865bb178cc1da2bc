/*
 * Runs a three-level picture quiz staged as a battle between three heroes and seven enemies. Awake
 * builds these from scene children, and Start plays a timed intro. For each level, NextGame puts
 * one of two prebuilt questions on a shared question board, whose four option objects form a 2×2
 * navigable grid; Update pumps input only while isTiMuStart is true. A correct click hurts one
 * living enemy and has a linked hero attack it, and a wrong click does the reverse. The board then
 * re-enters until it reports a win or every hero is dead. Wins advance the level and losses
 * restart from level one (in PK mode both are reported to PkQuestionMgr), with nearly all
 * sequencing done through DelayDo callbacks and DOTween completions.
 */
using DG.Tweening;
using ETHotfix;
using GameT22L1;
using System;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
namespace GameT23L5
{
    public class GamePrimaryT23L5 : GameBasePanel
    {
        /// <summary>
        /// Shown alone for the first four seconds by ShowTitle, then hidden when gameContent is
        /// revealed.
        /// </summary>
        public GameObject title;
        /// <summary>
        /// Parent of every object Awake looks up by path; a missing child makes the following
        /// .gameObject access throw.
        /// </summary>
        public GameObject gameContent;
        /// <summary>
        /// Pointer placed beside the selected option; Start hides it, and afterwards only
        /// ShowCursorAt and HideCursor change it.
        /// </summary>
        public GameObject cursor1;
        /// <summary>
        /// Holds the "dui" and "cuo" images and the Animator whose states of those names are played
        /// by OptionCorrect and OptionError.
        /// </summary>
        public GameObject ox_spine;

        /// <summary>
        /// Background and foreground layers; ShowTitle slides both to local zero over one second,
        /// and the background's completion starts the hero entrance.
        /// </summary>
        private GameObject m_BgObj;
        private GameObject m_FontObj;

        private int m_CurrentTiMuId = -1;
        /// <summary>
        /// True only while the board accepts answers: Update pumps UIEventManager and the reminder
        /// timer only then, and ShowCursorAt(null) keeps the cursor visible. It is cleared the
        /// moment a click is judged and set again when the board re-enters.
        /// </summary>
        private bool isTiMuStart = false;
        /// <summary>
        /// Next level for NextGame, from 1 to 3; once it has passed 3 the next NextGame call ends
        /// the game. OptionError resets it to 1.
        /// </summary>
        private int subjectIndex = 1;

        /// <summary>
        /// Heroes by slot; each lists in enermyIndexArr the enemy slots that strike back when it is
        /// hurt, tried in order.
        /// </summary>
        private Hero[] m_HeroArr = new Hero[3];
        /// <summary>
        /// Slots 0-2 hold ZhangYu instances and 3-6 plain Enermy; each enemy's heroIndexArr lists
        /// the heroes that attack it when it is hurt.
        /// </summary>
        private Enermy[] m_EnermyArr = new Enermy[7];
        /// <summary>
        /// All 18 answer pictures; the question builders refer to them only by their index here.
        /// </summary>
        private OptionItem[] m_OptionItems = new OptionItem[18];
        /// <summary>
        /// Two alternative questions per level: slots 0-1 for level 1, 2-3 for level 2 and 4-5 for
        /// level 3, as PlayGame computes.
        /// </summary>
        private Question[] m_TiMuArr = new Question[6];
        /// <summary>
        /// A single board reused for every question; PlayGame swaps its Question.
        /// </summary>
        private QuestionBoard m_TiBan = new QuestionBoard();

        /// <summary>
        /// Set when the cursor is placed on an option and cleared by HideCursor; lets Update
        /// re-show the cursor even outside a question.
        /// </summary>
        private bool isCursorCanShow = false;

        /// <summary>
        /// Seconds since the last selection, click or question start; exceeding m_ReminDelay (10 s)
        /// makes Update call Remind and restart the count.
        /// </summary>
        private float m_RemindTimer = 0f;
        private float m_ReminDelay = 10f;

        /// <summary>
        /// Resolves scene objects and builds all game data before Start runs, so the intro sequence
        /// can use heroes, enemies and questions.
        /// </summary>
        private void Awake()
        {
            m_BgObj = gameContent.transform.Find("BG_beijing_spine").gameObject;
            m_FontObj = gameContent.transform.Find("BG_qianjing_spine").gameObject;

            // Heroes are created in slot order 0, 2, 1, but each lands in its own fixed slot. Hero
            // 0 is answered by enemies 0, 3, 4; hero 1 by 1, 4, 5; hero 2 by 2, 5, 6.
            Hero hero0 = new Hero();
            hero0.Root = gameContent.transform.Find("xiongguo_spine").gameObject;
            m_HeroArr[0] = hero0;
            m_HeroArr[0].enermyIndexArr = new int[] { 0, 3, 4 };

            Hero hero2 = new Hero();
            hero2.Root = gameContent.transform.Find("yali_spine").gameObject;
            m_HeroArr[2] = hero2;
            m_HeroArr[2].enermyIndexArr = new int[] { 2, 5, 6 };

            Hero hero1 = new Hero();
            hero1.Root = gameContent.transform.Find("hutao_spine").gameObject;
            m_HeroArr[1] = hero1;
            m_HeroArr[1].enermyIndexArr = new int[] { 1, 4, 5 };

            // Each ZhangYu enemy links back only to the hero of the same index.
            for (int i = 0; i < 3; i++)
            {
                ZhangYu enermy = new ZhangYu();
                enermy.Root = gameContent.transform.Find("enermy/zhangyu_spine" + (i + 1)).gameObject;
                m_EnermyArr[i] = enermy;
                m_EnermyArr[i].heroIndexArr = new int[] { i };
            }

            // The four plain enemies fill slots 3-6 after the ZhangYu ones; their hero links are
            // set below.
            for (int i = 0; i < 4; i++)
            {
                Enermy enermy = new Enermy();
                enermy.Root = gameContent.transform.Find("enermy/yu_spine" + (i + 1)).gameObject;
                m_EnermyArr[3 + i] = enermy;
            }

            // Enemies 3 and 4 are answered by heroes 0 then 1, enemies 5 and 6 by heroes 1 then 2.
            // These lists need not mirror the heroes' own lists: enemies 3 and 6 name hero 1,
            // though hero 1's list is 1, 4, 5.
            m_EnermyArr[3].heroIndexArr = new int[] { 0, 1 };
            m_EnermyArr[4].heroIndexArr = new int[] { 0, 1 };
            m_EnermyArr[5].heroIndexArr = new int[] { 1, 2 };
            m_EnermyArr[6].heroIndexArr = new int[] { 1, 2 };

            // Must run before InitTiMus, which reads m_OptionItems by index and would otherwise
            // find null entries.
            InitOptionItems();
            InitTiMus();

            // The four options and the "duigou" marker are children of the board object.
            m_TiBan.obj = gameContent.transform.Find("tiban_spine").gameObject;
            m_TiBan.option1Obj = gameContent.transform.Find("tiban_spine/1").gameObject;
            m_TiBan.option2Obj = gameContent.transform.Find("tiban_spine/2").gameObject;
            m_TiBan.option3Obj = gameContent.transform.Find("tiban_spine/3").gameObject;
            m_TiBan.option4Obj = gameContent.transform.Find("tiban_spine/4").gameObject;
            m_TiBan.duiGouObj = gameContent.transform.Find("tiban_spine/duigou").gameObject;

            // The options form a 2×2 grid with 1 and 2 on top and 3 and 4 below, linked only to
            // direct neighbours with no wrap-around. Every option reports selection to
            // OnItemSelected so the cursor follows navigation.
            m_TiBan.option1Obj.AddNaviRight(m_TiBan.option2Obj)
                        .AddNaviDown(m_TiBan.option3Obj)
                        .AddUnSelected(OnItemUnSelected)
                        .AddSelected(OnItemSelected);

            m_TiBan.option2Obj.AddNaviLeft(m_TiBan.option1Obj)
                        .AddNaviDown(m_TiBan.option4Obj)
                        .AddUnSelected(OnItemUnSelected)
                        .AddSelected(OnItemSelected);

            m_TiBan.option3Obj.AddNaviRight(m_TiBan.option4Obj)
                        .AddNaviUp(m_TiBan.option1Obj)
                        .AddUnSelected(OnItemUnSelected)
                        .AddSelected(OnItemSelected);

            m_TiBan.option4Obj.AddNaviLeft(m_TiBan.option3Obj)
                        .AddNaviUp(m_TiBan.option2Obj)
                        .AddUnSelected(OnItemUnSelected)
                        .AddSelected(OnItemSelected);

            // Clicks on any option go to OnItemClick with the clicked object; they are only driven
            // while Update pumps the event manager.
            Singleton<UIEventManager>.Instance.AddOnClickHandler(m_TiBan.option1Obj, OnItemClick);
            Singleton<UIEventManager>.Instance.AddOnClickHandler(m_TiBan.option2Obj, OnItemClick);
            Singleton<UIEventManager>.Instance.AddOnClickHandler(m_TiBan.option3Obj, OnItemClick);
            Singleton<UIEventManager>.Instance.AddOnClickHandler(m_TiBan.option4Obj, OnItemClick);
        }

        /// <summary>
        /// Assigns shaders found by name to the two ox_spine images, starts the background music,
        /// hides the cursor and begins the title sequence.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            cursor1.SetActive(false);
            ShowTitle();
        }

        private void Update()
        {
            // While paused the cursor is hidden and nothing advances, including the reminder timer
            // and timerCount.
            if (GetPause())
            {
                HideCursor();
                return;
            }
            // A null argument only re-shows the cursor when allowed; it never moves it.
            ShowCursorAt(null);
            if (isTiMuStart)
            {
                // Navigation and click callbacks are driven only while a question is open, not
                // during the battle animations between questions.
                Singleton<UIEventManager>.Instance.OnUpdate();

                // Example: with no input for just over 10 seconds Remind fires once and the count
                // restarts from zero, so it repeats about every 10 seconds of inactivity.
                m_RemindTimer += Time.deltaTime;
                if (m_RemindTimer > m_ReminDelay)
                {
                    m_TiBan.Remind();
                    m_RemindTimer = 0f;
                }
            }
            // Counts every unpaused frame, whether or not a question is open.
            timerCount += Time.deltaTime;
        }

        /// <summary>
        /// Selecting an option counts as activity and moves the cursor beside it.
        /// </summary>
        private void OnItemSelected(GameObject obj)
        {
            m_RemindTimer = 0f;
            ShowCursorAt(obj);
        }

        private void OnItemUnSelected(GameObject obj)
        {

        }

        /// <summary>
        /// Judges an answer. The question audio always stops and the reminder restarts; an option
        /// the board already reports as checked changes nothing else and leaves input enabled.
        /// </summary>
        private void OnItemClick(GameObject obj)
        {
            SingletonMono<SoundMgr>.Instance.StopClip(m_TiBan.Question.audioName);
            m_RemindTimer = 0f;
            if (!m_TiBan.HasCheck(obj))
            {
                // Correct: input stops at once and the marker appears on the option. After 0.5 s
                // the board closes, after a further 1 s one enemy is hit, and unless the board
                // reports a win it re-enters 2 s later.
                if (m_TiBan.IsCorrect(obj))
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
                    SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);
                    currectCount++;

                    isTiMuStart = false;
                    m_TiBan.ShowDuiGou(obj);
                    DelayDo(() =>
                    {
                        m_TiBan.Close();
                        DelayDo(() =>
                        {
                            // Starts at a random enemy and scans forward cyclically, hurting the
                            // first living one. Example: start 5 of 7 checks 5, 6, 0, 1, 2, 3, 4.
                            // The break below limits each correct answer to one enemy; if all are
                            // dead nothing happens.
                            int enermyIndex = UnityEngine.Random.Range(0, m_EnermyArr.Length);
                            for (int i = 0; i < m_EnermyArr.Length; i++)
                            {
                                int index = (enermyIndex + i) % m_EnermyArr.Length;
                                Enermy enermy = m_EnermyArr[index];
                                if (!enermy.IsDied)
                                {
                                    enermy.Hurt();
                                    bool hasAttacked = false;
                                    int[] indexArr = enermy.heroIndexArr;
                                    // The first living hero in the enemy's heroIndexArr attacks,
                                    // given the enemy's slot.
                                    for (int j = 0; j < indexArr.Length; j++)
                                    {
                                        Hero hero = m_HeroArr[indexArr[j]];
                                        if (!hero.IsDied)
                                        {
                                            hero.Attack(index);
                                            hasAttacked = true;
                                            break;
                                        }
                                    }
                                    // If every linked hero is dead, a random living hero, found by
                                    // the same cyclic scan, is moved to the origionPos of the
                                    // first linked hero, attacks, and is moved back 1.5 s later.
                                    // Example: enemy 5 links heroes 1 and 2; with both dead, hero
                                    // 0 attacks from hero 1's origionPos.
                                    if (!hasAttacked)
                                    {
                                        int heroIndex = UnityEngine.Random.Range(0, m_HeroArr.Length);
                                        for (int j = 0; j < m_HeroArr.Length; j++)
                                        {
                                            Hero hero = m_HeroArr[(heroIndex + j) % m_HeroArr.Length];
                                            if (!hero.IsDied)
                                            {
                                                hero.Root.transform.localPosition = m_HeroArr[indexArr[0]].origionPos;
                                                hero.Attack(index);
                                                // hero is declared inside the loop body, so this
                                                // callback restores the same hero that was moved.
                                                DelayDo(() =>
                                                {
                                                    hero.Root.transform.localPosition = hero.origionPos;
                                                }, 1.5f);
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }

                            // A win goes straight to OptionCorrect with input still off.
                            if (m_TiBan.IsWin())
                            {
                                OptionCorrect();
                            }
                            else
                            {
                                // Otherwise the question audio replays, the board re-enters and
                                // input resumes, with option 1 as cursor target and default
                                // navigation.
                                DelayDo(() =>
                                {
                                    m_TiBan.PlaySound();
                                    m_TiBan.Enter();
                                    isTiMuStart = true;
                                    ShowCursorAt(m_TiBan.option1Obj);
                                    m_TiBan.option1Obj.SetAsDefaultNavi();
                                }, 2f);
                            }
                        }, 1f);
                    }, .5f);
                }
                else
                {
                    // Wrong: input stops, and after 0.5 s the board closes and one living hero,
                    // chosen by a cyclic scan from a random start, is hurt.
                    SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                    SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
                    errorCount++;
                    isTiMuStart = false;
                    DelayDo(() =>
                    {
                        m_TiBan.Close();
                        int heroIndex = UnityEngine.Random.Range(0, m_HeroArr.Length);
                        for (int i = 0; i < m_HeroArr.Length; i++)
                        {
                            Hero hero = m_HeroArr[(heroIndex + i) % m_HeroArr.Length];
                            if (!hero.IsDied)
                            {
                                hero.Hurt();
                                bool hasAttacked = false;
                                // The first living enemy in that hero's enermyIndexArr strikes
                                // back. If none lives, a random living enemy is moved to the
                                // origionPos of the hero's first linked enemy, attacks, and is put
                                // back 1.5 s later.
                                int[] enermyIndexArr = hero.enermyIndexArr;
                                for (int j = 0; j < enermyIndexArr.Length; j++)
                                {
                                    Enermy enermy = m_EnermyArr[enermyIndexArr[j]];
                                    if (!enermy.IsDied)
                                    {
                                        enermy.Attack();
                                        hasAttacked = true;
                                        break;
                                    }
                                }
                                if (!hasAttacked)
                                {
                                    int enermyIndex = UnityEngine.Random.Range(0, m_EnermyArr.Length);
                                    for (int j = 0; j < m_EnermyArr.Length; j++)
                                    {
                                        Enermy enermy = m_EnermyArr[(enermyIndex + j) % m_EnermyArr.Length];
                                        if (!enermy.IsDied)
                                        {
                                            enermy.Root.transform.localPosition = m_EnermyArr[enermyIndexArr[0]].origionPos;
                                            enermy.Attack();
                                            DelayDo(() =>
                                            {
                                                enermy.Root.transform.localPosition = enermy.origionPos;
                                            }, 1.5f);
                                            break;
                                        }
                                    }
                                }
                                // Only one hero is hurt per wrong answer; if every hero is already
                                // dead the loop does nothing.
                                break;
                            }
                        }

                        // Two seconds after the hit the game goes to OptionError if no hero is
                        // alive; otherwise the same question re-enters with its audio.
                        DelayDo(() =>
                        {
                            if (IsLose())
                            {
                                OptionError();
                            }
                            else
                            {
                                m_TiBan.PlaySound();
                                m_TiBan.Enter();
                                isTiMuStart = true;
                                ShowCursorAt(m_TiBan.option1Obj);
                                m_TiBan.option1Obj.SetAsDefaultNavi();
                            }
                        }, 2f);
                    }, .5f);
                }
                // Runs as soon as a click is judged, before any delayed step; the cursor returns
                // when ShowCursorAt is later called with an option or while isTiMuStart is true.
                HideCursor();
            }
        }

        /// <summary>
        /// True only when every hero IsDied; an empty hero array would also count as lost.
        /// </summary>
        private bool IsLose()
        {
            bool isLose = true;
            for (int i = 0; i < m_HeroArr.Length; i++)
            {
                if (!m_HeroArr[i].IsDied)
                {
                    isLose = false;
                    break;
                }
            }
            return isLose;
        }

        /// <summary>
        /// The zero delay still defers the work through a DelayPlayer. Plays "dui" with the
        /// correct-answer sounds; in PK mode the win is reported after 1.5 s, otherwise the next
        /// level starts after 3 s.
        /// </summary>
        private void OptionCorrect()
        {
            DelayDo(() =>
            {
                ox_spine.SetActive(true);
                ox_spine.GetComponent<Animator>().Play("dui");

                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);

                if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                {
                    DelayDo(() =>
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }, 1.5f);
                }
                else
                {
                    DelayDo(() =>
                    {
                        NextGame();
                    }, 3f);
                }
            }, 0f);
        }

        /// <summary>
        /// Hides the cursor and plays "cuo" with the error sounds. It then either reports a PK loss
        /// after 1.5 s or, after 1 s, restarts from level 1 with heroes and enemies staged again.
        /// </summary>
        private void OptionError()
        {
            HideCursor();
            DelayDo(() =>
            {
                ox_spine.SetActive(true);
                ox_spine.GetComponent<Animator>().Play("cuo");

                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);

                if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                {
                    DelayDo(() =>
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    }, 1.5f);
                }
                else
                {
                    DelayDo(() =>
                    {
                        // The six questions were drawn once in Awake, so a restart reuses the same
                        // option sets, still picking at random between the two of each level.
                        isTiMuStart = true;
                        m_CurrentTiMuId = -1;
                        subjectIndex = 1;
                        ShowHero();
                        ShowEnermy();
                        NextGame();
                    }, 1f);
                }
            }, 0f);
        }

        /// <summary>
        /// Timed intro: the title and its clip run for 4 s, then the content is revealed and both
        /// layers slide in over 1 s. Heroes enter when the background arrives, enemies 2.5 s later,
        /// the intro clip 2 s after that, and the first question 4 s later. From Start these steps
        /// fall at about 5, 7.5, 9.5 and 13.5 s.
        /// </summary>
        private void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT23L5", false, 1f);
            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                m_FontObj.transform.DOLocalMove(Vector3.zero, 1f);
                m_BgObj.transform.DOLocalMove(Vector3.zero, 1f).OnComplete(() =>
                    {
                        ShowHero();
                        DelayDo(() =>
                        {
                            ShowEnermy();
                            DelayDo(() =>
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L5_1", false, 1f);
                                DelayDo(() =>
                                {
                                    NextGame();
                                }, 4f);
                            }, 2f);
                        }, 2.5f);
                    });
            }, 4f);
        }

        /// <summary>
        /// Each hero is placed 300 units left of origionPos and slides back over 2 s while idling;
        /// this is used for the intro and after a loss.
        /// </summary>
        private void ShowHero()
        {
            for (int i = 0; i < m_HeroArr.Length; i++)
            {
                m_HeroArr[i].Root.transform.localPosition = m_HeroArr[i].origionPos + new Vector3(-300, 0, 0);
                m_HeroArr[i].Show();
                m_HeroArr[i].Idle();
                m_HeroArr[i].Root.transform.DOLocalMove(m_HeroArr[i].origionPos, 2f);
            }
        }

        /// <summary>
        /// Enemies enter from 300 units right, running until their own tween completes and then
        /// idling. enermy is declared per iteration, so each completion callback targets its own
        /// enemy.
        /// </summary>
        private void ShowEnermy()
        {
            for (int i = 0; i < m_EnermyArr.Length; i++)
            {
                Enermy enermy = m_EnermyArr[i];
                enermy.Root.transform.localPosition = enermy.origionPos + new Vector3(300, 0, 0);
                enermy.Show();
                enermy.Run();
                enermy.Root.transform.DOLocalMove(enermy.origionPos, 2f)
                    .OnComplete(() =>
                    {
                        enermy.Idle();
                    });
            }
        }

        /// <summary>
        /// Starts a level, then advances the counter. Example: from 1, three calls play levels 1, 2
        /// and 3 and leave subjectIndex at 4; the fourth call sends the score.
        /// </summary>
        private void NextGame()
        {
            if (subjectIndex <= 3)
            {
                PlayGame(subjectIndex);
                subjectIndex++;
            }
            else
            {
                GameOverSendScore();
            }
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so idx is 0 or 1; level 2 picks
        /// slot 2 or 3. The board shows and enters at once, and the audio, default navigation and
        /// input start 2 s later.
        /// </summary>
        private void PlayGame(int level)
        {
            int idx = UnityEngine.Random.Range(0, 2);
            m_TiBan.Question = m_TiMuArr[(level - 1) * 2 + idx];
            m_TiBan.Show();
            m_TiBan.Enter();
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(m_TiBan.Question.audioName, false, 1f);
                m_TiBan.option1Obj.SetAsDefaultNavi();
                isTiMuStart = true;
                m_RemindTimer = 0f;
            }, 2f);
        }

        /// <summary>
        /// A null argument means keep showing: the cursor is only reactivated, never moved, and
        /// only if a placement was allowed or a question is open. An object moves the cursor to its
        /// world position, shifts it 50 units right and starts its animation.
        /// </summary>
        private void ShowCursorAt(GameObject obj)
        {
            if (obj == null)
            {
                if (isCursorCanShow || isTiMuStart)
                {
                    if (!cursor1.activeSelf)
                    {
                        cursor1.SetActive(true);
                    }
                }
            }
            else
            {
                isCursorCanShow = true;
                cursor1.transform.position = obj.transform.position;
                // The offset is added after the world position is set, so it is measured in the
                // cursor's parent space.
                cursor1.transform.localPosition += new Vector3(50, 0, 0);
                cursor1.SetActive(true);
                cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
        }

        /// <summary>
        /// Clearing the flag stops Update from re-showing the cursor unless a question is open.
        /// </summary>
        private void HideCursor()
        {
            isCursorCanShow = false;
            cursor1.SetActive(false);
        }

        /// <summary>
        /// The index order here defines the numbers used in the InitTiMu pools; each item pairs an
        /// image under "animals" with its child name as data.
        /// </summary>
        private void InitOptionItems()
        {
            OptionItem animal0 = new OptionItem();
            animal0.image = gameContent.transform.Find("animals/baozi").GetComponent<Image>();
            animal0.data = "baozi";

            OptionItem animal1 = new OptionItem();
            animal1.image = gameContent.transform.Find("animals/changjinglu").GetComponent<Image>();
            animal1.data = "changjinglu";

            OptionItem animal2 = new OptionItem();
            animal2.image = gameContent.transform.Find("animals/daxiang").GetComponent<Image>();
            animal2.data = "daxiang";

            OptionItem animal3 = new OptionItem();
            animal3.image = gameContent.transform.Find("animals/eyu").GetComponent<Image>();
            animal3.data = "eyu";

            OptionItem animal4 = new OptionItem();
            animal4.image = gameContent.transform.Find("animals/gou").GetComponent<Image>();
            animal4.data = "gou";

            OptionItem animal5 = new OptionItem();
            animal5.image = gameContent.transform.Find("animals/lang").GetComponent<Image>();
            animal5.data = "lang";

            OptionItem animal6 = new OptionItem();
            animal6.image = gameContent.transform.Find("animals/laohu").GetComponent<Image>();
            animal6.data = "laohu";

            OptionItem animal7 = new OptionItem();
            animal7.image = gameContent.transform.Find("animals/lingyang").GetComponent<Image>();
            animal7.data = "lingyang";

            OptionItem animal8 = new OptionItem();
            animal8.image = gameContent.transform.Find("animals/lu").GetComponent<Image>();
            animal8.data = "lu";

            OptionItem animal9 = new OptionItem();
            animal9.image = gameContent.transform.Find("animals/luotuo").GetComponent<Image>();
            animal9.data = "luotuo";

            OptionItem animal10 = new OptionItem();
            animal10.image = gameContent.transform.Find("animals/ma").GetComponent<Image>();
            animal10.data = "ma";

            OptionItem animal11 = new OptionItem();
            animal11.image = gameContent.transform.Find("animals/maotouying").GetComponent<Image>();
            animal11.data = "maotouying";

            OptionItem animal12 = new OptionItem();
            animal12.image = gameContent.transform.Find("animals/qingwa").GetComponent<Image>();
            animal12.data = "qingwa";

            OptionItem animal13 = new OptionItem();
            animal13.image = gameContent.transform.Find("animals/she").GetComponent<Image>();
            animal13.data = "she";

            OptionItem animal14 = new OptionItem();
            animal14.image = gameContent.transform.Find("animals/shizi").GetComponent<Image>();
            animal14.data = "shizi";

            OptionItem animal15 = new OptionItem();
            animal15.image = gameContent.transform.Find("animals/xiongmao").GetComponent<Image>();
            animal15.data = "xiongmao";

            OptionItem animal16 = new OptionItem();
            animal16.image = gameContent.transform.Find("animals/xiyi").GetComponent<Image>();
            animal16.data = "xiyi";

            OptionItem animal17 = new OptionItem();
            animal17.image = gameContent.transform.Find("animals/zhu").GetComponent<Image>();
            animal17.data = "zhu";

            m_OptionItems[0] = animal0;
            m_OptionItems[1] = animal1;
            m_OptionItems[2] = animal2;
            m_OptionItems[3] = animal3;
            m_OptionItems[4] = animal4;
            m_OptionItems[5] = animal5;
            m_OptionItems[6] = animal6;
            m_OptionItems[7] = animal7;
            m_OptionItems[8] = animal8;
            m_OptionItems[9] = animal9;
            m_OptionItems[10] = animal10;
            m_OptionItems[11] = animal11;
            m_OptionItems[12] = animal12;
            m_OptionItems[13] = animal13;
            m_OptionItems[14] = animal14;
            m_OptionItems[15] = animal15;
            m_OptionItems[16] = animal16;
            m_OptionItems[17] = animal17;
        }

        /// <summary>
        /// Each builder fills its own slot, and all of them draw randomly, so the question set
        /// differs with each scene load.
        /// </summary>
        private void InitTiMus()
        {
            InitTiMu1();
            InitTiMu2();
            InitTiMu3();
            InitTiMu4();
            InitTiMu5();
            InitTiMu6();
        }

        /// <summary>
        /// Slot 5 holds three correct items from the {8, 10, 2, 7} pool and one wrong item from
        /// {13, 16, 3, 12}.
        /// </summary>
        private void InitTiMu6()
        {
            Question tiMu = new Question();
            tiMu.audioName = "PrimaryIntroduceT23L5_7";
            // Correct items fill the leading entries of optionItems, result holds their data
            // strings in the same order, and the wrong item comes last.
            int[] rArr = RandomN2N(new int[] { 8, 10, 2, 7 }, 3);
            int[] wArr = RandomN2N(new int[] { 13, 16, 3, 12 }, 1);
            tiMu.result = new string[3];
            tiMu.result[0] = m_OptionItems[rArr[0]].data;
            tiMu.result[1] = m_OptionItems[rArr[1]].data;
            tiMu.result[2] = m_OptionItems[rArr[2]].data;

            tiMu.optionItems = new OptionItem[4];
            tiMu.optionItems[0] = m_OptionItems[rArr[0]];
            tiMu.optionItems[1] = m_OptionItems[rArr[1]];
            tiMu.optionItems[2] = m_OptionItems[rArr[2]];
            tiMu.optionItems[3] = m_OptionItems[wArr[0]];
            m_TiMuArr[5] = tiMu;
        }

        /// <summary>
        /// Slot 4 holds three correct items from {13, 16, 3, 12} and one wrong item from {8, 10, 2,
        /// 7}, the reverse of slot 5.
        /// </summary>
        private void InitTiMu5()
        {
            Question tiMu = new Question();
            tiMu.audioName = "PrimaryIntroduceT23L5_6";
            int[] rArr = RandomN2N(new int[] { 13, 16, 3, 12 }, 3);
            int[] wArr = RandomN2N(new int[] { 8, 10, 2, 7 }, 1);
            tiMu.result = new string[3];
            tiMu.result[0] = m_OptionItems[rArr[0]].data;
            tiMu.result[1] = m_OptionItems[rArr[1]].data;
            tiMu.result[2] = m_OptionItems[rArr[2]].data;

            tiMu.optionItems = new OptionItem[4];
            tiMu.optionItems[0] = m_OptionItems[rArr[0]];
            tiMu.optionItems[1] = m_OptionItems[rArr[1]];
            tiMu.optionItems[2] = m_OptionItems[rArr[2]];
            tiMu.optionItems[3] = m_OptionItems[wArr[0]];
            m_TiMuArr[4] = tiMu;
        }

        /// <summary>
        /// Slot 3 holds two correct items from {8, 10, 2, 7} and two wrong items from {6, 0, 14,
        /// 5}.
        /// </summary>
        private void InitTiMu4()
        {
            Question tiMu = new Question();
            tiMu.audioName = "PrimaryIntroduceT23L5_5";
            int[] rArr = RandomN2N(new int[] { 8, 10, 2, 7 }, 2);
            int[] wArr = RandomN2N(new int[] { 6, 0, 14, 5 }, 2);
            tiMu.result = new string[2];
            tiMu.result[0] = m_OptionItems[rArr[0]].data;
            tiMu.result[1] = m_OptionItems[rArr[1]].data;

            tiMu.optionItems = new OptionItem[4];
            tiMu.optionItems[0] = m_OptionItems[rArr[0]];
            tiMu.optionItems[1] = m_OptionItems[rArr[1]];
            tiMu.optionItems[2] = m_OptionItems[wArr[0]];
            tiMu.optionItems[3] = m_OptionItems[wArr[1]];
            m_TiMuArr[3] = tiMu;
        }

        /// <summary>
        /// Slot 2 uses the same pools as slot 3 the other way round.
        /// </summary>
        private void InitTiMu3()
        {
            Question tiMu = new Question();
            tiMu.audioName = "PrimaryIntroduceT23L5_4";
            int[] rArr = RandomN2N(new int[] { 6, 0, 14, 5 }, 2);
            int[] wArr = RandomN2N(new int[] { 8, 10, 2, 7 }, 2);
            tiMu.result = new string[2];
            tiMu.result[0] = m_OptionItems[rArr[0]].data;
            tiMu.result[1] = m_OptionItems[rArr[1]].data;

            tiMu.optionItems = new OptionItem[4];
            tiMu.optionItems[0] = m_OptionItems[rArr[0]];
            tiMu.optionItems[1] = m_OptionItems[rArr[1]];
            tiMu.optionItems[2] = m_OptionItems[wArr[0]];
            tiMu.optionItems[3] = m_OptionItems[wArr[1]];
            m_TiMuArr[2] = tiMu;
        }

        /// <summary>
        /// Slot 1 holds two correct items from {4, 17, 6, 15} and two wrong items from {9, 1, 2,
        /// 11}, the reverse of slot 0.
        /// </summary>
        private void InitTiMu2()
        {
            Question tiMu = new Question();
            tiMu.audioName = "PrimaryIntroduceT23L5_3";
            int[] rArr = RandomN2N(new int[] { 4, 17, 6, 15 }, 2);
            int[] wArr = RandomN2N(new int[] { 9, 1, 2, 11 }, 2);
            tiMu.result = new string[2];
            tiMu.result[0] = m_OptionItems[rArr[0]].data;
            tiMu.result[1] = m_OptionItems[rArr[1]].data;

            tiMu.optionItems = new OptionItem[4];
            tiMu.optionItems[0] = m_OptionItems[rArr[0]];
            tiMu.optionItems[1] = m_OptionItems[rArr[1]];
            tiMu.optionItems[2] = m_OptionItems[wArr[0]];
            tiMu.optionItems[3] = m_OptionItems[wArr[1]];
            m_TiMuArr[1] = tiMu;
        }

        /// <summary>
        /// Slot 0 holds two correct items from {9, 1, 2, 11} and two wrong items from {4, 17, 6,
        /// 15}. In every builder the right and wrong pools share no index, so no option can be
        /// both.
        /// </summary>
        private void InitTiMu1()
        {
            Question tiMu = new Question();
            tiMu.audioName = "PrimaryIntroduceT23L5_2";
            int[] rArr = RandomN2N(new int[] { 9, 1, 2, 11 }, 2);
            int[] wArr = RandomN2N(new int[] { 4, 17, 6, 15 }, 2);
            tiMu.result = new string[2];
            tiMu.result[0] = m_OptionItems[rArr[0]].data;
            tiMu.result[1] = m_OptionItems[rArr[1]].data;

            tiMu.optionItems = new OptionItem[4];
            tiMu.optionItems[0] = m_OptionItems[rArr[0]];
            tiMu.optionItems[1] = m_OptionItems[rArr[1]];
            tiMu.optionItems[2] = m_OptionItems[wArr[0]];
            tiMu.optionItems[3] = m_OptionItems[wArr[1]];
            m_TiMuArr[0] = tiMu;
        }

        /// <summary>
        /// 随机N取N
        /// </summary>
        private int[] RandomN2N(int[] src, int count)
        {
            // Draws count distinct values without replacement by picking one at random and
            // removing it before the next pick. Example: {9, 1, 2, 11}, count 2: picking 2 leaves
            // {9, 1, 11}, then picking 11 gives {2, 11}. src itself is untouched, since DeleteOne
            // returns a new array. count must not exceed src.Length, and src must hold distinct
            // values.
            int[] dst = new int[count];
            int[] curSrc = src;
            for (int i = 0; i < count; i++)
            {
                dst[i] = RandomN2One(curSrc);
                curSrc = DeleteOne(curSrc, dst[i]);
            }
            return dst;
        }

        private int RandomN2One(int[] src)
        {
            // Picks an element uniformly; an empty src makes the index access throw.
            int index = UnityEngine.Random.Range(0, src.Length);
            return src[index];
        }

        private int[] DeleteOne(int[] src, int one)
        {
            // Copies src, minus every element equal to one, into an array one element shorter. one
            // must occur exactly once: if absent the copy overruns and throws, and if repeated the
            // tail stays zero.
            int[] dst = new int[src.Length - 1];
            int index = 0;
            for (int i = 0; i < src.Length; i++)
            {
                if (src[i] != one)
                {
                    dst[index] = src[i];
                    index++;
                }
            }
            return dst;
        }

        private DelayPlayer DelayDo(Action action, float v)
        {
            // Each call adds a fresh DelayPlayer component to this GameObject, so any number of
            // delayed actions, nested ones included, can be pending at once.
            DelayPlayer player = gameObject.AddComponent<DelayPlayer>();
            return player.DelayDo(action, v);
        }

        protected override void OnDestroy()
        {
            // DOTween.KillAll stops every active tween, not only this panel's, so completion
            // callbacks such as the enemies' Idle will not fire afterwards. The arrays are then
            // emptied and dropped.
            base.OnDestroy();
            DOTween.KillAll();
            OtherEx.Clear();
            for (int i = 0; i < m_HeroArr.Length; i++)
            {
                m_HeroArr[i] = null;
            }
            m_HeroArr = null;
            for (int i = 0; i < m_TiMuArr.Length; i++)
            {
                m_TiMuArr[i] = null;
            }
            m_TiMuArr = null;
            for (int i = 0; i < m_EnermyArr.Length; i++)
            {
                m_EnermyArr[i] = null;
            }
            m_EnermyArr = null;
            for (int i = 0; i < m_OptionItems.Length; i++)
            {
                m_OptionItems[i] = null;
            }
            m_OptionItems = null;
            isCursorCanShow = false;
        }

    }
}
