/*
 * Wraps SoundComponent with name-based playback, building clip names from enums, stage data and
 * random variant numbers. Besides direct play and stop calls, it keeps one ask sound that Update
 * replays every 11 seconds until it is stopped. It also switches background music so that only the
 * requested track keeps playing. The key sound methods check input per frame, so they must be
 * called from an update loop.
 */
using ETHotfix;
using System.Collections;
using UnityEngine;

public class SoundMgr : SingletonMono<SoundMgr>
{
    public bool ContainClip(string clipName) {
        return SingletonMono<SoundComponent>.Instance.ContainClip(clipName);
    }
    public void PlayClip(string clipName, bool loop = false, float volume = 1f)
    {
        SingletonMono<SoundComponent>.Instance.PlayClip(clipName,null, loop, volume);
    }

    public void PlayClipCallBack(string clipName,System.Action callback, bool loop = false, float volume = 1f)
    {
        SingletonMono<SoundComponent>.Instance.PlayClip(clipName, callback, loop, volume);
    }

    /// <summary>
    /// The first three cases use the enum name in lower case as the clip name; for example,
    /// SoundEnum.effectConfirm plays "effectconfirm". The others go to methods that pick a numbered
    /// variant. Values not listed play nothing.
    /// </summary>
    public void PlayClip(SoundEnum soundEnum)
    {
        switch (soundEnum)
        {
            case SoundEnum.effectSelect:
            case SoundEnum.effectConfirm:
            case SoundEnum.soundTips:
                PlayClip(soundEnum.ToString().ToLower(), false,1);
                break;

            case SoundEnum.effectCurrect:
                PlayEffectCurrect();
                break;

            case SoundEnum.soundCurrect:
                PlaySoundCorrect();
                break;

            case SoundEnum.effectError:
                PlayEffectError();
                break;

            case SoundEnum.soundError:
                PlaySoundError();
                break;

            case SoundEnum.gameBgm:
                PlayGameBGM();
                break;
        }
    }

    public bool isPlaying(string clipName) {
        return SingletonMono<SoundComponent>.Instance.IsPlaying(clipName);
    }

    public void StopClip(string clipName) {
        SingletonMono<SoundComponent>.Instance.StopClip(clipName);
    }

    public void PauseClip(string clipName) {
        SingletonMono<SoundComponent>.Instance.PauseClip(clipName);
    }

    //播放 正确 声音
    public void PlayCorrect() {
        PlaySoundCorrect();
        PlayEffectCurrect();
    }

    //播放 错误 声音
    public void PlayError() {
        PlaySoundError();
        PlayEffectError();
    }

    [System.Obsolete]
    public void PlayEffectSelect() {
        PlayClip("effectselect");
    }

    [System.Obsolete]
    public void PlayEffectConfirm() {
        PlayClip("effectconfirm");
    }

    [System.Obsolete]
    public void PlaySoundCorrect() {
        // Unity's integer Random.Range excludes the upper bound, so this picks one of
        // soundcurrect1 to soundcurrect10. A correct or error voice also ends the repeating ask
        // sound.
        int index = Random.Range(1, 11);
        PlayClip("soundcurrect" + index);
        StopPlayGameAskSound();
    }

    [System.Obsolete]
    public void PlaySoundError() {
        int index = Random.Range(1, 5);
        PlayClip("sounderror" + index);
        StopPlayGameAskSound();
    }

    [System.Obsolete]
    public void PlayEffectCurrect() {
        int index = Random.Range(1, 3);
        PlayClip("effectcurrect" + index);
    }

    [System.Obsolete]
    public void PlayEffectError() {
        int index = Random.Range(1, 3);
        PlayClip("effecterror" + index);
    }
    public void StopAllClip()
    {
        SingletonMono<SoundComponent>.Instance.StopAllClip();
    }
    public void PlayGameTitleSound(StageTypeEnum stage, int unit, int level) {
        // Stages not listed keep "primary". Example: Medium, unit 2, level 3 plays
        // "gamemediumnamet2l3".
        string stageStr = "primary";
        switch (stage) {
            case StageTypeEnum.Primary:
                stageStr = "primary";
                break;
            case StageTypeEnum.Medium:
                stageStr = "medium";
                break;
            case StageTypeEnum.Advance:
                stageStr = "advance";
                break;
        }
        PlayClip("game" + stageStr + "namet" + unit + "l" + level);
    }

