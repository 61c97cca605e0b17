/*
 * Plays the game from a new game and checks what the camera, the event runner and the dialogue
 * text do in response. Each test starts with NewGame, sends key presses and waits through Play,
 * and uses Until to run frames until an effect shows, so one Until after another also checks the
 * order in which effects arrive. Choose and ToPassword bring scene 0's third trigger up to its
 * choice line. Runner.root keeps the number recorded for each choice or password.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests : Game
{
    /// <summary>
    /// Rounds to two places as a double, so positions that come out of float arithmetic compare
    /// exactly inside the tuples below.
    /// </summary>
    static double Round(float v) => System.Math.Round(v, 2);
    static Vector3 Camera => GameObject.Find("视角").transform.position;

    [Fact]
    public void CameraFollowsInsideThePartsBounds()
    {
        NewGame();
        Play("wait 1");
        Assert.Equal((2.5, -15.5, -10), (Round(Camera.x), Round(Camera.y), Round(Camera.z)));
        Play("RightArrow", "wait 0.3", "RightArrow", "wait 2");
        Assert.Equal((4, -15.5), (Round(Camera.x), Round(Camera.y)));
        // A range line without commas: the refresh puts the camera on the character, unclamped.
        var view = Get<视角>("视角");
        (view.位置范围[1], view.数据更新) = ("0", true);
        Play("wait 0.1");
        Assert.Equal((4.5, -15.5), (Round(Camera.x), Round(Camera.y)));
    }

    [Fact]
    public void RunnerRunsTheTriggersCommandsInOrder()
    {
        NewGame();
        var target = GameObject.Find("平移目标").transform;
        var camera = GameObject.Find("视角").GetComponent<视角>();
        Play("UpArrow");
        Assert.True(Until(() => camera.times.x > 0));
        Assert.Equal(new Vector2(7.5f, -12.5f), (Vector2)target.position);
        Assert.True(Until(() => camera.times.x == 0 && target.position.x > 7.5f));
        Assert.True(Until(() => (Vector2)target.position == new Vector2(7.5f, -13.5f)));
        var animation = Get<动画>("动画目标");
        Assert.True(Until(() => animation.enabled));
        Assert.True(Until(() => !Get<事件触发器>("存档处").enabled));
        // This is checked right after the trigger turns off, so the animation must already have
        // stopped again by then.
        Assert.False(animation.enabled);
        float slept = Time.time;
        Assert.True(Until(() => Get<事件触发器>("存档处").enabled));
        // The trigger stays off for about half a second; the range leaves room for the time
        // between frames.
        Assert.InRange(Time.time - slept, 0.45f, 0.6f);
        Assert.True(Until(() => Said == "一切都结束了"));
        Assert.Empty(Runner.root);
    }

    [Fact]
    public void QAbortsTheRunnerToTheTitle()
    {
        NewGame();
        Play("UpArrow", "wait 0.5", "Q");
        Assert.Equal(("主页", 0), (Control.doing, Runner.content.Count));
        Assert.Empty(Runner.root);
        Play("wait 2");
        // Two more seconds change nothing, so the aborted commands do not come back.
        Assert.Equal(("主页", 0), (Control.doing, Runner.content.Count));
    }

    [Fact]
    public void PlainTriggersFireOnceAndInteractiveOnesOnSpace()
    {
        NewGame();
        Assert.Equal("睡眠,事件触发器0", Get<游戏存档>("游戏物品").changes["睡眠事件触发器0"]);
        Assert.False(Get<事件触发器>("事件触发器0").enabled);
        Play("LeftArrow", "wait 0.3", "UpArrow", "wait 0.5");
        Assert.Equal("行走", Control.doing);
        Play("Space");
        Assert.Equal("选择存档", Control.doing);
        Assert.True(Get<关卡数据>("选择存档").saving);
    }

    [Fact]
    public void SpaceBesideAnObjectRunsTheListForTheWayFacedAndPlaysItsAnimation()
    {
        NewGame();
        Play("DownArrow", "wait 0.3", "RightArrow", "wait 0.3", "Space");
        Assert.True(Get<动画>("石像").enabled);
        Assert.True(Until(() => Said == "石像：你从左边来"));
    }

    /// <summary>Scene 0's third trigger: a &lt;choose&gt; of three, then 密码,12, then a text.</summary>
    void Choose(int downs)
    {
        NewGame();
        Play("LeftArrow", "wait 0.3", "UpArrow", "wait 0.3", "LeftArrow");
        Assert.True(Until(() => Said == "甲*乙*丙"));
        for (int i = 0; i < downs; i++) Play("DownArrow");
    }

    [Fact]
    public void DialogueChoiceMovesTheCursorAndRecordsThePick()
    {
        Choose(2);
        Assert.Equal(-0.97f, GameObject.Find("选项光标").transform.localPosition.y, 3);
        Play("Space");
        // Choices count from 1, so two presses of DownArrow from the first choice record 3.
        Assert.Equal(3, Runner.root[^1]);
    }

    [Fact]
    public void SpaceCompletesALineWithoutConfirmingItAndTaggedLinesErase()
    {
        NewGame();
        Runner.content.AddRange(new[] { "<choose>,甲*乙", "<b>粗</b>体" });
        // The commands go straight into the runner and work is set by hand; one frame lets the
        // runner pick them up.
        Runner.work = true;
        Host.Frames(1);
        Play("Space", "wait 0.3");
        Assert.Equal("甲*乙", Said);
        // Nothing is recorded yet, because the first Space only finished showing the choice line.
        Assert.Empty(Runner.root);
        Play("Space");
        Assert.True(Until(() => Said.Contains("粗")));
        Play("Space", "wait 0.3", "Space");
        Assert.True(Until(() => Control.doing == "行走" && Said == "", 2));
        // The first choice, left unchanged, was recorded as 1.
        Assert.Equal(new[] { 1 }, Runner.root);
    }

    [Fact]
    public void FirstChoiceIsOneAndUpStopsThere()
    {
        Choose(0);
        Play("UpArrow", "Space");
        Assert.Equal(new[] { 1 }, Runner.root);
    }

    void ToPassword()
    {
        Choose(0);
        Play("Space");
        Assert.True(Until(() => Get<输入密码>("输入框").enabled));
    }

    [Fact]
    public void PasswordRightGivesOneAndTheRunnerGoesOn()
    {
        ToPassword();
        Play("RightArrow", "UpArrow", "RightArrow", "UpArrow");
        Assert.Equal("12", Get<TextMesh>("数字").text);
        Play("Space");
        Assert.Equal(1, Runner.root[^1]);
        Assert.True(Until(() => Said == "答对了吗"));
    }

    [Fact]
    public void PasswordWrongOrShortenedGivesZero()
    {
        ToPassword();
        Play("D", "W", "W", "S");
        Assert.Equal("1", Get<TextMesh>("数字").text);
        Play("Space");
        // The choice recorded 1, then the wrong password recorded 0.
        Assert.Equal(new[] { 1, 0 }, Runner.root);
        Assert.False(Get<输入密码>("输入框").enabled);
    }
}
