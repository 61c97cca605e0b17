using UnityEngine;
using UnityEngine.UI;

public class 移动石头 : MonoBehaviour
{
    总控器 control;
    // Start is called before the first frame update
    void Start()
    {
        control = GameObject.Find("场景控制器").GetComponent<总控器>();
    }

    // Update is called once per frame
    void Update()
    {
        // There is no layer mask here, so any collider within one unit in the player's facing
        // direction is found.
        var ray = Physics2D.Raycast(transform.position, control.directionVector, 1);
        if (ray.collider == null) 
            return;
        if (ray.collider.CompareTag("地面"))
            return;
        if (ray.collider.CompareTag("角色"))
            return;

        // Hitting an object tagged 物品 currently has no effect.
        if (ray.collider.CompareTag("物品"))
        {

        }
    }
}
