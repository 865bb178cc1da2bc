/*
 * Pre-instantiates maxCount inactive copies of one prefab and hands them out in round-robin order,
 * wrapping to the first after the last; Clear destroys every copy.
 */
using UnityEngine;
using XLua;


[LuaCallCSharp(GenFlag.No)]
public class GamePool
{
    GameObject[] targets;

    int seekIndex;

    int maxCount;

    public GamePool(GameObject target, int maxCount)
    {
        this.targets = new GameObject[maxCount];

        for (int i = 0; i < maxCount; i++)
        {
            targets[i] = GameObject.Instantiate<GameObject>(target);
            targets[i].SetActive(false);
        }
        seekIndex = 0;
        this.maxCount = maxCount;
    }

    public GameObject Pick()
    {
        // Pick neither activates nor resets the object. With maxCount 3, successive calls return
        // slots 0, 1, 2, 0, so a slot comes back even if the caller still holds it.
        var content = this.targets[seekIndex];
        seekIndex++;
        if (seekIndex >= maxCount)
        {
            seekIndex = 0;
        }
        return content;
    }

    public void Clear()
    {
        for (int i = 0; i < targets.Length; i++)
        {
            GameObject.Destroy(targets[i]);
        }
    }
}
