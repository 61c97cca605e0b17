/*
 * Sends the game back to 主页 when this object touches the 角色-tagged object, stopping its chase. One
 * second later it restores the start position, resets the scene index and view children, and lets
 * it move again.
 */
using UnityEngine;

public class Testing : MonoBehaviour
{
    void Start()
    {
        save=transform.position;
    }
    private void OnCollisionStay2D(Collision2D collision)
    {
        if(collision.gameObject.CompareTag("角色")){
            GetComponent<AudioSource>().Play();
            GetComponent<追逐器>().moveAble=false;
            GameObject.Find("场景控制器").GetComponent<总控器>().doing="主页";
            Invoke("Wait",1);
        }
    }
    void Wait(){
            transform.position = save;
            GetComponent<追逐器>().moveAble=true;
            GameObject.Find("场景控制器").GetComponent<总控器>().场景数=0;
            GameObject.Find("场景控制器").GetComponent<总控器>().数据更新 =true;
            Destroy(GameObject.Find("存储物品(Clone)"));
            GameObject.Find("视角").transform.GetChild(0).gameObject.SetActive(true);
            GameObject.Find("视角").transform.GetChild(1).gameObject.SetActive(false);
    }
    public  Vector3 save;
    void Update()
    {
        if(GameObject.Find("场景控制器").GetComponent<总控器>().doing=="主页"){
            // While doing is 主页, this holds the object at its saved start position on every frame.
            transform.position = save;
        }
    }
}
