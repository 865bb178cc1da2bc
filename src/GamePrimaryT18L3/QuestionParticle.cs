/*
 * Awake deactivates the object. Show activates it and schedules Hide 2.3 seconds later through
 * Delay.
 */
using DG.Tweening;
using ObteNor;
using UnityEngine;
namespace GamePrimaryT18L3
{
    public class QuestionParticle : MonoBehaviourEx
    {
        private void Awake()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
            Delay(2.3f, Hide);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
