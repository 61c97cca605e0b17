/*
 * Interprets a queue of comma-separated commands. While work is true, Update removes the head of
 * content and passes its fields to Check, one command per frame. Check clears work first: commands
 * that finish at once set it back so the next one runs a frame later, while the others pause the
 * queue until 继续, 剧情显示 or 输入密码 sets work again. root collects results appended by those
 * components. The 总控器 state reads "剧情" while commands run and "行走" once the queue drains.
 */
using System.Collections.Generic;
using UnityEngine;

public class 事件执行器 : MonoBehaviour
{
    public List<string> content;
    public bool work;
    public bool moveable;
    /// <summary>
    /// Dialogue choices append their 1-based option here; the password box appends 1 for a match
    /// and 0 otherwise.
    /// </summary>
    public int[] root;
    动画 play;

    public void Reset()
    {
        work = false;
        root = new int[] { };
        content.Clear();
    }

    /// <summary>
    /// data[0] selects the command and the following fields are its arguments. A non-numeric field
    /// makes int.Parse or float.Parse throw.
    /// </summary>
    void Check(string[] data)
    {
        work = false;
        switch (data[0])
        {
            case "保存":
                GameObject.Find("场景控制器").GetComponent<总控器>().doing = "选择存档";
                GameObject.Find("视角").transform.GetChild(1).gameObject.SetActive(true);
                GameObject.Find("选择存档").GetComponent<关卡数据>().saving = true;
                break;
            // Fields are object name, "1" for style, direction, distance and speed. work stays
            // false, so the queue waits.
            case "平移":
                物体脚本移动 move = GameObject.Find(data[1]).GetComponent<物体脚本移动>();
                move.style = data[2] == "1";
                move.direction = int.Parse(data[3]);
                move.distance = float.Parse(data[4]);
                move.speed = float.Parse(data[5]);
                move.thisControl = false;
                move.enabled = true;
                break;
            case "瞬移":
                GameObject.Find(data[1]).transform.position = new Vector2(float.Parse(data[2]), float.Parse(data[3]));
                // 赋值
                work = true;
                break;
            case "动画":
                play = GameObject.Find(data[1]).GetComponent<动画>();
                play.thiscontrol = false;
                play.style = true;
                play.speed = int.Parse(data[2]);
                play.loop = int.Parse(data[3]) == 1;
                play.enabled = true;
                break;
            case "激活":
                GameObject.Find(data[1]).GetComponent<事件触发器>().enabled = true;
                work = true;
                break;
            case "睡眠":
                GameObject.Find(data[1]).GetComponent<事件触发器>().enabled = false;
                work = true;
                break;
            case "等待":
                // Resumes on its own: 继续 sets work after data[1] seconds, and Q cancels it through
                // CancelInvoke.
                Invoke(nameof(继续), float.Parse(data[1]));
                break;
            case "密码":
                输入密码 box = GameObject.Find("输入框").GetComponent<输入密码>();
                box.thiscontrol = false;
                box.password = int.Parse(data[1]);
                box.enabled = true;
                // Passes this object's name so the password box writes its result to this
                // executor's root and resumes this executor.
                box.名字 = name;
                break;
            case "摇动":
                // A missing second field defaults to 0.
                GameObject.Find("视角").GetComponent<视角>().times = new Vector2Int(int.Parse(data[1]),
                    data.Length>2?int.Parse(data[2]):0);
                break;
            case "清空":
                root = new int[0];
                work = true;
                break;
            default:
                // Any unknown command is dialogue. Its fields are rejoined with ∪, so "Hi,Bye"
                // reaches 剧情显示 as the two entries Hi and Bye.
                GameObject.Find("文字").GetComponent<剧情显示>().data = string.Join("∪", data);
                // Dialogue started by any object other than the scene controller records that
                // name, so 剧情显示 resumes this executor instead of the scene controller's.
                if (name != "场景控制器")
                {
                    GameObject.Find("文字").GetComponent<剧情显示>().thingname = name;
                    GameObject.Find("文字").GetComponent<剧情显示>().thiscontrol = true;
                }
                break;
        }
    }
    void Update()
    {
        // Q aborts the running sequence, its queue and a pending wait, and clears root so old
        // choices do not carry over.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            work = false;
            // 强制终止root的值不回归
            root = new int[] { };
            content.Clear();
            CancelInvoke();
            GameObject.Find("场景控制器").GetComponent<总控器>().doing = "主页";
        }
        // 无关走剧情的就立马返回“行走”（已退回主页的不算）
        if (content.Count == 0 && work)
        {
            // An empty queue with work set ends the sequence; the home state is left alone.
            if (GameObject.Find("场景控制器").GetComponent<总控器>().doing != "主页")
                GameObject.Find("场景控制器").GetComponent<总控器>().doing = "行走";
            work = false;
        }
        else
            if (work)
        {
            // 执行剧情
            GameObject.Find("场景控制器").GetComponent<总控器>().doing = "剧情";
            Check(content[0].Split(','));
            content.RemoveAt(0);
        }
    }
    void 继续()
    {
        work = true;
    }
}
