/*
 * Each frame sorts by negative floored y, drawing lower objects in front.
 */
using UnityEngine;

public class 物品 : MonoBehaviour
{
    public bool save;
    void Update()
    {
        GetComponent<SpriteRenderer>().sortingOrder = -Mathf.FloorToInt(transform.position.y);
    }
}
