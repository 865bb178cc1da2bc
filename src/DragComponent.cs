/*
 * Moves a UI element to follow the pointer while it is dragged, and passes Unity's begin, drag and
 * end drag callbacks on to handlers added through the Register methods. OnDrag uses the
 * RectTransform cached in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragComponent : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    private RectTransform rectTransform;
    
    /// <summary>
    /// Each Register call appends with +=, so a delegate registered twice runs twice per callback.
    /// </summary>
    private event System.Action<PointerEventData> onBeginDragEvent;
    private event System.Action<PointerEventData> onDragEvent;
    private event System.Action<PointerEventData> onEndDragEvent;

    public void RegisterBeginDragEvent(System.Action<PointerEventData> onBeginDragEvent)
    {
        this.onBeginDragEvent += onBeginDragEvent;
    }

    public void RegisterDragEventEvent(System.Action<PointerEventData> onDragEvent)
    {
        this.onDragEvent += onDragEvent;
    }

    public void RegisterEndDragEvent(System.Action<PointerEventData> onEndDragEvent)
    {
        this.onEndDragEvent += onEndDragEvent;
    }

    // Use this for initialization
    void Start () {
        rectTransform = GetComponent<RectTransform>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("开始拖拽");
        onBeginDragEvent?.Invoke(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Projects the screen point onto the rectangle's plane as seen from the event's enter
        // camera, giving the world position that the element's pivot then moves to.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, eventData.position, eventData.enterEventCamera, out Vector3 map);
        rectTransform.position = map;
        onDragEvent?.Invoke(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("结束拖拽");
        onEndDragEvent?.Invoke(eventData);
    }

    void OnDestroy()
    {

    }

}
