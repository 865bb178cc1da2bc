/*
 * Lists the entries of OrderDataMgr's myOrderList. On entry it switches on, in row i, the icon
 * that matches the code of entry i, shows the entry count, and disables the scrollbar for short
 * lists. Every frame it forwards confirm handling to InputMgr and closes on Esc.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ETHotfix;

#region 页面
/// <summary>
/// 我的订购页面
/// 在预制体所有的组件都会实例化成该类
/// </summary>
public class OrderMyPanel : BasePanel
{
	#region UI控件
#pragma warning disable 649  // 忽略字段赋值警告
    public UnityEngine.UI.Scrollbar scrollBar;
                                            
    public UnityEngine.UI.Text num;
                                            
    public UnityEngine.UI.Text price;
                                            
    public Text orderNoTxt;
                                            
    /// <summary>
    /// Each orderLocation array is one row of icons, and OnEnter picks from it by order code.
    /// </summary>
    public Image[] orderLocation1;
                                            
    public Image[] orderLocation2;
                                            
    public Image[] orderLocation3;
                                            
    public Image[] orderLocation4;
                                            
    public Image[] orderLocation5;
#pragma warning restore 649
	#endregion

    #region 进入页面前需要加载的数据
    //以下为需要加载的数据(在OnEnter方法里进行赋值)
    public List<Image[]> orders = new List<Image[]>();
    #endregion

    #region 声明周期执行的方法
    protected override void Start()
    {
        base.Start();
    }

    public override void OnEnter(params object[] prams)
    {
        base.OnEnter(prams);
        scrollBar.value = 1f;
        SingletonMono<SoundMgr>.Instance.StopAllClip();

        // Appends without clearing, so indexes 0 to 4 keep pointing at the same five rows on later
        // entries.
        orders.Add(orderLocation1);
        orders.Add(orderLocation2);
        orders.Add(orderLocation3);
        orders.Add(orderLocation4);
        orders.Add(orderLocation5);

        List<int> myOrderList = Singleton<OrderDataMgr>.Instance.myOrderList;
        // Codes map to icons as 1→0, 2→1, 3→2, 7→3 and 5→4. Any other code leaves the row blank,
        // so every row needs at least five images. Icons are only ever switched on here.
        for (int i = 0; i < myOrderList.Count; i++)
        {
            if (myOrderList[i] == 1)
            {
                orders[i][0].gameObject.SetActive(true);
            }
            else if (myOrderList[i] == 2)
            {
                orders[i][1].gameObject.SetActive(true);
            }
            else if (myOrderList[i] == 3)
            {
                orders[i][2].gameObject.SetActive(true);
            }
            else if (myOrderList[i] == 5)
            {
                orders[i][4].gameObject.SetActive(true);
            }
            else if (myOrderList[i] == 7)
            {
                orders[i][3].gameObject.SetActive(true);
            }
        }

        // With fewer than three orders, the scrollbar component is disabled.
        if (myOrderList.Count < 3)
        {
            scrollBar.enabled = false;
        }
        num.text = myOrderList.Count.ToString();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void Update()
    {
        SingletonMono<InputMgr>.Instance.KeyCodeEnterClick(new GameObject[0]);

        // Esc closes this panel.
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
        {
            SingletonMono<UIManager>.Instance.PopPanel(true);
        }
    }
    #endregion
}
#endregion
