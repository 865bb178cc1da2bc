using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    public RectTransform rectTransform;

    public Button testbutton;
    // Use this for initialization
    void Start()
    {
        // Selection gives Update an object to scale.
        testbutton.Select();
    }

    // Update is called once per frame
    void Update()
    {
        // Throws when nothing is selected, since currentSelectedGameObject is then null.
        EventSystem.current.currentSelectedGameObject.transform.localScale = new Vector2(1.2f, 1.2f);
    }
}
