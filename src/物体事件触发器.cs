/*
 * Lets the player start an event by pressing Space while walking inside this trigger. Do can
 * enable one 动画 component by index, appends the script list that matches 总控器.direction to
 * 事件执行器.content, and sets the executor working.
 */
using UnityEngine;
using System.Collections.Generic;

public class 物体事件触发器:MonoBehaviour
{
    public List<string> up;
    public List<string> down;
    public List<string> left;
    public List<string> right;
    public bool play;//是否播放动画
    public int playIndex;//播放的动画index
    bool doable; //角色是否在触发范围里
    事件执行器 worker;
    总控器 control;
    AudioSource audio;

    void Start()
    {
        audio = GetComponent<AudioSource>();
        control = GameObject.Find("场景控制器").GetComponent<总控器>();
        worker = GameObject.Find("场景控制器").GetComponent<事件执行器>();
    }
    void Update()
    {
        if (doable)//角色在触发范围
        {
            if(Input.GetKeyDown(KeyCode.Space) && control.doing=="行走"){
                Do();            
            }
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("检测器") && other.transform.parent.CompareTag("角色")){doable = true;}
    }
    void OnTriggerExit2D(Collider2D other)
    {
        // Any collider that leaves clears the flag, not only the player's detector.
        doable = false;
    }
        void Do()
        {
            //动画
            if(play){
                GetComponents<动画>()[playIndex].enabled=true;
        }
        // Direction codes 0, 1, 2 and -1 select left, down, right and up in that order. Even when
        // no list matches, work is still set below.
        if (left.Count != 0 && control.direction == 0) { worker.content.AddRange(left); }
        if (down.Count != 0 && control.direction == 1) { worker.content.AddRange(down); }
        if (right.Count != 0 && control.direction == 2) { worker.content.AddRange(right); }
        if (up.Count != 0 && control.direction == -1) { worker.content.AddRange(up); }
            //开始
        worker.work = true;
        }
}
