// Stand-in for the device and billing service behind the game (the Android/iOS native side: the
// channel billing SDK, WeChat, Alipay, Xiaomi account, package installer, device ids). None of it
// exists here. This stand-in answers "not installed" for WeChat and the other apps, gives a stable
// device code, and answers every billing call "unpaid". It also keeps the account user id and the
// device code that the game stores on the native side (AndroidCallBack.SetUID/SetDC): the user id is
// empty until the game stores one. Only a test's own call
// (PlatformStub.SetPaidForTest(true)) makes billing answer "paid". Answers that the native side
// sends back into the game (UnitySendMessage) are delivered one frame later, by name, to the
// receiving GameObject (for example "AndroidCallBack").
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Shared state of the native stand-in: paid flag (tests only), device ids, and the queue of
/// messages the native side sends to the game.
/// </summary>
public static class PlatformStub
{
    private static bool paid;
    private static readonly Queue<KeyValuePair<string, Action>> pending = new Queue<KeyValuePair<string, Action>>();
    private static readonly List<string> sent = new List<string>();

    /// <summary>
    /// Billing answers "paid" (true) or "unpaid" (false, the default). For tests only: nothing in
    /// the game or the example may call this.
    /// </summary>
    public static void SetPaidForTest(bool isPaid)
    {
        paid = isPaid;
    }

    /// <summary>Whether billing answers "paid"; false unless a test set it.</summary>
    public static bool IsPaid
    {
        get { return paid; }
    }

    /// <summary>WeChat (and Alipay, the Xiaomi account app, Apple sign-in) are not installed here.</summary>
    public static bool WechatInstalled
    {
        get { return false; }
    }

    /// <summary>The device code the native side reports: stable for this machine.</summary>
    public static string DeviceCode
    {
        get { return "DC" + Hash(SystemInfo.deviceUniqueIdentifier).Substring(0, 14).ToUpperInvariant(); }
    }

    private static string keptUserId = string.Empty;
    private static string keptDeviceCode;

    /// <summary>Account user id the native side keeps for the game: empty until stored (SetUID).</summary>
    public static string KeptUserId
    {
        get { return keptUserId; }
        set { keptUserId = value ?? string.Empty; }
    }

    /// <summary>Device code the native side keeps for the game: DeviceCode until another is stored (SetDC).</summary>
    public static string KeptDeviceCode
    {
        get { return string.IsNullOrEmpty(keptDeviceCode) ? DeviceCode : keptDeviceCode; }
        set { keptDeviceCode = value; }
    }

    /// <summary>The UUID the native side reports, until SaveUUID stores another one.</summary>
    public static string Uuid
    {
        get { return Hash("uuid:" + SystemInfo.deviceUniqueIdentifier); }
    }

    /// <summary>The channel user id the billing SDK reports for this device.</summary>
    public static string UserId
    {
        get { return Hash("user:" + SystemInfo.deviceUniqueIdentifier).Substring(0, 16); }
    }

    /// <summary>Messages sent to the game so far, as "Object.Method(message)".</summary>
    public static List<string> SentMessages
    {
        get { lock (pending) { return new List<string>(sent); } }
    }

    /// <summary>
    /// What the native side's UnitySendMessage does: on the next frame, calls method(message) on the
    /// scripts of the active GameObject named objectName (no receiver: logged and dropped).
    /// </summary>
    public static void UnitySendMessage(string objectName, string method, string message)
    {
        Post(objectName + "." + method + "(" + message + ")", () =>
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null)
            {
                Debug.LogWarning("PlatformStub: no GameObject '" + objectName + "' for " + method);
                return;
            }
            go.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
        });
    }

    /// <summary>Runs a native callback on the next frame, as the SDK's answers arrive later.</summary>
    public static void Post(string description, Action action)
    {
        lock (pending)
        {
            sent.Add(description);
            pending.Enqueue(new KeyValuePair<string, Action>(description, action));
        }
        PlatformMessagePump.Ensure();
    }

    /// <summary>Delivers what is queued (called by the pump once per frame).</summary>
    public static void Deliver()
    {
        List<KeyValuePair<string, Action>> batch;
        lock (pending)
        {
            batch = new List<KeyValuePair<string, Action>>(pending);
            pending.Clear();
        }
        foreach (var item in batch)
        {
            try
            {
                item.Value();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>Forgets the queue, the paid flag and the kept ids (between tests).</summary>
    public static void Reset()
    {
        lock (pending)
        {
            pending.Clear();
            sent.Clear();
        }
        paid = false;
        keptUserId = string.Empty;
        keptDeviceCode = null;
    }

    private static string Hash(string s)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] b = md5.ComputeHash(Encoding.UTF8.GetBytes(s ?? string.Empty));
            return BitConverter.ToString(b).Replace("-", "").ToLowerInvariant();
        }
    }
}

/// <summary>
/// Hidden object whose Update delivers the native side's queued messages, one frame after they
/// were sent.
/// </summary>
public class PlatformMessagePump : MonoBehaviour
{
    private static PlatformMessagePump instance;

    public static void Ensure()
    {
        if (instance != null)
        {
            return;
        }
        GameObject go = new GameObject("PlatformMessagePump");
        DontDestroyOnLoad(go);
        instance = go.AddComponent<PlatformMessagePump>();
    }

    void Update()
    {
        PlatformStub.Deliver();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
