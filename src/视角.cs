/*
 * Moves the camera toward 跟随对象 plus offset on each physics step, clamped to the 位置范围 line picked
 * by 总控器.场景部分. MoveTo works out the clamped target and the speed. FixedUpdate eases toward that
 * target, or snaps to it when 数据更新 is set. While shake counts remain it applies sine shakes
 * instead, and it restarts 事件执行器 when they end.
 */
using UnityEngine;

public class 视角 : MonoBehaviour
{
    public GameObject 跟随对象;
    public bool 数据更新;
    [Header("偏移(z>0代表视野范围)")]
    public Vector3 offset;
    [Header("摇晃次数,幅度,频率")]
    public Vector2Int times;
    public Vector2 amplitude;
    public Vector2 frequency;
    [Header("视角最大速度>0（物体速度）#是否随时计算xy值")]
    public Vector3 speed;
    public bool work;
    [Header("切换速度")]
    public Vector2 Speed;
    [Header("跟随物体最大距离>0")]
    public Vector2 distance;
    [Header("x左,x右,y下,y上")]
    public string[]  位置范围;
    Vector2 startPhase;
    Vector3 data;
    Vector3 finalSpeed;
    GameObject lastTarget;
    总控器 control;
    事件执行器 worker;
    void Start()
    {
        control = GameObject.Find("场景控制器").GetComponent<总控器>();
        worker = GameObject.Find("场景控制器").GetComponent<事件执行器>();
    }
    void FixedUpdate()
    {
        if(数据更新){数据更新=false;transform.position = MoveTo();}//重置
        // Shaking overrides easing. startPhase is refreshed on every step without a shake, so each
        // shake starts at phase zero.
        if(times.x>0||times.y>0){Shake(MoveTo());return;}
        startPhase = Time.time * frequency;
        // A range line without commas is a fixed view and is not eased.
        if(位置范围[control.场景部分].Split(',').Length>1){
            var newPosition = MoveTo();
            // The ease factor is speed divided by distance. With finalSpeed.x 5, a step of 0.02
            // and distance.x 2, the camera covers 5% of the gap per step.
            transform.position = new Vector3(
                Mathf.Lerp(transform.position.x, newPosition.x, Mathf.Abs(finalSpeed.x)*Time.deltaTime/distance.x),
                Mathf.Lerp(transform.position.y, newPosition.y, Mathf.Abs(finalSpeed.y)*Time.deltaTime/distance.y),
                Mathf.Lerp(transform.position.z, newPosition.z, finalSpeed.z*Time.deltaTime)
                );
        }
    }

    void Shake(Vector3 normalxy){
        for (int i = 0; i < 2; i++)
        {
            if (times[i] > 0)
            {
                float ang = Time.time * frequency[i];
                // One full sine period counts once: when the phase passes 2π it restarts and the
                // count drops by one.
                if (Mathf.Abs(ang - startPhase[i]) >= 2 * Mathf.PI)
                {startPhase[i] = ang;times[i]--;}
                normalxy[i] += amplitude[i] * Mathf.Sin(ang - startPhase[i]);
            }
        }
        // This is reached only on the step where the last count ends, so events resume once.
        if (times == new Vector2Int(0, 0)){worker.work=true;}
        transform.position = normalxy;
    }

    Vector3 MoveTo()
    {
        var newPosition = 跟随对象.transform.position + offset;
        // A bounded line has four values: the left, right, bottom and top limits.
        var range = System.Array.ConvertAll(位置范围[control.场景部分].Split(','),float.Parse);
        // 无逗号的范围行（固定视角）没有边界可限制
        if(range.Length>1){
            if(newPosition.x <= range[0]){
                newPosition.x = range[0];
            }
            else if(range[1] <= newPosition.x){
                newPosition.x = range[1];
            }
            if(newPosition.y < range[2]){
                newPosition.y = range[2];
            }
            else if(range[3] < newPosition.y){
                newPosition.y = range[3];
            }
        }
        // A new target resets the tracked position, so no jump in speed is measured.
        if(lastTarget!=跟随对象){
            lastTarget=跟随对象;
            data=newPosition;
        }
        else{
            if(work){
                data = newPosition-data;
                // Adds the target's own per-axis speed to the base speed, so the camera keeps pace
                // with fast targets.
                finalSpeed = speed+new Vector3(Mathf.Abs(data.x/Time.deltaTime),Mathf.Abs(data.y/Time.deltaTime),0);
                data=newPosition;
            }
            else{
                finalSpeed = speed;
            }
        }
        // z becomes -offset.z, so an offset.z of 10 puts the camera at -10.
        newPosition.z = -offset.z;
        return newPosition;
    }
}
