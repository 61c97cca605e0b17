/*
 * Makes an object pushable one unit at a time. Start registers Interaction with the 交互脚本 on the
 * object and records its current position in the save's changes. A push raycasts along the
 * controller's directionVector and refuses when blocked. Otherwise it stores the target and sets
 * doing to "推箱子", and Update slides the object there at the character's speed before restoring
 * "行走".
 */
using Unity.VisualScripting;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class 可推动 : MonoBehaviour
{
    Vector2 moveto;     // Where to move.
    bool moving;
    总控器 master;
    移动 movement;
    LayerMask layerMask;

    private void Start()
    {
        if (!TryGetComponent(out 交互脚本 script))
        {
            script = gameObject.AddComponent<交互脚本>();
        }
        script.functions.Add(Interaction);
        master = GameObject.Find("场景控制器").GetComponent<总控器>();
        movement = GameObject.Find("角色").GetComponent<移动>();
        layerMask = master.layerMask;
        // The key uses the object's name, so objects sharing a name overwrite one entry.
        GameObject.Find("游戏物品").GetComponent<游戏存档>().changes["瞬移" + name] = "瞬移," + name + "," + transform.position.x + "," + transform.position.y;
    }

    private bool Interaction()
    {
        return Move();
    }

    private bool Move()
    {
        if (!Physics2D.Raycast(transform.position, master.directionVector, 1, layerMask).collider.IsUnityNull()) return false;
        master.doing = "推箱子";
        moveto = (Vector2)transform.position + master.directionVector;
        GameObject.Find("游戏物品").GetComponent<游戏存档>().changes["瞬移" + name] = "瞬移," + name + "," + moveto.x + "," + moveto.y;
        moving = true; return true;
    }


    void Update()
    {
        if (!moving) return;
        transform.position = Vector2.MoveTowards(transform.position, moveto, Time.deltaTime * movement.speed);
        if ((Vector2)transform.position != moveto)
        {
            return;
        }
        master.doing = "行走";
        moving = false;
        return;
    }
}