    public void PlayIntroduceSound(StageTypeEnum stage, int unit, int level) {
        string stageStr = "primary";
        switch (stage) {
            case StageTypeEnum.Primary:
                stageStr = "primary";
                break;
            case StageTypeEnum.Medium:
                stageStr = "medium";
                break;
            case StageTypeEnum.Advance:
                stageStr = "advance";
                break;
        }
        // Uses the same stage mapping as the title sound; for example, Advance, unit 1, level 4
        // gives "advanceintroducet1l4".
        PlayClip(stageStr + "introducet" + unit + "l" + level);
    }

    public void PlayGameAskSound(string soundName) {
        StartCoroutine(PlayGameAskSoundCrt(soundName));
    }

    /// <summary>
    /// Stops the previous ask sound and waits one frame before starting the new one. It then resets
    /// the repeat timer so the next replay is a full interval away.
    /// </summary>
    IEnumerator PlayGameAskSoundCrt(string soundName) {
        StopClip(GameAskSoundCurrent);
        yield return null;
        GameAskSoundCurrent = soundName;
        PlayClip(GameAskSoundCurrent);
        isPlayGameAskSoundUpdate = true;
        playGameAskSoundUpdateTimer = 0;
    }
    
    /// <summary>
    /// Name of the ask sound being repeated; null after StopPlayGameAskSound.
    /// </summary>
    string GameAskSoundCurrent;
    bool isPlayGameAskSoundUpdate = false;
    float playGameAskSoundUpdateTimer = 0;
    /// <summary>
    /// Seconds between replays of the current ask sound.
    /// </summary>
    const float playGameAskSoundUpdateTime = 11;

    public void StopPlayGameAskSound() {
        StopClip(GameAskSoundCurrent);
        isPlayGameAskSoundUpdate = false;
        playGameAskSoundUpdateTimer = 0;
        GameAskSoundCurrent = null;
    }

    /// <summary>
    /// Driven from Update. Once more than 11 seconds have passed since the last start, it replays
    /// the same sound through the coroutine, which stops the running copy first.
    /// </summary>
    void PlayGameAskSoundUpdate() {
        if (isPlayGameAskSoundUpdate) {
            playGameAskSoundUpdateTimer += Time.deltaTime;
            if (playGameAskSoundUpdateTimer > playGameAskSoundUpdateTime) {
                PlayGameAskSound(GameAskSoundCurrent);
                playGameAskSoundUpdateTimer = 0;
            }
        }
    }

    private void Update() {
        PlayGameAskSoundUpdate();
    }

    [System.Obsolete]
    public void PlaySoundTips() {
        PlayClip("soundtips");
    }

    public void PlaySoundWin() {
        int index = Random.Range(1, 3);
        PlayClip("soundwin" + index);
    }

    /// <summary>
    /// Unlike PlayIntroduceSound, this always uses the primary stage prefix.
    /// </summary>
    public void PlaySoundIntroduce(int unit,int level) {
        PlayClip("primaryintroducet" + unit + "l" + level);
    }

    public void PlayNpcSound(string gameLevel,int soundIndex) {
        PlayClip("npcgame" + gameLevel + "talk" + soundIndex);
    }

    public void StopNpcSound(string gameLevel, int soundIndex) {
        StopClip("npcgame" + gameLevel + "talk" + soundIndex);
    }

    public bool isNpcPlaying(string gameLevel,int soundIndex) {
        return isPlaying("npcgame" + gameLevel + "talk" + soundIndex);
    }

