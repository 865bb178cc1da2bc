/*
 * On a click, converts the pointer position to a point relative to this object, divided by this
 * object's scale and the scales of its ancestors. It passes that point to the callback and keeps
 * it for one read through GetPosition. Start needs a GameObject named Canvas and adds an
 * EventTrigger if none exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TestClick : MonoBehaviour
{
    private RectTransform canvas;
    /// <summary>
    /// Vector2.one * 10000 means "no click stored"; GetPosition compares against resetPos, which
    /// holds the same value.
    /// </summary>
    private Vector2 basePosition = Vector2.one * 10000;
    private Vector2 resetPos = Vector2.one * 10000;
    private System.Action<Vector2> complete;
    void Start()
    {
        this.canvas = GameObject.Find("Canvas").GetComponent<RectTransform>();
        if (GetComponent<EventTrigger>() == null)
        {
            gameObject.AddComponent<EventTrigger>();
        }
        Vector3 scale = this.gameObject.transform.localScale;
        // Starts as the inverse of this object's own scale: scale 2 gives 0.5.
        Vector3 scaleFactor = new Vector3(1 / scale.x, 1 / scale.y, 1 / scale.z);
        List<EventTrigger.Entry> entries = GetComponent<EventTrigger>().triggers;

        GameObject nextTarget = this.gameObject;
        // Climbs parents until the root or one with a Canvas, dividing by each parent's scale; the
        // canvas's own scale is left out. With own scale 1 and parents at scales 2 and 4, the
        // factor becomes 1/8. It is captured once for the click handler, so scale changes after
        // Start are not reflected.
        while (true)
        {
            Transform parent = nextTarget.transform.parent;

            if ((parent == null) || (parent.GetComponent<Canvas>() != null))
            {
                break;
            }

            nextTarget = parent.gameObject;

            Vector3 tmpScale = parent.transform.localScale;
            scaleFactor = new Vector3(scaleFactor.x / tmpScale.x, scaleFactor.y / tmpScale.y, scaleFactor.z / tmpScale.z);
        }

        EventTrigger.Entry pointClick = new EventTrigger.Entry()
        {
            eventID = EventTriggerType.PointerClick
        };
        pointClick.callback.AddListener(arg0 =>{

            PointerEventData ped = arg0 as PointerEventData;
            Vector2 screenPos = ped.position;
		    basePosition = Vector2.zero;
		    RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas, screenPos, ped.enterEventCamera, out basePosition);
		    basePosition -= new Vector2(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y);
		    // Canvas point (100, 50), localPosition (20, 10) and factor 0.5 give (40, 20).
		    basePosition = new Vector2(basePosition.x * scaleFactor.x, basePosition.y * scaleFactor.y);
            if(complete != null)
            {
                complete(basePosition);
            }
        });
        entries.Add(pointClick);
    }

    public void SetAction(System.Action<Vector2> complete)
    {
        this.complete = complete;
    }

    public Vector2 GetPosition()
    {
        // Hands out a stored click once and then resets it, so a second call with no new click
        // returns the sentinel.
        if (basePosition != resetPos)
        {
            Vector2 p = basePosition;
            basePosition = resetPos;
            return p;
        }
        return resetPos;
    }
}
