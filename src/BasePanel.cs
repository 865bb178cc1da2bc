/*
 * Base class for the panels UIManager stacks. Each lifecycle hook switches the panel's CanvasGroup
 * so that only the active panel takes raycasts and input. The CanvasGroup is set up by whichever
 * of Awake, Start or OnEnter runs first, so OnEnter works even on an object that has not woken
 * yet. OnPause, OnResume, OnExit and SetPanelInteractable use the field directly and rely on one
 * of those having already run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 所有界面的基类：UIManager 入栈、暂停、恢复、出栈时调用对应方法，
/// 通过 CanvasGroup 控制界面是否接收交互
/// </summary>
public class BasePanel : MonoBehaviour
{
    protected CanvasGroup canvasGroup;
    //当前选中的按钮，界面恢复时重新选中
    protected Button currentBtn;
    //界面入栈时收到的参数
    protected object[] getParams;
    //为 true 时界面才响应按键（界面各自在就绪后置为 true）
    protected bool isEnable;

    protected virtual void Awake()
    {
        InitCanvasGroup();
    }

    protected virtual void Start()
    {
        InitCanvasGroup();
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void Update()
    {
    }

    private void InitCanvasGroup()
    {
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
            // A CanvasGroup already placed on the prefab is reused, and one is added only when
            // none exists.
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }
    }

    /// <summary>
    /// 界面显示（入栈）
    /// </summary>
    public virtual void OnEnter(params object[] prams)
    {
        InitCanvasGroup();
        getParams = prams;
        // Cleared on every entry, so key input is ignored until the subclass marks the panel ready
        // again.
        isEnable = false;
        gameObject.SetActive(true);
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
        // Hides any Loading child left visible by an earlier asynchronous push.
        ShowLoading(false);
    }

    /// <summary>
    /// 界面暂停（有新界面压在上面）
    /// </summary>
    public virtual void OnPause()
    {
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }

    /// <summary>
    /// 界面恢复（上面的界面出栈）
    /// </summary>
    public virtual void OnResume()
    {
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
        ShowLoading(false);
    }

    /// <summary>
    /// 界面退出（出栈）
    /// </summary>
    public virtual void OnExit()
    {
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }

    /// <summary>
    /// 返回键：由界面各自处理
    /// </summary>
    public virtual void OnBackHandler()
    {
    }

    /// <summary>
    /// 界面是否可交互（订购等待支付结果时关闭）
    /// </summary>
    public void SetPanelInteractable(bool interactable)
    {
        canvasGroup.interactable = interactable;
    }

    /// <summary>
    /// 记下当前选中的按钮
    /// </summary>
    public void SetCurrentBtn()
    {
        // With no EventSystem or nothing selected, currentBtn keeps its old value. A selected
        // object that has no Button sets it to null.
        GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
        if (selected != null)
        {
            currentBtn = selected.GetComponent<Button>();
        }
    }

    /// <summary>
    /// 异步加载下一个界面时显示/隐藏加载提示（界面下名为 Loading 的子物体）
    /// </summary>
    public virtual void ShowLoading(bool isShow)
    {
        // Only a direct child named Loading is found; panels without one skip this silently.
        Transform loading = transform.Find("Loading");
        if (loading != null)
        {
            loading.gameObject.SetActive(isShow);
        }
    }
}
