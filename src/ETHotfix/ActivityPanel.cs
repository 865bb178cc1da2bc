/*
 * Shows a promotional panel chosen by the configured channel. Start downloads a remote prefab
 * named after the channel and places it under the activity container. One frame later, InitCrt
 * wires up the button found in that prefab and starts the pointer animation. The panel leaves the
 * UI manager's panel stack when the button is clicked, when Esc is pressed, or five seconds after
 * Start. The last two also set ChannelPriceJsonMgr's isQuit flag before closing.
 */
using System.Collections;
using System.Security.Principal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace ETHotfix
{
    public class ActivityPanel : BasePanel
    {
        Button joinBtn;

        public Transform activity;
        public Transform finger;

        protected override void Start()
        {
            base.Start();

            finger.gameObject.SetActive(false);

            string channel = SingletonMono<GlobalConfig>.Instance.channel.ToString();
            LoadActivityBg(channel);

            SingletonMono<GameTool>.Instance.DelaySeconds(5, () => MyQuit());
          
        }

        void LoadActivityBg(string channel)
        {
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>("activitybg_" + channel, (activityPrefab, activityName) =>
            {
                // If the bundle does not load, nothing is instantiated and InitCrt never runs. The
                // finger then stays hidden, and only Esc or the timeout closes the panel.
                if (null != activityPrefab)
                {
                    ResourcesMgr.InstantiateInstance(activityPrefab.transform, activity, Vector3.zero, Vector3.one);

                    StartCoroutine(InitCrt());
                }
            }, -1, false, null, AssetType.REMOTE));
        }

        IEnumerator InitCrt()
        {
            // Waits one frame after the prefab is instantiated before the scene-wide name lookup
            // for the button.
            yield return null;

            joinBtn = GameObject.Find("activityBtn").GetComponent<Button>();
            if (null != joinBtn)
            {
                joinBtn.onClick.AddListener(OnJoinBtnClick);

                joinBtn.Select();

            }

            finger.gameObject.SetActive(true);
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
        }

        void OnJoinBtnClick()
        {
            // Closes without setting isQuit, unlike MyQuit.
            Quit();
        }

        void Quit()
        {
            SingletonMono<UIManager>.Instance.PopPanel(true);
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
        }

        public override void OnResume()
        {
            base.OnResume();

           
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnExit()
        {
            base.OnExit();
        }
     
        void Update()
        {
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();

            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();

            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                MyQuit();
            }

        }

        void MyQuit()
        {
            ChannelPriceJsonMgr.Instance.isQuit = true;
            Quit();
        }

        private void OnDestroy()
        {
            // Unity's overloaded bool check skips this when the GameTool singleton has already
            // been destroyed. Otherwise it stops every coroutine on that shared object, including
            // ones started by other code.
            if (SingletonMono<GameTool>.Instance)
            {
                SingletonMono<GameTool>.Instance.StopAllCoroutines();
            }
        }
    }

}
