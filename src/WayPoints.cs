/*
 * Draws the path through this object's child transforms in the editor. Each gizmo pass rebuilds
 * paht_objs in GetComponentsInChildren order and links consecutive points with lines in rayColor.
 */
using System.Collections.Generic;
using UnityEngine;

public class WayPoints : MonoBehaviour
{
    Transform[] transforms;
    public Color rayColor = Color.red;
    public List<Transform> paht_objs = new List<Transform>();

    private void OnDrawGizmos()
    {
        Gizmos.color = rayColor;
        transforms = GetComponentsInChildren<Transform>();
        paht_objs.Clear();
        foreach (var pathObject in transforms)
        {
            // GetComponentsInChildren also returns this object's own transform, which is not a
            // waypoint.
            if (pathObject != transform)
            {
                paht_objs.Add(pathObject);
            }
        }

        for (int i = 0; i < paht_objs.Count; i++)
        {
            Vector3 pos = paht_objs[i].position;
            if (i > 0)
            {
                Vector3 prevPos = paht_objs[i - 1].position;
                Gizmos.DrawLine(prevPos, pos);
                Gizmos.DrawWireSphere(pos, 0.3f);
            }
        }
    }
}
