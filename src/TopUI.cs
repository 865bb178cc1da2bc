/*
 * Shows up to three collected-key icons. Start hides and gathers the child icons, Add lights one
 * more, Reset hides them all, and IsSuccess reports whether three were reached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopUI : MonoBehaviour
{
    List<Transform> childs;
    int index;
    void Start()
    {
        this.index=0;
        childs =new List<Transform>();
        foreach (Transform item in this.transform)
        {
            item.gameObject.SetActive(false);
            childs.Add(item);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Add()
    {
        // Calls after the third keep the count at 3, so extra keys change nothing.
        if(this.index<3)
        {
            this.index++;
        }
        for (int i = 0; i < childs.Count; i++)
        {
            if(i<this.index)
            {
                childs[i].gameObject.SetActive(true);
            }
        }
    }

    public void Reset()
    {
        index=0;
        for (int i = 0; i < childs.Count; i++)
        {
            // index was just set to 0, so this branch never runs and every icon is hidden.
            if(i<this.index)
            {
                childs[i].gameObject.SetActive(true);
            }
            else
            {
                childs[i].gameObject.SetActive(false);
            }
        }
    }

    public bool IsSuccess()
    {
        return this.index>=3;
    }
}
