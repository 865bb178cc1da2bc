/*
 * Relays animation events to gameContext in begin/end pairs. Each begin handler starts the looping
 * walk clip before forwarding, and each end handler stops it before forwarding. The
 * character-movement and context-movement handlers also pass characterType, so the controller
 * knows which character's animation fired.
 */
using UnityEngine;
using ETHotfix;

public class T17L2AnimationEvent : MonoBehaviour
{
    public  int characterType = 1;

    public GamePrimaryT17L2 gameContext;

    public void OnAnimationEvent()
    {
        PlaySoundZoulu(); 
        gameContext.OnAnimationBegin();
    }

    public void OnAnimationEvent2()
    {
        StopSoundZoulu();
        gameContext.OnAnimationEnd();
    }

    public void OnBeginMoveCharacterEnterGame() {
        PlaySoundZoulu();
        gameContext.OnBeginMoveCharacterEnterGame(characterType);
    }

    public void OnEndMoveCharacterEnterGame()
    {
        StopSoundZoulu();
        gameContext.OnEndMoveCharacterEnterGame(characterType);
    }

    public void OnBengMoveGameContext()
    {
        PlaySoundZoulu();
        gameContext.OnBeginMoveGameContext(characterType);
    }

    public void OnEndMoveGameContext()
    {
        StopSoundZoulu();
        gameContext.OnEndMoveGameContext(characterType);
    }

    public void PlaySoundZoulu() {
        // Checking isPlaying first keeps overlapping begin events from starting a second loop of
        // the same clip.
        if (!SingletonMono<SoundMgr>.Instance.isPlaying("T17L2Zoulu"))
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L2Zoulu",true,1);
        }
    }
    
    public void StopSoundZoulu()
    {
        // The guard makes an end event harmless when the clip has already stopped, for example
        // after two end events in a row.
        if (SingletonMono<SoundMgr>.Instance.isPlaying("T17L2Zoulu"))
        {
            SingletonMono<SoundMgr>.Instance.StopClip("T17L2Zoulu");
        }
    }
}
