/*
 * While selected, shows the child named "Finger" at full scale and plays its animator; on
 * deselect, stops the animation and scales the child to zero so it disappears.
 */
using UnityEngine;

public class ButtonMonoFingerAnim : ButtonMonoBase
{
    public override void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        // Find returns null when no "Finger" child exists, and the following lines would then
        // throw.
        Transform trans = transform.Find("Finger");
        Animator anim=trans.GetComponentInChildren<Animator>();
        anim.SetBool("isPlay", false);
        trans.GetComponent<RectTransform>().localScale=Vector3.zero;

    }

    public override void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        Transform trans = transform.Find("Finger");
        Animator anim=trans.GetComponentInChildren<Animator>();
        trans.GetComponent<RectTransform>().localScale=Vector3.one;
        anim.SetBool("isPlay", true);
    }


}
