/*
 * Demo that registers begin, success and end handlers for a long press with MaxPressTime(2), plus
 * an OnGUI button that removes them.
 */
using Solraro;
using UnityEngine;

public class testLongPress : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        gameObject.AddLongPressEvent().BeginPress(() =>
        {
            Debug.Log("开始长按" + gameObject.name);
        }).OnPress(() =>
        {
            Debug.Log("长按成功的响应" + gameObject.name);
        }).EndPress(() =>
        {
            Debug.Log("结束长按" + gameObject.name);
        }).MaxPressTime(2);
    }

    private void OnGUI()
    {
        if (GUILayout.Button("删除长按事件"))
        {
            gameObject.RemoveLongPressEvent();
            Debug.Log(gameObject.name + "删除了长按事件");
        }
    }
}
