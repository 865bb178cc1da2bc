/*
 * Demo of slide handling that logs begin and end and, while sliding, the x, y and total lengths.
 */
using Solraro;
using UnityEngine;

public class testSlide : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Kept in a local variable so the OnSlide lambda can read its length fields.
        var slideContent = gameObject.AddSlideEvent();
        slideContent.BeginSlide(() =>
        {
            Debug.Log("开始滑动");
        }).OnSlide((dir) =>
        {
            Debug.Log($"滑动中,x方向{slideContent.xLength},y方向{slideContent.yLength},xy长度{slideContent.length}");
        }).EndSlide((dir) =>
        {
            Debug.Log("结束滑动");
        });
    }

    private void OnGUI()
    {
        if (GUILayout.Button("删除滑动事件"))
        {
            gameObject.RemoveSlideEvent();
            Debug.Log(gameObject.name + "删除了滑动事件");
        }
    }
}
