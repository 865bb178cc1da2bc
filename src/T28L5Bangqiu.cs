/*
 * Animation-event handlers that set instance.answerID to -1, 0 or 1 for left, middle or right,
 * then run CheckChoice. Check forwards a target ID to CheckInput.
 */
using UnityEngine;
using ETHotfix;

public class T28L5Bangqiu : MonoBehaviour
{
    public GamePrimaryT28L5 instance;
    public void Left()
    {
        instance.answerID = -1;
        instance.CheckChoice();
    }

    public void Middle()
    {
        instance.answerID = 0;
        instance.CheckChoice();
    }

    public void Right()
    {
        instance.answerID = 1;
        instance.CheckChoice();
    }

    public void Check(int targetID)
    {
        instance.CheckInput(targetID);
    }
}
