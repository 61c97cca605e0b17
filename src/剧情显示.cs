/*
 * Shows dialogue as a state machine over step: 0 is idle until data arrives, 1 types the current
 * entry, 2 waits for Space, and 3 erases the entry. data holds entries separated by ∪. After an
 * entry is erased the next one is typed, and after the last the box fades out and the waiting
 * 事件执行器 gets work set again. An entry "<choose>" turns the next entry into options separated by *,
 * and the selected 1-based index is appended to the scene controller executor's root.
 */
using UnityEngine;

public class 剧情显示 : MonoBehaviour
{
    public string data;
    public bool update;
    // 判断选择对应的是哪个事件
    public bool thiscontrol;
    public int chosennumber;
    public AudioClip[] music;
    bool choosing;
    public string thingname;
    string[] entries;
    int step;
    /// <summary>
    /// Choice cursor, 1-based; reset to 1 after each confirmed choice.
    /// </summary>
    int chosen = 1;
    float time;
    string text;
    int now;
    /// <summary>
    /// i indexes the current entry; now counts the characters shown.
    /// </summary>
    int i;
    TextMesh txt;
    Animation animation;
    AudioSource audio;
    总控器 control;
    GameObject choose;
    事件执行器 worker;
    void Start()
    {
        txt = GetComponent<TextMesh>();
        animation = transform.parent.GetComponent<Animation>();
        control = GameObject.Find("场景控制器").GetComponent<总控器>();
        choose = transform.GetChild(0).gameObject;
        audio = GetComponent<AudioSource>();
        worker = GameObject.Find("场景控制器").GetComponent<事件执行器>();
    }
    void Update()
    {
        // Setting update from outside resets all typing and choice state and hides the dialogue box.
        if (update)
        {
            data = "";
            txt.text = "";
            step = 0;
            i = 0;
            now = 0;
            time = 0;
            transform.parent.GetComponent<Renderer>().enabled = false;
            choosing = false;
            choose.GetComponent<Renderer>().enabled = false;
            update = false;
        }
        // 本帧开始时的步骤：补全打字的空格不再同时确认
        int laststep = step;
        if (step == 0 && data.Length > 0)
        {
            step++;
            entries = data.Split('∪');
            control.doing = "剧情";
            // 开启渐变
            animation.Play("淡入");
        }
        if (step == 1)
        {
            if (Input.GetKeyDown(KeyCode.Space))
                now = entries[i].Length - 1;
            time += Time.deltaTime;
            // Reveals one character each 0.03 s.
            if (time > 0.03)
            {
                now++;
                time = 0;

                if (entries[i] == "<choose>")
                {
                    i++;
                    choosing = true;
                    choose.GetComponent<Renderer>().enabled = true;
                    transform.GetChild(0).localPosition = new Vector2(3.37f, -0.41f);
                    // Option count: "Yes*No" gives 2, which bounds chosen for the down key.
                    chosennumber = entries[i].Split("*").Length;
                    // The option entry may be shorter than now; clamping keeps the slice below in
                    // range.
                    now = Mathf.Min(now, entries[i].Length);
                }
                // 1-1，取直到now-1的值,需增加一个,因为Substring是除了结尾
                text = entries[i][..now];
                if (now == entries[i].Length)
                {
                    text = entries[i];
                    step++;
                }
                else
                {
                    // Whole tags in the revealed prefix become single spaces, so markup is not
                    // shown raw while typing; the finished entry is displayed intact.
                    text = text.Replace("<i>", " ");
                    text = text.Replace("</i>", " ");
                    text = text.Replace("<b>", " ");
                    text = text.Replace("</b>", " ");
                    text = text.Replace("<color=red>", " ");
                    text = text.Replace("<color=green>", " ");
                    text = text.Replace("<color=blue>", " ");
                    text = text.Replace("</color>", " ");
                }
                // 换行符不能作为格式替换
                txt.text = text.Replace("\\n", "\n");
            }

        }
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
            if (chosen > 1 && choosing && step == 2)
            {
                audio.clip = music[0];
                audio.Play();
                chosen--;
                // Option rows are 0.28 apart: chosen 1 gives y -0.41, the position set on entering
                // the choice, and chosen 2 gives -0.69.
                choose.transform.localPosition = new Vector3(3.37f, -chosen * 0.28f - 0.13f, 0);
            }
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
            if (chosen < chosennumber && choosing && step == 2)
            {
                audio.clip = music[0];
                audio.Play();
                chosen++;
                choose.transform.localPosition = new Vector3(3.37f, -chosen * 0.28f - 0.13f, 0);
            }
        if (Input.GetKeyDown(KeyCode.Space) && step == 2 && laststep == 2)
        {
            if (choosing)
            {
                // 为全局事件数组加对应记录的选项
                audio.clip = music[1];
                audio.Play();
                // The choice always goes to the scene controller's executor through worker, even
                // when thiscontrol resumes another object.
                System.Array.Resize(ref worker.root, worker.root.Length + 1);
                worker.root[^1] = chosen;
                choose.GetComponent<Renderer>().enabled = false;
                chosen = 1;
            }
            step++;
        }
        if (step == 3)
        {
            time += Time.deltaTime;
            // Erases one character every 0.005 s from the text with all tags stripped. For
            // example, "<b>Hi</b>" drops from 9 to 8, is clamped to 2 ("Hi"), then shows "H".
            if (time > 0.005)
            {
                now--;
                time = 0;
                text = entries[i];
                if (now > 0)
                {
                    text = text.Replace("<i>", "");
                    text = text.Replace("</i>", "");
                    text = text.Replace("<b>", "");
                    text = text.Replace("</b>", "");
                    text = text.Replace("<color=red>", "");
                    text = text.Replace("<color=green>", "");
                    text = text.Replace("<color=blue>", "");
                    text = text.Replace("</color>", "");
                    now = Mathf.Min(now, text.Length);
                    text = text[..now];
                }
                // 换行符不能作为格式替换
                txt.text = text.Replace("\\n", "\n");
            }
            if (now == 0)
            {
                i++;
                // A choice ends the dialogue, since choosing blocks moving on to further entries.
                if (entries.Length > i && !choosing)
                {
                    step = 1;
                    return;
                }
                txt.text = "";
                data = "";
                step = 0;
                i = 0;
                choosing = false;
                animation.Play("淡出");
                // thiscontrol picks which executor resumes: the one named in thingname, otherwise
                // worker.
                if (thiscontrol)
                {
                    GameObject.Find(thingname).GetComponent<事件执行器>().work = true;
                    thiscontrol = false;
                }
                else
                {
                    worker.work = true;
                }
                // If the dialogue ends with the player at exactly (-3, -3, 0), a transition runs
                // and Begin moves the player after 2.5 s.
                if (GameObject.Find("角色").transform.position == new Vector3(-3, -3, 0))
                {
                    control.doing = "过渡";
                    GameObject.Find("过渡").GetComponent<Animation>().Play("过渡");
                    Invoke(nameof(Begin), 2.5f);
                }
            }
        }
    }

    void Begin()
    {
        GameObject.Find("角色").transform.position = new Vector2(2.5f, -15.5f);
        control.doing = "行走";
    }
}
