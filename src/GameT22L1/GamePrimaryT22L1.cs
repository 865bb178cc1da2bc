/*
 * Runs a three-question multiple-choice round. At start it builds nine question slots, each with a
 * randomly chosen answer and prompt clip, wires each slot's three options for navigation,
 * selection and click, and draws three distinct slots to play. Start leads to ShowTitle, which
 * after a 6 s intro calls NextGame; NextGame shows the chosen slots one at a time. Update feeds
 * UIEventManager input only while a question is active and plays a hint after 20 s without an
 * answer. A click ends input and calls OptionCorrect or OptionError; after timed DelayDo steps
 * these report to PkQuestionMgr in Pk mode, or otherwise advance (correct) or re-show the same
 * question (wrong); after the third correct answer NextGame calls GameOverSendScore.
 */
using ETHotfix;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solraro;

namespace GameT22L1
{
    /// <summary>
    /// GetPause, timerCount, currectCount, errorCount and GameOverSendScore are inherited from
    /// GameBasePanel, so the score this panel reports comes from those shared counters.
    /// </summary>
    public class GamePrimaryT22L1 : GameBasePanel
    {
        /// <summary>
        /// Visible only for the first 4 seconds, while ShowTitle plays the game name clip.
        /// </summary>
        public GameObject title;



        /// <summary>
        /// Parent of the part1 and part2 children looked up by InitUI; ShowTitle activates it when
        /// the title hides.
        /// </summary>
        public GameObject gameContent;
        /// <summary>
        /// Pointer placed 50 local units to the right of the selected option; ShowCursorAt and
        /// HideCursor are its only movers.
        /// </summary>
        public GameObject cursor1;
        /// <summary>
        /// Its children dui and cuo get their shaders set in Start, and its Animator plays the dui
        /// or cuo state about 3 s after an answer.
        /// </summary>
        public GameObject ox_spine;
        public GameObject renwu_spine;
        /// <summary>
        /// Cached in Start before ShowTitle runs, because every later character animation (intro,
        /// question entry, answer reactions) goes through this track 0 state.
        /// </summary>
        private Spine.AnimationState renwuAnim;

        private GameObject m_Part1Obj;
        private GameObject m_Part2Obj;
        /// <summary>
        /// Nine slots; slot i uses the scene child timu/ti(i+1) and keeps the answer RandomATiMu
        /// chose for it.
        /// </summary>
        private TiMuItem[] timuItemArr = new TiMuItem[9];
        /// <summary>
        /// Selection and click callbacks only receive a GameObject, so this map turns it back into
        /// its option wrapper; each option object is added once, and Add throws if a key repeats.
        /// </summary>
        private Dictionary<GameObject, TiMuOptionItem> m_optionDic = new Dictionary<GameObject, TiMuOptionItem>();

        /// <summary>
        /// One effect per option position; index is option number minus 1, and only the correct
        /// chosen position is shown.
        /// </summary>
        private GameObject[] liZiArr = new GameObject[3];

        /// <summary>
        /// One arrow per option position, indexed as option number minus 1, shown for the chosen
        /// option after any answer.
        /// </summary>
        private GameObject[] jianTouArr = new GameObject[3];

        /// <summary>
        /// Holds slot indices into timuItemArr in play order; NextGame reads entry subjectIndex -
        /// 1.
        /// </summary>
        private List<int> currentTiMuList; //当前三个随机题目集合
        /// <summary>
        /// Seconds of unanswered time before ShowRemind; remindTimer counts toward it only while a
        /// question is active.
        /// </summary>
        private float remindDelay = 20;
        private float remindTimer;
        /// <summary>
        /// Index of the slot on screen; -1 before the first question, which NextGame's range check
        /// uses to skip hiding.
        /// </summary>
        private int m_CurrentTiMuId = -1;
        /// <summary>
        /// True only between showing a question and the click on it; it gates input updates, the
        /// reminder timer and cursor re-showing.
        /// </summary>
        private bool isTiMuStart;
        /// <summary>
        /// 1-based number of the next question to show; NextGame uses 1 to 3 and treats 4 as the
        /// end of the round.
        /// </summary>
        private int subjectIndex = 1;

