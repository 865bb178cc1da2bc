/*
 * Demo that registers begin, during and end drag handlers through the Solraro AddDragEvent chain,
 * with auto-back set to 0.2. An OnGUI button removes the drag handling.
 */
using Solraro;
using UnityEngine;
using UnityEngine.EventSystems;

public class testDrag : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        gameObject.AddDragEvent().BeginDrag(() =>
        {
            Debug.Log("开始拖拽");
        }).OnDrag((p) =>
        {
            Debug.Log("拖拽中");
        }).EndDrag(() =>
        {
            Debug.Log("结束拖拽");
        }).SetAutoBack(true, 0.2f);
    }

    private void OnGUI()
    {
        if (GUILayout.Button("删除拖拽事件"))
        {
            gameObject.RemoveDragEvent();
            Debug.Log(gameObject.name + "删除了拖拽事件");
        }
    }
}
