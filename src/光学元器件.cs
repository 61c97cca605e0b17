/*
 * Reacts to a traced ray hitting this object by lighting a backlight, cloned from 光学元器件光照, in the
 * ray's colour. Up to 最大使用次数 times between "clear" messages, it then queues follow-on rays on
 * lightResource.rays according to 元器件种类, or runs the receiver or storage action. usedTime is the
 * counter that OnRayHit and Message share.
 */
using UnityEngine;

public class 光学元器件 :MonoBehaviour
{
    public string 元器件种类;
    public float 朝向; //该对象屏幕朝向右（负）上（正）
    public Color filterColor; //变光镜颜色
    public int 最大使用次数;
    public GameObject backLight;
    int usedTime;//计算该光线此时为自己产生的第几道光
    public 激光发射器 lightResource;

    public void Message(string message){
        if(message=="clear"){
            usedTime=0;
            if(backLight!= null){
                backLight.GetComponent<Light>().enabled = false;
            }
        }
    }
    public void OnRayHit(RaycastHit2D hitInfo, Vector2 lastStartPoint, Color color)
    {
        transform.rotation = Quaternion.Euler(0, 0, 朝向);
        if(backLight==null){
            backLight = Instantiate(GameObject.Find("光学元器件光照"),transform, true);
            backLight.transform.position = new Vector3(transform.position.x,transform.position.y,backLight.transform.position.z);
        }
        backLight.GetComponent<Light>().color = color;
        backLight.GetComponent<Light>().enabled = true;
        // After the cap is reached the backlight still updates, but no new rays are added. A cap
        // of 0 blocks every ray.
        if(usedTime>=最大使用次数){return;}
        // Both directions come from the unnormalised vector running from the previous start point
        // to the hit point.
        Vector2 reflectDirection = Vector2.Reflect(hitInfo.point - lastStartPoint, hitInfo.normal);
        Vector2 lineDirection = hitInfo.point - lastStartPoint;
        switch (元器件种类)
        {
            case "反光镜":
                lightResource.rays.Add((new Ray2D(hitInfo.point, reflectDirection), color));
                break;
            case "透光镜":
                lightResource.rays.Add((new Ray2D(hitInfo.point, reflectDirection), color));
                lightResource.rays.Add((new Ray2D(hitInfo.point, lineDirection), color));
                break;
            case "变光镜":
                lightResource.rays.Add((new Ray2D(hitInfo.point, lineDirection), Beam.FilterColor(color, filterColor, 1)));
                break;
            case "接收器":GetComponent<接收处理器>().Process();break;
            // This case and the receiver case also count toward usedTime.
            case "存储器":GetComponent<激光发射器>().enabled = true;break;
            default:
                lightResource.rays.Add((new Ray2D(hitInfo.point, lineDirection), color));
                break;
        }
        usedTime++;
    }
}
