/*
 * Empty component: Start and Update have no body.
 */
using UnityEngine;

public class 联机处理器 : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
