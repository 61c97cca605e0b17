/*
 * Checks the movement and scene-entry rules by feeding keys and waits, then asserting hero
 * position, facing, speed, box pushes, door transitions and queued dialogue. Positions are
 * compared exactly, so every move must end on a .5 tile centre. The hero starts at (2.5, -15.5):
 * one RightArrow puts it at 3.5 and pushes the box from 3.5 to 4.5.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WalkTests : Game
{
    [Fact]
    public void NewGamePlaysTheOpeningThenWalksFromTheStart()
    {
        // A trailing newline is appended to the scene-0 object file, so loading must tolerate a
        // blank last line.
        System.IO.File.AppendAllText(System.IO.Path.Combine(data, "场景", "物体", "0.txt"), "\n");
        Play("Space", "wait 0.5", "Space");
        // The opening line is said while the hero is still at (-3, -3), before the walking start.
        Assert.True(Until(() => Said == "欢迎来到这里", 2));
        Assert.Equal(new Vector2(-3, -3), Hero);
        NewGame();
        Assert.Equal((0, 1), (Control.场景数, Control.场景部分));
        Assert.Equal(new Vector2(3.5f, -15.5f), (Vector2)GameObject.Find("箱子0").transform.position);
        // Exactly these three trigger objects must exist, and in this order.
        Assert.Equal(new[] { "事件触发器0", "事件触发器1", "事件触发器2" },
            GameObject.Find("游戏物品").transform.Cast<Transform>().Select(t => t.name).Where(n => n.StartsWith("事件")));
        Assert.Contains("过渡", Get<Animation>("过渡").played);
    }

    [Fact]
    public void WalkingStepsWholeTilesFacingTheWayAndStopsAtWalls()
    {
        NewGame();
        Play("LeftArrow");
        Assert.True(Until(() => Hero == new Vector2(1.5f, -15.5f), 1));
        Assert.StartsWith("角色左", Get<SpriteRenderer>("角色").sprite.name);
        Play("RightArrow", "wait 0.3", "DownArrow", "wait 0.3", "DownArrow", "wait 0.3");
        // RightArrow, DownArrow, DownArrow gains only one tile down, and direction ends at -1. The
        // following RightArrow is blocked, so the position holds while direction becomes 0.
        Assert.Equal(new Vector2(2.5f, -16.5f), Hero);
        Assert.Equal(-1, Control.direction);
        Play("RightArrow", "wait 0.3");
        Assert.Equal((new Vector2(2.5f, -16.5f), 0), (Hero, Control.direction));
        Assert.Equal(16, Get<SpriteRenderer>("角色").sortingOrder);
    }

    [Fact]
    public void TabMakesStepsFaster()
    {
        NewGame();
        Input.Hold(KeyCode.Tab, KeyCode.LeftArrow);
        Host.Frames(15);
        Input.Release();
        // Holding Tab raises speed to 10. Once released it falls back to 6, and the hero ends
        // three tiles left at -0.5.
        Assert.Equal(10f, Get<移动>("角色").speed);
        Play("wait 0.5");
        Assert.Equal(new Vector2(-0.5f, -15.5f), Hero);
        Assert.Equal(6f, Get<移动>("角色").speed);
    }

    [Fact]
    public void PushingMovesTheBoxUnlessBlockedAndKeepsItInTheChanges()
    {
        NewGame();
        Play("RightArrow", "wait 0.5");
        var box = GameObject.Find("箱子0").transform;
        Assert.Equal((new Vector2(4.5f, -15.5f), new Vector2(3.5f, -15.5f)), ((Vector2)box.position, Hero));
        Assert.Equal("瞬移,箱子0,4.5,-15.5", Get<游戏存档>("游戏物品").changes["瞬移箱子0"]);
        Play("RightArrow", "wait 0.5", "RightArrow", "wait 0.5");
        // The second push moves the box to 5.5. The third is blocked, so the hero stays at 4.5 and
        // doing remains "行走".
        Assert.Equal((new Vector2(5.5f, -15.5f), new Vector2(4.5f, -15.5f)), ((Vector2)box.position, Hero));
        Assert.Equal("行走", Control.doing);
    }

    [Fact]
    public void OpenDoorsMoveTheCharacterAndTheLastLoadsTheNextScene()
    {
        NewGame();
        Play("LeftArrow", "wait 0.3", "LeftArrow", "wait 0.5");
        // The second left step enters a door, which switches doing to "过渡" until the move into
        // part 0 ends.
        Assert.Equal("过渡", Control.doing);
        Assert.True(Until(() => Control.doing == "行走", 3));
        Assert.Equal((new Vector2(-10.5f, -5.5f), 0), (Hero, Control.场景部分));
        Play("LeftArrow", "wait 0.3", "wait 3");
        Assert.Equal((1, 0, new Vector2(0.5f, 0.5f)), (Control.场景数, Control.场景部分, Hero));
        Assert.Contains(Engine.Objects, o => o.name == "墙0" && (Vector2)o.transform.position == new Vector2(3.5f, 2.5f));
        // Reaching scene 1 must build its wall and log no exception.
        Assert.DoesNotContain(Debug.messages, m => m.Contains("Exception"));
    }

    [Fact]
    public void AClosedDoorQueuesItsDatasOncePerEntry()
    {
        NewGame();
        Play("LeftArrow", "wait 0.3", "DownArrow");
        Assert.True(Until(() => Said == "门锁着"));
        // Space is pressed at most 10 times to page through the dialogue until walking resumes.
        for (int i = 0; i < 10 && Control.doing != "行走"; i++) Play("Space", "wait 0.3");
        Assert.Equal("行走", Control.doing);
        Play("wait 1");
        // Standing still leaves Runner's queue empty, so the door queues nothing more until the
        // hero steps out and back in.
        Assert.Equal(("行走", 0), (Control.doing, Runner.content.Count));
        Play("UpArrow", "wait 0.3", "DownArrow");
        Assert.True(Until(() => Said == "门锁着"));
    }
}
