/*
 * Wraps one skin button so that selecting it equips the skin and moves the in-use marker. The
 * constructors store the skin id, the shared DataMgr and the list of sibling cells, and they hook
 * the button. The inUse child is shown only when DataMgr's current skin id matches this cell's id.
 * The longer constructor also reparents the object, and a click with a negative id opens the shop
 * instead.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix {
    class SkinCell {
        private List<SkinCell> skins;
        private DataMgr player;
        public GameObject obj;
        public Transform parent;
        private int skinId;

        /// <summary>
        /// Kept private so a cell is always built with its object and data.
        /// </summary>
        private SkinCell() {
        }

        public SkinCell(GameObject obj, DataMgr player, List<SkinCell> cellslist, int skinId) {
            this.obj = obj;
            this.player = player;
            this.skins = cellslist;
            this.skinId = skinId;
            this.obj.GetComponent<Button>().onClick.AddListener(OnBtnClick);
            Init();
        }

        /// <summary>
        /// Runs the other constructor first, so the click handler and marker are set before the
        /// object is reparented.
        /// </summary>
        public SkinCell(GameObject obj, Transform parent, DataMgr player, List<SkinCell> cellslist, int skinId) : this(obj, player, cellslist, skinId){
            this.parent = parent;
            Attach(parent);
        }

        public bool IsUsing() {
            if (null == this.player) {
                return false;
            }
            if (this.player.GetSkinId() == this.skinId) {
                return true;
            }
            return false;
        }

        public void SetUsingStateUI(Vector3 vt) {
            Transform inUse = this.obj.transform.Find("inUse");
            if (null == inUse) {
                return;
            }
            inUse.localScale = vt;
        }

        private void Init() {
            Transform inUse = this.obj.transform.Find("inUse");
            if (null == inUse) {
                return;
            }
            if (!IsUsing()) {
                inUse.localScale = Vector3.zero;
            } else {
                inUse.localScale = Vector3.one;
            }
        }

        public void Attach(Transform parent) {
            if (null == this.obj || null == parent) {
                Debug.LogError("SkinCell-skinId_" + this.skinId + "Prefab = null or parent = null");
                return;
            }
            // Local scale and position are reset after reparenting, so the cell sits at its
            // parent's origin at unit size.
            this.obj.transform.parent = parent;
            this.obj.transform.localScale = Vector3.one;
            this.obj.transform.localPosition = Vector3.zero;
        }

        private void OnBtnClick() {
            if (this.skinId < 0) {
                Debug.Log("go to shop");
                UIManager.Instance.PushPanel(UIPanelType.Shop, false);
                return;
            }
            // Clears the marker on every cell in the shared list, which may include this one,
            // before showing it here. Only this cell's marker then stays shown among them.
            if (this.skins != null) {
                for (int i = 0; i < this.skins.Count; ++i) {
                    this.skins[i].SetUsingStateUI(Vector3.zero);
                }
            }
            SetUsingStateUI(Vector3.one);
            this.player.SetSkin(skinId);
            Debug.LogFormat("set skinId{0}", this.skinId);
        }
    }
}
