using UnityEngine;
using UnityEngine.UIElements;

public class 特效音量 : MonoBehaviour
{
    public bool background;

    // Update is called once per frame
    void Update()
    {
        // Converts the 0–100 effect setting to AudioSource's 0–1 volume; 效果 must be a float or the
        // division truncates.
        GetComponent<AudioSource>().volume = GameObject.Find("场景控制器").GetComponent<总控器>().效果 / 100;
        // Runs only once, so later changes to the setting are not picked up.
        enabled = false;
    }
}
