/*
 * One clickable cell, paired with a Node by SetNode. A click lights this cell, then every 0.1
 * seconds lights the next cell reached through NextNode. OnSettle runs one second after the cell
 * with no NextNode lights. Start caches the skeleton and hooks the click, so animation calls made
 * before Start skip playback.
 */
namespace GamePrimary20_2 {
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using Spine.Unity;
    using Spine;

    public class SkeletonNode : MonoBehaviour {
        [SpineAnimation]
        public string TixingName;
        [SpineAnimation]
        public string LiangName;
        [SpineAnimation]
        public string HuiName;
        [SpineAnimation]
        public string RuchangName;
        [SpineAnimation]
        public string ShanshuoName;

        SkeletonGraphic skeleton;
        Button button;
        Node node;

        /// <summary>
        /// Set by Liang and never cleared here; MapHelper.IsPass reads it through IsLiang.
        /// </summary>
        bool isLiang = false;
        void Start() {
            skeleton = GetComponent<SkeletonGraphic>();
            button = GetComponent<Button>();
            button.onClick.AddListener(OnTaluopai);
            Ruchang();
        }

        void Update() {
        }

        public bool IsLiang() {
            return isLiang;
        }

        public void TiXing() {
            if (skeleton != null) {
                skeleton.AnimationState.SetAnimation(0, TixingName, true);
            }
        }

        public void PlayHide() {
            if (skeleton != null) {
                skeleton.AnimationState.SetAnimation(0, HuiName, false);
            }
        }

        public void Liang() {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT20L2_4", false);
            // The flag is set before the skeleton check, so a cell counts as lit even before Start
            // has cached its skeleton.
            isLiang = true;
            if (skeleton != null) {
                skeleton.AnimationState.SetAnimation(0, LiangName, false);
            }
        }

        public void Ruchang() {
            if (skeleton != null) {
                skeleton.AnimationState.SetAnimation(0, RuchangName, false);
            }
        }

        public void Shanshuo() {
            if (skeleton != null) {
                skeleton.AnimationState.SetAnimation(0, ShanshuoName, true);
            }
        }

        public void SetNode(Node node) {
            // Index 0 is the top-left grid position, not the step-0 cell, and its object receives
            // the EventSystem's selection.
            if (node.Index == 0) {
                UnityEngine.EventSystems.EventSystem.current.firstSelectedGameObject = this.gameObject;
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(this.gameObject);
            }
            this.node = node;
            this.node.SkeletonNode = this;
        }

        public void OnTaluopai() {
            // FinishLevel runs for every cell in the chain, not only the clicked one.
            GamePrimary20_2.Instance.FinishLevel();
            Liang();

            if (node.NextNode != null) {
                // Invoke finds DelayLiang and DelaySettle by name, so renaming either one silently
                // stops the chain.
                Invoke("DelayLiang", 0.1f);
            } else {
                Invoke("DelaySettle", 1f);
            }
        }

        void DelayLiang() {
            node.NextNode.SkeletonNode.OnTaluopai();
        }

        void DelaySettle() {
            GamePrimary20_2.Instance.OnSettle();
        }

    }
}
