/*
 * Runs the action chosen by style when this object's 接收器 part is hit. It either destroys this
 * object, widens the backlight, does nothing, or opens the 传送 component on the same object.
 */
using UnityEngine;

public class 接收处理器:MonoBehaviour
{
    public string style;
    public GameObject door;
    public void Process()
    {
        switch (style)
        {
            case "delete":
                Destroy(gameObject);break;
            case "light":
                var light= GetComponent<光学元器件>().backLight.GetComponent<Light>();
                if (light != null)
                {
                    light.spotAngle = 179;
                    light.range = 20;
                }
                break;
            case "door":
                break;
            default:
                GetComponent<传送>().isopening = true;
                break;
        }
    }
}
