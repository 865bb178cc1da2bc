/*
 * Turns swipe gestures into arrow-key presses that other scripts read through GetKeyDown in the
 * frame the swipe ended.
 */
using System.Collections.Generic;
using UnityEngine;
using Solraro;


public class TouchHelper : MonoBehaviour
{
    public List<KeyCode> KeyDownList = new List<KeyCode>();
    private static TouchHelper instance;
    private static TouchHelper Instance => instance;
    int dir = 0;
    void Awake()
    {
        instance = this;

    }
    void Start()
    {
        OtherEx.AddSlideEvent(this.gameObject).EndSlide((dir) =>
        {
            dir = Vector3.Normalize(dir);
            // The bands below match a linear map of -π..π onto 1..0. A left swipe (atan2 near ±π)
            // lands near 0 or 1, up (π/2) at 0.25, right (0) at 0.5 and down (-π/2) at 0.75. On a
            // shared boundary the earlier branch wins.
            float angle = OtherEx.remap(-Mathf.PI, Mathf.PI, 1, 0, Mathf.Atan2(dir.y, dir.x));
            var d = 1;
            if (angle >= 0 && angle <= 0.125 || (angle <= 1 && angle >= 0.875))
            {
                Debug.Log("left");
                d = 1;
                dir = Vector3.left;
                this.KeyDownList.Add(KeyCode.LeftArrow);
            }
            else if (angle >= 0.125 && angle <= 0.375)
            {
                Debug.Log("up");
                d = 4;
                dir = Vector3.up;
                this.KeyDownList.Add(KeyCode.UpArrow);
            }
            else if (angle >= 0.375 && angle <= 0.625)
            {
                Debug.Log("right");
                d = 3;
                dir = Vector3.right;
                this.KeyDownList.Add(KeyCode.RightArrow);
            }
            else if (angle >= 0.625 && angle <= 0.875)
            {
                Debug.Log("down");
                d = 2;
                dir =Vector3.down;
                this.KeyDownList.Add(KeyCode.DownArrow);
            }

        });
    }
    void Update()
    {

    }

    public static bool GetKeyDown(KeyCode kc)
    {
        // Reads the most recently awakened instance, so a TouchHelper must already be in the
        // scene.
        if(Instance.KeyDownList.Contains(kc))
        {
            return true;
        }
        return false;
    }

    void LateUpdate()
    {
        // Clearing after all Update calls makes each swipe a press that lasts one frame.
        KeyDownList.Clear();
    }

    void OnDestroy()
    {
        OtherEx.Clear();
    }

}
