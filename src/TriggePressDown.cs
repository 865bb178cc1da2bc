/*
 * On entering its animator state, fades the required background image, and the textParent/Text
 * label when it exists, to full opacity over 0.1 seconds with DOTween. Both lookups are cached for
 * later entries.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TriggePressDown : StateMachineBehaviour
{
    private Image backgroundImage;
    private Text infoText;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (backgroundImage == null)
        {
            backgroundImage = animator.transform.Find("background").GetComponent<Image>();
        }

        if (infoText == null && animator.transform.Find("textParent/Text"))
        {
            infoText = animator.transform.Find("textParent/Text").GetComponent<Text>();
        }

        backgroundImage.DOFade(1, 0.1f);
        if (infoText != null)
        {
            infoText.DOFade(1, 0.1f);
        }

    }
}
