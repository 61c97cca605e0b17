using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs the game a line of input at a time and prints the screen as text. A line is
/// `KEY [KEY ...] [xN]` (hold those keys for N frames, then release them), `wait S`, `mouse X Y`,
/// `click`, or a comment starting with #.
/// </summary>
public class Host
{
    readonly Dictionary<string, string> shown = new();

    public Host(string streamingAssetsPath) => Scene.Build(streamingAssetsPath);

    public bool Quit => Application.isQuitRequested;

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.isQuitRequested; i++) Engine.Frame();
    }

    public void Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        switch (words[0])
        {
            case "wait":
                Frames((int)Math.Round(float.Parse(words[1]) / Time.deltaTime));
                return;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Frames(1);
                return;
            case "click":
                Input.Click();
                Frames(1);
                return;
        }
        int count = words[^1].StartsWith("x") && int.TryParse(words[^1][1..], out var n) ? n : 1;
        Input.Hold(words.Where(w => !(w.StartsWith("x") && int.TryParse(w[1..], out _)))
            .Select(w => Enum.Parse<KeyCode>(w, true)).ToArray());
        Frames(count);
        Input.Release();
        Frames(1);
    }

    /// <summary>The state line, every visible text, and what appeared, moved, changed or went away since the last print.</summary>
    public string Screen()
    {
        var control = GameObject.Find("场景控制器")?.GetComponent<总控器>();
        var music = GameObject.Find("音乐库")?.GetComponent<AudioSource>();
        var screen = new StringBuilder();
        if (control != null)
        {
            var t = control.游戏数据;
            screen.AppendLine($"doing={control.doing} 场景数={control.场景数} 场景部分={control.场景部分} 时间={(t.Length > 4 ? $"{t[2]}:{t[3]}:{t[4]}" : "")}");
            screen.AppendLine($"角色{GameObject.Find("角色")?.transform.position} 视角{control.视角.transform.position} 音乐={music?.clip?.name}@{music?.volume}");
        }
        var now = new Dictionary<string, string>();
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            if (o.GetComponent<TextMesh>() is { text.Length: > 0 } text)
                screen.AppendLine($"[{o.name}] {text.text}");
            string state = o.GetComponent<Renderer>() switch
            {
                SpriteRenderer { enabled: true } s => $"{o.transform.position} {s.sprite?.name}",
                LineRenderer { enabled: true, positionCount: > 1 } l => $"{l.GetPosition(0)}→{l.GetPosition(l.positionCount - 1)}",
                _ => null
            };
            if (state == null) continue;
            string key = o.name;
            for (int i = 1; now.ContainsKey(key); i++) key = $"{o.name}#{i}";
            now[key] = state;
        }
        foreach (var (key, state) in now.Where(p => !shown.TryGetValue(p.Key, out var s) || s != p.Value))
            screen.AppendLine($"+ {key} {state}");
        foreach (var key in shown.Keys.Where(k => !now.ContainsKey(k)))
            screen.AppendLine($"- {key}");
        shown.Clear();
        foreach (var p in now) shown[p.Key] = p.Value;
        return screen.ToString();
    }
}
