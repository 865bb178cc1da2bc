/*
 * Shows or hides the child "Select" highlight by scaling it to one or zero in x and y; it never
 * raises onSelectEvent.
 */
using UnityEngine;

public class ButtonMonoImage : ButtonMonoBase
{
  
    public override void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        Transform trans = transform.Find("Select");
        trans.localScale = new Vector3(0, 0, 1);

    } 

    public override void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        Transform trans = transform.Find("Select");
        trans.localScale = new Vector3(1, 1, 1);
    }
}
