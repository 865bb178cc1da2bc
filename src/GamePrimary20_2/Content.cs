/*
 * Builds the puzzle board as children of a GridLayoutGroup, one copy of a template per map node,
 * with cell size and scale chosen by board size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GamePrimary20_2{
    public class Content : MonoBehaviour
    {
        GridLayoutGroup group;
        public List<SkeletonNode> Pool;
        void Awake()
	    {
            group=this.GetComponent<GridLayoutGroup>();
	    }

        // Update is called once per frame
        void Update()
        {

        }

        public void SetMap(Node[] map, int size)
        {
            Vector2 cellSize;
            Vector2 scale;
            // Size 4 uses 130 cells at full scale, 5 uses about 100 at 0.8, and any other size
            // uses the smallest cells at 0.65.
            if (size == 4)
            {
                 cellSize = new Vector2(130, 130);
                 scale=new Vector2(1,1);
            }
            else if (size == 5)
            {
                 cellSize = new Vector2(102, 100);
                 scale=new Vector2(0.8f,0.8f);
            }
            else
            {
                 cellSize = new Vector2(85, 83);
                 scale=new Vector2(0.65f,0.65f);
            }
            group.cellSize=cellSize;
            group.constraintCount=size;
            foreach (var node in map)
            {
                // The node type, cast to int, picks the template from Pool, and the copy is named
                // after the node index.
                var go=GameObject.Instantiate(this.Pool[(int)node.Type].gameObject,this.transform);
                go.SetActive(true);
                go.name=node.Index.ToString();
                go.GetComponent<SkeletonNode>().SetNode(node);
                go.transform.localScale=scale;
            }
        }

        public void Clear()
        {
            foreach (Transform item in this.transform)
            {
                // Destroy takes effect at the end of the frame, so the old cells remain children
                // until then.
                GameObject.Destroy(item.gameObject);
            }
        }
    }
}
