/*
 * Every frame this retraces one laser from this object's position along its right axis, reflecting
 * off every 2D collider it hits. The resulting points feed the LineRenderer on the object named
 * 激光.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Rendering;
public class 光模拟器:MonoBehaviour
{
    public List<Vector3> laserPoint = new();
    LineRenderer line;
    void Update()
    {
        CastLaser();
        line.positionCount=laserPoint.Count;
        line.SetPositions(laserPoint.ToArray());
    }
    void Start()
    {
        line= GameObject.Find("激光").GetComponent<LineRenderer>();
    }

    void CastLaser(){
        laserPoint.Clear();
        Vector3 pos = transform.position;
        Vector3 dir = transform.right;
        laserPoint.Add(pos);
        // Caps the bounce loop at 100 hits, which gives at most 101 line points.
        int count = 0;
        do
        {
            RaycastHit2D hit = Physics2D.Raycast(pos, dir);
            // A miss ends the path. The 0.01 nudge stops the next cast from hitting the same
            // surface again.
            if (!hit) break;
            laserPoint.Add(hit.point);
            dir = Vector2.Reflect(hit.point - (Vector2)pos, hit.normal);
            pos = (Vector3)hit.point + dir * 0.01f;
            count++;
        }while(count < 100);
    }
}
