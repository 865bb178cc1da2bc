using DG.Tweening;
using UnityEngine;

/// <summary>
/// Test script: pressing P logs the target's positions and tweens it to its local origin over 2
/// seconds.
/// </summary>
public class TestMoveAnim : MonoBehaviour
{
    public GameObject MoveTarget;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            Debug.Log(MoveTarget.transform.position);
            Debug.Log(MoveTarget.transform.localPosition);
            MoveTarget.transform.DOLocalMove(new Vector3(0, 0, 0),2);
        }
    }
}
