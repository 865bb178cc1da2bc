/*
 * Demo of a round-area control: pointer down/up handlers and a direction callback that logs
 * direction and strength, with frontObject as the moved part.
 */
using Solraro;
using UnityEngine;

public class testRound : MonoBehaviour
{
    /// <summary>
    /// 拖动的物体
    /// </summary>
    public GameObject frontObject;
    
	void Start()
    {
        gameObject.AddRoundAreaEvent().OnPointerDown(() =>
        {
             Debug.Log("开始拖拽");
        }).OnPointerUp(() =>
        {
             Debug.Log("结束拖拽");
        }).OnDirection((direction, strength) =>
        {
            Debug.Log("拖拽的方向:" + direction + " 拖拽的强度:" + strength);
        }).SetFrontObject(frontObject).SetMaxDistance(50).SetAutoReturn(true, 0.1f);
    }

    private void OnGUI()
    {
        if (GUILayout.Button("删除万向事件"))
        {
            gameObject.RemoveRoundAreaEvent();
            Debug.Log(gameObject.name + "删除了万向事件");
        }
    }
}
