using UnityEngine;

public class T17L1Ban : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Plays a one-shot clip; nothing else happens.
    /// </summary>
    public void PlaySound() {
        SingletonMono<SoundMgr>.Instance.PlayClip("T17L1WanfaGuangbiao", false,1);
    }

    public void PlaySound2()
    {
        SingletonMono<SoundMgr>.Instance.PlayClip("T17L1TimukuangTuichang",false,1);
    }
}
