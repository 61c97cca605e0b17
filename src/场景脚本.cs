using UnityEngine;

/// <summary>
/// Keeps the dothing string list as serialized data for this object.
/// </summary>
public class 场景脚本 : MonoBehaviour
{

    public string[] dothing;

    // Update is called once per frame
    void Update()
    {
        
    }
}
