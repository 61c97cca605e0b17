/*
 * Runs an in-game editor whose marker follows the mouse on a half-unit grid and writes view,
 * teleport, item and script records into scene text files under StreamingAssets. Clicking the
 * marker while idle picks a target, and Space runs a step of that target's flow. After that, each
 * click sets a flag that Update turns into one more call to 编辑. J and K step the shared value 参数,
 * which each step stores in 保存列表, and the last step of a flow merges that list into the file read
 * at its first step. 脚本 builds the multi-part actions of a script record inside flow 4.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;


public class 编辑器 : MonoBehaviour
{
    //当编辑器显示物品时，选中的物品
    public GameObject 物品;
    //保存列表
    public List<string> 保存列表;
    //步骤和参数
    private int 步骤 = 1;
    /// <summary>
    /// This is the single value that J and K step; each prompt reads it on the next confirm, and it
    /// is never reset, so it carries over from one prompt to the next.
    /// </summary>
    public int 参数 = 0;
    //说明字符
    private string 参数名称 = "场景编号";
    public Sprite sprite;
    //储存的场景数
    private int 保存场景数;

    /// <summary>
    /// Selects which flow 编辑 runs: 1 view, 2 teleport, 3 items, 4 script; any other value falls to
    /// its default branch. It is chosen by clicking while not editing.
    /// </summary>
    private int 编辑目标;

    /// <summary>
    /// While this is set, clicks go to 确认编辑 instead of changing the target; it is cleared only in
    /// 编辑's default branch when 步骤 is 0.
    /// </summary>
    private bool 正在编辑 = false;
    private bool 确认编辑 = false;
    /// <summary>
    /// Holds the scene file being edited, read at a flow's first step and written back at its last;
    /// 查看列表 also overwrites it.
    /// </summary>
    private string file;
    private TextMesh text;
    private SpriteRenderer spriterenderer;
    private GameObject clone;
    /// <summary>
    /// When true, Update snaps this object to its parent's position instead of to the mouse.
    /// </summary>
    private bool viewcenter=false;
    /// <summary>
    /// Sub-step of the script action being built; 0 means no action is open, so the next nonzero 参数
    /// opens one.
    /// </summary>
    private int 脚本步骤;
    //正在创建的功能编号
    private int 功能编号;
    private string 密码缓存;
    private 总控器 control;
    //根据脚本参数更改
    void 脚本(int number)
    {
        //退出输入密码
        if(number==7)
        {
            // Sub-step 1 of a password action writes the tag. Sub-step 2 appends digits to 密码缓存 and
            // drops back to 1 unless the value is 10, so digits keep accumulating until 10 is
            // chosen.
            if (脚本步骤 == 1)
            {
                保存列表.Add("密码");
                参数名称 = "密码值（0-10，10为退出编辑）";
                text.text = "请选择" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
            }
            if (脚本步骤 == 2)
            {
                密码缓存 += 参数.ToString();
                参数名称 = "密码值（0-10，10为退出编辑）";
                text.text = "请选择" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
                if(参数!=10)
                {
                    脚本步骤 = 1;
                }
            }
            if (脚本步骤 == 3)
            {
                // The cache still holds the 10 appended in sub-step 2, so choosing 3, then 5, then
                // 10 saves "3510".
                保存列表.Add(密码缓存);
                密码缓存 = "";
                text.text = "已创建" + string.Join("===", 保存列表.ToArray());
                脚本步骤 = 0;
            }
        }
        if (number == 6)
        {
            if (脚本步骤 == 1)
            {
                保存列表.Add("等待");
                参数名称 = "等待时间";
                text.text = "请选择" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
            }
            if (脚本步骤 == 2)
            {
                保存列表.Add(参数.ToString());
                text.text = "已创建" + string.Join("===", 保存列表.ToArray());
                脚本步骤 = 0;
            }
        }
        if (number == 5)
        {
            保存列表.Add("睡眠");
            text.text = "已创建，请在文档中输入睡眠的角色" + string.Join("===", 保存列表.ToArray());
            脚本步骤 = 0;
        }
        if (number == 4)
        {
            保存列表.Add("激活");
            text.text = "已创建，请在文档中输入激活的角色" + string.Join("===", 保存列表.ToArray());
            脚本步骤 = 0;
        }
        if (number == 3)
        {
            保存列表.Add("动画");
            text.text = "已创建，请在文档中输入动画发生的角色及其是否循环" + string.Join("===", 保存列表.ToArray());
            脚本步骤 = 0;
        }
        if (number == 2)
        {
            if (脚本步骤 == 1)
            {
                保存列表.Add("移动");
                参数名称 = "移动坐标";
                text.text = "请选择" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
            }
            if (脚本步骤 == 2)
            {
                // The move target is the marker's snapped position, not 参数.
                保存列表.Add(this.transform.position.x.ToString());
                保存列表.Add(this.transform.position.y.ToString());
                参数名称 = "移动方式（1-瞬移 2-缓慢移动（横纵）3-自动寻路（斜角））";
                text.text = "请选择" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
            }
            if(脚本步骤==3)
            {
                保存列表.Add(参数.ToString());
                text.text = "已创建" + string.Join("===", 保存列表.ToArray());
                脚本步骤 = 0;
            }
        }
        if (number==1)
        {
            保存列表.Add("剧情");
            text.text = "已创建，请在文档中输入文本" + string.Join("===", 保存列表.ToArray());
            脚本步骤 = 0;
        }
        if(脚本步骤!=0)
        {
            脚本步骤 += 1;
        }
    }
    /// <summary>
    /// Runs one step of the current flow per call, then increments 步骤. Steps before the last store
    /// a value and prompt for the next one. The last step writes the file and sets 步骤 to 0, so the
    /// increment leaves 1 and the next confirm restarts the same flow by reading its file again.
    /// </summary>
    void 编辑()
    {
        switch (编辑目标)
        {
            //编辑脚本
            case 4:
                switch (步骤)
                {

                    case 1:
                        保存列表.Clear();
                        保存场景数 = 参数;
                        // The file is read here, and the default branch appends the new record to
                        // it before writing.
                        file = File.ReadAllText(Application.streamingAssetsPath + "/脚本/" + 保存场景数.ToString() + ".txt", System.Text.Encoding.Default);
                        text.text = "本次编辑的是场景" + 保存场景数.ToString() + "脚本的内容，请选择位置(已导入列表)";
                        break;
                    case 2:
                        // Records the activator position as one "x,y" item, then previews it with
                        // a copy of the 存档点 object.
                        保存列表.Add(this.transform.position.x.ToString()+","+ this.transform.position.y.ToString());
                        参数名称 = "是否激活（0-1）";
                        text.text = "请选择" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
                        clone = Instantiate(GameObject.Find("存档点"));
                        clone.transform.position = this.transform.position;
                        break;

                    case 3:
                        保存列表.Add(参数.ToString());
                        参数名称 = "脚本激活器x长度";
                        text.text = "请选择" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
                        break;
                    case 4:
                        保存列表.Add(参数.ToString());
                        参数名称 = "脚本激活器y长度";
                        text.text = "请选择" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
                        break;
                    case 5:
                        保存列表.Add(参数.ToString());
                        参数名称 = "功能（0-退出，1-剧情，2-移动，3-动画，4-激活，5-睡眠，6-等待，7-输入密码，8-随机数（X））";
                        text.text = "请选择" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
                        break;
                    default:
                        // From step 6 on, a nonzero 参数 with no action open opens the action
                        // numbered by 参数 and adds the "\n@," marker; that same call also runs the
                        // action's first sub-step. A 参数 of 0 with no action open closes the
                        // record.
                        if(参数!=0&&脚本步骤==0)
                        {
                            脚本步骤 = 1;
                            功能编号 = 参数;
                            保存列表.Add("\n@,");
                        }
                        if (脚本步骤 != 0)
                        {
                            // Later confirms run the next sub-step of the chosen action.
                            脚本(功能编号);
                        }
                        else
                        {
                            // Items are joined with commas; for example, position 1,2 with values
                            // 1, 3 and 2 and one 剧情 action appends "\n#,1,2,1,3,2,\n@,,剧情".
                            file += "\n#," + string.Join(",", 保存列表.ToArray());
                            text.text = "编辑完成，退出编辑，已导出数据：" + string.Join("===", 保存列表.ToArray());
                            File.WriteAllText(Application.streamingAssetsPath + "/脚本/" + 保存场景数.ToString() + ".txt", file, new System.Text.UTF8Encoding(false));
                            步骤 = 0;
                        }
                        break;
                }
                break;
            //编辑物品
            case 3:

                switch (步骤)
                {

                    case 1:
                        保存列表.Clear();
                        保存场景数 = 参数;
                        file = File.ReadAllText(string.Format("{0}/场景/物体/{1}.txt", Application.streamingAssetsPath, 保存场景数), System.Text.Encoding.Default);
                        text.text = "本次编辑的是场景" + 保存场景数.ToString() + "物品的内容，点击开始编辑(已导入列表)";
                        break;
                    case 2:
                        // A negative 参数 saves: the file's lines plus one "name,x,y" line per
                        // placed item are joined again with newlines. Any other value places the
                        // Resources item at that index.
                        if (参数 < 0)
                        {
                            string[] 物体 = file.Split('\n');
                            List<string> output = new List<string>();
                            output.AddRange(物体);
                            output.AddRange(保存列表);
                            text.text = "编辑完成，已导出数据：" + string.Join("===", 保存列表.ToArray());
                            File.WriteAllText(string.Format("{0}/场景/物体/{1}.txt", Application.streamingAssetsPath, 保存场景数), string.Join("\n", output));
                            spriterenderer.sprite = sprite;
                            步骤 = 0;
                        }
                        else
                        {
                            参数名称 = "物品编号";
                            text.text = "请输入物品：" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===\n", 保存列表.ToArray());
                            // Setting 步骤 to 1 lets the closing increment return it to 2, so each
                            // confirm places another item until a negative value saves.
                            步骤 = 1;
                            // The index is into the array Resources.LoadAll returns for the whole
                            // Resources folder, so it must lie between 0 and that array's length
                            // minus one.
                            GameObject 读取到的物品 = Resources.LoadAll<GameObject>("")[参数];
                            clone = Instantiate(读取到的物品);//使用克隆物体进行显示
                            保存列表.Add(读取到的物品.name + "," + this.transform.position.x.ToString() + "," + this.transform.position.y.ToString());
                            clone.transform.position = this.transform.position;
                        }
                        break;
                }

                break;
            //编辑传送点
            case 2:
                if (步骤 == 1)
                {
                    保存场景数 = 参数;
                    file = File.ReadAllText(Application.streamingAssetsPath + "/数据/" + 保存场景数.ToString() + ".txt", System.Text.Encoding.Default);
                    text.text = "本次编辑的是场景" + 保存场景数.ToString() + "传送点的内容，请选择初始位置(已导入列表)";
                }
                if (步骤 == 2)
                {
                    保存列表.Clear();
                    // Steps 2 and 3 store the source and destination positions. The finished
                    // record is x, y, x, y, direction, cells, scene, active and script value, nine
                    // values in all.
                    保存列表.Add(this.transform.position.x.ToString());
                    保存列表.Add(this.transform.position.y.ToString());
                    text.text = "请选择传送位置(已保存)：" + string.Join("===", 保存列表.ToArray());
                    clone = Instantiate(GameObject.Find("传送点"));
                    clone.transform.position = this.transform.position;
                }
                if (步骤 == 3)
                {
                    保存列表.Add(this.transform.position.x.ToString());
                    保存列表.Add(this.transform.position.y.ToString());
                    参数名称 = "方向（0-3）";
                    text.text = "请选择" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
                    // This 存档点 copy is not kept in clone, so the rotation and 传送 settings below
                    // apply to the 传送点 copy made in step 2.
                    Instantiate(GameObject.Find("存档点")).transform.position = this.transform.position;
                }
                
                if (步骤==4)
                {
                    保存列表.Add(参数.ToString());
                    参数名称 = "格子数（0-3）";
                    text.text = "请选择" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
                    clone.transform.rotation = Quaternion.Euler(0, 0,参数 * 90);
                }
                if(步骤==5)
                {
                    保存列表.Add(参数.ToString());
                    参数名称 = "传送后属于的场景";
                    text.text = "请选择" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
                    // The preview gets each value on the step after it is chosen: number receives
                    // the cell count here, and toscene receives the scene on the next step.
                    clone.GetComponent<传送>().number = 参数;
                }
                
                if (步骤==6)
                {
                    保存列表.Add(参数.ToString());
                    参数名称 = "是否激活（0-1）";
                    text.text = "请选择" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
                    clone.GetComponent<传送>().toscene = 参数;
                }
                if (步骤==7)
                {
                    保存列表.Add(参数.ToString());
                    参数名称 = "如果不激活触发脚本内容";
                    text.text = "请输入视角" + 参数名称 + "：" + 参数.ToString() + "(已保存)：" + string.Join("===", 保存列表.ToArray());
                }
                if (步骤 == 8)
                {
                    保存列表.Add(参数.ToString());
                    // Splits the data file on '#'; the third section holds '@'-separated teleport
                    // records, so the file needs at least two '#' marks. The new record is
                    // appended with a trailing newline.
                    string[] cache = file.Split('#');
                    List<string> 传送列表 = new List<string>(cache[2].Split('@'));//获取传送点的数据
                    传送列表.Add(string.Join(",", 保存列表.ToArray()) + "\n");
                    cache[2] = string.Join("@", 传送列表.ToArray());
                    text.text = "编辑完成，退出编辑，已导出数据：" + string.Join("===", 保存列表.ToArray());
                    File.WriteAllText(Application.streamingAssetsPath + "/数据/" + 保存场景数.ToString() + ".txt", string.Join("#", cache), new System.Text.UTF8Encoding(false));
                    步骤 = 0;
                }
                break;
            //视角编辑
            case 1:
                
                if (步骤 == 1)
                {
                    // Locks the marker to the parent's snapped position, which F, H, T and G move,
                    // until step 5 frees it.
                    viewcenter = true;
                    保存场景数 = 参数;
                    // The typed scene's data file is read here and written back below.
                    file = File.ReadAllText(Application.streamingAssetsPath + "/数据/" + 保存场景数.ToString() + ".txt", System.Text.Encoding.Default);
                    text.text = "本次编辑的是场景" + 保存场景数.ToString() + "视角的内容，请选择左部(已导入列表,编辑点自动锁定中心)";
                    
                }
                if (步骤 == 2)
                {
                    保存列表.Clear();
                    // Bounds are stored alternately from the snapped position's x and y: x, y, x,
                    // y.
                    保存列表.Add(this.transform.position.x.ToString());
                    text.text = "请选择右部(已保存)：" + string.Join("===", 保存列表.ToArray());
                }
                if (步骤 == 3)
                {
                    保存列表.Add(this.transform.position.y.ToString());
                    text.text = "请选择下部(已保存)：" + string.Join("===", 保存列表.ToArray());
                }
                if (步骤 == 4)
                {
                    保存列表.Add(this.transform.position.x.ToString());
                    text.text = "请选择上部(已保存)：" + string.Join("===", 保存列表.ToArray());
                }
                if (步骤 == 5)
                {
                    保存列表.Add(this.transform.position.y.ToString());
                    参数名称 = "部分编号";
                    viewcenter = false;
                    text.text = "请输入视角" + 参数名称 + "：" + 参数.ToString() + "(已保存,自由编辑点)：" + string.Join("===", 保存列表.ToArray());
                }
                if (步骤 == 6)
                {
                    
                    string[] cache = file.Split('#');
                    List<string> 视角列表 = new List<string>(cache[1].Split('@'));//获取视角编辑的数据
                    // Insert needs 参数 between 0 and the number of pieces; index 0 puts the record
                    // ahead of the text before the section's first '@'.
                    视角列表.Insert(参数, string.Join(",", 保存列表.ToArray()) + "\n");
                    cache[1] = string.Join("@", 视角列表.ToArray());
                    text.text = "编辑完成，退出编辑，已导出数据：" + string.Join("===", 保存列表.ToArray());
                    File.WriteAllText(Application.streamingAssetsPath + "/数据/" + 保存场景数.ToString() + ".txt", string.Join("#", cache) + "\n", new System.Text.UTF8Encoding(false));
                    步骤 = 0;
                }
                break;
            //初始化
            default:
                if (步骤 == 0)
                {
                    参数名称 = "场景编号";
                    正在编辑 = false;                 
                }
                break;
        }
        //编辑步骤递增
        步骤 += 1;

    }
    /// <summary>
    /// Shows the scene file numbered by 参数 for the current target. It writes into the shared file
    /// field, so using it in the middle of a flow replaces the contents that flow later writes
    /// back.
    /// </summary>
    void 查看列表()
    {
        // Targets 1 to 3 show the data file, target 4 the script file.
        if (编辑目标 == 1 || 编辑目标 == 2 || 编辑目标 == 3)
        {
            file = File.ReadAllText(Application.streamingAssetsPath + "/数据/" + 参数.ToString() + ".txt", System.Text.Encoding.Default);
            text.text = "第" + 参数.ToString() + "场景的视角及物品数据：\\n" + file;
        }
        if (编辑目标 == 4)
        {
            file = File.ReadAllText(Application.streamingAssetsPath + "/脚本/" + 参数.ToString() + ".txt", System.Text.Encoding.Default);
            text.text = "第" + 参数.ToString() + "场景的脚本数据：\\n" + file;
        }

        
    }
    void Update()
    {
        // A click only sets 确认编辑; the step runs here on the next frame, once per click.
        if (正在编辑 && 确认编辑)
        {
            确认编辑 = false;
            print("<color=red>执行下一步:</color>" + 步骤.ToString());
            编辑();
        }
        if(Input.GetKeyDown(KeyCode.Space))
        {
            print("<color=red>开始编辑</color>");
            // Space runs a step at once, so it both starts a flow and, if pressed again, advances
            // it the same way a click does.
            编辑();
            正在编辑 = true;
        }
        //==========================更新位置==============================
        if (viewcenter)
        {
            // Both branches snap to the nearest half unit: 1.3 gives ceil(2.1) = 3, then 1.5; 1.25
            // gives ceil(2.0) = 2, then 1.0, so halfway values round down.
            this.transform.position = new Vector2(Mathf.Ceil(this.transform.parent.position.x * 2f - 0.5f) / 2, Mathf.Ceil(this.transform.parent.position.y * 2f - 0.5f) / 2);
        }
        else
        {
            this.transform.position = new Vector2(Mathf.Ceil(Camera.main.ScreenToWorldPoint(Input.mousePosition).x * 2 - 0.5f) / 2, Mathf.Ceil(Camera.main.ScreenToWorldPoint(Input.mousePosition).y * 2 - 0.5f) / 2);
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            参数 -= 1;
            text.text = 参数名称 + "：" + 参数.ToString();
            if (参数名称 == "物品编号")
            {
                // 参数 must stay within the Resources array range while this label is shown.
                spriterenderer.sprite = Resources.LoadAll<GameObject>("")[参数].GetComponent<SpriteRenderer>().sprite;
            }
            // The teleport direction step rotates the preview.
            if (参数名称 == "方向（0-3）")
            {
                clone.transform.rotation = Quaternion.Euler(0, 0, 参数 * 90);
            }

        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            参数 += 1;
            text.text = 参数名称 + "：" + 参数.ToString();
            if (参数名称 == "物品编号")
            {
                spriterenderer.sprite = Resources.LoadAll<GameObject>("")[参数].GetComponent<SpriteRenderer>().sprite;
            }
            if (参数名称 == "方向（0-3）")
            {
                clone.transform.rotation = Quaternion.Euler(0, 0, 参数 * 90);
            }
        }
        if (Input.GetKey(KeyCode.F))
        {
            // F, H, T and G move the parent 0.1 units for each frame the key is held; while
            // viewcenter is set, the marker follows in half-unit snaps.
            this.transform.parent.Translate(Vector3.left * 0.1f);
        }

        if (Input.GetKey(KeyCode.H))
        {
            this.transform.parent.Translate(Vector3.right * 0.1f);
        }
        if (Input.GetKey(KeyCode.T))
        {
            this.transform.parent.Translate(Vector3.up * 0.1f);
        }
        if (Input.GetKey(KeyCode.G))
        {
            this.transform.parent.Translate(Vector3.down * 0.1f);
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            查看列表();
        }
    }
    /// <summary>
    /// Needs a collider on this object. While editing, a click only confirms the step; otherwise it
    /// advances 编辑目标 through 1 to 7, wraps 8 back to 1 and shows that mode's label.
    /// </summary>
    private void OnMouseDown()
    {
        if (正在编辑)
        {
            确认编辑 = true;
        }
        else
        {
            编辑目标 += 1;
            if (编辑目标 == 1 || 编辑目标 == 8)
            {
                参数名称 = "视角编辑，场景为";
                text.text = 参数名称 + "：" + 参数.ToString();
                编辑目标 = 1;
            }
            if (编辑目标 == 2)
            {
                参数名称 = "传送点编辑，场景为";
                text.text = 参数名称 + "：" + 参数.ToString();
            }
            if (编辑目标 == 3)
            {
                参数名称 = "物品编辑，场景为";
                text.text = 参数名称 + "：" + 参数.ToString();
            }
            if (编辑目标 == 4)
            {
                参数名称 = "脚本编辑，场景为";
                text.text = 参数名称 + "：" + 参数.ToString();
            }
            if (编辑目标 == 5)
            {
                参数名称 = "背景音乐编辑，场景为";
                text.text = 参数名称 + "：" + 参数.ToString();
            }
            if (编辑目标 == 6)
            {
                text.text = "移动选区";
            }
            if (编辑目标 == 7)
            {
                text.text = "删除";
            }
        }
        
    }
    // Use this for initialization
    void Start()
    {
        // The label is the first child's TextMesh, so that child must exist.
        text = transform.GetChild(0).GetComponent<TextMesh>();
        spriterenderer = GetComponent<SpriteRenderer>();
        control = GameObject.Find("场景控制器").GetComponent<总控器>();
    }
    
    /// <summary>
    /// Targets 6 and 7 have no case in 编辑, so a collision runs its default branch and advances 步骤.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(编辑目标==6||编辑目标==7)
        {
            编辑();
        }
    }
}
