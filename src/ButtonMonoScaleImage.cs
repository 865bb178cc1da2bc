/*
 * Same scaling as a scale button but applied to the child "ScaleImage" rather than the button
 * itself; it raises onSelectEvent on select only.
 */
using UnityEngine;

public class ButtonMonoScaleImage : ButtonMonoBase
{
    public override void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        transform.Find("ScaleImage")
            .GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1);
    }

    public override void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        transform.Find("ScaleImage")
            .GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1);

        if (onSelectEvent != null)
            onSelectEvent();
    }
}
