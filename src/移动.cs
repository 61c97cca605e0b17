/*
 * Steps a character one grid cell at a time using state shared by the 总控器 controller: its move
 * flag, 'doing' mode, direction vector and direction number. When idle, it raycasts one unit ahead
 * and starts a step if nothing is hit, or if a hit 交互脚本's Event returns true. Later frames glide
 * to moveto and clear isWalking on arrival. Start must run first, since it caches the renderer,
 * audio source, controller and layer mask.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class 移动 : MonoBehaviour
{
    public float speed;
    /// <summary>
    /// Frames per facing, read by LoadSprite: a for direction 0, b for 1, c for 2 and d for -1.
    /// Each list needs four frames, because the frame index is taken modulo 4.
    /// </summary>
    public List<Sprite> a;
    public List<Sprite> b;
    public List<Sprite> c;
    public List<Sprite> d;
    Vector2 moveto;

    //角色移动相关变量
    bool isWalking = false;       //是否在移动
    AudioSource audio;            //移动音效
    SpriteRenderer renderer;      //这个脚本挂载的角色的精灵渲染器
    总控器 master;                 //传送总控制器
    LayerMask layerMask;         //获取人物阻挡层
    //重置
    public void Reset()
    {
        foreach (动画 play in GetComponents<动画>())
        {
            play.loop = false;
            play.enabled = false;
            renderer.sprite = a[0];
        }
        this.transform.position = new Vector2(1, -3);
    }

    void Update()
    {
        // Lower characters draw in front: y -3 gives order 3, and y 2 gives order -2.
        renderer.sortingOrder = -(int)transform.position.y; // 优化的2d渲染
        if (!isWalking && master.move && master.doing == "行走")
        {
            //人物图片索引
            int x = (int)(Time.time * speed) % 4;

            RaycastHit2D hit2d = Physics2D.Raycast(transform.position, master.directionVector, 1, layerMask);

            //没有碰撞时直接行走，碰撞到交互物体时由其决定是否行走
            if (hit2d.collider.IsUnityNull())
            {
                isWalking = true;
            }
            else
            {
                交互脚本 script;
                if (hit2d.collider.TryGetComponent(out script) && script.Event(master.directionVector))
                {
                    isWalking = true;
                }
            }

            if (isWalking)
            {
                moveto = (Vector2)transform.position + master.directionVector;
                LoadSprite(x);
                audio.Play();
            }
        }
        // 当不需要行走或停止行走时
        else
        {
            if (isWalking)
            {
                // 慢慢移动
                transform.position = Vector2.MoveTowards(transform.position, moveto, Time.deltaTime * speed);
            }
            // 移动到目标点后
            if ((Vector2)transform.position == moveto)
            {
                renderer.sortingOrder = -(int)transform.position.y;
                isWalking = false;
            }
        }
        // 当禁止行走时
        if (!master.move)
        {
            LoadSprite(0);
        }
        //按住Tab加速
        if (Input.GetKey(KeyCode.Tab))
        {
            // Speed is set every frame, so the Inspector value counts for the first frame only; at
            // 6, a one-cell step takes about a sixth of a second.
            speed = 10;
        }
        else
        {
            speed = 6;
        }
        transform.GetChild(0).rotation = Quaternion.Euler(new Vector3(0, 0, master.direction * 90));
    }
    //加载各个方向和动画帧的贴图
    void LoadSprite(int picture)
    {
        renderer.sprite = master.direction switch
        {
            0 => a[picture],
            1 => b[picture],
            2 => c[picture],
            -1 => d[picture],
            _ => renderer.sprite,
        };
    }
    void Start()
    {
        audio = GetComponent<AudioSource>();
        master = GameObject.Find("场景控制器").GetComponent<总控器>();
        renderer = GetComponent<SpriteRenderer>();
        layerMask = master.layerMask;
    }
}
