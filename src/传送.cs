/*
 * Drives a door whose width in tiles is number. Update picks the open or closed sprite for that
 * width and sizes the trigger to match. When the player stands inside an open door, it starts the
 * transition animation and moves the player in Go after 2.5 s. A closed door instead queues its
 * datas commands on the scene controller's 事件执行器, once per entry into the trigger.
 */
using UnityEngine;

public class 传送 : MonoBehaviour
{
    public Vector2 target;
    public bool isopening;
    public Sprite[] opening;
    public Sprite[] closing;
    public string[] datas;
    public int number;
    public int toscene;
    bool did;
    总控器 control;

    private void Update()
    {
        // number is 1-based: a width of 2 uses sprite index 1 and a 2×1 collider.
        if (isopening)
            GetComponent<SpriteRenderer>().sprite = opening[number - 1];
        else
            GetComponent<SpriteRenderer>().sprite = closing[number - 1];
        GetComponent<BoxCollider2D>().size = new Vector2(number, 1);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Skipped while control.move is set or doing is already 过渡, so staying in the trigger does
        // not restart the transition.
        if (other.CompareTag("角色") && !control.move && control.doing != "过渡")
        {
            if (isopening)
            {
                control.doing = "过渡";
                GameObject.Find("过渡").GetComponent<Animation>().Play("过渡");
                // 索引场景（-1 在 Go 里回到部分 0）
                if (toscene != -1) control.场景部分 = toscene;
                // Raises the trigger one unit during the transition; Go sets its y back to 0 when
                // toscene is not -1.
                GetComponent<BoxCollider2D>().offset += new Vector2(0, 1);
                Invoke(nameof(Go), 2.5f);
            }
            else
                if(!did)
            {
                // did stays set until the player leaves the trigger, so standing still does not
                // queue the commands again.
                did = true;
                GameObject.Find("场景控制器").GetComponent<事件执行器>().content.AddRange(datas);
                GameObject.Find("场景控制器").GetComponent<事件执行器>().work = true;
            }
        }
        // Casts one unit from the door along 总控器's direction and enables 动画 on an item it hits.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, control.directionVector, 1);
        if (hit.collider!=null && hit.collider.CompareTag("物品")&&
            hit.collider.TryGetComponent<动画>(out 动画 dongHua))
        {
            dongHua.enabled = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        did = false;
    }

    void Go()
    {
        GameObject.Find("角色").transform.position = target;

        // toscene -1 resets the part to 0, advances 场景数, reloads objects through 物体加载器 and removes
        // the stored item clone. Other values only flag a data update and return to walking.
        if (toscene == -1)
        {
            // 回归
            control.场景部分 = 0;
            control.场景数++;
            GameObject.Find("场景控制器").GetComponent<物体加载器>().enabled = true;
            Destroy(GameObject.Find("存储物品(Clone)"));
        }
        else
        {
            // 数据更新
            control.数据更新 = true;
            //“行走”
            control.doing = "行走";
            GetComponent<BoxCollider2D>().offset = new Vector2(GetComponent<BoxCollider2D>().offset.x, 0);
        }
        // 更新音乐
        GameObject.Find("音乐库").GetComponent<音乐库>().update = true;
    }

    void Start()
    {
        control = GameObject.Find("场景控制器").GetComponent<总控器>();
    }
}
