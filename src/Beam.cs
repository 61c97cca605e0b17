/*
 * Represents one straight light segment as a two-point LineRenderer cloned from the static prefab
 * under the static father object, and both must be assigned before any constructor runs. When two
 * segments cover the same pair of endpoints, their colours combine by screen blending. FilterColor
 * weakens a colour through a tinted filter. AddBeamToList keeps segments in a list the caller
 * owns, replacing an overlapping entry with the merged one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.Rendering;
[Serializable]

public class Beam
{
    public static GameObject prefab;
    public static GameObject father;
    public Vector2 startPoint;
    public Vector2 endPoint;
    private HashSet<Vector2> points;
    public Color beamColor { get; set; }
    public GameObject beamObject { get; set; }
    public Beam(Vector2 beamStartPoint, Vector2 beamEndPoint, Color color)
    {
        startPoint = beamStartPoint;
        endPoint = beamEndPoint;
        beamColor = color;
        // The endpoints are stored as a set, so A→B and B→A compare equal in AddBeamToList.
        points= new() { startPoint, endPoint };
        beamObject = UnityEngine.Object.Instantiate(prefab, father.transform,true);
        var lr = beamObject.GetComponent<LineRenderer>();
        lr.positionCount = 2;
        lr.startColor = beamColor;
        lr.endColor = beamColor;
        // A fully transparent colour destroys the object at once, for example when FilterColor
        // gives black output, but the fields keep their values.
        if (beamColor.a==0){Delete();}
        lr.SetPositions(new Vector3[] { startPoint, endPoint });
    }
    /// <summary>
    /// Screen blend per channel: 0.5 red mixed with 0.5 red gives 1-(0.5*0.5)=0.75, and alpha is
    /// summed and clamped to 0..1. Only the property changes here; AddBeamToList recolours the line
    /// afterwards.
    /// </summary>
    public void MixColor(Color mixer){
        Color t= beamColor;
        beamColor = new Color(1-(1-t.r)*(1-mixer.r),
            1-(1-t.g)*(1-mixer.g),1-(1-t.b)*(1-mixer.b),Mathf.Clamp01(t.a+ mixer.a));
    }
    /// <summary>
    /// Each channel is scaled by filter^density, so with density 1 white through (1,0,0,1) stays
    /// (1,0,0,1). A black result gets alpha 0, so the constructor drops it.
    /// </summary>
    public static Color FilterColor(Color normal,Color filter,float density){
        var t= new Color(
            Mathf.Pow(filter.r,density)*normal.r,
            Mathf.Pow(filter.g,density)*normal.g,
            Mathf.Pow(filter.b,density)*normal.b,
            Mathf.Pow(filter.a,density)*normal.a);
        if (t.r+t.g+t.b == 0) {t.a=0;}
        return t;
    }
    public void AddBeamToList(List<Beam> beams)
    {
        //合并重复路径光束颜色
        Beam hover = beams.FirstOrDefault(beam=>beam!=null&&beam.points.SetEquals(points));
        if(hover.IsUnityNull()){
            beams.Add(this);
        }
        else{
            MixColor(hover.beamColor);
            UnityEngine.Object.Destroy(hover.beamObject);
            // 合并后的光束替换旧的，并以混合色显示
            beams[beams.IndexOf(hover)] = this;
            beamObject.GetComponent<LineRenderer>().startColor = beamObject.GetComponent<LineRenderer>().endColor = beamColor;
        }
    }
    public void Delete(){
        UnityEngine.Object.Destroy(beamObject);
    }
}
