/*
 * Types for UI navigation nodes: click delegates taking a GameObject or a pointer event, selection
 * events, and the four neighbor directions.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameT22L1
{
    public delegate void OnClick(GameObject obj);

    public delegate void PointerClickHandler(PointerEventData obj);

    public enum UINaviNodeEvent
    {
        Selected,
        UnSelected,
    }

    public enum UINaviNodeRelation
    {
        Left,
        Right,
        Up,
        Down,
    }
}
