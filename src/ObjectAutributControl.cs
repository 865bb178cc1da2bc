/*
 * Component holding two flags; any 2D trigger entry sets isEndPos true and logs the other object's
 * name, and this class never clears it.
 */
using UnityEngine;

public class ObjectAutributControl : MonoBehaviour
{
    public bool isPlayer = false;
    public bool isEndPos = false;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        isEndPos = true;
        
        Debug.Log("终点碰撞！！！！！！" + collision.gameObject.name);
    }
}
