/*
 * Checks the title menu, the save-slot screen and their cursors by sending key presses and reading
 * the menu texts and the control's fields. A key can be repeated with an x count, as in "A x60".
 * The save test writes its own slot into the copied data folder before it opens the screen.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
    static Transform Cursor => GameObject.Find("主页").transform.GetChild(1);
    static string Menu => Get<TextMesh>("菜单").text;

    [Fact]
    public void TitleMenuMovesChangesVolumesShowsCreditsAndQuits()
    {
        Play("DownArrow", "Space");
        Assert.Contains("音量：50", Menu);
        Play("RightArrow x10", "UpArrow", "A x60", "D x5");
        Assert.Equal((5f, 90f), (Control.背景, Control.效果));
        Play("X", "DownArrow", "Space");
        Assert.Contains("HRC", Menu);
        Play("X");
        Assert.StartsWith("开始游戏", Menu);
        Play("S", "Space");
        Assert.True(host.Quit);
    }

    [Fact]
    public void TitleCursorStopsAtBothEnds()
    {
        Play("UpArrow", "DownArrow", "DownArrow", "DownArrow", "DownArrow", "DownArrow");
        // UpArrow at the top is ignored, and the five downs stop at the last place, -1.5.
        Assert.Equal(-1.5f, Cursor.localPosition.y);
        Play("W", "W", "W", "W");
        Assert.Equal(0f, Cursor.localPosition.y);
        Play("Space", "wait 0.5");
        Assert.Equal("选择存档", Control.doing);
    }

    [Fact]
    public void SaveSlotsWrapScrollDescribeAndLeave()
    {
        Directory.CreateDirectory(Path.Combine(data, "存档", "2"));
        File.WriteAllText(Path.Combine(data, "存档", "2", "游戏数据.txt"), "1,2\n#0,1,0,1,5");
        // One byte is enough, since only the sprite's name is checked below.
        File.WriteAllBytes(Path.Combine(data, "存档", "2", "screenshot.png"), new byte[] { 1 });
        Play("Space", "wait 0.5", "UpArrow");
        var slots = GameObject.Find("存档列表").GetComponent<TextMesh>();
        var about = GameObject.Find("介绍").GetComponent<TextMesh>();
        // UpArrow from slot 0 wraps to 100, and the list scrolls so that its top line is 存档94.
        Assert.Equal((100, "存档94"), (Control.saveIndex, slots.text.Split('\n')[0]));
        Play("DownArrow");
        Assert.Equal(0, Control.saveIndex);
        Assert.StartsWith("开始\n存档1", slots.text);
        Play("S");
        Assert.StartsWith("无此存档", about.text);
        Input.Hold(KeyCode.Space);
        Host.Frames(1);
        // Holding Space for one frame turns the missing slot's text red.
        Assert.StartsWith("<color=red>无此存档", about.text);
        Input.Release();
        Play("S");
        Assert.EndsWith("游玩时间：0:1:5", about.text);
        Assert.Equal("screenshot", GameObject.Find("截图").GetComponent<SpriteRenderer>().sprite.name);
        Play("S", "S", "S", "S", "S", "S", "S");
        // Seven presses of S go from slot 2 to 9, and the list has scrolled to start at 存档3.
        Assert.Equal((9, "存档3"), (Control.saveIndex, slots.text.Split('\n')[0]));
        Play("X", "wait 0.2");
        Assert.Equal("主页", Control.doing);
        Assert.Null(GameObject.Find("选择存档"));
    }
}
