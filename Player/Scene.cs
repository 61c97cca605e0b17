using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part of the scene: the objects the scripts find, with their inspector values, and the
/// prefabs served by Resources. Sprites and clips are blank placeholders.
/// </summary>
public static class Scene
{
    public const int 阻挡层 = 8, 光学层 = 9, 角色层 = 10;

    public static void Build(string streamingAssetsPath)
    {
        Engine.Reset();
        Application.streamingAssetsPath = streamingAssetsPath;

        var 场景控制器 = Make("场景控制器", new Vector2(-40, 0));
        var 总控器 = 场景控制器.AddComponent<总控器>();
        场景控制器.AddComponent<事件执行器>();
        场景控制器.AddComponent<物体加载器>().enabled = false;
        场景控制器.AddComponent<AudioSource>();
        var 扇形 = 场景控制器.AddComponent<扇形激光发射器>();
        扇形.maxDistance = 6;
        扇形.发射角度 = 30;
        扇形.lightColor = Color.white;
        扇形.layerMask = 1 << 光学层;

        var 视角 = Make("视角", Vector2.zero);
        视角.tag = "MainCamera";
        视角.AddComponent<Camera>();
        var 镜头 = 视角.AddComponent<视角>();
        镜头.enabled = false;
        镜头.offset = new Vector3(0, 0, 10);
        镜头.distance = new Vector2(1, 1);
        镜头.speed = new Vector3(10, 10, 10);
        镜头.amplitude = new Vector2(0.2f, 0.2f);
        镜头.frequency = new Vector2(30, 30);
        var 主页 = Make("主页", Vector2.zero, 视角);
        主页.AddComponent<主页脚本>().music = Clips("主页", 2);
        主页.AddComponent<AudioSource>();
        Make("菜单", Vector2.zero, 主页).AddComponent<TextMesh>().text = "开始游戏\n游戏设置\n游戏说明\n退出游戏";
        Make("光标", Vector2.zero, 主页, sprite: true);
        var 选择存档 = Make("选择存档", Vector2.zero, 视角);
        选择存档.AddComponent<关卡数据>().music = Clips("选择存档", 5);
        选择存档.AddComponent<AudioSource>();
        Make("存档列表", Vector2.zero, 选择存档).AddComponent<TextMesh>();
        Make("光标", Vector2.zero, 选择存档, sprite: true);
        Make("介绍", Vector2.zero, 选择存档).AddComponent<TextMesh>();
        Make("截图", Vector2.zero, 选择存档, sprite: true).GetComponent<SpriteRenderer>().enabled = false;
        选择存档.SetActive(false);

        var 对话框 = Make("对话框", Vector2.zero, sprite: true);
        对话框.GetComponent<SpriteRenderer>().enabled = false;
        对话框.AddComponent<Animation>();
        var 文字 = Make("文字", Vector2.zero, 对话框);
        文字.AddComponent<剧情显示>().music = Clips("剧情", 2);
        文字.AddComponent<TextMesh>();
        文字.AddComponent<AudioSource>();
        Make("选项光标", Vector2.zero, 文字, sprite: true).GetComponent<SpriteRenderer>().enabled = false;

        var 角色 = Make("角色", new Vector2(1, -3), sprite: true, collider: true);
        角色.tag = "角色";
        角色.layer = 角色层;
        var 移动 = 角色.AddComponent<移动>();
        (移动.a, 移动.b, 移动.c, 移动.d) = (Sprites("角色右", 4).ToList(), Sprites("角色上", 4).ToList(), Sprites("角色左", 4).ToList(), Sprites("角色下", 4).ToList());
        移动.speed = 6;
        角色.AddComponent<AudioSource>();
        var 检测器 = Make("检测器", Vector2.zero, 角色, collider: true);
        检测器.tag = "检测器";
        检测器.layer = 角色层;
        检测器.GetComponent<BoxCollider2D>().isTrigger = true;
        检测器.GetComponent<BoxCollider2D>().size = new Vector2(2.6f, 2.6f);

        Make("游戏物品", Vector2.zero).AddComponent<游戏存档>();
        var 音乐库 = Make("音乐库", Vector2.zero).AddComponent<音乐库>();
        音乐库.part0 = Clips("场景0部分", 2);
        音乐库.part1 = Clips("场景1部分", 1);
        音乐库.gameObject.AddComponent<AudioSource>();
        Make("过渡", Vector2.zero).AddComponent<Animation>();
        Make("激光存储", Vector2.zero);

        var 输入框 = Make("输入框", Vector2.zero, sprite: true);
        输入框.GetComponent<SpriteRenderer>().enabled = false;
        var 输入密码 = 输入框.AddComponent<输入密码>();
        输入密码.music = Clips("密码", 4);
        输入密码.enabled = false;
        输入框.AddComponent<AudioSource>();
        Make("数字", Vector2.zero, 输入框).AddComponent<TextMesh>();
        Make("光标", Vector2.zero, 输入框, sprite: true).SetActive(false);

        Make("存档点", new Vector2(-100, -100), sprite: true);
        Door(Make("传送点", new Vector2(-100, -102), sprite: true, collider: true));
        Make("光学元器件光照", new Vector3(0, 0, -1)).AddComponent<Light>().enabled = false;
        Make("平滤镜", new Vector2(-100, -104), sprite: true);
        var 激光 = Make("激光", Vector2.zero);
        激光.AddComponent<LineRenderer>();

        var 编辑相机 = Make("编辑相机", new Vector3(0, 0, -10));
        编辑相机.tag = "MainCamera";
        编辑相机.AddComponent<Camera>();
        var 编辑器 = Make("编辑器", Vector2.zero, 编辑相机, sprite: true, collider: true);
        编辑器.AddComponent<编辑器>().sprite = new Sprite("编辑器");
        编辑器.GetComponent<BoxCollider2D>().isTrigger = true;
        Make("说明", Vector2.zero, 编辑器).AddComponent<TextMesh>();
        编辑相机.SetActive(false);

        总控器.doing = "主页";
        总控器.layerMask = 1 << 阻挡层;
        总控器.背景 = 50;
        总控器.效果 = 80;
        总控器.编辑器 = 编辑相机;
        总控器.视角 = 视角;
        总控器.beamPrefab = Make("光束", new Vector2(-100, -106));
        总控器.beamPrefab.AddComponent<LineRenderer>();
        镜头.跟随对象 = 角色;

        // 场景0部分1：物体事件触发器与脚本目标
        var 石像 = Make("石像", new Vector2(3.5f, -16.5f), sprite: true, collider: true);
        石像.layer = 阻挡层;
        石像.tag = "物品";
        var 物体事件 = 石像.AddComponent<物体事件触发器>();
        物体事件.left.Add("石像：你从左边来");
        物体事件.right.Add("石像：你从右边来");
        物体事件.up.Add("石像：你从上边来");
        物体事件.down.Add("石像：你从下边来");
        物体事件.play = true;
        石像.AddComponent<AudioSource>();
        Animated(石像, "石像");
        var 平移目标 = Make("平移目标", new Vector2(7.5f, -12.5f), sprite: true);
        var 脚本移动 = 平移目标.AddComponent<物体脚本移动>();
        (脚本移动.a, 脚本移动.b, 脚本移动.c, 脚本移动.d) = (Sprites("平移右", 4), Sprites("平移上", 4), Sprites("平移左", 4), Sprites("平移下", 4));
        脚本移动.enabled = false;
        平移目标.AddComponent<事件执行器>();
        Animated(Make("动画目标", new Vector2(7.5f, -11.5f), sprite: true), "动画目标");
        var 存档处 = Make("存档处", new Vector2(1.5f, -14.5f), sprite: true, collider: true);
        存档处.GetComponent<BoxCollider2D>().isTrigger = true;
        var 存档触发器 = 存档处.AddComponent<事件触发器>();
        (存档触发器.interaction, 存档触发器.content) = (true, new List<string> { "保存" });
        var 音效 = Make("音效", Vector2.zero);
        音效.AddComponent<AudioSource>();
        音效.AddComponent<特效音量>();

        // 场景1部分0：追逐者
        var 追逐者 = Make("追逐者", new Vector2(4.5f, 3.5f), sprite: true, collider: true);
        追逐者.layer = 阻挡层;
        var 追逐器 = 追逐者.AddComponent<追逐器>();
        (追逐器.scene, 追逐器.part, 追逐器.moveAble, 追逐器.speed, 追逐器.flame, 追逐器.goal) = (1, 0, true, 3, 1, 角色.transform);
        (追逐器.a, 追逐器.b, 追逐器.c, 追逐器.d) = (Sprites("追逐上", 4), Sprites("追逐左", 4), Sprites("追逐下", 4), Sprites("追逐右", 4));
        追逐者.AddComponent<Testing>();
        追逐者.AddComponent<AudioSource>();

        // 激光：发射器 → 透光镜 → 变光镜 → 接收器（开门）；反射 → 反光镜 → 存储器 → 接收器（删除）
        var 发射器 = Make("激光发射器", new Vector2(100, 0));
        var 激光发射器 = 发射器.AddComponent<激光发射器>();
        (激光发射器.更新频率, 激光发射器.是否启动, 激光发射器.layerMask) = (0.5f, true, 1 << 光学层);
        激光发射器.messages.Add("update");
        Make("光照", Vector2.zero, 发射器).AddComponent<Light>();
        Optic("透光镜", new Vector2(103, 0), "透光镜", -45, thin: true);
        Optic("反光镜", new Vector2(103, 4), "反光镜", -45, thin: true);
        Optic("变光镜", new Vector2(106, 0), "变光镜", 0, thin: true).filterColor = new Color(1, 0, 0, 1);
        var 接收器 = Optic("接收器", new Vector2(109, 0), "接收器", 0).gameObject;
        接收器.AddComponent<接收处理器>();
        var 接收门 = 接收器.AddComponent<传送>();
        (接收门.opening, 接收门.closing, 接收门.number, 接收门.enabled) = (Sprites("接收门开", 1), Sprites("接收门关", 1), 1, false);
        var 存储器 = Optic("存储器", new Vector2(107, 4), "存储器", 0);
        var 存储发射器 = 存储器.gameObject.AddComponent<激光发射器>();
        (存储发射器.direction, 存储发射器.更新频率, 存储发射器.是否启动, 存储发射器.layerMask) = (90, 0.5f, true, 1 << 光学层);
        存储发射器.messages.Add("shoot");
        存储发射器.enabled = false;
        Optic("删除接收器", new Vector2(107, 7), "接收器", 0).gameObject.AddComponent<接收处理器>().style = "delete";
        // 扇形发射器的接收器
        var 扇形接收器 = Optic("扇形接收器", new Vector2(-36, 0), "接收器", 0).gameObject;
        扇形接收器.AddComponent<接收处理器>().style = "light";
        扇形接收器.GetComponent<BoxCollider2D>().size = new Vector2(1, 3);

        // 光模拟器在四面墙之间反射
        var 模拟器 = Make("光模拟器", new Vector2(200, 0));
        模拟器.transform.rotation = Quaternion.Euler(0, 0, 20);
        模拟器.AddComponent<光模拟器>();
        Box("模拟墙", new Vector2(205, 0), new Vector2(1, 11));
        Box("模拟墙", new Vector2(195, 0), new Vector2(1, 11));
        Box("模拟墙", new Vector2(200, 5), new Vector2(11, 1));
        Box("模拟墙", new Vector2(200, -5), new Vector2(11, 1));

        // 移动方块在两面墙之间来回
        var 方块 = Make("移动方块", new Vector2(300, 0), sprite: true, collider: true);
        方块.AddComponent<Rigidbody2D>();
        var 移动方块 = 方块.AddComponent<移动方块>();
        移动方块.changeDirection.AddRange(new[] { Vector2.right, Vector2.left });
        Box("方块墙", new Vector2(304, 0), new Vector2(1, 1));
        Box("方块墙", new Vector2(296, 0), new Vector2(1, 1));

        Make("预制体生成", new Vector2(-200, 0)).AddComponent<预制体生成>().datas.Add(
            "public class TempClass { public static void TempMethod() { UnityEngine.Debug.Log(\"预制体生成：运行\"); } }");

        // 预制体（Resources），编辑器按此顺序编号
        var 墙 = Make("墙", Vector2.zero, sprite: true, collider: true);
        墙.layer = 阻挡层;
        Resources.Register(墙);
        var 箱子 = Make("箱子", Vector2.zero, sprite: true, collider: true);
        (箱子.layer, 箱子.tag) = (阻挡层, "物品");
        箱子.AddComponent<可推动>();
        箱子.AddComponent<物品>();
        Resources.Register(箱子);
        var 传送点 = Make("传送点", Vector2.zero, sprite: true, collider: true);
        Door(传送点);
        Resources.Register(传送点);
        var 反光柱 = Make("反光柱", Vector2.zero, sprite: true, collider: true);
        反光柱.layer = 光学层;
        反光柱.AddComponent<光学元器件>().元器件种类 = "反光镜";
        Resources.Register(反光柱);
        var 触发器 = Make("事件触发器", Vector2.zero, sprite: true, collider: true);
        触发器.GetComponent<BoxCollider2D>().isTrigger = true;
        触发器.AddComponent<事件触发器>();
        Resources.Register(触发器);
    }

