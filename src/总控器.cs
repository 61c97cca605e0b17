/*
 * Runs the game through the string state in doing, where each value (主页, 编辑关卡, 行走, 新游戏开始, 游戏加载,
 * 选择存档) changes what Update does. While walking, it turns raw axis input into a direction code
 * along one axis. Outside 主页 and 选择存档 it advances the time counters in 游戏数据 once per second. When
 * 数据更新 is raised it copies the scene index and part into 游戏数据 and flags the view and text display.
 * Start also assigns Beam's static prefab and father.
 */
using UnityEngine;

public class 总控器 : MonoBehaviour
{
    private 剧情显示 show;
    [Header("场景使用")]public int 场景数;
    public int 场景部分;
    [Header("切换场景时使用")]
    public bool 数据更新;
    [Header("音乐")]
    [Range(0f,100f)]public float 背景;
    [Range(0f,100f)]public float 效果;
    public LayerMask layerMask;
    public string doing;
    public bool move=false;
    public int direction;
    public int result;
    public int saveIndex = 0;
    public Vector2 directionVector;
    public GameObject 编辑器;
    public GameObject 视角;
    public float[] 游戏数据 = new float[100];
    bool timeTick = true;
    new AudioSource audio;
    GameObject mainRole;
    public GameObject beamPrefab;

    void Update(){
        if(doing=="主页"&&Input.GetKey(KeyCode.Delete)){
            doing="编辑关卡";
            编辑器.SetActive(true);
            视角.SetActive(false);
        }
        if(doing=="行走"){
            move=true;
            directionVector = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
            if(directionVector.x==0){
                if(directionVector.y==0){
                    move=false;
                }
            }
            else{directionVector.y=0;}
            if(move){
                // The angle in degrees is divided by 90 and truncated, giving right 0, up 1, left
                // 2 and down -1. 物体事件触发器 reads these codes.
                direction=(int)(Mathf.Atan2(directionVector.y,directionVector.x)*180/Mathf.PI/90);
            }
        }
        else{move=false;}
        if(Input.GetKey(KeyCode.Q)&&doing!="主页"){视角.SetActive(true);
            Quit();mainRole.GetComponent<移动>().Reset();
            GameObject.Find("游戏物品").GetComponent<游戏存档>().Reset();
        }
        if(doing=="新游戏开始"){
            mainRole.transform.position = new Vector2(-3,-3);
            // Index 0 holds the scene, index 1 the scene part, and indices 2 to 4 the counters
            // that TimeCount advances.
            游戏数据=new float[5]{0,1,0,0,0};
            Loading();
        }
        if(doing=="游戏加载"){
            // Loading moves doing to 加载, so this branch runs only once. 物体加载器 later sets doing
            // back to 行走.
            Loading();
        }
        if(doing!="主页"&&doing!="选择存档"){
            // timeTick allows only one pending TimeCount at a time, giving one tick per second.
            if(timeTick){
                timeTick=false;
                Invoke("TimeCount",1);
            }
        }
        if(数据更新){
            数据更新=false;
            游戏数据[0]=场景数;
            游戏数据[1]=场景部分;
            GameObject.Find("视角").GetComponent<视角>().数据更新=true;
            show.update=true;
        }
    }
    void TimeCount(){
        游戏数据[4]++;
        // Carries at 60: when index 4 goes from 59 to 60 it becomes 0 and index 3 goes up by one.
        // Index 3 carries into index 2 the same way.
        if(游戏数据[4]>=60){
            游戏数据[4]=0;
            游戏数据[3]++;
        }
        if(游戏数据[3]>=60){
            游戏数据[3]=0;
            游戏数据[2]++;
        }
        timeTick=true;
    }
    void Loading(){
        doing="加载";
        场景数=(int)游戏数据[0];
        场景部分=(int)游戏数据[1];
        GetComponent<物体加载器>().enabled=true;
    }
    void Quit(){
        编辑器.SetActive(false);
        数据更新=true;
        Destroy(GameObject.Find("存储物品(Clone)"));
        GetComponent<事件执行器>().Reset();
        GameObject.Find("游戏物品").GetComponent<游戏存档>().Reset();
        GameObject.Find("视角").GetComponent<视角>().enabled=false;
        视角.transform.GetChild(0).gameObject.SetActive(true);
        视角.transform.GetChild(1).gameObject.SetActive(false);
        doing="主页";
    }
    void Start()
    {
        audio=GetComponent<AudioSource>();
        show = GameObject.Find("文字").GetComponent<剧情显示>();
        mainRole = GameObject.Find("角色");
        Beam.prefab=beamPrefab;
        Beam.father=GameObject.Find("激光存储");
    }
}
