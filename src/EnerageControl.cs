using UnityEngine;
using DG.Tweening;

public class EnerageControl : MonoBehaviour
{
    public GameObject CollisionObj;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the latest touch is kept, and it is never cleared on exit.
        CollisionObj = collision.gameObject;
    }

    public float ComputerCollisionObjDistance()
    {
        if (null == CollisionObj)
        {
            // Returns 100 when nothing has been touched yet.
            return 100;
        }
        // Compares localPosition x, so it is only meaningful when both objects share a parent.
        float Distance =  Mathf.Abs(this.gameObject.transform.localPosition.x -
                            CollisionObj.gameObject.transform.localPosition.x);
        return Distance;
    }
}
