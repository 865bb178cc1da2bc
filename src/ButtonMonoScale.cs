/*
 * Enlarges the button to 1.2 times while selected and restores scale 1 on deselect; onSelectEvent
 * is raised only after the select scaling.
 */
using UnityEngine;

public class ButtonMonoScale : ButtonMonoBase
{
    public override void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

    }

    public override void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        transform.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1f);
        
        if(onSelectEvent!=null)
            onSelectEvent();
    }
}
