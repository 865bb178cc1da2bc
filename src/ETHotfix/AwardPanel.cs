/*
 * Shows one award and applies it to player data. OnEnter reads an award type, an integer and a
 * caption from its parameters, reveals the matching caption and icon images, then grants the award
 * through the relevant data manager. Medal, gift, achievement and head awards are granted through
 * a manager call that takes a callback. That callback plays the sounds, loads a prize or head
 * prefab under the icon, and then pops the panel. Prop, coin and none awards play their sounds and
 * pop directly. Each automatic close goes through PopPnl's one-second wait.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class AwardPanel : BasePanel
    {
        public Transform[] txtImgs;
        public Transform[] iconImgs;
        public Text txt;

        private AwardTypeEnum awardType;

        public Transform effect;

        protected override void Start()
        {
            base.Start();
            // Assigns the mobile additive particle shader to every particle renderer under effect.
            // Reading material gives each renderer its own material instance, so the shared asset
            // is left unchanged.
            ParticleSystem[] parSys = effect.GetComponentsInChildren<ParticleSystem>();
            foreach (var p in parSys)
            {
                Shader shader = Shader.Find("Mobile/Particles/Additive");
                p.GetComponent<Renderer>().material.shader = shader;
            }
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            // With no stored parameters, the panel shows and grants nothing and stays until Esc.
            if (getParams == null)
                return;

            string type = null;
            int operation = -1;
            string txtValue = null;
            // Expects [type string, integer amount or id, caption]. Any of these aborts silently:
            // a type that is not an enum name once lowercased, a non-numeric string as the second
            // value, or fewer than three entries. A non-string third entry just gives a null
            // caption.
            try
            {
                type = Convert.ToString(getParams[0]);
                awardType = (AwardTypeEnum)Enum.Parse(typeof(AwardTypeEnum), type.ToLower());
                operation = Convert.ToInt32(getParams[1]);
                txtValue = getParams[2] as string;
            }
            catch (Exception)
            {
                return;
            }

            // Uses the type string as given, not lowercased, so image names must match it exactly.
            // For example, 'Medal' parses as medal but finds no image named 'Medal'.
            ShowTxtImg(type);
            txt.text = txtValue;

            switch (awardType)
            {
                case AwardTypeEnum.medal:
                    Action medalCallback = () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("SoundAwardMedal", false, 1);
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectMedal", false, 1);
                        StartCoroutine(LoadPrize(type, operation));
                    };

                    // The sounds and the prize prefab appear only when the data manager invokes
                    // the callback. Here operation also serves as the prize prefab number, so 3
                    // loads Prefabs/prize/prize3.
                    PrizeDataMgr.Instance.AddMedal(operation, medalCallback);
                    break;
                case AwardTypeEnum.gift:
                    Action giftCallback = () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("SoundAwardGift", false, 1);
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectGift", false, 1);
                        StartCoroutine(LoadPrize(type, operation));
                    };
                    // The same callback is passed for both callback slots of AddGift.
                    PrizeDataMgr.Instance.AddGift(operation, giftCallback, giftCallback);
                    break;
                case AwardTypeEnum.achievement:
                    Action acheievementCallback = () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("SoundAwardAche", false, 1);
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectMedal", false, 1);
                        StartCoroutine(LoadPrize(type, operation));
                    };
                    PrizeDataMgr.Instance.AddAchievement(operation, acheievementCallback);
                    break;
                case AwardTypeEnum.protect:
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundAwardProp", false, 1);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectGift", false, 1);
                    // Prop awards always add one item; operation is not used for them.
                    PropDataMgr.Instance.AddToolProtect(1);
                    StartCoroutine(PopPnl());
                    break;
                case AwardTypeEnum.strenghthen:
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundAwardProp", false, 1);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectGift", false, 1);
                    PropDataMgr.Instance.AddToolStrenghthen(1);
                    StartCoroutine(PopPnl());
                    break;
                case AwardTypeEnum.tips:
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundAwardProp", false, 1);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectGift", false, 1);
                    PropDataMgr.Instance.AddToolTips(1);
                    StartCoroutine(PopPnl());
                    break;
                case AwardTypeEnum.head:
                    // Here operation is a head image id, used to look up the remote head prefab
                    // path. InstanceHead places the prefab and pops the panel.
                    SingletonMono<DataMgr>.Instance.AddHeadImgItem(operation, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("SoundAwardHead", false, 1);
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectGift", false, 1);
                        string strPath = HeadImageJsonMgr.Instance.GetHeadPrefabPathById(operation);
                        StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(strPath, InstanceHead, -1, false, null, AssetType.REMOTE));
                    });
                    break;
                case AwardTypeEnum.coin:
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundAwardCoin", false, 1);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectGift", false, 1);
                    // For coins, operation is the amount added.
                    SingletonMono<DataMgr>.Instance.AddCoin(operation);
                    StartCoroutine(PopPnl());
                    break;
                case AwardTypeEnum.none:
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundNoneAward", false, 1);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectGift", false, 1);
                    StartCoroutine(PopPnl());
                    break;

                // Any other value shows its images and text but grants nothing and never pops
                // automatically.
                default: break;
            }
        }


        /// <summary>
        /// 加载prize
        /// </summary>
        IEnumerator LoadPrize(string type, int index)
        {
            // Picks the icon slot named after the raw type string and waits for the async
            // Resources load. If the prefab is missing, it stops without closing the panel.
            Transform prize = FindIconImgObj(type).transform;
            ResourceRequest req = ResourcesMgr.LoadAsync<GameObject>("Prefabs/prize/prize" + index);
            yield return req;
            GameObject obj = req.asset as GameObject;
            req = null;

            if (prize == null || obj == null)
                yield break;
            float scale = 1F;
            // Compares the raw string. Medal and achievement prizes are drawn at half size, and
            // everything else at 0.8: a gift's prize3 gets 0.8, and so does a mixed-case 'Medal'.
            if (type == "medal" || type == "achievement")
            {
                scale = 0.5F;
            }
            else
            {
                scale = 0.8F;
            }
            ResourcesMgr.InstantiateInstance(obj.transform, prize, Vector3.zero, scale * Vector3.one);
            StartCoroutine(PopPnl());
        }

        void InstanceHead(GameObject obj, string name)
        {
            Transform prize = FindIconImgObj("head").transform;
            ResourcesMgr.InstantiateInstance(obj.transform, prize, Vector3.zero, Vector3.one);
            StartCoroutine(PopPnl());
        }

        IEnumerator PopPnl()
        {
            // Leaves the award visible for one second before popping this panel off the UI stack.
            yield return new WaitForSeconds(1F);
            SingletonMono<UIManager>.Instance.PopPanel(true);
        }

        GameObject FindIconImgObj(string name)
        {
            // Returns the first icon whose object name equals the given name, or null.
            for (int i = 0; i < iconImgs.Length; i++)
            {
                if (iconImgs[i].name.Equals(name))
                    return iconImgs[i].gameObject;
            }
            return null;
        }


        void ShowTxtImg(string type)
        {
            // Activates only the first match in each array.
            for (int i = 0; i < txtImgs.Length; i++)
            {
                if (txtImgs[i].name.Equals(type))
                {
                    txtImgs[i].gameObject.SetActive(true);
                    break;
                }
            }
            for (int i = 0; i < iconImgs.Length; i++)
            {
                if (iconImgs[i].name.Equals(type))
                {
                    iconImgs[i].gameObject.SetActive(true);
                    break;
                }
            }

        }

        public override void OnPause()
        {
            base.OnPause();
            // Keeps the panel fully visible while another panel is pushed above it.
            canvasGroup.alpha = 1;
        }

        public override void OnResume()
        {
            base.OnResume();
        }
        public override void OnExit()
        {
            base.OnExit();
            // Hides the panel and its particle effect when it leaves the stack.
            canvasGroup.alpha = 0;
            effect.gameObject.SetActive(false);
        }

        void Update()
        {
            if (!canvasGroup.interactable)
                return;

            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();

            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                SingletonMono<UIManager>.Instance.PopPanel(true);
            }
        }
    }

}
