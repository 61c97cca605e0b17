/*
 * Runs the title menu. Arrow keys or W/S move a cursor over four rows, tracked in chosen from 0 to
 * 3, and Space acts on the current row. Row 0 waits for the confirm sound and then opens save
 * selection. Row 1 switches to a settings view that edits the 背景 and 效果 values on the shared 总控器,
 * row 2 shows credits, and row 3 quits. While choosing is false, Update serves only the settings
 * or credits view, until X restores the menu text and the cursor.
 */
using System.Collections;
using UnityEngine;

public class 主页脚本 : MonoBehaviour
{
    /// <summary>
    /// True while the four-row menu takes input; false while the settings or credits view is shown.
    /// </summary>
    bool choosing = true;
    public AudioClip[] music;
    AudioSource audio;
    /// <summary>
    /// Kept between 0 and 3 by the up/down checks. It is a float, so -chosen / 2 below gives
    /// half-unit steps.
    /// </summary>
    float chosen;
    总控器 control;
    TextMesh text;
    GameObject choose;

    void Start()
    {
        audio = GetComponent<AudioSource>();
        control = GameObject.Find("场景控制器").GetComponent<总控器>();
        text = transform.GetChild(0).GetComponent<TextMesh>();
        choose = transform.GetChild(1).gameObject;
    }

    // 异步协程等待
    IEnumerator Wait()
    {
        // Polls in 0.1 s steps of real time, unaffected by Time.timeScale, so the confirm clip
        // plays out before the menu hides.
        while (audio.isPlaying)
        {
            // 延时0.1s，并且不会卡线程
            yield return new WaitForSecondsRealtime(0.1f);
        }
        gameObject.SetActive(false);
        control.doing = "选择存档";
        GameObject.Find("视角").transform.GetChild(1).gameObject.SetActive(true);
        // The menu opens save selection with saving false; the 保存 command in 事件执行器 opens it with
        // saving true.
        GameObject.Find("选择存档").GetComponent<关卡数据>().saving = false;
    }

    void Update()
    {
        if (choosing)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
                if (chosen > 0)
                {
                    // music[0] is the move sound and music[1] the confirm sound. The move sound
                    // plays only when the cursor actually moves.
                    audio.clip = music[0];
                    audio.Play();
                    chosen--;
                }
            if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
                if (chosen < 3)
                {
                    audio.clip = music[0];
                    audio.Play();
                    chosen++;
                }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                audio.clip = music[1];
                audio.Play();
                if (chosen == 0)
                    StartCoroutine("Wait");
                if (chosen == 1)
                {
                    choosing = false;
                    choose.transform.localPosition = new Vector2(0, 0);
                }
                if (chosen == 2)
                {
                    choosing = false;
                    choose.GetComponent<Renderer>().enabled = false;
                    text.text = "<color=green>The game is made by ZALLALOR.\n这个游戏由HRC创作\n</color>Press“X”to exit\n按“X”键退出".Replace("\\n", "\n");
                }
                if (chosen == 3)
                {
                    Application.Quit();
                }
            }
            // Rows sit half a unit apart, so chosen 3 places the cursor at y -1.5.
            choose.transform.localPosition = new Vector2(0, -chosen / 2);
        }
        else
        {

            if (chosen == 1)
            {
                // Rebuilt every frame so the values shown follow the held-key changes below.
                text.text = "音量：" + control.背景 + "\n效果：" + control.效果 + "\nPress“X”to exit\n按“X”键退出".Replace("\\n", "\n");
                if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
                    if (choose.transform.localPosition.y == -0.5)
                    {
                        choose.transform.localPosition = new Vector2(0, 0);
                    }
                if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
                    if (choose.transform.localPosition.y == 0)
                    {
                        choose.transform.localPosition = new Vector2(0, -0.5f);
                    }
                // Uses GetKey, not GetKeyDown, so a held key changes the value by one per frame,
                // clamped to 0–100. The cursor at y 0 edits 背景; at -0.5 it edits 效果.
                if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
                    if (choose.transform.localPosition.y == 0)
                    {
                        if (control.背景 > 0)
                        {
                            control.背景--;

                        }
                    }
                    else if (control.效果 > 0)
                        control.效果--;
                if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
                    if (choose.transform.localPosition.y == 0)
                    {
                        if (control.背景 < 100)
                            control.背景++;
                    }
                    else if (control.效果 < 100)
                        control.效果++;

            }
            // X is read in every non-menu view, so it leaves both settings and credits; choosing
            // returns to true with chosen unchanged.
            if (Input.GetKeyDown(KeyCode.X))
            {
                text.text = "开始游戏\n游戏设置\n游戏说明\n退出游戏".Replace("\\n", "\n");
                choose.GetComponent<Renderer>().enabled = true;
                choosing = true;
            }

        }
    }
}
