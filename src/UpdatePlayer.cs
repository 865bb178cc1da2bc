/*
 * Attaches a component that calls a given delegate every frame, either in Update or in
 * FixedUpdate, depending on UseFixedUpdate and only while Play is true.
 */
using UnityEngine;

public class UpdatePlayer : MonoBehaviour
{
    public bool Play;
    public bool UseFixedUpdate;
    public System.Action update;

    /// <summary>
    /// Each call adds another component, so repeated calls on one object run several delegates.
    /// Play defaults to false, so callers must set it to start.
    /// </summary>
    public static UpdatePlayer DoUpdate(GameObject g,System.Action actionToUpdate,bool play = false,bool useFixedUpdate = false)
    {
        UpdatePlayer player =  g.AddComponent<UpdatePlayer>();
        player.update = actionToUpdate;
        player.Play = play;
        player.UseFixedUpdate = useFixedUpdate;

        return player;
    }

    private void Update()
    {
        if(Play && !UseFixedUpdate)
        {
            if(update != null)
                update();
        }
    }

    private void FixedUpdate()
    {
        if(Play && UseFixedUpdate)
        {
            if(update != null)
                update();
        }
    }
}
