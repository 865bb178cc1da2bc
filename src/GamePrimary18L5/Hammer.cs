/*
 * Controls the hammer cursor: a single shared instance that is hidden at start, moved onto a
 * target by Show, and made to play its strike animation with a crash sound by Hit(position). The
 * plain Hit only plays the animation where the hammer already is.
 */
using Spine.Unity;
using UnityEngine;
using ObteNor;

namespace GamePrimary18L5
{
    public class Hammer : MonoBehaviourEx
    {
        SkeletonGraphic spine;
        public static Hammer Instance;
        void Awake()
        {
            Instance = this;
            spine = GetComponent<SkeletonGraphic>();
        }
        private void OnDestroy()
        {
            Instance = null;
        }
        // Start is called before the first frame update
        void Start()
        {
            Hide();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show(Vector3 pos)
        {
            gameObject.SetActive(true);
            transform.position = pos;
        }

        public void Hit()
        {
            // Plays "za" once on track 0. Nothing here returns it to another animation.
            spine.AnimationState.SetAnimation(0, "za", false);
        }

        public void Hit(Vector3 position)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T18L5Crash");
            transform.position = position;
            Hit();
        }

    }
}
