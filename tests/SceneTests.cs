/*
 * Drives the game with key sequences and waits, then checks the scene state on Control, object
 * positions, audio settings and the save files on disk. Each test relies on the inherited Game
 * helpers. Most tests start from NewGame. One writes its own save slot before going to it, and one
 * starts idle on the title. ToSceneOne is the shared route into scene 1 that the chaser test
 * builds on.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : Game
{
    /// <summary>
    /// Walks left three times, then waits up to 4 for 场景数 to become 1 with doing back at "行走", so
    /// the caller starts in scene 1 with control returned.
    /// </summary>
    void ToSceneOne()
    {
        NewGame();
        Play("LeftArrow", "wait 0.3", "LeftArrow", "wait 3", "LeftArrow", "wait 0.3");
        Assert.True(Until(() => Control.场景数 == 1 && Control.doing == "行走", 4));
    }

    [Fact]
    public void ChaserGoesRoundTheBlockAndTouchingSendsToTheTitle()
    {
        ToSceneOne();
        var chaser = GameObject.Find("追逐者").transform;
        // The chaser must reach two tiles in turn, each within 1. Exact equality holds only
        // because its positions land on .5 tile centres.
        Assert.True(Until(() => (Vector2)chaser.position == new Vector2(3.5f, 3.5f), 1));
        Assert.True(Until(() => (Vector2)chaser.position == new Vector2(2.5f, 3.5f), 1));
        Assert.True(Until(() => Control.doing == "主页"));
        Assert.True(Until(() => GameObject.Find("主页") != null, 1.2f));
        // Back on the title, 场景数 is 0 and the chaser sits at (4.5, 3.5), one tile right of where
        // it was last seen.
        Assert.Equal((0, new Vector2(4.5f, 3.5f)), (Control.场景数, (Vector2)chaser.position));
    }

    [Fact]
    public void MusicPlaysThePartsClipWhileWalkingAndEffectsTakeTheirVolume()
    {
        NewGame();
        var music = Get<AudioSource>("音乐库");
        Assert.Equal(("场景0部分1", 0.5f), (music.clip.name, music.volume));
        Assert.Equal(0.8f, Get<AudioSource>("音效").volume);
        Play("LeftArrow", "wait 0.3", "UpArrow", "wait 0.3", "Space");
        // Setting update and then advancing one frame makes 音乐库 act now rather than on its own
        // timing, so the volume check that follows is deterministic.
        Get<音乐库>("音乐库").update = true;
        Host.Frames(1);
        Assert.Equal(0f, music.volume);
        // Returning to part 0 switches the clip to 场景0部分0 and restores the 0.5 volume.
        Play("X", "DownArrow", "wait 0.3", "LeftArrow", "wait 3");
        Assert.Equal(("场景0部分0", 0.5f), (music.clip.name, music.volume));
    }

    [Fact]
    public void SavingWritesTheSlotAndLoadingItRestoresAndReplays()
    {
        NewGame();
        Play("RightArrow", "wait 0.5", "LeftArrow", "wait 0.3", "LeftArrow", "wait 0.3", "UpArrow", "wait 0.3", "Space", "DownArrow", "Space");
        var slot = Path.Combine(data, "存档", "1");
        // The slot file holds the hero tile first, then a line starting with # that carries the
        // 游戏数据 values.
        Assert.StartsWith("1.5,-14.5\n#0,1,0,0,", File.ReadAllText(Path.Combine(slot, "游戏数据.txt")));
        // The scene's change file stores the changes entry as its key and value joined by ∪, with
        // the box at its pushed tile.
        Assert.Contains("瞬移箱子0∪瞬移,箱子0,4.5,-15.5", File.ReadAllText(Path.Combine(slot, "0.txt")));
        Assert.True(File.Exists(Path.Combine(slot, "screenshot.png")));
        Assert.Equal("行走", Control.doing);
        // Index 4 holds the seconds counter. After loading, it must be restored and may grow by at
        // most one second.
        float seconds = Control.游戏数据[4];
        Play("Q", "wait 0.5", "Space", "wait 0.5");
        Assert.Equal(("选择存档", 1), (Control.doing, Control.saveIndex));
        Assert.StartsWith("开始\n存档1", Get<TextMesh>("存档列表").text);
        Play("Space");
        // The box is teleported back to its saved tile, which shows the stored change is replayed.
        Assert.True(Until(() => Control.doing == "行走" && (Vector2)GameObject.Find("箱子0").transform.position == new Vector2(4.5f, -15.5f)));
        Assert.Equal((0, 1, new Vector2(1.5f, -14.5f)), (Control.场景数, Control.场景部分, Hero));
        Assert.InRange(Control.游戏数据[4], seconds, seconds + 1);
    }

    [Fact]
    public void LoadingASlotOfSceneOneBuildsSceneOne()
    {
        Directory.CreateDirectory(Path.Combine(data, "存档", "3"));
        // The minimal slot gives the hero position, then scene 1, part 0 and the values for
        // indices 2 to 4.
        File.WriteAllText(Path.Combine(data, "存档", "3", "游戏数据.txt"), "-2.5,1.5\n#1,0,2,3,4");
        // From the first list entry, three DownArrow presses move the cursor to slot 3.
        Play("Space", "wait 0.5", "DownArrow", "DownArrow", "DownArrow");
        Assert.Equal(3, Control.saveIndex);
        Play("Space");
        Assert.True(Until(() => Control.doing == "行走"));
        Assert.Equal((1, 0, new Vector2(-2.5f, 1.5f)), (Control.场景数, Control.场景部分, Hero));
        Assert.Equal(new[] { 2f, 3f, 4f }, Control.游戏数据[2..5]);
        Assert.Contains(GameObject.Find("游戏物品").transform.Cast<Transform>(), t => t.name == "墙0" && (Vector2)t.position == new Vector2(3.5f, 2.5f));
    }

    [Fact]
    public void PlayTimeCountsOutsideTheTitleAndRollsOver()
    {
        // The counter stays at 0 on the title even while time passes.
        Play("wait 2");
        Assert.Equal(0, Control.游戏数据[4]);
        NewGame();
        (Control.游戏数据[3], Control.游戏数据[4]) = (59, 57);
        Play("wait 3");
        Assert.Equal(new[] { 1f, 0f, 0f }, Control.游戏数据[2..5]);
    }

    [Fact]
    public void QuitToTitleClearsEventsChangesAndObjects()
    {
        NewGame();
        Play("RightArrow", "wait 0.5", "Q");
        Assert.Equal("主页", Control.doing);
        Assert.NotNull(GameObject.Find("主页"));
        Assert.Empty(GameObject.Find("游戏物品").transform.Cast<Transform>());
        Assert.Empty(Get<游戏存档>("游戏物品").changes);
        // The hero returns to (1, -3), which is off the tile grid used during walking.
        Assert.Equal(new Vector2(1, -3), Hero);
        Assert.False(Get<视角>("视角").enabled);
    }
}
