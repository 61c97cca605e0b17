/*
 * Each physics step rebuilds a fan of laser beams. PointRay2D makes a central ray plus rays spread
 * across 发射角度 around 发射朝向, all tinted by the sprite colour of 平滤镜. LineRun then destroys the
 * previous step's Beam objects and traces every ray into new ones. A ray keeps its direction
 * through hits, splitting into segments at each collider, and hits on a 光学元器件 go to its OnRayHit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(总控器))]
public class 扇形激光发射器 :MonoBehaviour
{
    public float maxDistance;
    public float 发射朝向;
    public float 发射角度;
    public Color lightColor;
    public LayerMask layerMask = Physics2D.DefaultRaycastLayers;
    public List<(Ray2D, Color)> rays;
    public List<Beam> beams = new();
    Ray2D startRay2D;
    void FixedUpdate()
    {
        startRay2D = new Ray2D(
            new Vector2(transform.position.x,transform.position.y), 
            new Vector2(Mathf.Cos(发射朝向 * Mathf.Deg2Rad),Mathf.Sin(发射朝向 * Mathf.Deg2Rad)) 
            //x=cos(deg*2PI/360) y=sinx
            );
        PointRay2D();
        LineRun();
    }
    void PointRay2D()
    {
        rays=new() { (startRay2D, lightColor) };
        float start = 发射朝向 - 发射角度 / 2;
        float end = 发射朝向 + 发射角度 / 2;
        // The fan is split into 24 steps, so 发射朝向 90 with 发射角度 60 gives angles 60, 62.5 and onward
        // up to just below 120. A zero or negative angle leaves start not below end, so the loop
        // adds nothing.
        float step = (end - start) / 24;
        for (float i = start;  i < end; i += step)
        {
            rays.Add((new Ray2D(startRay2D.origin, new Vector2(Mathf.Cos(i * Mathf.Deg2Rad), Mathf.Sin(i * Mathf.Deg2Rad))), lightColor));
        }
        for (int i = 0; i < rays.Count; i++)
        {
            rays[i] = (rays[i].Item1, 
                Beam.FilterColor(rays[i].Item2,GameObject.Find("平滤镜").GetComponent<SpriteRenderer>().color,1));
        }
    }
    void LineRun()
    {
        beams.ForEach(beam => beam.Delete());
        beams.Clear();
        // rays.Count is read on every pass, so entries appended during tracing are traced as well.
        for (int i = 0; i < rays.Count; i++)
        {
            Vector2 lineStartPoint = rays[i].Item1.origin;
            Vector2 lineDirection = rays[i].Item1.direction;
            Color lightColor = rays[i].Item2;//颜色
            int remainingDistance = (int) maxDistance;
            // Each hit distance shrinks the loop bound, which limits how many hits one ray can
            // have. For example, maxDistance 20 with a hit at 7 leaves a bound of 13.
            for (int j = 0; j < remainingDistance; j++)
            {
                RaycastHit2D hitInfo = Physics2D.Raycast(lineStartPoint, lineDirection,maxDistance,layerMask);
                if (hitInfo.collider != null)
                {
                    remainingDistance-=(int)hitInfo.distance;
                    Beam beam=new(lineStartPoint, hitInfo.point, lightColor);
                    beam.AddBeamToList(beams);
                    //合并颜色相同结束点重复线条
                    //碰撞到的为光学元器件
                    if (hitInfo.collider.TryGetComponent(out 光学元器件 component))
                        component.OnRayHit(hitInfo, lineStartPoint, lightColor);
                    // The path goes on in the same direction from just past the hit point, so the
                    // next cast does not return the same point.
                    lineStartPoint = hitInfo.point + lineDirection *0.01f;
                }
                else
                {
                    remainingDistance=0;
                    Beam beam = new(lineStartPoint, 
                        lineStartPoint + lineDirection * maxDistance, 
                        lightColor);
                    beam.AddBeamToList(beams);
                    break;
                }
            }
        }
    }
}
