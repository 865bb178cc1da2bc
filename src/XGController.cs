/*
 * Drives the idle and talking Spine animations of a SkeletonGraphic character, along with a talk
 * bubble and the day task tip voices from SoundMgr. The skin follows DataMgr's skin setting
 * through an event registered in Start and removed in OnDestroy. ChangeXionguoAnimState, called
 * every frame, switches to talking after 10 seconds of idling and back to idle once no tip clip is
 * playing.
 */
using ETHotfix;
using Spine.Unity;
using UnityEngine;

public class XGController : MonoBehaviour {
    SkeletonGraphic spine;

    string skin = "A";
    public string state = "daiji";

    /// <summary>
    /// Random variant number for the current state: 1 to 3 for "daiji", 1 or 2 for "shuohua", and
    /// -1 for anything else. Example: skin "B" in "shuohua" gives animation "Bshuohua1" or
    /// "Bshuohua2".
    /// </summary>
    private int StateIndex {
        get {
            if ("daiji".Equals(state)) {
                return Random.Range(1, 4);
            } else if ("shuohua".Equals(state)) {
                return Random.Range(1, 3);
            }
            return -1;
        }
    }

    string GetAnimName() {
        return skin.ToUpper() + state + StateIndex;
    }

    public Transform talkImg;

    bool isXiongGuoTalk = false;
    float xiongguoTalkTimer = 0;
    const float xiongguoTalkTime = 10;

    float xiongGuoIdleTimer = 0;
    const float xiongGuoIdelTime = 3;

    // Use this for initialization
    void Start() {
        spine = GetComponent<SkeletonGraphic>();
        skin = BaseJsonRemote<SkinJsonMgr, SkinJson>.Instance.GetSpineNameById(DataMgr.Instance.GetSkinId());
        DataMgr.Instance.RegisterSkinEvent(SetSkinId);
    }

    void SetSkinId(int skinId) {
        string skin = BaseJsonRemote<SkinJsonMgr, SkinJson>.Instance.GetSpineNameById(skinId);
        SetSkin(skin);
    }

    /// <summary>
    /// Only skins A to D, in any case, are accepted; anything else is logged and ignored. Accepting
    /// a skin restarts the idle animation so the change shows at once.
    /// </summary>
    public void SetSkin(string skin) {
        string newSkin = skin.ToUpper();
        if (!"A".Equals(newSkin) && !"B".Equals(newSkin) && !"C".Equals(newSkin) && !"D".Equals(newSkin)) {
            Debug.LogError("XGController - SetSkin(string skin) skin 输入有误");
            return;
        }
        this.skin = newSkin;
        XgIdle();
    }

    /// <summary>
    /// Resets state without changing the playing animation; the next ChangeXionguoAnimState call
    /// treats the character as idle.
    /// </summary>
    public void PlayRestart() {
        state = "daiji";
        talkImg.localScale = Vector3.zero;
    }

    public void PlayAnim(string state) {
        if (!"daiji".Equals(state) && !"shuohua".Equals(state)) {
            Debug.LogError("XGController - Play(string state) state 输入有误");
            return;
        }
        this.state = state;
        spine.AnimationState.SetAnimation(0, GetAnimName(), true);
    }

    /// <summary>
    /// Talks only while the day task is unfinished and the player is an order player; otherwise it
    /// stays idle.
    /// </summary>
    void XgTalkInner() {
        if (DataMgr.Instance.GetIsFinishDayTask() || !Singleton<OrderDataMgr>.Instance.IsOrderPlayer()) {
            XgIdle();
        } else {
            XgTalk();
        }
    }

    public void Play() {
        xiongguoTalkTimer = 0;
        xiongGuoIdleTimer = 0;
        XgTalk();
    }

    public void Stop() {
        xiongguoTalkTimer = 0;
        xiongGuoIdleTimer = 0;
        XgIdle();
    }

    /// <summary>
    /// The talk animation and bubble are set inside the callback handed on with the tip clip, not
    /// right away.
    /// </summary>
    void XgTalk() {
        SoundMgr.Instance.PlayXGDayTaskTips(()=> {
            PlayAnim("shuohua");
            talkImg.localScale = Vector3.one * 0.9f;
            Debug.Log("!!!!!!!!!!!!! xg talking");
        });
    }

    void XgIdle() {
        SoundMgr.Instance.StopXGDayTaskTips();
        PlayAnim("daiji");
        talkImg.localScale = Vector3.zero;
    }

    bool IsXiongGuoSoundTalking() {
        bool isSound =
            SingletonMono<SoundComponent>.Instance.IsPlaying("xiongguotalk") ||
            SingletonMono<SoundComponent>.Instance.IsPlaying("SoundXGTips1") ||
            SingletonMono<SoundComponent>.Instance.IsPlaying("SoundXGTips2") ||
            SingletonMono<SoundComponent>.Instance.IsPlaying("SoundXGTips3") ||
            SingletonMono<SoundComponent>.Instance.IsPlaying("SoundXGTipsNextDay");
        return isSound;
    }

    /// <summary>
    /// In the idle state both timers run. The 3-second timer calls XgIdle again, which picks a
    /// fresh random idle variant. Reaching 10 seconds tries to talk and resets both timers.
    /// </summary>
    public void ChangeXionguoAnimState() {
        switch (state) {
            case "daiji":
                xiongguoTalkTimer += Time.deltaTime;
                if (xiongguoTalkTimer > xiongguoTalkTime) {
                    XgTalkInner();
                    xiongguoTalkTimer = 0;
                    xiongGuoIdleTimer = 0;
                } else {
                    xiongGuoIdleTimer += Time.deltaTime;
                    if (xiongGuoIdleTimer > xiongGuoIdelTime) {
                        XgIdle();
                        xiongGuoIdleTimer = 0;
                    }
                }
                break;
            case "shuohua":
                if (!IsXiongGuoSoundTalking()) {
                    XgIdle();
                }
                break;
        }
    }

    public void OnDestroy() {
        DataMgr.Instance.UnRegisterSkinEvent(SetSkinId);
    }
}
