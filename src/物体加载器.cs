/*
 * Builds a scene from text files under StreamingAssets, chosen by 总控器.场景数, in a single Update,
 * then disables itself. It reads the view ranges for 视角, instantiates one Resources prefab for
 * each object line, and creates event triggers from the script file. It then switches 总控器 to 行走,
 * raises update flags on the music library, controller and view, and enables the view. Last of all
 * it replays saved changes through 游戏存档.Load.
 */
using System;using System.IO;using System.Collections.Generic;using System.Linq;
using Unity.VisualScripting;
using UnityEngine;

public class 物体加载器 : MonoBehaviour
{
    public GameObject father;
    /// <summary>
    /// The counters are cleared on each load and give clones the prefab name plus a running index.
    /// </summary>
    private readonly Dictionary<string, int> objectsNumberCount = new();

    void Classification(string[] data)
    {
        GameObject prefab = Resources.Load<GameObject>(data[0]);
        GameObject instantiatedObject = Instantiate(prefab);
        instantiatedObject.transform.position = new Vector2(
            float.Parse(data[1]),
            float.Parse(data[2]));
        instantiatedObject.transform.parent = father.transform;
        // All clones of a prefab share one name, so the first gets 0 and each later one gets the
        // next number, for example 传送点0 then 传送点1.
        if (objectsNumberCount.TryAdd(instantiatedObject.name, 0) == false)
        {
            objectsNumberCount[instantiatedObject.name]++;
        }
        instantiatedObject.name = prefab.name + objectsNumberCount[instantiatedObject.name];
        instantiatedObject.SetActive(true);
        // Each line is comma-separated: the prefab path, x, y, then fields that depend on the
        // kind.
        switch (data[0])
        {
            case "传送点":
                // Field 5 counts quarter turns clockwise, so 1 gives -90 degrees.
                instantiatedObject.transform.rotation = Quaternion.Euler(new Vector3(0,0,-int.Parse(data[5])*90));
                var door = instantiatedObject.GetComponent<传送>();
                door.target = new Vector2(float.Parse(data[3]),float.Parse(data[4]));
                door.number = int.Parse(data[6]);
                door.toscene = int.Parse(data[7]);
                door.isopening = int.Parse(data[8])==1;
                // Field 9 is split on *.
                door.datas =data[9].Split("*");
                door.enabled = true;
                break;
            case "反光柱" :
                var part = instantiatedObject.GetComponent<光学元器件>();
                part.朝向 = int.Parse(data[1]);
                part.最大使用次数 = int.Parse(data[2]);
                part.enabled = true;
                break;
        }
    }

    void Update()
    {
        father = GameObject.Find("游戏物品");
        objectsNumberCount.Clear();
        var filePath = $"{Application.streamingAssetsPath}/场景/视角/{GameObject.Find("场景控制器").GetComponent<总控器>().场景数}.txt";
        GameObject.Find("视角").GetComponent<视角>().位置范围 = File.ReadAllText(filePath).Split('\n');
        filePath = $"{Application.streamingAssetsPath}/场景/物体/{GameObject.Find("场景控制器").GetComponent<总控器>().场景数}.txt";
        foreach (var data in File.ReadAllText(filePath).Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            Classification(data.Split(","));
        }
        var trigger = Resources.Load<GameObject>("事件触发器");
        filePath = $"{Application.streamingAssetsPath}/场景/脚本/{GameObject.Find("场景控制器").GetComponent<总控器>().场景数}.txt";
        var datas = File.ReadAllText(filePath).Split('#');
        // Text before the first # is skipped, and each later chunk becomes one trigger.
        var triggers = datas.ToList().GetRange(1,datas.Length-1);
        foreach (var data in triggers)
        {
            // Each chunk holds x,y,width,height,enabled,moveable followed by script entries
            // separated by @.
            var sections = data.Split('@');
            var fields = sections[0].Split(',');
            var instantiatedObject = Instantiate(trigger,father.transform,true);
            instantiatedObject.transform.position = new Vector2(float.Parse(fields[0]),float.Parse(fields[1]));
            instantiatedObject.GetComponent<BoxCollider2D>().size = new Vector2(float.Parse(fields[2]), float.Parse(fields[3]));
            instantiatedObject.GetComponent<事件触发器>().enabled = int.Parse(fields[4])!=0;
            instantiatedObject.GetComponent<事件触发器>().moveable = int.Parse(fields[5])==1;
            instantiatedObject.GetComponent<事件触发器>().content = sections.ToList().GetRange(1,sections.Length-1);
            if (objectsNumberCount.TryAdd(instantiatedObject.name, 0) == false)
            {
                objectsNumberCount[instantiatedObject.name]++;
            }
            instantiatedObject.name = trigger.name+objectsNumberCount[instantiatedObject.name];
        }
        GameObject.Find("场景控制器").GetComponent<总控器>().doing = "行走";
        GameObject.Find("音乐库").GetComponent<音乐库>().update=true;
        GameObject.Find("场景控制器").GetComponent<总控器>().数据更新 =true;
        GameObject.Find("视角").GetComponent<视角>().enabled=true;
        // This runs last so that saved scripts can act on the objects already created.
        father.GetComponent<游戏存档>().Load();
        // Disabling itself makes this a one-shot load until 总控器.Loading enables it again.
        enabled = false;
    }
}
