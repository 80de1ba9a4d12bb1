/*
 * Draws an editor-only gizmo path through every descendant transform of this object, in the order
 * GetComponentsInChildren returns them. The list is rebuilt on each gizmo pass, so adding or
 * reordering children changes the drawing at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class EditorPathScript : MonoBehaviour
{
    public Color rayColor = Color.white;
    public List<Transform> path_objs = new List<Transform>();
    Transform[] theArray;

    private void OnDrawGizmos()
    {
        Gizmos.color = rayColor;
        theArray = GetComponentsInChildren<Transform>();
        path_objs.Clear();

        foreach (Transform path_obj in theArray)
        {
            // GetComponentsInChildren includes this transform itself, so it is skipped and only
            // descendants become path points.
            if (path_obj != this.transform)
            {
                path_objs.Add(path_obj);
            }
        }
        for (int i = 0; i < path_objs.Count; i++)
        {
            Vector3 position = path_objs[i].position;
            // The first point has no predecessor, so it gets neither a line nor a sphere.
            if (i > 0)
            {
                Vector3 previous = path_objs[i - 1].position;
                Gizmos.DrawLine(previous, position);
                Gizmos.DrawWireSphere(position, 0.01f);
            }
        }

    }

}
