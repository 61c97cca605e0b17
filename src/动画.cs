/*
 * Plays the pictures array as a sprite animation on this object's SpriteRenderer. With loop set it
 * cycles forever. Otherwise it plays to the last frame, and once times passes 2 and the frame
 * wraps it resets to the first picture and disables itself. A set style flag is used up once to
 * set work on an 事件执行器.
 */
using UnityEngine;

public class 动画 : MonoBehaviour
{
    public bool thiscontrol;
    public Sprite[] pictures;
    public int speed;
    public bool style;
    public bool loop;
    float times;
    bool newturn;


    void Update()
    {
        if (loop)
        {
            times = times + Time.deltaTime * speed;
            // The frame index is times floored, modulo the picture count; with 4 pictures and
            // times 5.3, picture 1 shows.
            GetComponent<SpriteRenderer>().sprite = pictures[(int)(times % pictures.Length)];

            if (style)
            {
                style = false;
                if (thiscontrol)
                {
                    GetComponent<事件执行器>().work = true;
                }
                else
                {
                    GameObject.Find("场景控制器").GetComponent<事件执行器>().work = true;
                    // Later style triggers go to this object's own executor.
                    thiscontrol = true;
                }
            }
        }
        else
        {
            times = times + Time.deltaTime * speed;
            GetComponent<SpriteRenderer>().sprite = pictures[(int)(times % pictures.Length)];

            if (GetComponent<SpriteRenderer>().sprite == pictures[^1])
            {
                if (times > 2f)
                {
                    newturn = true;
                }
            }
            if (newturn)
            {
                if (GetComponent<SpriteRenderer>().sprite != pictures[^1])
                {
                    GetComponent<SpriteRenderer>().sprite = pictures[0];
                    newturn = false;
                    enabled = false;
                    times = 0;
                    if (style)
                    {
                        style = false;
                        GameObject.Find("场景控制器").GetComponent<事件执行器>().work = true;
                    }
                }
            }
        }
    }
}
