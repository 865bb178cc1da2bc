/*
 * Enables the aircraft's BoxCollider2D only while the shared game is not over and checks this each
 * frame, so no trigger contacts happen after game over.
 */
using UnityEngine;

public class airCraftAttribute : MonoBehaviour
{
    private BoxCollider2D boxCollider2D;

    // Start is called before the first frame update
    void Start()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if(DataManagerT9L5.instance.gamePrimaryT9L5.gameIsOver)
        {
            // Writes enabled only when the state differs from the wanted one.
            if(boxCollider2D.enabled)
                boxCollider2D.enabled = false;
        }
        else
        {
            if(!boxCollider2D.enabled)
                boxCollider2D.enabled = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collidedObject)
    {
        if(collidedObject.gameObject.GetComponent<UnityEngine.UI.Image>().sprite.name.Equals(DataManagerT9L5.instance.gamePrimaryT9L5.curImage.sprite.name))
        {

        }
    }
}
