/*
 * On entering its animator state, dims the required background image to 0.3 alpha and the optional
 * textParent/Text label to 0.2 over 0.1 seconds with DOTween. The lookups are cached after the
 * first entry.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TriggePressUp : StateMachineBehaviour
{
    private Image backgroundImage;
    private Text infoText;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (backgroundImage == null)
        {
            backgroundImage = animator.transform.Find("background").GetComponent<Image>();
        }

        if (infoText== null && animator.transform.Find("textParent/Text"))
        {
            infoText = animator.transform.Find("textParent/Text").GetComponent<Text>();
        }

        backgroundImage.DOFade(0.3f, 0.1f);
        if (infoText!=null)
        {
            infoText.DOFade(0.2f, 0.1f);
        }
    }
}
