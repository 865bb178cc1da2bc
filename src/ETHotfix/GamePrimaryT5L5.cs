/*
 * Runs a garbage-sorting quiz with three rounds, each round a group of item buttons that the
 * player must sort into a recyclable or an unrecyclable bin. Clicking an item records the category
 * that item expects and shows its image in both bins. Clicking a bin only sets a flag, and Update
 * judges the choice on the next frame. Update then runs timed delays that advance to the next
 * item, the next round, or the end of the game, where GameOverSendScore is called. In Pk mode the
 * first wrong choice loses and the first cleared round wins, and Unload stops Update before the
 * next game is requested. Start must run before Update, because it fills the references and the
 * per-round button lists that the rest of the code indexes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class GamePrimaryT5L5 : GameBasePanel
    {
        /// <summary>
        /// Round roots. Start shrinks them to zero scale until the introduction ends, and
        /// ShowSubject then switches between them with SetActive.
        /// </summary>
        private Transform subject1;
        private Transform subject2;
        private Transform subject3;

        /// <summary>
        /// Each item button is found by child name under its round root in Start. Its click handler
        /// passes a category that is fixed for that item.
        /// </summary>
        private Button mButton_xiangjiao_buke;
        private Button mButton_yilaguan_ke;
        private Button mButton_pingguo_buke;
        private Button mButton_jiuping_ke;
        private Button mButton_yuci_buke;
        private Button mButton_caiye_buke;
        private Button mButton_keleping_ke;
        private Button mButton_baozhi_ke;
        private Button mButton_suliaohe_ke;
        private Button mButton_shuben_ke;
        private Button mButton_boli_ke;
        private Button mButton_jinshu_ke;
        private Button mButton_xianhua_buke;
        private Button mButton_shengfancai_buke;

        /// <summary>
        /// The two bin buttons. They are enabled only from the moment an item is picked until a
        /// choice is judged, and again when the error delay ends.
        /// </summary>
        private Button mButton_Recyclable, mButton_Unrecyclable;

        private enum SelectionType
        {
            recycle,
            unrecycle
        }

        /// <summary>
        /// mUserSelection is the bin the player clicked, and mCurrectSelection is the category the
        /// picked item needs. Update compares them once, on the frame after mIsSelect is set.
        /// </summary>
        private SelectionType mUserSelection = SelectionType.recycle;
        private SelectionType mCurrectSelection = SelectionType.recycle;
        /// <summary>
        /// The item being sorted. It is removed from its round list and deactivated only after a
        /// correct sort.
        /// </summary>
        private Button mCurrentButton = null;

        /// <summary>
        /// The round index counts from 1. It stays between 1 and 3 while play goes on, subjectLists
        /// is read at mSubjectCount - 1, and a value of 4 ends the game.
        /// </summary>
        private int mSubjectCount = 1;
        /// <summary>
        /// Each delay is paired with a timer. After a correct sort the game waits 2 s before the
        /// next item, after a wrong one it waits 2 s before the bins come back, and after the last
        /// round it waits 2 s before the end wait begins.
        /// </summary>
        private float mCurrectOneSubjectOverTime = 2f;
        private float mCurrectOneSubjectOverTimer = 0f;

        private float mWrongOneSubjectOverTime = 2f;
        private float mWrongOneSubjectOverTimer = 0f;

        private float mOverTime = 2f;
        private float mOverTimer = 0f;

        /// <summary>
        /// mIsSelect lasts one frame, from a bin click until Update judges it. mIsCorrect and
        /// mIsError each stay set until their own delay expires, and mIsOver stays set until
        /// mOverTime passes.
        /// </summary>
        private bool mIsSelect = false;
        private bool mIsOver = false;
        private bool mIsCorrect = false;
        private bool mIsError = false;

        /// <summary>
        /// The item image name taken from the picked button's name. It is used to find the matching
        /// image under each bin.
        /// </summary>
        private string currentGarbageName = null;
        /// <summary>
        /// Both arrays are filled once in Start from each bin's Select/Garbage node.
        /// GetComponentsInChildren also returns that node itself, which is why "Garbage" is matched
        /// by name in the show and hide loops.
        /// </summary>
        private RectTransform[] garbages_recycle = null, garbages_unrecycle = null;

        /// <summary>
        /// wrongCount and correctCount grow only when their delays end. mTimer adds up play time
        /// only while mIsOver is false.
        /// </summary>
        private int wrongCount;
        private int correctCount;
        private float mTimer;

        /// <summary>
        /// Holds one list of item buttons per round. Items are removed as they are sorted
        /// correctly, so an empty list means the round is done and element 0 is the next item to
        /// focus.
        /// </summary>
        private System.Collections.Generic.List<System.Collections.Generic.List<Button>> subjectLists = new System.Collections.Generic.List<System.Collections.Generic.List<Button>>();

        protected override void Start()
        {
            base.Start();

            // Init must come before the lookups below, because it nulls every reference and
            // replaces subjectLists. Running it later would throw away what Start just found.
            Init();

            ReferenceCollector rc = base.transform.GetComponent<ReferenceCollector>();

            subject1 = rc.Get<GameObject>("Subject1").transform;
            subject2 = rc.Get<GameObject>("Subject2").transform;
            subject3 = rc.Get<GameObject>("Subject3").transform;

            mButton_Recyclable = rc.Get<GameObject>("Button_Recyclable").GetComponent<Button>();
            mButton_Unrecyclable = rc.Get<GameObject>("Button_Unrecyclable").GetComponent<Button>();

            // The lookups go by exact child name. A renamed object in the hierarchy makes Find
            // return null, and the GetComponent call then fails here.
            mButton_xiangjiao_buke = subject1.Find("Button_xiangjiao_buke").GetComponent<Button>();
            mButton_yilaguan_ke = subject1.Find("Button_yilaguan_ke").GetComponent<Button>();
            mButton_pingguo_buke = subject1.Find("Button_pingguo_buke").GetComponent<Button>();
            mButton_jiuping_ke = subject1.Find("Button_jiuping_ke").GetComponent<Button>();

            mButton_yuci_buke = subject2.Find("Button_yuci_buke").GetComponent<Button>();
            mButton_caiye_buke = subject2.Find("Button_caiye_buke").GetComponent<Button>();
            mButton_keleping_ke = subject2.Find("Button_keleping_ke").GetComponent<Button>();
            mButton_baozhi_ke = subject2.Find("Button_baozhi_ke").GetComponent<Button>();

            mButton_suliaohe_ke = subject3.Find("Button_suliaohe_ke").GetComponent<Button>();
            mButton_shuben_ke = subject3.Find("Button_shuben_ke").GetComponent<Button>();
            mButton_boli_ke = subject3.Find("Button_boli_ke").GetComponent<Button>();
            mButton_jinshu_ke = subject3.Find("Button_jinshu_ke").GetComponent<Button>();
            mButton_xianhua_buke = subject3.Find("Button_xianhua_buke").GetComponent<Button>();
            mButton_shengfancai_buke = subject3.Find("Button_shengfancai_buke").GetComponent<Button>();

            mButton_xiangjiao_buke.onClick.AddListener(OnButton_xiangjiao_bukeClick);
            mButton_yilaguan_ke.onClick.AddListener(OnButton_yilaguan_keClick);
            mButton_pingguo_buke.onClick.AddListener(OnButton_pingguo_bukeClick);
            mButton_jiuping_ke.onClick.AddListener(OnButton_jiuping_keClick);
            mButton_yuci_buke.onClick.AddListener(OnButton_yuci_bukeClick);
            mButton_caiye_buke.onClick.AddListener(OnButton_caiye_bukeClick);
            mButton_keleping_ke.onClick.AddListener(OnButton_keleping_keClick);
            mButton_baozhi_ke.onClick.AddListener(OnButton_baozhi_keClick);
            mButton_suliaohe_ke.onClick.AddListener(OnButton_suliaohe_keClick);
            mButton_shuben_ke.onClick.AddListener(OnButton_shuben_keClick);
            mButton_boli_ke.onClick.AddListener(OnButton_boli_keClick);
            mButton_jinshu_ke.onClick.AddListener(OnButton_jinshu_keClick);
            mButton_xianhua_buke.onClick.AddListener(OnButton_xianhua_bukeClick);
            mButton_shengfancai_buke.onClick.AddListener(OnButton_shengfancai_bukeClick);

            mButton_Recyclable.onClick.AddListener(OnButton_RecyclableClick);
            mButton_Unrecyclable.onClick.AddListener(OnButton_UnrecyclableClick);

            // The order of these lists decides which item gets focus first and after each correct
            // sort.
            System.Collections.Generic.List<Button> list1 = new System.Collections.Generic.List<Button>();
            System.Collections.Generic.List<Button> list2 = new System.Collections.Generic.List<Button>();
            System.Collections.Generic.List<Button> list3 = new System.Collections.Generic.List<Button>();

            list1.Add(mButton_xiangjiao_buke);
            list1.Add(mButton_yilaguan_ke);
            list1.Add(mButton_pingguo_buke);
            list1.Add(mButton_jiuping_ke);

            list2.Add(mButton_yuci_buke);
            list2.Add(mButton_caiye_buke);
            list2.Add(mButton_keleping_ke);
            list2.Add(mButton_baozhi_ke);

            list3.Add(mButton_suliaohe_ke);
            list3.Add(mButton_shuben_ke);
            list3.Add(mButton_boli_ke);
            list3.Add(mButton_jinshu_ke);
            list3.Add(mButton_xianhua_buke);
            list3.Add(mButton_shengfancai_buke);

            subjectLists.Add(list1);
            subjectLists.Add(list2);
            subjectLists.Add(list3);

            // This must run after the bin buttons are assigned and before HideAllGarbageImage,
            // which loops over these arrays.
            garbages_recycle = mButton_Recyclable.transform.Find("Select/Garbage").GetComponentsInChildren<RectTransform>();
            garbages_unrecycle = mButton_Unrecyclable.transform.Find("Select/Garbage").GetComponentsInChildren<RectTransform>();

            HideAllGarbageImage();

            // The rounds stay invisible until IntroduceMgr sets IsStart, which Update answers by
            // calling ShowAllSubject and ShowSubject.
            HideAllSubject();

            // Both managers are set up with this level's numbers here, and Update drives them
            // every frame afterwards.
            Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, rc, 5, 5);
            SingletonMono<IntroduceMgr>.Instance.Init(5, 5);
            Singleton<StartTitleMgr>.Instance.PlayTitleAnim();

            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
        }

        /// <summary>
        /// Puts every field back to its default and clears isPkOver so Update can run again. It
        /// also creates a fresh subjectLists, which Start then fills.
        /// </summary>
        private void Init()
        {
            subject1 = null;
            subject2 = null;
            subject3 = null;

            mButton_xiangjiao_buke = null;
            mButton_yilaguan_ke = null;
            mButton_pingguo_buke = null;
            mButton_jiuping_ke = null;
            mButton_yuci_buke = null;
            mButton_caiye_buke = null;
            mButton_keleping_ke = null;
            mButton_baozhi_ke = null;
            mButton_suliaohe_ke = null;
            mButton_shuben_ke = null;
            mButton_boli_ke = null;
            mButton_jinshu_ke = null;
            mButton_xianhua_buke = null;
            mButton_shengfancai_buke = null;

            mButton_Recyclable = null;
            mButton_Unrecyclable = null;

            mUserSelection = SelectionType.recycle;
            mCurrectSelection = SelectionType.recycle;
            mCurrentButton = null;

            mSubjectCount = 1;
            mCurrectOneSubjectOverTimer = 0f;
            mWrongOneSubjectOverTimer = 0f;
            mOverTimer = 0f;

            mCurrectOneSubjectOverTime = 2f;
            mWrongOneSubjectOverTime = 2f;
            mOverTime = 2f;

            mIsSelect = false;
            mIsOver = false;
            mIsCorrect = false;
            mIsError = false;

            currentGarbageName = null;

            subjectLists = new System.Collections.Generic.List<System.Collections.Generic.List<Button>>();

            garbages_recycle = null; garbages_unrecycle = null;

            wrongCount = 0;
            correctCount = 0;
            mTimer = 0f;

            isPkOver = false;
        }

        /// <summary>
        /// Sets isPkOver first, so every later Update returns at once, and then clears the
        /// references and the quiz state. It leaves subjectLists, mTimer and the end-wait fields as
        /// they are.
        /// </summary>
        private void Unload()
        {
            isPkOver = true;

            subject1 = null;
            subject2 = null;
            subject3 = null;

            mButton_xiangjiao_buke = null;
            mButton_yilaguan_ke = null;
            mButton_pingguo_buke = null;
            mButton_jiuping_ke = null;
            mButton_yuci_buke = null;
            mButton_caiye_buke = null;
            mButton_keleping_ke = null;
            mButton_baozhi_ke = null;
            mButton_suliaohe_ke = null;
            mButton_shuben_ke = null;
            mButton_boli_ke = null;
            mButton_jinshu_ke = null;
            mButton_xianhua_buke = null;
            mButton_shengfancai_buke = null;

            mButton_Recyclable = null;
            mButton_Unrecyclable = null;

            mUserSelection = SelectionType.recycle;
            mCurrectSelection = SelectionType.recycle;
            mCurrentButton = null;

            mSubjectCount = 1;
            mCurrectOneSubjectOverTimer = 0f;
            mWrongOneSubjectOverTimer = 0f;
            mOverTimer = 0f;

            mCurrectOneSubjectOverTime = 2f;
            mWrongOneSubjectOverTime = 2f;
            mOverTime = 2f;

            mIsSelect = false;
            mIsOver = false;
            mIsCorrect = false;
            mIsError = false;

            currentGarbageName = null;

            garbages_recycle = null; garbages_unrecycle = null;

            wrongCount = 0;
            correctCount = 0;
        }

        /// <summary>
        /// The bin handlers only record the choice. Judging happens in Update, which reads
        /// mIsSelect.
        /// </summary>
        private void OnButton_RecyclableClick()
        {
            mUserSelection = SelectionType.recycle;
            mIsSelect = true;
        }

        private void OnButton_UnrecyclableClick()
        {
            mUserSelection = SelectionType.unrecycle;
            mIsSelect = true;
        }

        /// <summary>
        /// The round roots are hidden by scale, so the active state that ShowSubject picks does not
        /// depend on whether the introduction is still showing.
        /// </summary>
        private void HideAllSubject()
        {
            subject1.localScale = Vector3.zero;
            subject2.localScale = Vector3.zero;
            subject3.localScale = Vector3.zero;
        }

        private void ShowAllSubject()
        {
            subject1.localScale = Vector3.one;
            subject2.localScale = Vector3.one;
            subject3.localScale = Vector3.one;
        }

        /// <summary>
        /// Does nothing while a choice is waiting to be judged or the game is over. Otherwise it
        /// shrinks the picked item to zero scale, enables both bins, shows the item's image in
        /// both, focuses the recyclable bin and disables the round's other items, so only one item
        /// is handled at a time.
        /// </summary>
        private void SubjectButtonClick(SelectionType seletionType, Button button)
        {
            if (mIsSelect || mIsOver) return;
            mCurrectSelection = seletionType;
            mCurrentButton = button;
            mCurrentButton.GetComponent<RectTransform>().localScale = Vector3.zero;

            SetTrashInteractable(true);
            // For example, "Button_pingguo_buke" split on "Button_" with empty entries removed
            // gives "pingguo_buke". That result must match the name of a child under each bin's
            // Garbage node.
            currentGarbageName = mCurrentButton.name.Split(new string[] { "Button_" }, StringSplitOptions.RemoveEmptyEntries)[0];
            ShowGarbageImage(currentGarbageName);
            mButton_Recyclable.Select();
            SetSubjectInteractable(mSubjectCount, false);
        }

        /// <summary>
        /// Keeps the Garbage node and the child whose name matches active and deactivates every
        /// other entry, so each bin shows only the picked item's image.
        /// </summary>
        private void ShowGarbageImage(string name)
        {
            for (int i = 0; i < garbages_recycle.Length; i++)
            {
                if (garbages_recycle[i].name == name || garbages_recycle[i].name == "Garbage")
                {
                    garbages_recycle[i].gameObject.SetActive(true);
                }
                else
                {
                    garbages_recycle[i].gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < garbages_unrecycle.Length; i++)
            {
                if (garbages_unrecycle[i].name == name || garbages_unrecycle[i].name == "Garbage")
                {
                    garbages_unrecycle[i].gameObject.SetActive(true);
                }
                else
                {
                    garbages_unrecycle[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Works like ShowGarbageImage with no name matched, so only the Garbage node stays active.
        /// </summary>
        private void HideAllGarbageImage()
        {
            for (int i = 0; i < garbages_recycle.Length; i++)
            {
                if (garbages_recycle[i].name == "Garbage")
                {
                    garbages_recycle[i].gameObject.SetActive(true);
                }
                else
                {
                    garbages_recycle[i].gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < garbages_unrecycle.Length; i++)
            {
                if (garbages_unrecycle[i].name == "Garbage")
                {
                    garbages_unrecycle[i].gameObject.SetActive(true);
                }
                else
                {
                    garbages_unrecycle[i].gameObject.SetActive(false);
                }
            }
        }

        #region ButtonEvents
        private void OnButton_xiangjiao_bukeClick()
        {
            // Handlers for names ending in _ke pass recycle, and those ending in _buke pass
            // unrecycle. The confirm sound plays even when SubjectButtonClick ignores the click.
            SubjectButtonClick(SelectionType.unrecycle, mButton_xiangjiao_buke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        private void OnButton_yilaguan_keClick()
        {
            SubjectButtonClick(SelectionType.recycle, mButton_yilaguan_ke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        private void OnButton_pingguo_bukeClick()
        {
            SubjectButtonClick(SelectionType.unrecycle, mButton_pingguo_buke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        private void OnButton_jiuping_keClick()
        {
            SubjectButtonClick(SelectionType.recycle, mButton_jiuping_ke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        private void OnButton_yuci_bukeClick()
        {
            SubjectButtonClick(SelectionType.unrecycle, mButton_yuci_buke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        private void OnButton_caiye_bukeClick()
        {
            SubjectButtonClick(SelectionType.unrecycle, mButton_caiye_buke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        private void OnButton_keleping_keClick()
        {
            SubjectButtonClick(SelectionType.recycle, mButton_keleping_ke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        private void OnButton_baozhi_keClick()
        {
            SubjectButtonClick(SelectionType.recycle, mButton_baozhi_ke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        private void OnButton_suliaohe_keClick()
        {
            SubjectButtonClick(SelectionType.recycle, mButton_suliaohe_ke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        private void OnButton_shuben_keClick()
        {
            SubjectButtonClick(SelectionType.recycle, mButton_shuben_ke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        private void OnButton_boli_keClick()
        {
            SubjectButtonClick(SelectionType.recycle, mButton_boli_ke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        private void OnButton_jinshu_keClick()
        {
            SubjectButtonClick(SelectionType.recycle, mButton_jinshu_ke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        private void OnButton_xianhua_bukeClick()
        {
            SubjectButtonClick(SelectionType.unrecycle, mButton_xianhua_buke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        private void OnButton_shengfancai_bukeClick()
        {
            SubjectButtonClick(SelectionType.unrecycle, mButton_shengfancai_buke);
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
        }
        #endregion

        /// <summary>
        /// Switches the Button component itself on or off, and a disabled component ignores clicks.
        /// </summary>
        private void SetTrashInteractable(bool isInteractable)
        {
            mButton_Recyclable.enabled = isInteractable;
            mButton_Unrecyclable.enabled = isInteractable;
        }

        /// <summary>
        /// index counts from 1 and must lie between 1 and 3, or the subjectLists access throws.
        /// </summary>
        private void SetSubjectInteractable(int index, bool isInteractable)
        {
            for (int i = 0; i < subjectLists[index - 1].Count; i++)
            {
                subjectLists[index - 1][i].enabled = isInteractable;
            }
        }

        /// <summary>
        /// Activates only the round for index, disables the bins, enables that round's items and
        /// focuses its first remaining one. The default case changes no activity, but the list
        /// access further down still needs a valid index.
        /// </summary>
        private void ShowSubject(int index)
        {
            Debuger.Log("第" + index + "题");
            SingletonMono<SoundMgr>.Instance.PlayClip("T5L5In", false, 1f);
            switch (index)
            {
                case 1:
                    subject1.gameObject.SetActive(true);
                    subject2.gameObject.SetActive(false);
                    subject3.gameObject.SetActive(false);
                    break;
                case 2:
                    subject1.gameObject.SetActive(false);
                    subject2.gameObject.SetActive(true);
                    subject3.gameObject.SetActive(false);
                    break;
                case 3:
                    subject1.gameObject.SetActive(false);
                    subject2.gameObject.SetActive(false);
                    subject3.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }

            SetTrashInteractable(false);
            SetSubjectInteractable(index, true);
            // Element 0 is the first unsorted item, because correct items are removed. Update
            // calls this only for a new round, whose list is still full.
            subjectLists[index - 1][0].Select();
        }

        private void FinishAll()
        {
        }

        /// <summary>
        /// Picks the bin from mUserSelection, so it has to run while that field still holds the
        /// judged choice. The bins stay disabled until the delay ends, so the field cannot change
        /// in between. It sets isPlayCurrect on the bin's animator and isPlay on the animator of
        /// the item image inside that bin, found by path from currentGarbageName.
        /// </summary>
        private void PlayCurrectEffect(bool isPlay)
        {
            Animator animator_isPlayCurrect, animator_isPlay;

            if (mUserSelection == SelectionType.recycle)
            {
                animator_isPlayCurrect = mButton_Recyclable.GetComponent<Animator>();
                animator_isPlay = mButton_Recyclable.transform.Find("Select/Garbage/" + currentGarbageName).GetComponent<Animator>();
            }
            else
            {
                animator_isPlayCurrect = mButton_Unrecyclable.GetComponent<Animator>();
                animator_isPlay = mButton_Unrecyclable.transform.Find("Select/Garbage/" + currentGarbageName).GetComponent<Animator>();
            }

            animator_isPlayCurrect.SetBool("isPlayCurrect", isPlay);
            animator_isPlay.SetBool("isPlay", isPlay);
        }

        /// <summary>
        /// Uses the same bin and image lookup as PlayCurrectEffect, but sets isPlay on the bin and
        /// isPlayShake on the item image. It is called with true when the choice is judged and with
        /// false when the delay ends.
        /// </summary>
        private void PlayErrorEffect(bool isPlay)
        {
            Animator animator_isPlay, animator_isPlayShake;

            if (mUserSelection == SelectionType.recycle)
            {
                animator_isPlay = mButton_Recyclable.GetComponent<Animator>();
                animator_isPlayShake = mButton_Recyclable.transform.Find("Select/Garbage/" + currentGarbageName).GetComponent<Animator>();
            }
            else
            {
                animator_isPlay = mButton_Unrecyclable.GetComponent<Animator>();
                animator_isPlayShake = mButton_Unrecyclable.transform.Find("Select/Garbage/" + currentGarbageName).GetComponent<Animator>();
            }

            animator_isPlay.SetBool("isPlay", isPlay);
            animator_isPlayShake.SetBool("isPlayShake", isPlay);
        }

        /// <summary>
        /// Once the over delay ends, the game waits a further 1.5 s before it sends the score.
        /// isPkOver stops Update after Unload has run.
        /// </summary>
        private bool isEndWaiting = false;
        private float endWaitingTimer = 0f;
        private float endWaitingTime = 1.5f;
        private bool isPkOver = false;

        /// <summary>
        /// Called every frame. It counts time only while isEndWaiting is set, calls
        /// GameOverSendScore once, and then resets itself.
        /// </summary>
        private void EndWaiting()
        {
            if (isEndWaiting)
            {
                endWaitingTimer += Time.deltaTime;
                if (endWaitingTimer > endWaitingTime)
                {
                    Debuger.Log("5-5结束");
                    GameOverSendScore();
                    endWaitingTimer = 0f;
                    isEndWaiting = false;
                }
            }
        }

        private void Update()
        {
            if (GetPause()) return;
            if (isPkOver) return;

            Singleton<StartTitleMgr>.Instance.ShowStartTitleUpdate();
            SingletonMono<IntroduceMgr>.Instance.IntroduceUpdate();
            
            // IsStart works as a one-shot signal. IntroduceMgr sets it, and this Update also sets
            // it after a round is cleared. Clearing it here makes ShowSubject run once per round.
            if (SingletonMono<IntroduceMgr>.Instance.IsStart)
            {
                ShowAllSubject();
                ShowSubject(mSubjectCount);
                SingletonMono<IntroduceMgr>.Instance.IsStart = false;
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            }

            // For example, after the final correct choice the correct delay takes 2 s, mIsOver
            // then takes 2 s, and the end wait takes 1.5 s. GameOverSendScore therefore fires
            // about 5.5 s after the last bin click.
            if (mIsOver)
            {
                mOverTimer += Time.deltaTime;
                if (mOverTimer >= mOverTime)
                {
                    isEndWaiting = true;
                    mOverTimer = 0f;
                    mIsOver = false;
                }
            }
            else
            {
                mTimer += Time.deltaTime;
            }

            // mIsCorrect and mIsError are checked before mIsSelect, so a choice judged on this
            // frame starts its delay on the next frame.
            if (mIsCorrect)
            {
                mCurrectOneSubjectOverTimer += Time.deltaTime;
                if (mCurrectOneSubjectOverTimer > mCurrectOneSubjectOverTime)
                {
                    correctCount++;

                    // Removing the button keeps it from getting focus again, and deactivating it
                    // hides it for good.
                    subjectLists[mSubjectCount - 1].Remove(mCurrentButton);
                    mCurrentButton.gameObject.SetActive(false);
                    if (subjectLists[mSubjectCount - 1].Count == 0)
                    {
                        // In Pk mode, clearing the first round wins. Unload runs before NextGame
                        // so this panel's Update stops.
                        if(SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                        {
                            Unload();

                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);

                            Resources.UnloadUnusedAssets();
                            return;
                        }

                        // For example, clearing round 2 raises the index to 3 and sets IsStart, so
                        // the next frame shows round 3. Clearing round 3 raises it to 4 and
                        // returns before SetSubjectInteractable could index past the lists.
                        mSubjectCount++;
                        if (mSubjectCount >= 4)
                        {
                            FinishAll();
                            mIsOver = true;
                            mIsCorrect = false;
                            return;
                        }
                        else
                        {
                            SingletonMono<IntroduceMgr>.Instance.IsStart = true;
                        }
                    }
                    else
                    {
                        subjectLists[mSubjectCount - 1][0].Select();
                    }

                    // Re-enables the items of the current round, which may be the new one, since
                    // SubjectButtonClick disabled them.
                    SetSubjectInteractable(mSubjectCount, true);

                    PlayCurrectEffect(false);
                    mCurrectOneSubjectOverTimer = 0f;
                    mIsCorrect = false;
                }
            }

            // Runs 2 s after a wrong choice. In Pk mode a single wrong choice loses. Otherwise the
            // item stays picked, hidden with its image still in the bins, and the bins are enabled
            // again so the player retries the same item.
            if (mIsError)
            {
                mWrongOneSubjectOverTimer += Time.deltaTime;
                if (mWrongOneSubjectOverTimer > mWrongOneSubjectOverTime)
                {
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        Unload();

                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);

                        Resources.UnloadUnusedAssets();
                        return;
                    }

                    wrongCount++;
                    PlayErrorEffect(false);
                    SetTrashInteractable(true);
                    mWrongOneSubjectOverTimer = 0f;
                    mIsError = false;
                }
            }

            // The bins are disabled first, so no second choice can come in before the delay ends.
            // currectCount and errorCount grow at once, while correctCount and wrongCount grow
            // only after the delay.
            if (mIsSelect)
            {
                SetTrashInteractable(false);
                if (mUserSelection == mCurrectSelection)
                {
                    PlayCurrectEffect(true);

                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    SingletonMono<SoundMgr>.Instance.PlayClip("T5L5Throw", false, 1f);

                    mIsCorrect = true;
                    currectCount++;
                }
                else
                {
                    PlayErrorEffect(true);
                    SingletonMono<SoundMgr>.Instance.PlayError();
                    mIsError = true;
                    errorCount++;
                }

                mIsSelect = false;
            }

            EndWaiting();

            // Unlike mTimer, timerCount grows on every unpaused frame until isPkOver is set,
            // including during the over and end-wait periods.
            timerCount += Time.deltaTime;
        }

        /// <summary>
        /// After the base cleanup, removes this object's ReferenceCollector component if one is
        /// present.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            Debuger.Log("destroy:5-5");

            ReferenceCollector rc = base.gameObject.GetComponent<ReferenceCollector>();
            if (null != rc)
            {
                UnityEngine.Object.Destroy(rc);
            }
        }
    }
}