    static GameObject Make(string name, Vector3 position, GameObject parent = null, bool sprite = false, bool collider = false)
    {
        var o = new GameObject(name);
        if (parent != null) o.transform.SetParent(parent.transform, false);
        o.transform.localPosition = position;
        if (sprite) o.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        if (collider) o.AddComponent<BoxCollider2D>();
        return o;
    }

    static void Box(string name, Vector2 position, Vector2 size) =>
        Make(name, position, collider: true).GetComponent<BoxCollider2D>().size = size;

    static 光学元器件 Optic(string name, Vector2 position, string kind, float angle, bool thin = false)
    {
        var o = Make(name, position, sprite: true, collider: true);
        o.layer = 光学层;
        o.transform.rotation = Quaternion.Euler(0, 0, angle);
        if (thin) o.GetComponent<BoxCollider2D>().size = new Vector2(0.1f, 2);
        var part = o.AddComponent<光学元器件>();
        (part.元器件种类, part.朝向, part.最大使用次数) = (kind, angle, 2);
        return part;
    }

    static void Door(GameObject o)
    {
        o.GetComponent<BoxCollider2D>().isTrigger = true;
        var door = o.AddComponent<传送>();
        (door.opening, door.closing, door.enabled) = (Sprites(o.name + "开", 3), Sprites(o.name + "关", 3), false);
    }

    static void Animated(GameObject o, string name)
    {
        var 动画 = o.AddComponent<动画>();
        (动画.pictures, 动画.speed, 动画.enabled) = (Sprites(name + "动画", 4), 10, false);
    }

    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray();
    static AudioClip[] Clips(string name, int count) => Enumerable.Range(0, count).Select(i => new AudioClip(name + i, 0.2f)).ToArray();
}
