/*
 * Wires every cross-area callback on this object to log messages at start. Hover logs carry
 * Time.time because they repeat on each tween update while the pointer is held. An IMGUI button
 * detaches the triggers, and OnDestroy resets all shared OtherEx state.
 */
using Solraro;

public class testCrossArea : UnityEngine.MonoBehaviour
{
    void Start()
    {
        this.gameObject.AddCrossAreaEvent()
                .OnRightPressed(() =>
                {
                    UnityEngine.Debug.Log("点了一下右边");
                })
            .OnLeftPressed(() =>
            {
                UnityEngine.Debug.Log("点了一下左边");
            })
             .OnUpPressed(() =>
             {
                 UnityEngine.Debug.Log("点了一下上边");
             })
              .OnDownPressed(() =>
              {
                  UnityEngine.Debug.Log("点了一下下边");
              })
              .OnPointerUp(() =>
              {
                  UnityEngine.Debug.Log("抬起事件");
              })
              .OnPointerDown(() =>
              {
                  UnityEngine.Debug.Log("按下事件");
              })
               .OnRightHover(() =>
               {
                   UnityEngine.Debug.Log("按住了右边" + UnityEngine.Time.time);
               })
            .OnLeftHover(() =>
            {
                UnityEngine.Debug.Log("按住了左边" + UnityEngine.Time.time);
            })
             .OnUpHover(() =>
             {
                 UnityEngine.Debug.Log("按住了上边" + UnityEngine.Time.time);
             })
              .OnDownHover(() =>
              {
                  UnityEngine.Debug.Log("按住了下边" + UnityEngine.Time.time);
              }).SetCanPress(true);
              ;



    }
    void OnGUI()
    {
        if (UnityEngine.GUILayout.Button("删除十字区域事件"))
        {
            // Only the trigger entries are removed; the content stays registered until Clear.
            this.gameObject.RemoveCrossAreaEvent();
            UnityEngine.Debug.Log(this.gameObject.name + "删除了十字区域事件");
        }
    }
    private void OnDestroy()
    {
        // The registries and canvas cache are static and outlive this component, so they are reset
        // here.
        OtherEx.Clear();
    }
    void Update()
    {
    }
}
