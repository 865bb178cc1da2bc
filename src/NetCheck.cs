/*
 * Polls network reachability every 3 seconds, beginning 0.5 seconds after StartCheck, which Start
 * calls one frame late; each unreachable result pushes the NoNet panel. StopCheck cancels polling
 * once and then sets isStop, so later calls only reassign it.
 */
using UnityEngine;

public class NetCheck : SingletonMono<NetCheck>
{
    System.Collections.IEnumerator Start()
    {
        yield return 0;
        StartCheck();
    }

    public void StartCheck()
    {
        Debuger.Log("Start Checking Net...");
        InvokeRepeating("CheckNet", 0.5f, 3f);
    }
    bool isStop;
    public void StopCheck()
    {
        if(!isStop)
        {
            CancelInvoke("CheckNet");
            Debug.Log("Stop Checking Net...");
        }
        isStop = true;
    }
    void CheckNet()
    {
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            Debuger.Log("no net");
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet);
        }
    }
}
