/*
 * Plays the T14L5Laba clip once.
 */
using UnityEngine;

public class T14L5Tumeimei : MonoBehaviour
{
    public void PlaySoundDidi()
    {
        SingletonMono<SoundMgr>.Instance.PlayClip("T14L5Laba", false);
    }
}
