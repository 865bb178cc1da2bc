/*
 * Draws a gizmo path in the editor through this object's active descendants in hierarchy order,
 * rebuilding path_objs on every draw.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePrimaryT22L4
{
    public class EditorPathScript : MonoBehaviour
    {
        public Color rayColor = Color.white;
        public List<Transform> path_objs = new List<Transform>();

        Transform[] theArray;

        void OnDrawGizmos()
        {
            Gizmos.color = rayColor;
            // Returns nested descendants as well as this transform itself, which is filtered out
            // below.
            theArray = gameObject.GetComponentsInChildren<Transform>();
            path_objs.Clear();

            foreach (Transform path_obj in theArray)
            {
                if (path_obj != this.transform)
                {
                    path_objs.Add(path_obj);
                }
            }

            for (int i = 0; i < path_objs.Count; i++)
            {
                Vector3 position = path_objs[i].position;
                // Each point from the second on gets a line from the previous point and a wire
                // sphere of radius 0.3; the first point gets neither.
                if (i > 0)
                {
                    Vector3 prevPos = path_objs[i - 1].position;
                    Gizmos.DrawLine(prevPos, position);
                    Gizmos.DrawWireSphere(position, 0.3f);
                }
            }
        }
    }
}
