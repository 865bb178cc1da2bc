/*
 * Six animation-event handlers, one per number from 1 to 6. Each reports its number to
 * t24l1.TriggerANumber and then plays the same one-shot sound clip.
 */
using UnityEngine;
using ETHotfix;
using DG.Tweening;

public class T24L1ScrollView : MonoBehaviour
{
    public GamePrimaryT24L1 t24l1;
    public void OnTrigger1()
    {
        // The number is fixed by the handler, so an event wired to OnTriggerN always reports N,
        // whatever the animation's timing.
        t24l1.TriggerANumber(1);
        SingletonMono<SoundMgr>.Instance.PlayClip("T24L1Zoumadeng", false, 1);
    }

    public void OnTrigger2()
    {
        t24l1.TriggerANumber(2);
        SingletonMono<SoundMgr>.Instance.PlayClip("T24L1Zoumadeng", false, 1);
    }

    public void OnTrigger3()
    {
        t24l1.TriggerANumber(3);
        SingletonMono<SoundMgr>.Instance.PlayClip("T24L1Zoumadeng", false, 1);
    }
    public void OnTrigger4()
    {
        t24l1.TriggerANumber(4);
        SingletonMono<SoundMgr>.Instance.PlayClip("T24L1Zoumadeng", false, 1);
    }

    public void OnTrigger5()
    {
        t24l1.TriggerANumber(5);
        SingletonMono<SoundMgr>.Instance.PlayClip("T24L1Zoumadeng", false, 1);
    }

    public void OnTrigger6()
    {
        t24l1.TriggerANumber(6);
        SingletonMono<SoundMgr>.Instance.PlayClip("T24L1Zoumadeng", false, 1);
    }
}
