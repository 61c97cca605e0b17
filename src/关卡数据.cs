/*
 * Each frame, arrow keys move master.saveIndex over 0 to 100 with wraparound, and firstNumber
 * scrolls the 7-row list to follow it. Space or a cursor move refreshes the description from the
 * slot folder's 游戏数据.txt and screenshot.png. Space then saves through 游戏存档.Save, loads into the
 * character and master.游戏数据, or starts a new game from slot 0, and X leaves. saveIndex and doing
 * live on 总控器, so the selected slot stays the same between openings of this screen.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Save-slot screen; slot 0 is "start", slots 1-100 are folders under streamingAssets/存档; saving
/// selects save or load.
/// </summary>
public class 关卡数据 : MonoBehaviour
{
    /// <summary>
    /// Set by the runner's 保存 command. False means this screen loads a slot, which changes what
    /// Space, X and the texts do.
    /// </summary>
    public bool saving;
    /// <summary>
    /// Clips by index: 0 refusal, 1 cursor move, 2 new game or load, 3 save, 4 exit, so at least
    /// five entries are needed.
    /// </summary>
    public AudioClip[] music;
    AudioSource audio;
    /// <summary>
    /// Top slot of the 7 shown; scrolls so saveIndex stays in the visible window.
    /// </summary>
    float firstNumber;
    TextMesh slotList, introduction;
    SpriteRenderer sprite;
    总控器 master;
    GameObject mainRole;
    void Start()
    {
        audio = GetComponent<AudioSource>();
        // Children are found by index: 0 slot list, 1 cursor, 2 description, 3 screenshot, so that
        // child order must be kept.
        slotList = transform.GetChild(0).GetComponent<TextMesh>();
        introduction = transform.GetChild(2).GetComponent<TextMesh>();
        sprite = transform.GetChild(3).GetComponent<SpriteRenderer>();
        master = GameObject.Find("场景控制器").GetComponent<总控器>();
        mainRole = GameObject.Find("角色");
    }

    [System.Obsolete("Obsolete")]
    IEnumerator LoadImg(string path)
    {
        byte[] bytes;
        // On Android the streamingAssets folder sits inside the app package and cannot be read
        // with File, so the WWW request is used there.
        if (Application.platform == RuntimePlatform.Android)
        {
            var www = new WWW(path);
            // Busy-waits inside a coroutine, blocking the frame until the file is read.
            while (!www.isDone) { }
            bytes = www.bytes;
        }
        else bytes = File.ReadAllBytes(path);
        // LoadImage replaces the 2x2 size with the PNG's own size.
        var img = new Texture2D(2, 2);
        img.LoadImage(bytes);
        sprite.enabled = true;
        // Sprite rect assumes a 930x523 image.
        sprite.sprite = Sprite.Create(img, new Rect(0f, 0f, 930f, 523f), Vector2.zero);
        // All the work happens before this first yield, so the sprite is already set when
        // StartCoroutine returns.
        yield return true;
    }

    // 截屏
    IEnumerator SaveShot(string path)
    {
        // Waits for the confirm sound so it is over before the screenshot is taken, then hides
        // this screen.
        while (audio.isPlaying)
        {
            // Realtime waiting keeps polling even if Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(0.1f);
        }
        // CaptureScreenshot writes the image at the end of the frame, after the SetActive(false)
        // below has run.
        if (master.saveIndex != 0 && saving)
            ScreenCapture.CaptureScreenshot(path + "/screenshot.png");
        gameObject.SetActive(false);
    }

    [System.Obsolete("Obsolete")]
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            // Example: with firstNumber 3 and saveIndex 3, Up gives 2, which is below 3, so the
            // list scrolls to start at 2.
            master.saveIndex--;
            audio.clip = music[1];
            audio.Play();
            if (firstNumber > master.saveIndex)
                // 减久了会出现5.999999E-05的数
                firstNumber--;
            // Wraps from 0 up to slot 100, showing slots 94-100.
            if (master.saveIndex == -1)
            {
                firstNumber = 94;
                // 存档数
                master.saveIndex = 100;
            }
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            // Example: firstNumber 0, saveIndex 6 on the last row; Down gives 7, 0 - 7 = -7, so
            // firstNumber becomes 1 and the rows show slots 1 to 7.
            master.saveIndex++;
            audio.clip = music[1];
            audio.Play();
            // Scrolls down once the cursor is 7 rows below the top, i.e. past the last visible
            // row.
            if(Mathf.Approximately(firstNumber - master.saveIndex, -7))
                firstNumber++;
            // Stepping past slot 100 wraps back to the 开始 entry at the top.
            if (master.saveIndex == 101)
            {
                firstNumber = 0;
                master.saveIndex = 0;
            }

        }
        // At firstNumber 0 the top row is 开始 instead of a numbered slot; otherwise the rows are
        // firstNumber to firstNumber + 6.
        slotList.text = firstNumber == 0 ? "开始\n存档1\n存档2\n存档3\n存档4\n存档5\n存档6".Replace("\\n","\n"):
                                        ("存档" + firstNumber + "\n存档" +
                                        (firstNumber + 1) + "\n存档" +
                                        (firstNumber + 2) + "\n存档" +
                                        (firstNumber + 3) + "\n存档" +
                                        (firstNumber + 4) + "\n存档" +
                                        (firstNumber + 5) + "\n存档" +
                                        (firstNumber + 6)).Replace("\\n", "\n");

        // Cursor row = saveIndex - firstNumber, 0.5 apart from y 1.5.
        transform.GetChild(1).localPosition = new Vector2(-2.5f, 1.5f + 0.5f * (firstNumber - master.saveIndex));

        // 加载介绍
        if (Input.GetKeyUp(KeyCode.Space) ||
                                    Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) ||
                                    Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
            if (master.saveIndex == 0)
            {
                // Refreshing only on these key events keeps the file reads out of ordinary frames.
                // Slot 0 has no folder, so it shows fixed texts that differ by mode.
                introduction.text = saving ? "此处不可存档\n<color=blue>按“X”键退出存档</color>".Replace("\\n", "\n") :
                    "“开始”将从头开始游戏\n不会被任何存档影响\n<color=red>确定要重头开始吗</color>\n<color=blue>按空格键开始</color>\n<color=blue>按“X”键退出读档</color>".Replace("\\n", "\n");
                sprite.enabled = false;
            }

            else
            {
                // Folders are named by the slot number alone, e.g. slot 12 is
                // streamingAssets/存档/12.
                string path = string.Format("{0}/存档/{1}", Application.streamingAssetsPath, master.saveIndex);
                if (Directory.Exists(path))
                {
                    // 取“游戏数据.txt”
                    string str = File.ReadAllText(path + "/游戏数据.txt");
                    // 游戏数据.txt holds "x,y#data", and the data's values 2 to 4 (hours, minutes,
                    // seconds) are displayed as play time h:m:s.
                    string[] playTime = str.Split('#')[1].Split(',');
                    // Example: a file "3,4#0,1,2,15,7" shows 游玩时间：2:15:7, with no zero padding.
                    // The nine leading line breaks push the text down.
                    introduction.text = ("\n\n\n\n\n\n\n\n\n游玩时间：" + playTime[2] + ":" + playTime[3] + ":" + playTime[4]).Replace("\\n", "\n");
                    // Only slots with a folder show an image; the other branches hide the sprite.
                    StartCoroutine(LoadImg(path + "/screenshot.png"));
                }
                else
                {
                    introduction.text = saving ? "无此存档\n<color=blue>按“X”键退出存档</color>".Replace("\\n", "\n") :
                        "无此存档\n<color=blue>按“X”键退出读档</color>".Replace("\\n", "\n");
                    sprite.enabled = false;
                }
            }
        // 键入（保存还是读取）
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (master.saveIndex == 0)
            {
                if (saving)
                {
                    audio.clip = music[0];
                    introduction.text = "<color=red>此处不可存档</color>\n<color=blue>按“X”键退出存档</color>".Replace("\\n", "\n");
                    audio.Play();
                }
                else
                {
                    audio.clip = music[2];
                    // Hands the new game to 总控器 through doing, then the screen hides itself 0.1s
                    // later.
                    master.doing = "新游戏开始";
                    audio.Play();
                    Invoke(nameof(WaitForClip), 0.1f);
                }
            }
            else
            {
                string path = string.Format("{0}/存档/{1}", Application.streamingAssetsPath, master.saveIndex);
                // Saving may create a missing slot; loading needs an existing one.
                if (Directory.Exists(path) || saving)
                {
                    // 保存
                    if (saving)
                    {
                        // Saving needs no existing folder. It writes the state through 游戏存档.Save
                        // and then starts the screenshot coroutine for this folder.
                        audio.clip = music[3];
                        if (!Directory.Exists(path))
                            Directory.CreateDirectory(path);
                        // 调用保存
                        GameObject.Find("游戏物品").GetComponent<游戏存档>().Save();
                        // 截屏
                        StartCoroutine(SaveShot(path));
                        //  “行走”
                        master.doing = "行走";
                    }
                    else
                    {
                        audio.clip = music[2];
                        master.doing = "游戏加载";
                        // Expects the layout "x,y#v0,v1,..."; a missing file or an unparsable
                        // number throws here and stops the load.
                        string[] saveData = File.ReadAllText(path + "/游戏数据.txt").Split('#');
                        // 设置角色位置
                        string[] position = saveData[0].Split(',');
                        // Restores position and data from the same file layout that is read for
                        // the slot description.
                        mainRole.transform.position = new Vector2(float.Parse(position[0]), float.Parse(position[1]));
                        // 覆盖游戏数据
                        master.游戏数据 = System.Array.ConvertAll(saveData[1].Split(','), float.Parse);
                        // Enabled only after the character position and 游戏数据 have been
                        // overwritten.
                        GameObject.Find("场景控制器").GetComponent<物体加载器>().enabled = true;
                    }
                    audio.Play();
                    // The screen is hidden 0.1s after the clip starts, not when it ends.
                    Invoke(nameof(WaitForClip), 0.1f);
                }
                else
                {
                    // Loading an empty slot plays the refusal clip and keeps the screen open so
                    // another slot can be picked.
                    audio.clip = music[0];
                    introduction.text = "<color=red>无此存档</color>\n<color=blue>按“X”键退出读档</color>".Replace("\\n","\n");
                    audio.Play();
                }
            }
        }
        // 退出
        if (Input.GetKeyDown(KeyCode.X))
        {
            audio.clip = music[4];
            if (saving)
                master.doing = "行走";
            else
            {
                // Leaving the load screen returns to 主页 and reactivates child 0 of 视角, while
                // leaving the save screen simply resumes 行走.
                master.doing = "主页";
                GameObject.Find("视角").transform.GetChild(0).gameObject.SetActive(true);
            }
            audio.Play();
            Invoke(nameof(WaitForClip), 0.1f);
        }
    }

    /// <summary>
    /// Runs through Invoke after an exit, a new game or a load. Deactivating the object stops this
    /// screen's Update until it is shown again.
    /// </summary>
    void WaitForClip()
    {
        gameObject.SetActive(false);
    }
}