        /// <summary>
        /// Set when an option is selected and cleared by HideCursor, so Update can re-show the
        /// cursor after a pause.
        /// </summary>
        private bool isCursorCanShow;
        private void Awake()
        {
            Debug.Log("Awake  complete");
          
           

        }
        /// <summary>
        /// Order matters: InitUI must find part1 and part2 before they are deactivated, and
        /// renwuAnim must be cached before ShowTitle schedules animations on it.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            // Shader.Find looks the shaders up by name, and each one is assigned to the material
            // its image returns.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            // Fills m_Part1Obj and m_Part2Obj, which the next lines and ShowTitle use.
            InitUI();
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            renwuAnim = renwu_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState;
            m_Part1Obj.SetActive(false);
            m_Part2Obj.SetActive(false);
            cursor1.SetActive(false);
            ShowTitle();
        }
        /// <summary>
        /// For slot i, finds timu/ti(i+1) and its children 1_spine, 2_spine and 3_spine, numbers
        /// them 1 to 3, registers them in m_optionDic and hooks their callbacks. It then draws the
        /// three slots to play, sets option clips and collects the effect and arrow objects.
        /// Example: i = 0 gives timu/ti1, with 2_spine carrying data 2.
        /// </summary>
        private void InitUI()
        {
            m_Part1Obj = gameContent.transform.Find("part1").gameObject;
            m_Part2Obj = gameContent.transform.Find("part2").gameObject;
            // Emptied before refilling, since a key left over from an earlier fill would make Add
            // throw.
            m_optionDic.Clear();
            for (int i = 0; i < timuItemArr.Length; i++)
            {
                // The answer is drawn once here and stays fixed for the session, including when a
                // wrong answer re-shows the question.
                Question data = RandomATiMu(i);
                TiMuItem item = new TiMuItem();
                item.data = data;
                item.obj = m_Part2Obj.transform.Find("timu/ti" + (i + 1)).gameObject;
                item.item1Obj = new TiMuOptionItem(item.obj.transform.Find("1_spine").gameObject);
                item.item1Obj.tiMuItem = item;
                item.item1Obj.data = 1;
                m_optionDic.Add(item.item1Obj.obj, item.item1Obj);
                item.item2Obj = new TiMuOptionItem(item.obj.transform.Find("2_spine").gameObject);
                item.item2Obj.tiMuItem = item;
                item.item2Obj.data = 2;
                m_optionDic.Add(item.item2Obj.obj, item.item2Obj);
                item.item3Obj = new TiMuOptionItem(item.obj.transform.Find("3_spine").gameObject);
                item.item3Obj.tiMuItem = item;
                item.item3Obj.data = 3;
                m_optionDic.Add(item.item3Obj.obj, item.item3Obj);
                // Navigation forms a chain 1 to 2 to 3 without wrap-around: 1 only goes right, 3
                // only goes left, 2 goes both ways.
                item.item1Obj.obj.AddNaviRight(item.item2Obj.obj).AddSelected(OnItemSelected).AddUnSelected(OnItemUnSelected);
                item.item2Obj.obj.AddNaviRight(item.item3Obj.obj).AddNaviLeft(item.item1Obj.obj).AddSelected(OnItemSelected).AddUnSelected(OnItemUnSelected);
                item.item3Obj.obj.AddNaviLeft(item.item2Obj.obj).AddSelected(OnItemSelected).AddUnSelected(OnItemUnSelected);
                // Every option of every slot routes its click to OnItemClick, which tells options
                // apart through m_optionDic.
                Singleton<UIEventManager>.Instance.AddOnClickHandler(item.item1Obj.obj, OnItemClick);
                Singleton<UIEventManager>.Instance.AddOnClickHandler(item.item2Obj.obj, OnItemClick);
                Singleton<UIEventManager>.Instance.AddOnClickHandler(item.item3Obj.obj, OnItemClick);
                timuItemArr[i] = item;
            }
            // Runs after every slot is filled; the draw itself only needs the array length.
            currentTiMuList = RandomTreeTiMu();
            // Must come after the loop because it writes into the option wrappers created there.
            InitOptionAudioName();
            for (int i = 0; i < liZiArr.Length; i++)
            {
                // Example: i = 0 finds daduilizi/1_spine, the effect for option 1.
                liZiArr[i] = m_Part2Obj.transform.Find("daduilizi/" + (i + 1) + "_spine").gameObject;
            }
            for (int i = 0; i < jianTouArr.Length; i++)
            {
                // Example: i = 2 finds jiantou/jiantou3_spine, the arrow for option 3.
                jianTouArr[i] = m_Part2Obj.transform.Find("jiantou/jiantou" + (i + 1) + "_spine").gameObject;
            }

        }
        /// <summary>
        /// While paused, the cursor hides and nothing else runs, so timerCount and remindTimer stop
        /// advancing until the pause ends.
        /// </summary>
        private void Update()
        {
            if (GetPause())
            {
                HideCursor();
                return;
            }
            // With null this only re-shows the cursor when allowed, so it returns on the first
            // unpaused frame.
            ShowCursorAt(null);
            if (isTiMuStart)
            {
                // Input is processed only while a question waits for an answer, so navigation and
                // clicks are ignored during animations and delays.
                Singleton<UIEventManager>.Instance.OnUpdate();
            }
            // Counts all unpaused time, including the title and answer animations, not just time
            // spent answering.
            timerCount += Time.deltaTime;
            if (isTiMuStart)
            {
                // Example: with remindDelay 20, a hint plays once 20 s pass without a click, and
                // the reset repeats it every further 20 s.
                remindTimer += Time.deltaTime;
                if (remindTimer > remindDelay)
                {
                    remindTimer = 0;
                    ShowRemind();
                }
            }
        }
        /// <summary>
        /// Plays a selection clip, moves the cursor to the option and calls Silent on its wrapper;
        /// objects missing from m_optionDic skip the wrapper step.
        /// </summary>
        private void OnItemSelected(GameObject obj)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_56");
            ShowCursorAt(obj);
            TiMuOptionItem optionItem;
            m_optionDic.TryGetValue(obj, out optionItem);
            if (optionItem != null)
            {
                optionItem.Silent();
            }
        }
        /// <summary>
        /// Returns the option that lost selection to its idle animation via PlayIdle(false).
        /// </summary>
        private void OnItemUnSelected(GameObject obj)
        {
            TiMuOptionItem optionItem;
            m_optionDic.TryGetValue(obj, out optionItem);
            if (optionItem != null)
            {
                optionItem.PlayIdle(false);
            }
        }
        /// <summary>
        /// Stops the current slot's prompt first, so it relies on NextGame having set
        /// m_CurrentTiMuId to a valid slot.
        /// </summary>
        private void OnItemClick(GameObject obj)
        {
            timuItemArr[m_CurrentTiMuId].StopSound();
            TiMuOptionItem optionItem;
            m_optionDic.TryGetValue(obj, out optionItem);
            if (optionItem != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(optionItem.audioName);
                // Compares the option number 1 to 3 with the slot's answer. Example: slot 0 drew r
                // = 2, so result is 2 and only 2_spine counts as correct.
                if (optionItem.data == optionItem.tiMuItem.data.result)
                {
                    OptionCorrect(optionItem);
                }
                else
                {
                    OptionError(optionItem);
                }
            }
            // Input and the reminder stay off until NextGame or a wrong-answer retry turns them on
            // again.
            isTiMuStart = false;
        }
        /// <summary>
        /// Plays the tip sound and has the current slot show its correct answer.
        /// </summary>
        private void ShowRemind()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundTips);
            timuItemArr[m_CurrentTiMuId].ShowCorrect();
        }
        /// <summary>
        /// Counts the success, hides the cursor, makes all three options disappear, then shows the
        /// effect and arrow for the chosen position and plays the matching character reaction.
        /// After 3 s the dui state and success sounds play. Pk mode then reports Win after 1.5 s
        /// more (4.5 s total); otherwise NextGame runs after 3 s more (6 s total).
        /// </summary>
        private void OptionCorrect(TiMuOptionItem optionItem)
        {
            currectCount++;
            HideCursor();
            optionItem.tiMuItem.item1Obj.Disappear();
            optionItem.tiMuItem.item2Obj.Disappear();
            optionItem.tiMuItem.item3Obj.Disappear();
            // Example: data 3 turns on liZiArr[2] with its clip and turns off indices 0 and 1.
            for (int i = 0; i < liZiArr.Length; i++)
            {
                if (i == optionItem.data - 1)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_55");
                    liZiArr[i].SetActive(true);
                }
                else
                {
                    liZiArr[i].SetActive(false);
                }
            }
            for (int i = 0; i < jianTouArr.Length; i++)
            {
                if (i == optionItem.data - 1)
                {
                    jianTouArr[i].SetActive(true);

                    // The arrow loops shanshuo, and xiaoshi is queued to play once with a 4 s
                    // delay on the same track.
                    jianTouArr[i].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shanshuo", true);
                    jianTouArr[i].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "xiaoshi", false, 4f);
                }
                else
                {
                    jianTouArr[i].SetActive(false);

                }
            }
            // The three branches use the same clips and differ only in the character animations
            // for positions 1, 2 and 3.
            if (optionItem.data == 1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_53");

                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_50");
                }, 3f);

                // Queues the position animation, an empty entry, the reaction and another empty
                // entry, all with zero mix and zero delay.
                renwuAnim.SetAnimation(0, "huazuo", false);
                renwuAnim.AddEmptyAnimation(0, 0, 0);
                renwuAnim.AddAnimation(0, "huidazhengque_zuo", false, 0);
                renwuAnim.AddEmptyAnimation(0, 0, 0);
            }
            else if (optionItem.data == 2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_53");
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_50");
                }, 3f);
                renwuAnim.SetAnimation(0, "huazhong", false);
                renwuAnim.AddEmptyAnimation(0, 0, 0);
                renwuAnim.AddAnimation(0, "huidazhengque_zhong", false, 0);
                renwuAnim.AddEmptyAnimation(0, 0, 0);
            }
            else if (optionItem.data == 3)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_53");
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_50");
                }, 3f);
                renwuAnim.SetAnimation(0, "huayou", false);
                renwuAnim.AddEmptyAnimation(0, 0, 0);
                renwuAnim.AddAnimation(0, "huidazhengque_you", false, 0);
                renwuAnim.AddEmptyAnimation(0, 0, 0);
            }
            DelayDo(() =>
            {
                ox_spine.SetActive(true);
                ox_spine.GetComponent<Animator>().Play("dui");
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);
                // In Pk mode PkQuestionMgr decides what follows, so NextGame is not called from
                // here.
                if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                {
                    DelayDo(() => {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }, 1.5f);
                }
                else
                {
                    DelayDo(() => {
                        NextGame();
                    }, 3);
                }
            }, 3);

        }
        /// <summary>
        /// Follows OptionCorrect's pattern without the effects, with error animations and sounds.
        /// In Pk mode it reports Lose 6 s after the click. Otherwise, after 4 s, it re-shows the
        /// same slot with input back on; the slot's answer and subjectIndex stay unchanged, so the
        /// player retries the same question.
        /// </summary>
        private void OptionError(TiMuOptionItem optionItem)
        {
            errorCount++;
            HideCursor();
            optionItem.tiMuItem.item1Obj.Disappear();
            optionItem.tiMuItem.item2Obj.Disappear();
            optionItem.tiMuItem.item3Obj.Disappear();
            for (int i = 0; i < jianTouArr.Length; i++)
            {
                if (i == optionItem.data - 1)
                {
                    jianTouArr[i].SetActive(true);

                    jianTouArr[i].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shanshuo", true);
                    jianTouArr[i].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "xiaoshi", false, 4f);
                }
                else
                {
                    jianTouArr[i].SetActive(false);

                }
            }
            if (optionItem.data == 1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_53");
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_52");
                }, 3f);
                renwuAnim.SetAnimation(0, "huazuo", false);
                renwuAnim.AddEmptyAnimation(0, 0, 0);
                renwuAnim.AddAnimation(0, "huidacuowu_zuo", false, 0);
                renwuAnim.AddEmptyAnimation(0, 0, 0);
            }
            else if (optionItem.data == 2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_53");
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_52");
                }, 3f);
                renwuAnim.SetAnimation(0, "huazhong", false);
                renwuAnim.AddEmptyAnimation(0, 0, 0);
                renwuAnim.AddAnimation(0, "huidacuowu_zhong", false, 0);
                renwuAnim.AddEmptyAnimation(0, 0, 0);
            }
            else if (optionItem.data == 3)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_53");
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_52");
                }, 3f);
                renwuAnim.SetAnimation(0, "huayou", false);
                renwuAnim.AddEmptyAnimation(0, 0, 0);
                renwuAnim.AddAnimation(0, "huidacuowu_you", false, 0);
                renwuAnim.AddEmptyAnimation(0, 0, 0);
            }
            DelayDo(() =>
            {
                Debug.Log("hereeeeeee");
                ox_spine.SetActive(true);
                ox_spine.GetComponent<Animator>().Play("cuo");
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
                if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                {
                    DelayDo(() => {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    }, 3);
                }
                else
                {
                    // Uses the same m_CurrentTiMuId, so the retry shows the same slot, plays its
                    // prompt 1 s later and puts default navigation on option 2.
                    DelayDo(() =>
                    {
                        renwuAnim.SetAnimation(0, "ruchang", false);
                        renwuAnim.AddAnimation(0, "daiji", true, 0);
                        timuItemArr[m_CurrentTiMuId].Show();
                        DelayDo(() => {
                            timuItemArr[m_CurrentTiMuId].PlaySound();
                        }, 1);
                        timuItemArr[m_CurrentTiMuId].item2Obj.obj.SetAsDefaultNavi();
                        isTiMuStart = true;
                    }, 1);
                }
            }, 3);

        }
        /// <summary>
        /// Shows part1 and the title with the name clip. After 4 s it swaps to the content, plays
        /// the intro clip and timuzhanxian, and 2 s later calls NextGame, so the first question
        /// flow starts 6 s after Start.
        /// </summary>
        private void ShowTitle()
        {
            m_Part1Obj.SetActive(true);
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT22L1");
            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true); 
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_51");

                renwuAnim.SetAnimation(0, "timuzhanxian", false);
                renwuAnim.AddEmptyAnimation(0, 0, 0);
                DelayDo(() =>
                      {
                          NextGame();
                      }, 2f);
            }, 4);
        }
        /// <summary>
        /// Past the third question it ends the round. Otherwise it hides the previous slot, takes
        /// the next one from currentTiMuList and plays the entry animation. Example: with
        /// currentTiMuList [5, 0, 7], calls show slots 5, 0 and 7, and the fourth call reaches
        /// GameOverSendScore.
        /// </summary>
        private void NextGame()
        {
            if (subjectIndex > 3)
            {
                GameOverSendScore();
                return;
            }
            m_Part1Obj.SetActive(false);
            m_Part2Obj.SetActive(true);
            if (m_CurrentTiMuId >= 0 && m_CurrentTiMuId < timuItemArr.Length)
            {
                timuItemArr[m_CurrentTiMuId].Hide();
            }
            m_CurrentTiMuId = currentTiMuList[subjectIndex - 1];
            renwuAnim.SetAnimation(0, "ruchang", false);
            renwuAnim.AddAnimation(0, "daiji", true, 0);
            // Only the first question waits 4 s for its clip before the slot appears and input
            // starts; later questions show at once.
            if (subjectIndex == 1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_1");
                DelayDo(() =>
                {
                    timuItemArr[m_CurrentTiMuId].Show();
                    DelayDo(() =>
                    {
                        timuItemArr[m_CurrentTiMuId].PlaySound();
                    }, 1);
                    timuItemArr[m_CurrentTiMuId].item2Obj.obj.SetAsDefaultNavi();
                    isTiMuStart = true;
                    remindTimer = 0;
                }, 4);
            }
            else
            {
                timuItemArr[m_CurrentTiMuId].Show();
                DelayDo(() =>
                {
                    timuItemArr[m_CurrentTiMuId].PlaySound();
                }, 1);
                timuItemArr[m_CurrentTiMuId].item2Obj.obj.SetAsDefaultNavi();
                isTiMuStart = true;
                remindTimer = 0;
            }
            // Advanced right away, while the delayed callbacks read m_CurrentTiMuId, so this early
            // step does not change which slot they use.
            subjectIndex++;
        }
        /// <summary>
        /// Draws three slots without replacement from 0 to 8. Random.Range with ints excludes the
        /// upper bound, so the first draw picks from 9 entries, the next from 8, then 7. Example:
        /// index 4 of [0..8] yields 4, and removing that value leaves 8 entries, all distinct.
        /// </summary>
        private List<int> RandomTreeTiMu()
        {
            List<int> resultList = new List<int>();
            List<int> sourceList = new List<int>();
            for (int i = 0; i < timuItemArr.Length; i++) sourceList.Add(i);
            for (int i = 0; i < 3; i++)
            {
                int index = UnityEngine.Random.Range(0, sourceList.Count);
                resultList.Add(sourceList[index]);
                sourceList.Remove(sourceList[index]);
            }
            return resultList;
        }
        /// <summary>
        /// A null target only re-activates the cursor when selection or an active question allows
        /// it. A real target enables showing, moves the cursor there and starts its Animator
        /// through isPlay.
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
                // The world position is set first and the 50 is added in local space, so the
                // offset is in the parent's units.
                cursor1.transform.localPosition += new Vector3(50f, 0, 0);
                cursor1.SetActive(true);
                cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
        }
        /// <summary>
        /// Clearing isCursorCanShow stops the per-frame null call in Update from re-showing the
        /// cursor, unless a question is still active.
        /// </summary>
        private void HideCursor()
        {
            isCursorCanShow = false;
            cursor1.SetActive(false);
        }
        /// <summary>
        /// Builds slot i's answer and prompt clip. Slots 2, 5, 6 and 7 are fixed; the others draw
        /// r. The mapping from r to result is not always the identity: for slot 1, r = 2 gives
        /// result 3, and for slot 4, r = 2 gives 3 and r = 3 gives 2. Each answer is paired with
        /// its own prompt clip.
        /// </summary>
        private Question RandomATiMu(int i)
        {
            Question data = new Question();


            int r = 0;
            switch (i)
            {
                case 0:
                    r = UnityEngine.Random.Range(1, 3);//1 or 2
                    data.id = 1;
                    switch (r)
                    {
                        case 1:
                            data.result = 1;
                            data.audioName = "PrimaryIntroduceT22L1_3";
                            break;
                        case 2:
                            data.result = 2;
                            data.audioName = "PrimaryIntroduceT22L1_2";
                            break;
                    }
                    break;
                case 1:
                    r = UnityEngine.Random.Range(1, 3);//1 or 2
                    data.id = 2;
                    switch (r)
                    {
                        case 1:
                            data.result = 1;
                            data.audioName = "PrimaryIntroduceT22L1_7";
                            break;
                        case 2:
                            data.result = 3;
                            data.audioName = "PrimaryIntroduceT22L1_8";
                            break;
                    }
                    break;
                case 2:
                    data.id = 3;
                    data.result = 2;
                    data.audioName = "PrimaryIntroduceT22L1_12";
                    break;
                case 3:
                    r = UnityEngine.Random.Range(1, 4);// 1 or 2 or 3
                    data.id = 4;
                    switch (r)
                    {
                        case 1:
                            data.result = 1;
                            data.audioName = "PrimaryIntroduceT22L1_18";
                            break;
                        case 2:
                            data.result = 2;
                            data.audioName = "PrimaryIntroduceT22L1_20";
                            break;
                        case 3:
                            data.result = 3;
                            data.audioName = "PrimaryIntroduceT22L1_19";
                            break;
                    }
                    break;
                case 4:
                    r = UnityEngine.Random.Range(1, 4);// 1 or 2 or 3

                    data.id = 5;
                    switch (r)
                    {
                        case 1:
                            data.result = 1;
                            data.audioName = "PrimaryIntroduceT22L1_24";
                            break;
                        case 2:
                            data.result = 3;
                            data.audioName = "PrimaryIntroduceT22L1_25";
                            break;
                        case 3:
                            data.result = 2;
                            data.audioName = "PrimaryIntroduceT22L1_26";
                            break;
                    }
                    break;
                case 5:
                    data.id = 6;
                    data.result = 3;
                    data.audioName = "PrimaryIntroduceT22L1_27";
                    break;
                case 6:
                    data.id = 7;
                    data.result = 3;
                    data.audioName = "PrimaryIntroduceT22L1_31";
                    break;
                case 7:
                    data.id = 9;
                    data.result = 3;
                    data.audioName = "PrimaryIntroduceT22L1_35";
                    break;
                case 8:
                    r = UnityEngine.Random.Range(1, 4);// 1 or 2 or 3

                    data.id = 10;
                    switch (r)
                    {
                        case 1:
                            data.result = 1;
                            data.audioName = "PrimaryIntroduceT22L1_40";
                            break;
                        case 2:
                            data.result = 2;
                            data.audioName = "PrimaryIntroduceT22L1_39";
                            break;
                        case 3:
                            data.result = 3;
                            data.audioName = "PrimaryIntroduceT22L1_41";
                            break;
                    }
                    break;
            }

            return data;

        }

        /// <summary>
        /// Sets the clip OnItemClick plays for each option, indexed by slot and option number 1 to
        /// 3; slots 4 and 8 get string.Empty.
        /// </summary>
        private void InitOptionAudioName()
        {
            timuItemArr[0].item1Obj.audioName = "PrimaryIntroduceT22L1_5";
            timuItemArr[0].item2Obj.audioName = "PrimaryIntroduceT22L1_4";
            timuItemArr[0].item3Obj.audioName = "PrimaryIntroduceT22L1_6";


            timuItemArr[1].item1Obj.audioName = "PrimaryIntroduceT22L1_9";
            timuItemArr[1].item2Obj.audioName = "PrimaryIntroduceT22L1_10";
            timuItemArr[1].item3Obj.audioName = "PrimaryIntroduceT22L1_11";


            timuItemArr[2].item1Obj.audioName = "PrimaryIntroduceT22L1_16";
            timuItemArr[2].item2Obj.audioName = "PrimaryIntroduceT22L1_13";
            timuItemArr[2].item3Obj.audioName = "PrimaryIntroduceT22L1_17";


            timuItemArr[3].item1Obj.audioName = "PrimaryIntroduceT22L1_21";
            timuItemArr[3].item2Obj.audioName = "PrimaryIntroduceT22L1_23";
            timuItemArr[3].item3Obj.audioName = "PrimaryIntroduceT22L1_22";


            timuItemArr[4].item1Obj.audioName = string.Empty;
            timuItemArr[4].item2Obj.audioName = string.Empty;
            timuItemArr[4].item3Obj.audioName = string.Empty;


            timuItemArr[5].item1Obj.audioName = "PrimaryIntroduceT22L1_29";
            timuItemArr[5].item2Obj.audioName = "PrimaryIntroduceT22L1_30";
            timuItemArr[5].item3Obj.audioName = "PrimaryIntroduceT22L1_28";


            timuItemArr[6].item1Obj.audioName = "PrimaryIntroduceT22L1_34";
            timuItemArr[6].item2Obj.audioName = "PrimaryIntroduceT22L1_33";
            timuItemArr[6].item3Obj.audioName = "PrimaryIntroduceT22L1_32";


            timuItemArr[7].item1Obj.audioName = "PrimaryIntroduceT22L1_37";
            timuItemArr[7].item2Obj.audioName = "PrimaryIntroduceT22L1_38";
            timuItemArr[7].item3Obj.audioName = "PrimaryIntroduceT22L1_36";


            timuItemArr[8].item1Obj.audioName = string.Empty;
            timuItemArr[8].item2Obj.audioName = string.Empty;
            timuItemArr[8].item3Obj.audioName = string.Empty;

        }
        /// <summary>
        /// Each call adds a new DelayPlayer component to this GameObject and returns it. Nested
        /// calls add more, and every delay is measured from its own call, so chained delays add up.
        /// </summary>
        private DelayPlayer DelayDo(System.Action action, float v)
        {
            var a = gameObject.AddComponent<DelayPlayer>();
            return a.DelayDo(action, v);
        }
        /// <summary>
        /// Kills every DOTween tween without completing it and clears OtherEx. It destroys the
        /// UIEventManager instance and nulls it so handlers registered here are dropped, then drops
        /// this panel's references.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DG.Tweening.DOTween.KillAll(false);
            Solraro.OtherEx.Clear();
            Singleton<UIEventManager>.Instance.Destroy();
            Singleton<UIEventManager>.Instance = null;

            for (int i = 0; i < timuItemArr.Length; i++) timuItemArr[i] = null;
            timuItemArr = null;
            m_optionDic.Clear();
            m_optionDic = null;
            for (int i = 0; i < liZiArr.Length; i++) liZiArr[i] = null;
            liZiArr = null;
            for (int i = 0; i < jianTouArr.Length; i++) jianTouArr[i] = null;
            jianTouArr = null;
            if (currentTiMuList != null)
            {
                currentTiMuList.Clear();
                currentTiMuList = null;
            }
            renwu_spine = null;
            renwuAnim = null;
            isCursorCanShow = false;

        }

    }
}
