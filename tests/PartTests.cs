/*
 * Checks the optical parts, the moving and animated objects, runtime code and the scene editor on
 * the scene as it loads, without NewGame. Beams are found through Beams and picked out by their
 * start point with From, so each assertion names a piece of the laser path by where it begins.
 * Some tests set part and runner fields directly before running frames, to reach limits and states
 * that play would not give quickly. The editor tests move the pointer with mouse and click lines,
 * then compare the files written into the copied data folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartTests : Game
{
    /// <summary>
    /// Start points are compared as Vector2, so the z of a beam's first position is ignored. The
    /// match is exact, so a start point must land on the same float.
    /// </summary>
    static LineRenderer[] From(Vector2 start) =>
        Beams.Select(b => b.GetComponent<LineRenderer>()).Where(l => (Vector2)l.GetPosition(0) == start).ToArray();

    [Fact]
    public void LaserReflectsPassesTintsAndReachesReceiversAgainEachPass()
    {
        Play("wait 0.6");
        Assert.Single(From(new Vector2(100, 0)));
        // Of the beams starting at 102.9, the one ending above y 1 ends at about 3.83, checked to
        // two places.
        Assert.Equal(3.83f, From(new Vector2(102.9f, 0)).Single(l => l.GetPosition(1).y > 1).GetPosition(1).y, 2);
        Assert.Equal(new Color(1, 0, 0, 1), From(new Vector2(106, 0)).Single().startColor);
        Assert.True(Get<传送>("接收器").isopening);
        Assert.True(Get<激光发射器>("存储器").enabled);
        Assert.Null(GameObject.Find("删除接收器"));
        Assert.NotNull(From(new Vector2(107, 4)).Single());
        int beams = Beams.Length;
        Play("wait 1.1");
        // Another pass leaves the beam count unchanged, so old beams are replaced rather than
        // piling up.
        Assert.Equal(beams, Beams.Length);
    }

    [Fact]
    public void APartAtItsUseLimitSpawnsNoRayAndBlackLightLeavesNoBeam()
    {
        Get<光学元器件>("透光镜").最大使用次数 = 1;
        Get<光学元器件>("变光镜").filterColor = Color.black;
        Play("wait 0.6");
        // With a use limit of 1, the upward beam still gets through.
        Assert.Single(From(new Vector2(102.9f, 0)).Where(l => l.GetPosition(1).y > 1));
        Assert.Empty(From(new Vector2(106, 0)));
        Get<光学元器件>("透光镜").最大使用次数 = 0;
        Play("wait 0.5");
        // With a limit of 0, no beam leaves the part at all.
        Assert.Empty(From(new Vector2(102.9f, 0)));
        Assert.NotNull(Get<光学元器件>("透光镜").backLight);
    }

    [Fact]
    public void FanEmitterCastsTwentyFiveTintedRaysEachStep()
    {
        GameObject.Find("平滤镜").GetComponent<SpriteRenderer>().color = new Color(0, 1, 0, 1);
        Host.Frames(1);
        Assert.Equal(25, Get<扇形激光发射器>("场景控制器").rays.Count);
        // The centre ray and the middle one of the spread take the same path and merge.
        var fan = From(new Vector2(-40, 0));
        Assert.Equal(24, fan.Length);
        Assert.All(fan, l => Assert.Equal(new Color(0, 1, 0, 1), l.startColor));
        Assert.Equal(-36.5f, fan.Max(l => l.GetPosition(1).x), 3);
        var light = Get<光学元器件>("扇形接收器").backLight.GetComponent<Light>();
        Assert.Equal((new Color(0, 1, 0, 1), 20f), (light.color, light.range));
        Host.Frames(2);
        // Two more frames still give 24 beams, so the fan is redrawn rather than added to.
        Assert.Equal(24, From(new Vector2(-40, 0)).Length);
    }

    [Fact]
    public void ARayIntoOpenSpaceOrOntoAPlainWallBreaksNothing()
    {
        Get<激光发射器>("激光发射器").direction = 270;
        var wall = new GameObject("挡板") { layer = 9 };
        wall.AddComponent<BoxCollider2D>();
        wall.transform.position = new Vector2(-38, 0);
        Play("wait 0.6");
        Assert.DoesNotContain(Debug.messages, m => m.Contains("Exception"));
        // The new wall keeps BoxCollider2D's default size of 1, so at x -38 its near face is at
        // -38.5, where the ray stops.
        Assert.Equal(-38.5f, From(new Vector2(-40, 0)).Max(l => l.GetPosition(1).x), 3);
    }

    [Fact]
    public void LaserPreviewDrawsAHundredBounces()
    {
        Host.Frames(1);
        var line = Get<LineRenderer>("激光");
        // 101 points: the start plus one for each of the hundred bounces.
        Assert.Equal(101, line.positionCount);
        Assert.Equal(200f, line.GetPosition(0).x);
        Assert.Equal(204.5f, line.GetPosition(1).x, 3);
        Assert.Equal(4.5f, line.GetPosition(2).y, 3);
    }

    [Fact]
    public void MovingBlockRunsToTheWallThenTakesTheNextDirection()
    {
        var block = GameObject.Find("移动方块").transform;
        Assert.True(Until(() => block.position.x > 302, 2));
        // Getting back under 299 shows that the block turned at the wall and took the next
        // direction.
        Assert.True(Until(() => block.position.x < 299, 3));
        Assert.InRange(block.position.x, 296.5f, 303.5f);
    }

    [Fact]
    public void AnimationLoopsOrPlaysOnceAndSignalsTheRunner()
    {
        var animation = Get<动画>("动画目标");
        var sprite = Get<SpriteRenderer>("动画目标");
        var target = GameObject.Find("平移目标").transform;
        Runner.content.Add("瞬移,平移目标,0,0");
        (animation.loop, animation.style, animation.enabled) = (true, true, true);
        Play("wait 0.25");
        Assert.Equal("动画目标动画2", sprite.sprite.name);
        Assert.Equal(Vector3.zero, target.position);
        Runner.content.Add("瞬移,平移目标,1,1");
        (animation.thiscontrol, animation.loop, animation.style) = (false, false, true);
        Assert.True(Until(() => !animation.enabled, 2));
        Host.Frames(1);
        // One frame after the animation stops, it shows frame 0 again and the move to 1,1 queued
        // on the runner has run.
        Assert.Equal(("动画目标动画0", new Vector3(1, 1, 0)), (sprite.sprite.name, target.position));
    }

    [Fact]
    public void ScriptedMoveGoesTheDistanceThenSignalsTheRunner()
    {
        var move = Get<物体脚本移动>("平移目标");
        (move.direction, move.distance, move.speed, move.style, move.enabled) = (3, 2, 5, true, true);
        Play("wait 0.2");
        Assert.StartsWith("平移下", Get<SpriteRenderer>("平移目标").sprite.name);
        Assert.True(Until(() => !move.enabled, 2));
        Assert.Equal(new Vector2(7.5f, -14.5f), (Vector2)move.transform.position);
        Assert.True(Runner.work);
    }

    [Fact]
    public void RuntimeCodeRunsEachSnippetOnceAndLogsCompileErrors()
    {
        // The snippet logged its run exactly once while the scene loaded.
        Assert.Single(Debug.messages, "预制体生成：运行");
        var maker = Get<预制体生成>("预制体生成");
        // The new snippet calls a name that does not exist, which the C# compiler reports as error
        // CS0103.
        maker.datas[0] = "public class TempClass { public static void TempMethod() { undefined(); } }";
        maker.enabled = true;
        Host.Frames(2);
        Assert.Single(Debug.messages, m => m.Contains("error CS0103"));
        // A snippet that fails to compile still leaves the component turned off.
        Assert.False(maker.enabled);
    }

    [Fact]
    public void ItemsDrawLowerOnesInFront()
    {
        NewGame();
        Assert.Equal(16, GameObject.Find("箱子0").GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void EditorWritesTheViewWizardAndQReturnsToTheTitle()
    {
        Play("Delete", "mouse 50 50", "click");
        var say = Get<TextMesh>("说明");
        Assert.Equal("视角编辑，场景为：0", say.text);
        Play("Space", "H x10", "mouse 1 0", "click", "click", "click", "click", "mouse 3 4", "click");
        // The file must match exactly, including line breaks and empty sections.
        Assert.Equal("0#1,0,1,0\n@\n#\n\n", File.ReadAllText(Path.Combine(data, "数据", "0.txt")));
        Play("P");
        Assert.StartsWith("第0场景的视角及物品数据", say.text);
        Play("Q");
        Assert.Equal("主页", Control.doing);
        Assert.StartsWith("开始游戏", Get<TextMesh>("菜单").text);
    }

    [Fact]
    public void EditorItemWizardAppendsItsItems()
    {
        Play("Delete", "mouse 60 60", "click", "click", "click", "Space", "click", "J", "click");
        // The wizard appends the item to the file and also places a clone of it at the clicked
        // point.
        Assert.EndsWith("\n墙,60,60", File.ReadAllText(Path.Combine(data, "场景", "物体", "0.txt")));
        Assert.Contains(Engine.Objects, o => o.name == "墙(Clone)" && (Vector2)o.transform.position == new Vector2(60, 60));
    }

    [Fact]
    public void EditorDoorWizardAddsADoorToTheData()
    {
        Play("Delete", "mouse 80 80", "click", "click", "Space", "click", "mouse 81 80", "click", "K", "click", "click", "click", "click", "click");
        Assert.Equal("0#\n#\n@80,80,81,80,1,1,1,1,1\n", File.ReadAllText(Path.Combine(data, "数据", "0.txt")));
    }

    [Fact]
    public void EditorScriptWizardWritesATriggerWithItsActions()
    {
        var file = Path.Combine(data, "脚本", "0.txt");
        string before = File.ReadAllText(file);
        Play("Delete", "mouse 70 70", "click", "click", "click", "click", "Space", "click", "click", "click", "click");
        Play("K", "K", "K", "K", "K", "K", "click", "J", "J", "J", "click", "J", "J", "J", "click");
        // The trigger and its action are added after the file's earlier text, which stays
        // unchanged.
        Assert.Equal(before + "\n#,70,70,0,0,0,\n@,,等待,3", File.ReadAllText(file));
    }
}
