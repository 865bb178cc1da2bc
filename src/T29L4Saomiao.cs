/*
 * Scan animation events reveal markers by name. Show plays a fade-in sound while instance.has is
 * false, then sets it. For each object in instance.booms whose name matches, it activates the
 * object, plays a one-shot entry animation, switches to the looping idle after 0.5 seconds and
 * hides it after 2 seconds. The Sao handlers only choose the name.
 */
using UnityEngine;
using ETHotfix;

public class T29L4Saomiao : MonoBehaviour
{
    public GamePrimaryT29L4 instance;
    void Show(string s)
    {
        // has lives on instance, so the sound plays on one scan and stays silent for every later
        // Show while has remains true.
        if (instance.has == false)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T26L1FadeIn", false, 1);
            instance.has = true;
        }


        for (int i = 0; i < instance.booms.Count; i++)
        {
            var cur = instance.booms[i];
            if (cur.name == s)
            {
                cur.SetActive(true);
                cur.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                // cur is declared inside the loop, so each delayed lambda acts on its own matched
                // object rather than on the last one.
                instance.SDelayPlayer.DelayDo(() => { cur.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true); }, 0.5f);
                instance.SDelayPlayer.DelayDo(() => { cur.SetActive(false); }, 2f);
            }
        }

    }

    public void Sao1_1()
    {
        string s = "1";
        Show(s);
    }
    public void Sao1_2()
    {
        string s = "2";
        Show(s);
    }
    public void Sao1_3()
    {
        string s = "3";
        Show(s);
    }
    public void Sao1_4()
    {
        string s = "4";
        Show(s);
    }


    public void Sao2_1()
    {
        // Sao1_1, Sao2_1 and Sao3_1 all show "1"; the first number in the handler name does not
        // change which marker appears.
        string s = "1";
        Show(s);
    }
    public void Sao2_2()
    {
        string s = "2";
        Show(s);
    }
    public void Sao2_3()
    {
        string s = "3";
        Show(s);
    }
    public void Sao2_4()
    {
        string s = "4";
        Show(s);
    }
    public void Sao2_5()
    {
        string s = "5";
        Show(s);
    }

    public void Sao3_1()
    {
        string s = "1";
        Show(s);
    }
    public void Sao3_2()
    {
        string s = "2";
        Show(s);
    }
    public void Sao3_3()
    {
        string s = "3";
        Show(s);
    }
    public void Sao3_4()
    {
        string s = "4";
        Show(s);
    }
    public void Sao3_5()
    {
        string s = "5";
        Show(s);
    }
    public void Sao3_6()
    {
        string s = "6";
        Show(s);
    }
}