    /// <summary>
    /// Which clip plays depends on whether OrderDataMgr reports the player as an order player.
    /// </summary>
    public void PlaySoundOrderPanel() {
        if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer()) {
            PlayClip("SoundOrderPatHelp");
        } else {
            PlayClip("SoundOrderTips");
        }
    }

    /// <summary>
    /// There are three cases: a finished day task plays the next-day clip, a task not yet accessed
    /// plays XiongGuoTalk, and otherwise one of SoundXGTips1 to SoundXGTips3 plays at random.
    /// callback is passed on to SoundComponent with the clip.
    /// </summary>
    public void PlayXGDayTaskTips(System.Action callback = null) {
        if (!DataMgr.Instance.GetIsFinishDayTask()) {
            if (!DataMgr.Instance.IsAccessDayTask) {
                PlayClipCallBack("XiongGuoTalk",callback);
            } else {
                int index = Random.Range(1, 4);
                PlayClipCallBack("SoundXGTips" + index,callback);
            }
        } else {
            PlayClipCallBack("SoundXGTipsNextDay",callback);
        }
    }

    /// <summary>
    /// Stops all five clips that PlayXGDayTaskTips can choose, so the caller need not know which
    /// one is running.
    /// </summary>
    public void StopXGDayTaskTips() {
        StopClip("XiongGuoTalk");
        StopClip("SoundXGTips1");
        StopClip("SoundXGTips2");
        StopClip("SoundXGTips3");
        StopClip("SoundXGTipsNextDay");
    }

    /// <summary>
    /// A "/" in an entry groups alternative tracks under one entry; PlayBGM stops these together or
    /// picks among them.
    /// </summary>
    public string[] GetBgms() {
        string[] bgms = {"BGMNull","BGMMain","BGMPKHome","BGMPKScene","BGMReport","BGMTop","BGMGame1/BGMGame2" , "BGMReview","BGMStage"};
        return bgms;
    }
    
    [System.Obsolete]
    public void PlayGameBGM() {
        if (!DataMgr.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk)) {
            PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
        }
    }

    /// <summary>
    /// Walks every entry. Entries whose name differs from bgName, compared without regard to case,
    /// have each of their "/" parts stopped. The matching entry starts only if it is not already
    /// playing, so repeated calls do not restart it. With isGame, bgName itself is split and one
    /// part is picked at random; for example, "BGMGame1/BGMGame2" plays BGMGame1 or BGMGame2 on
    /// loop. Without isGame, the entry name is played as is. A bgName not in the list stops every
    /// track and starts none.
    /// </summary>
    public void PlayBGM(string bgName,bool isGame = false,float volume = 0.48f) {
        string[] bgms = GetBgms();
        for (int i = 0; i < bgms.Length; i++) {
            if (!bgms[i].ToLower().Equals(bgName.ToLower())) {
                string[] bgmArr = bgms[i].Split(new string[] { "/" }, System.StringSplitOptions.RemoveEmptyEntries);
                if (bgmArr != null) {
                    for (int j = 0; j < bgmArr.Length; j++) {
                        StopClip(bgmArr[j]);
                    }
                } else {
                    StopClip(bgms[i]);
                }
            } else {
                if (!isPlaying(bgms[i])) {
                    if (isGame) {
                        string[] bgmArr = bgName.Split(new string[] { "/" }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (bgmArr != null) {
                            int index = Random.Range(0, bgmArr.Length);
                            PlayClip(bgmArr[index],true, volume);
                        }
                    } else {
                        PlayClip(bgms[i],true,volume);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses GetKeyDown, so it reacts only when called in the frame of the key press;
    /// PlayKeySoundUpdate must run every frame for presses to be caught.
    /// </summary>
    public void KeyArrowSound() {
        if (InputMgr.Instance.GetKeyDown(KeyCodeInput.Left) || InputMgr.Instance.GetKeyDown(KeyCodeInput.Right) || InputMgr.Instance.GetKeyDown(KeyCodeInput.Up) || InputMgr.Instance.GetKeyDown(KeyCodeInput.Down)) {
            SingletonMono<ETHotfix.SoundComponent>.Instance.PlayClip("EffectSelect");
        }
    }

    public void KeyEnterSound() {
        if (InputMgr.Instance.GetKeyDown(KeyCodeInput.Enter) || InputMgr.Instance.GetKeyDown(KeyCodeInput.Esc)) {
            SingletonMono<ETHotfix.SoundComponent>.Instance.PlayClip("EffectConfirm");
        }
    }

    public void PlayKeySoundUpdate() {
        KeyArrowSound();
        KeyEnterSound();
    }
}
