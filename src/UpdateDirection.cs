/*
 * Drives a direction indicator from an animator state. Entering the state caches the DirOut and
 * Direction children and DirOut's Image. Each update turns DirOut toward Direction and sets the
 * image alpha from the animator parameter x.
 */
using UnityEngine;
using UnityEngine.UI;
public class UpdateDirection : StateMachineBehaviour
{
    private Transform dirObj;
    private Transform finger;
    private Image image;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (dirObj == null)
        {
            dirObj = animator.transform.Find("DirOut");
        }
        if (finger == null)
        {
            finger = animator.transform.Find("Direction");
        }
        if (image == null)
        {
            image = dirObj.GetComponent<Image>();
        }
    }
    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // A squared length over 25 means more than 5 units from the centre. For example, (3,4)
        // gives 25 and keeps the old heading, while (4,4) gives 32 and turns the indicator.
        if (finger.localPosition.sqrMagnitude >25)
        {
            dirObj.up = new Vector3(finger.localPosition.x, finger.localPosition.y);
        }

        image.color = new Color(1, 1, 1, animator.GetFloat("x"));
    }
}
