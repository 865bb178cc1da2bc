/*
 * Exposes six on-screen NormalButtons for direction, return and replay through a static Instance,
 * and lets callers show or hide the whole control at once.
 */
using UnityEngine;

public class MobileControl : MonoBehaviour {

    public static MobileControl Instance = null;
    public NormalButton ButtonUp;
    public NormalButton ButtonDown;
    public NormalButton ButtonLeft;
    public NormalButton ButtonRight;
    public NormalButton ButtonReturn;
    public NormalButton ButtonReplay;

    private void Awake()
    {
        // Only the first instance to wake is kept; any later one leaves Instance pointing at the
        // first.
        if (Instance == null) Instance = this;
    }
    public void SetActive(bool active)
    {

        this.gameObject.SetActive(active);
    }
}
