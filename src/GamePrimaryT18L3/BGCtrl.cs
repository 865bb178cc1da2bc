/*
 * Singleton wrapper around the background Animator. PlayAnimation fires the "Move" trigger with
 * its sound. BgAnimation counts its calls and fires "Idle" on every fourth call, then resets the
 * count. The singleton reference is cleared on destroy.
 */
using UnityEngine;

namespace GamePrimaryT18L3
{
    public class BGCtrl : MonoBehaviour
    {
        public static BGCtrl Instance;

        private int bgAniamtionIndex;
        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        public void PlayAnimation()
        {
            GetComponent<Animator>().SetTrigger("Move");
            SoundMgr.Instance.PlayClip("T18L3SceneMove");
        }

        public void BgAnimation()
        {
            // Calls 1–3 only count. The fourth call fires Idle and resets the count to 0.
            bgAniamtionIndex++;
            if (bgAniamtionIndex == 4)
            {
                bgAniamtionIndex = 0;
                GetComponent<Animator>().SetTrigger("Idle");
            }
        }
    }
}
