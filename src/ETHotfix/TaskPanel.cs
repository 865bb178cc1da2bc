/*
 * Shows the task list as up to 15 pages of four buttons each and lets the player claim coin
 * rewards. OnEnter refreshes task progress and the task list from the server. Only then does it
 * fill the buttons from the task JSON and TaskDataMgr, jump to the first claimable task and unlock
 * input. Claiming a task locks the panel, plays a coin animation and, after two seconds, moves
 * focus to the next claimable task. pageIndex is shared by the arrow handlers, the claim handler
 * and the page search, and is 1-based.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ETHotfix
{
    public class TaskPanel : BasePanel
    {
        public Transform finger;
        public Text pagesTxt;

        public Transform coinEffect;
        /// <summary>
        /// pages页共15页
        /// </summary>
        private Transform[] pages;
        /// <summary>
        /// 15页共60个按钮包涵其中
        /// </summary>
        private List<List<Button>> pagesBtnList = new List<List<Button>>();
        /// <summary>
        /// Current page, 1-based, matching the "pageN" object names and the "index/pageMax" label.
        /// </summary>
        private int pageIndex = 1;
        public Button upBtn;
        public Button downBtn;
        /// <summary>
        /// Placeholder until TaskInit sets it from the real task count.
        /// </summary>
        private int pageMax = 10;
        public Transform loadingUI;

        /// <summary>
        /// Blocks the arrows, item clicks, Esc and the pointer until both server callbacks in
        /// OnEnter have finished.
        /// </summary>
        private bool isLoading = true;

        public TaskPanel() { }

        protected override void Start()
        {
            base.Start();

            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            // The scene must contain root/pages/page1 to page15, each with children item1 to
            // item4, or Find returns null here.
            pages = new Transform[15];
            for (int i = 0; i < 15; i++)
            {
                pages[i] = GameObject.Find("root/pages/page" + (i + 1)).transform;
            }
            for (int i = 0; i < pages.Length; i++)
            {
                List<Button> itemBtnList = new List<Button>();
                // All 60 buttons share one click handler, which works out the page slot from the
                // selected button's name.
                for (int j = 0; j < 4; j++)
                {
                    Button btn = pages[i].Find("item" + (j + 1)).GetComponent<Button>();
                    btn.onClick.AddListener(OnItemBtnClick);
                    itemBtnList.Add(btn);
                }
                pagesBtnList.Add(itemBtnList);
            }


            upBtn.onClick.AddListener(OnUpArrowClick);
            downBtn.onClick.AddListener(OnDownArrowClick);
        }


        /// <summary>
        /// 切换到上一页
        /// </summary>
        private void OnUpArrowClick()
        {
            if (isLoading)
                return;
            // Nothing clamps the index here; hiding the up arrow at page 1 is what stops it from
            // going lower.
            pageIndex--;
            ShowPage(pageIndex);
            if (pageIndex <= 1)
            {
                upBtn.gameObject.SetActive(false);
                downBtn.gameObject.SetActive(true);
                // Focus moves to the down arrow because the focused up arrow has just been hidden.
                downBtn.Select();
            }
            else
            {
                downBtn.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 切换到下一页
        /// </summary>
        private void OnDownArrowClick()
        {
            if (isLoading)
                return;
            pageIndex++;
            ShowPage(pageIndex);
            // On the last page the down arrow is hidden and focus moves to the up arrow, mirroring
            // OnUpArrowClick.
            if (pageIndex >= pageMax)
            {
                upBtn.gameObject.SetActive(true);
                downBtn.gameObject.SetActive(false);
                upBtn.Select();
            }
            else
            {
                upBtn.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 设置显示指定index的页面
        /// </summary>
        /// <param name="index"></param>
        private void ShowPage(int index)
        {
            // Only the page whose 1-based number equals index is active; an index outside 1 to 15
            // hides every page.
            for (int i = 0; i < pages.Length; i++)
            {
                if (index == i + 1)
                {
                    pages[i].gameObject.SetActive(true);
                }
                else
                {
                    pages[i].gameObject.SetActive(false);
                }
            }
            // For example, page 3 of 10 reads "3/10".
            pagesTxt.text = index.ToString() + "/" + pageMax;

        }

        /// <summary>
        /// 按钮点击
        /// </summary>
        private void OnItemBtnClick()
        {
            if (isLoading)
                return;
            string btnName = Singleton<UITool>.Instance.GetCurrentSelectedBtnName();
            // Splitting "item3" on "item" and dropping empty parts leaves ["3"], so pageItem
            // becomes 3.
            string[] indexStr = btnName.Split(new string[] { "item" }, System.StringSplitOptions.RemoveEmptyEntries);

            int pageItem = 1;
            // A name without a number, such as a non-item button holding focus, makes the
            // conversion throw; the click is then logged and ignored.
            try
            {
                pageItem = System.Convert.ToInt32(indexStr[0]);
            }
            catch (System.Exception)
            {

                Debuger.Log("TaskPanel.cs/OnItemBtnClick/pageItem = Convert.ToInt32(indexStr[0])解析错误！");
                return;
            }

            // The page size of 4, the current page and the slot are passed to PageTool to get the
            // task index used by TaskDataMgr.
            int index = PageTool.PageConvertToIndex(4, pageIndex, pageItem);
            Singleton<TaskDataMgr>.Instance.TaskReceived(index, () =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("EffectAwardCoin", false, 1f);
                // pageIndex and pageItem are both 1-based, hence the minus ones into the nested
                // list.
                Transform taskTran = pagesBtnList[pageIndex - 1][pageItem - 1].transform;
                SetBtnState(taskTran, Singleton<TaskDataMgr>.Instance.IsTaskComplete(index), Singleton<TaskDataMgr>.Instance.IsTaskReceived(index));

                //领取任务后增加了搁置时间，等动画做完再领取下个任务（策划的要求），并禁止用户在动画期间的操作
                SetPanelInteractable(false);
                StartCoroutine(AutoNextPage(2f, pageItem));
                coinEffect.gameObject.SetActive(true);
                // The coin starts beside the claimed row and moves up by 85 per slot: slot 1
                // starts at y 80, slot 4 at y -175. It then flies to (-500, 300) in one second and
                // hides itself.
                coinEffect.localPosition = new Vector3(140, 80 - 85 * (pageItem - 1));
                coinEffect.DOLocalMove(new Vector3(-500, 300), 1f).OnComplete(() =>
                {
                    coinEffect.gameObject.SetActive(false);
                });
            });
        }
        /// <summary>
        /// 自动检索下一页
        /// </summary>
        private IEnumerator AutoNextPage(float waitTime = 0.1f, int btnIndex = 1)
        {
            // The delay lets the claim animation finish; from OnEnter the default 0.1 seconds and
            // slot 1 are used.
            yield return new WaitForSeconds(waitTime);
            int page = SearchNextPage(btnIndex);

            ShowPage(page);
            // The arrows are set for the page that was found: page 1 hides up, the last page hides
            // down, and any other page shows both.
            if (page == 1)
            {
                upBtn.gameObject.SetActive(false);
                downBtn.gameObject.SetActive(true);
            }
            else if (page == pageMax)
            {
                upBtn.gameObject.SetActive(true);
                downBtn.gameObject.SetActive(false);
            }
            else
            {
                upBtn.gameObject.SetActive(true);
                downBtn.gameObject.SetActive(true);
            }

        }

        /// <summary>
        /// 搜索下一页
        /// </summary>
        /// <returns></returns>
        private int SearchNextPage(int btnIndex)
        {
            // If no task is both complete and unclaimed, the current page and the given slot are
            // kept.
            int page = pageIndex;
            int button = btnIndex;//记录当前选中的按钮
            Debuger.Log("TaskDataMgr.Instance.TaskList.Count:" + Singleton<TaskDataMgr>.Instance.Count());
            // Tasks are scanned in index order, so the lowest-numbered claimable task wins.
            for (int i = 0; i < Singleton<TaskDataMgr>.Instance.Count(); i++)
            {
                //如果这一项完成且没有领取，停在这一页，否则继续判断后一项任务
                if (Singleton<TaskDataMgr>.Instance.IsTaskComplete(i) && !Singleton<TaskDataMgr>.Instance.IsTaskReceived(i))
                {
                    page = PageTool.ToPage(i, 4);
                    button = PageTool.ToPageIndex(i, 4);
                    // pageIndex is overwritten here so the arrows carry on from the page that was
                    // jumped to.
                    pageIndex = page;
                    break;
                }

            }
            // Re-enables the panel that the claim handler locked, before focus is placed on the
            // chosen button.
            SetPanelInteractable(true);
            pagesBtnList[page - 1][button - 1].Select();

            return page;
        }


        /// <summary>
        /// 任务初始化
        /// </summary>
        private void TaskInit()
        {
            int count = BaseJson<TaskJsonMgr, Task>.Instance.GetCount();
            // With 37 tasks, page = 36 / 4 + 1 = 10 and index = 36 % 4 + 1 = 1, so pageMax is 10
            // and only item1 stays visible on page 10. With 40 tasks, index is 4 and nothing is
            // hidden. With 0 tasks, C# truncation gives page 1 and index 0, hiding all four
            // buttons on page 1.
            int page = (count - 1) / 4 + 1;
            int index = (count - 1) % 4 + 1;
            pageMax = page;
            // i starts at index, which as a 0-based list position is the first unused slot on the
            // last page.
            for (int i = index; i < pagesBtnList[page - 1].Count; i++)
            {
                pagesBtnList[page - 1][i].gameObject.SetActive(false);
            }
            Debug.Log("count:" + count);
            Debug.Log("TaskDataMgr.Instance.TaskList:" + Singleton<TaskDataMgr>.Instance.TaskList.Count);
            for (int i = 0; i < count; i++)
            {
                Debug.Log("UI TaskInit:" + i);
                int pageIndex = PageTool.ToPage(i, 4);
                int btnIndex = PageTool.ToPageIndex(i, 4);
                Transform taskTran = pagesBtnList[pageIndex - 1][btnIndex - 1].transform;
                taskTran.Find("taskTxt").GetComponent<Text>().text = BaseJson<TaskJsonMgr, Task>.Instance.GetDescribe(i);
                taskTran.Find("taskProgress").GetComponent<Text>().text = Singleton<TaskDataMgr>.Instance.GetTaskProgress(i) + "/" + BaseJson<TaskJsonMgr, Task>.Instance.GetCondition(i);
                // Multiplying by 1f forces float division, so progress 3 of condition 5 fills 0.6
                // rather than 0.
                taskTran.Find("front").GetComponent<Image>().fillAmount = 1f * Singleton<TaskDataMgr>.Instance.TaskList[i] / BaseJson<TaskJsonMgr, Task>.Instance.GetCondition(i);
                taskTran.Find("coin").GetComponent<Text>().text = "+" + BaseJson<TaskJsonMgr, Task>.Instance.GetCoin(i);
                SetBtnState(taskTran, Singleton<TaskDataMgr>.Instance.IsTaskComplete(i), Singleton<TaskDataMgr>.Instance.IsTaskReceived(i));

            }

        }
        /// <summary>
        /// 全部任务设置显示"领取"状态
        /// </summary>
        private void SetAllNotGetUI()
        {
            for (int i = 0; i < pagesBtnList.Count; i++)
            {
                for (int j = 0; j < pagesBtnList[i].Count; j++)
                {
                    // Only the scale of the claimed marker is reset here; whether it shows is then
                    // decided by SetActive in SetBtnState.
                    pagesBtnList[i][j].transform.Find("btn/get").localScale = Vector3.one;
                }
            }
        }
        /// <summary>
        /// 设置任务按钮的图片
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="isComplete"></param>
        /// <param name="isGet"></param>
        private void SetBtnState(Transform btn, bool isComplete, bool isGet)
        {
            Transform canget = btn.Find("btn/canget");
            Transform notget = btn.Find("btn/notget");
            Transform get = btn.Find("btn/get");
            // Exactly one of three markers is active: notget when the task is unfinished, canget
            // when it is finished but not claimed, and get once claimed.
            if (!isComplete)
            {
                canget.gameObject.SetActive(false);
                get.gameObject.SetActive(false);
                notget.gameObject.SetActive(true);
            }
            else
            {
                if (!isGet)
                {
                    canget.gameObject.SetActive(true);
                    get.gameObject.SetActive(false);
                    notget.gameObject.SetActive(false);
                }
                else
                {
                    canget.gameObject.SetActive(false);
                    get.gameObject.SetActive(true);
                    notget.gameObject.SetActive(false);
                }
            }
        }
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            // The order status is refreshed from the pay SDK on each entry.
            AppConfig.orderStatus = SingletonMono<LoginModule>.Instance.paySdk.GetOrderType();

            WebMgr.AddAccessLog(LogPnlName.task_column, "column");
            // The progress update must complete before the task list is fetched, and the UI is
            // built only inside the second callback, so TaskInit never reads stale data.
            Singleton<TaskDataMgr>.Instance.UpdateTaskProgress(() =>
            {
                Singleton<TaskDataMgr>.Instance.TaskListWebGet(() =>
                {
                    SingletonMono<SoundMgr>.Instance.StopAllClip();
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundTaskAward", false, 1f);
                    loadingUI.gameObject.SetActive(false);
                    SetAllNotGetUI();
                    TaskInit();
                    // isLoading is cleared right after the coroutine starts, while its 0.1 second
                    // wait is still running.
                    StartCoroutine(AutoNextPage());
                    isLoading = false;
                });
            });
        }
        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }

        private void Update()
        {

            if (!canvasGroup.interactable)
                return;
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
            // Esc and the pointer are ignored while loading, so the panel cannot be left before
            // the server data arrives.
            if (!isLoading)
            {
                Singleton<UITool>.Instance.PointerFinger(finger);
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
                {
                    SingletonMono<UIManager>.Instance.PopPanel(true);
                }
            }
        }
    }
}
