/*
 * Shows a four-page image diary. Start requests a column from the web service, reads four image
 * names out of a JSON string in the first material, and loads the images one at a time into the
 * imgs list. The first page appears only after the last image arrives. Back and next buttons, or
 * the Left and Right keys, move a clamped page index through imgs. ShowPage shows the sprite and
 * hides whichever arrow cannot be used.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix {
    /// <summary>
    /// 日记
    /// </summary>
    public class LetterPanel : BasePanel {

        public Image bg;
        public Image backImg;
        public Image nextImg;
        public Button closeBtn;
        public Button backBtn;
        public Button nextBtn;
        public GameObject loadingObj;

        /// <summary>
        /// Index of the page shown; it is clamped to 0..imgs.Count-1 by left and right.
        /// </summary>
        private int index;

        /// <summary>
        /// Filled in Start and emptied again by LoadImg, which removes each URL once its image has
        /// loaded.
        /// </summary>
        private List<string> urls = new List<string>();
        /// <summary>
        /// Sprites are appended in load order, so imgs[i] is the image for urls[i] as it was before
        /// loading started.
        /// </summary>
        private List<Sprite> imgs = new List<Sprite>();
        
        protected override void Awake() {
            base.Awake();
            closeBtn.onClick.AddListener(onCloseClick);
            backBtn.onClick.AddListener(onBackClick);
            nextBtn.onClick.AddListener(onNextClick);
        }

        protected override void Start() {
            base.Start();
            // The background stays black, with loadingObj showing, until every image has loaded.
            bg.color = new Color(0, 0, 0);
            WebMgr.UnitColumnGet(new UnitColumnRequest() {
                appCode = SingletonMono<GlobalConfig>.Instance.appCode,
                code = "NL_zjzdx",
            }, (response) => {
                // On any non-zero code nothing is loaded, and the panel stays black with the
                // loading object visible.
                if (response.code == 0) {
                    // imageUrl holds a JSON object, not a URL. Each "imgN" value is a file name
                    // that is joined to unitImgPrefix to make the full address.
                    string imgUrls = response.data.groups[0].materials[0].imageUrl;
                    JsonData json = JsonMapper.ToObject(imgUrls);
                    string img0 = PathUtility.unitImgPrefix+(string)json["img0"];
                    string img1 = PathUtility.unitImgPrefix + (string)json["img1"];
                    string img2 = PathUtility.unitImgPrefix + (string)json["img2"];
                    string img3 = PathUtility.unitImgPrefix + (string)json["img3"];
                    urls.Add(img0);urls.Add(img1);urls.Add(img2);urls.Add(img3);
                    string img10 = PathUtility.unitImgPrefix + (string)json["img10"];
                    string img11 = PathUtility.unitImgPrefix + (string)json["img11"];

                    LoadImg(urls, () => {
                        index = 0;
                        ShowPage(index);
                        bg.color = new Color(1, 1, 1);
                        loadingObj.SetActive(false);
                    });
                }
            }, null);
            
        }

        /// <summary>
        /// Loads the list one entry at a time. Each finished load removes the head of the list,
        /// adds the sprite and recurses, so the loads run in order. When the list is empty, the
        /// callback runs. For four URLs that means four loads in a row and then one callback.
        /// </summary>
        void LoadImg(List<string> urls, Action callback) {
            if (urls != null && urls.Count > 0) {
                SingletonMono<ResourcesMgr>.Instance.LoadImg(urls[0], urls[0], (nm, finish, sp) => {
                    urls.RemoveAt(0);
                    imgs.Add(sp);
                    LoadImg(urls, callback);
                });
            } else if (callback != null) {
                callback();
            }
        }


        private void onCloseClick() {
            SingletonMono<UIManager>.Instance.PopPanel();
        }

        private void onBackClick() {
            left();
        }

        private void onNextClick() {
            right();
        }

        /// <summary>
        /// Both entering and resuming write an access log, so returning to this panel from a panel
        /// above it counts as a new visit.
        /// </summary>
        public override void OnEnter(params object[] prams) {
            base.OnEnter(prams);
            WebMgr.AddAccessLog(LogPnlName.letter_column);
        }

        public override void OnResume() {
            base.OnResume();
            WebMgr.AddAccessLog(LogPnlName.letter_column);
        }

        public override void OnPause() {
            base.OnPause();
        }

        public override void OnExit() {
            base.OnExit();
        }

        void ShowPage(int index) {
            if (imgs != null && index < imgs.Count) {
                bg.sprite = imgs[index];
            }
            // Arrows are hidden by scaling them to zero. Page 0 hides the back arrow and page 3,
            // the last of the four, hides the next arrow.
            if (index == 0) {
                backImg.transform.localScale = Vector3.zero;
                nextImg.transform.localScale = Vector3.one;
            } else if (index ==3) {
                backImg.transform.localScale = Vector3.one;
                nextImg.transform.localScale = Vector3.zero;
            } else {
                backImg.transform.localScale = Vector3.one;
                nextImg.transform.localScale = Vector3.one;
            }
        }

        void Update() {
            // Keys are ignored while the panel's canvas group is not interactable, for example
            // while another panel covers it.
            if (!canvasGroup.interactable) {
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();//声音
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Left)) {
                left();
            }
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Right)) {
                right();
            }
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc)) {
                SingletonMono<UIManager>.Instance.PopPanel();
            }
        }
        void left() {
            index--;
            if (index < 0) {
                index = 0;
            }
            ShowPage(index);
        }

        void right() {
            index++;
            // With four images, pressing right on page 3 sets index to 4, which this clamps back
            // to 3.
            if (index >= imgs.Count) {
                index = imgs.Count-1;
            }
            ShowPage(index);
        }

        void OnDestroy() {
        }
    }
}
