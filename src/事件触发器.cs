/*
 * While the character overlaps this trigger in the 行走 state, OnTriggerStay2D sets work and
 * FixedUpdate clears it each physics step. Update then hands content and moveable to the scene
 * controller's 事件执行器 and sets its work, so that runner starts on its next frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queues its commands on the scene runner when the character stands in it while walking;
/// interactive ones also need Space.
/// </summary>
public class 事件触发器 : MonoBehaviour
{
    public List<string> content;
    public bool interaction;
    public bool moveable;
    bool work;
    事件执行器 worker;
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("角色") && GameObject.Find("场景控制器").GetComponent<总控器>().doing == "行走")
        {
            work = true;
        }
    }

    void Update()
    {
        if (work)
        {
            if (interaction)
            {
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    // AddRange appends, so any commands already waiting in the runner's queue run
                    // before these.
                    worker.content.AddRange(content);
                    worker.moveable = moveable;
                    worker.work = true;
                }
            }
            else
            {
                worker.content.AddRange(content);
                worker.moveable = moveable;
                worker.work = true;
                // 非交互只执行一次
                GameObject.Find("游戏物品").GetComponent<游戏存档>().changes["睡眠" + name] = "睡眠," + name;
                // The stored value has the same shape as the runner's 睡眠 command. Disabling stops
                // Update until something, such as the runner's 激活 command, enables this trigger
                // again.
                enabled = false;
            }
        }
    }
    // 每个物理步重新判断角色是否站在里面，其间的帧都能接到空格
    void FixedUpdate()
    {
        work = false;
    }
    void Start()
    {
        worker = GameObject.Find("场景控制器").GetComponent<事件执行器>();
    }
}
