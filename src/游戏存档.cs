/*
 * Keeps per-scene change records for the current save slot as key-to-script pairs. Load reads the
 * scene's file, fills changes and gives every script to 事件执行器 to replay. Save writes the player
 * position and 游戏数据, then all changes, into the slot's folder. Reset clears changes and destroys
 * every child object parented here.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

public class 游戏存档:MonoBehaviour
{
    public readonly Dictionary<string, string> changes = new();
    GameObject mainRole;
    总控器 control;
    事件执行器 worker;
    public void Load()
    {
        var index = control.saveIndex;
        var filePath = $"{Application.streamingAssetsPath}/存档/{index}/{control.场景数}.txt";
        // Slot 0 means there is no save, so it is skipped.
        if (index == 0||!File.Exists(filePath)) { return; }
        var readFile = File.ReadAllText(filePath);
        if (readFile.Length == 0) { return; }
        foreach (var data in readFile.Split('\n'))
        {
            var datas = data.Split("∪");
            // Each line must have the form key∪script, and a later duplicate key overwrites the
            // earlier one.
            changes[datas[0]] = datas[1];
            worker.content.Add(datas[1]);
            worker.work = true;
        }
    }

    public void Save()
    {
        var index = control.saveIndex;
        var filePath = $"{Application.streamingAssetsPath}/存档/{index}/游戏数据.txt";
        // Appending an empty string creates the file if it is missing, and CreateText then
        // overwrites it.
        var sr = File.AppendText(filePath);
        sr.Write("");
        sr.Close();
        sr = File.CreateText(filePath);
        //保存游戏进度
        sr.Write($"{mainRole.transform.position.x},{mainRole.transform.position.y}\n#{string.Join(",", control.游戏数据)}");
        sr.Close();
        //保存更改
        filePath = $"{Application.streamingAssetsPath}/存档/{index}/{control.场景数}.txt";
        var swAppend = File.AppendText(filePath);
        swAppend.Write("");
        swAppend.Close();
        var saveData = changes.Select(change => change.Key + "∪" + change.Value).ToList();
        var sw = File.CreateText(filePath);
        sw.Write(string.Join("\n", saveData));sw.Close();
    }

    public void Reset()
    {
        changes.Clear();
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }
    
    public void Start()
    {
        mainRole = GameObject.Find("角色");
        control = GameObject.Find("场景控制器").GetComponent<总控器>();
        worker = GameObject.Find("场景控制器").GetComponent<事件执行器>();
    }
}
