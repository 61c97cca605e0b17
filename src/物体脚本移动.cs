/*
 * Moves this object one step of distance in direction 0 to 3 (right, up, left, down), then hands
 * control back. The first Update fixes the target and sets go. Later Updates animate that
 * direction's four-frame set and either glide (style) or jump to the target. On arrival it sets
 * the sort order, sets work on an 事件执行器, and disables itself until re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class 物体脚本移动 : MonoBehaviour
{
    public bool style;
    public bool thisControl;
    public int direction;
    public float distance;
    public Sprite[] a, b, c, d;
    public float speed;
    Vector2 moveto;
    bool go;
    SpriteRenderer renderer;
    事件执行器 worker;

    private void Start()
    {
        worker = GetComponent<事件执行器>();
        renderer = GetComponent<SpriteRenderer>();
    }


    void Update()
    {
        if (go)
        {
            // With Time.time 2.3 and speed 3, 6.9 floors to 6 and picks frame 2, so each array
            // needs four sprites.
            int photonum = (int)(Time.time * speed) % 4;
            renderer.sprite = direction switch
            {
                0 => a[photonum],
                1 => b[photonum],
                2 => c[photonum],
                3 => d[photonum],
                _ => renderer.sprite
            };

            transform.position = style ? Vector2.MoveTowards(transform.position, moveto, Time.deltaTime * speed) : moveto;

            if ((Vector2)transform.position != moveto)
            {
                return;
            }

            go = false;
            renderer.sortingOrder = -(int)transform.position.y;

            if (thisControl)
            {
                worker.work = true;
            }
            else
            {
                GameObject.Find("场景控制器").GetComponent<事件执行器>().work = true;
                thisControl = true;
            }
            enabled = false;
            return;
        }

        moveto = direction switch
        {
            0 => (Vector2)transform.position + new Vector2(distance, 0),
            1 => (Vector2)transform.position + new Vector2(0, distance),
            2 => (Vector2)transform.position + new Vector2(-distance, 0),
            3 => (Vector2)transform.position + new Vector2(0, -distance),
            _ => moveto
        };

        go = true;
    }
}
