/*
 * Shows the selection box and scales it to the level: full size up to level 1, 0.8 at level 2 and
 * 0.65 at level 3.
 */
namespace GamePrimary20_2 {
    using UnityEngine;
    using DG.Tweening;
    using Spine.Unity;

    public class SelectBox : MonoBehaviour {


        void Start() {

        }

        void Update() {

        }

        public void Init(int level) {
            gameObject.SetActive(true);
            // Levels above 3 only activate the object and keep whatever scale it already had.
            if (level <= 1) {
                transform.localScale = new Vector3(1, 1, 1);
            } else if (level == 2) {
                transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            } else if (level == 3) {
                transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
            }
        }

        public void SetActive(bool active) {
            gameObject.SetActive(active);
        }
    }
}
