/*
 * Base for the game tests: each instance copies StreamingAssets into its own temporary folder,
 * starts a Host on that copy and runs one frame, and Dispose deletes the folder. Tests reach the
 * game through Play, which hands each script line to the host, and through lookups by object name.
 * Parallel runs are off because the scene list is held in static members of Engine that every test
 * shares.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the Player's own scene on a fresh copy of StreamingAssets.</summary>
public abstract class Game : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
    protected readonly Host host;

    protected Game()
    {
        var from = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            var to = Path.Combine(data, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        host = new Host(data);
        Host.Frames(1);
    }

    public void Dispose() => Directory.Delete(data, true);

    protected void Play(params string[] lines)
    {
        foreach (var line in lines) host.Run(line);
    }

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static 总控器 Control => Get<总控器>("场景控制器");
    protected static 事件执行器 Runner => Get<事件执行器>("场景控制器");
    protected static Vector2 Hero => GameObject.Find("角色").transform.position;
    protected static string Said => Get<TextMesh>("文字").text;

    /// <summary>Runs frames until done holds; false when it does not within the time.</summary>
    protected static bool Until(Func<bool> done, float seconds = 10)
    {
        // Runs at most seconds divided by the frame time frames; at a frame time of 0.02 s, the
        // default 10 s gives 500.
        for (int i = 0; i < seconds / Time.deltaTime; i++)
        {
            if (done()) return true;
            Host.Frames(1);
        }
        return done();
    }

    /// <summary>Title, save screen, 开始: plays the opening and stops once walking starts at (2.5,-15.5).</summary>
    protected void NewGame()
    {
        Play("Space", "wait 0.5", "Space");
        Assert.True(Until(() => Control.doing == "剧情"));
        // Up to 20 presses of Space skip the opening lines. The Until after the loop is the real
        // check.
        for (int i = 0; i < 20 && !(Control.doing == "行走" && Hero == new Vector2(2.5f, -15.5f)); i++)
            Play("Space", "wait 0.3");
        Assert.True(Until(() => Control.doing == "行走" && Hero == new Vector2(2.5f, -15.5f)));
    }

    protected static GameObject[] Beams => Engine.Objects.Where(o => o.name == "光束(Clone)").ToArray();
}
