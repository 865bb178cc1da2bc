using UnityEngine;


/// <summary>
/// ExecuteInEditMode makes Unity call Start and Update in the editor as well.
/// </summary>
[ExecuteInEditMode]
public class DisplayLinePath : MonoBehaviour
{
    public linePath path;


    // Start is called before the first frame update
    private void Start()
    {
    }

    public void Refresh()
    {
    }


    // Update is called once per frame
    private void Update()
    {
    }
}
