/*
 * A pointer whose child FingerImage carries an Animator. Its world position is recorded in Start,
 * and Hide moves it back there while keeping whatever parent SelectButton gave it.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ValvaTo
{
    public class Finger : MonoBehaviour
    {
        Animator animator;
        Vector3 Pos;
        Image image;
        void Awake()
        {
            animator = transform.Find("FingerImage").GetComponent<Animator>();
            PlayPointer(true);
            image = transform.Find("FingerImage").GetComponent<Image>();
        }

        private void Start()
        {
            Pos = this.transform.position;
        }

        public void Hide()
        {
            transform.position = Pos;
        }
        public void PlayPointer(bool isPlay)
        {
            // The Animator needs a bool parameter named isPlay.
            animator.SetBool("isPlay", isPlay);
        }
    }
}
