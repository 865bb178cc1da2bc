/*
 * Attaches a click handler that logs this object's name at start, and draws an IMGUI button that
 * detaches it again.
 */
using Solraro;

public class testClick : UnityEngine.MonoBehaviour
{


	void Start()
	{
        gameObject.AddClickEvent()
            .OnClick(() =>
            {
                UnityEngine.Debug.Log(gameObject.name + " 被点击");
            })
            ;
	}
	private void OnGUI()
	{
		if (UnityEngine.GUILayout.Button("删除点击事件"))
		{
			gameObject.RemoveClickEvent();
			UnityEngine.Debug.Log(gameObject.name + "删除了点击事件");
		}
	}
	void Update()
	{

	}
}
