/*
 * Chooses background music for the current scene part from per-scene clip arrays and applies it to
 * this object's AudioSource. It does this only on frames when the public update flag is set. The
 * scene and part numbers, the 'doing' mode and the volume setting all come from the 总控器 found in
 * Start.
 */
using UnityEngine;
public class 音乐库 : MonoBehaviour
{
    public AudioClip music;
    //各场景部分储存
    public AudioClip[] part0;
    public AudioClip[] part1;
    public AudioClip[] part2;
    public AudioClip[] part3;
    public AudioClip[] part4;
    public AudioClip[] part5;
    public AudioClip[] part6;
    public AudioClip[] part7;
    public AudioClip[] part8;
    public AudioClip[] part9;
    public AudioClip[] part10;
    public AudioClip[] part11;
    public AudioClip[] part12;
    public AudioClip[] part13;
    public AudioClip[] part14;
    public AudioClip[] part15;
    private 总控器 control;

    private AudioSource audio;
    /// <summary>
    /// Cleared as soon as Update reads it, so each request causes one refresh.
    /// </summary>
    public bool update;
    void Update()
    {
        if (update)
        {
            update = false;
            // Only scenes 0 to 4 have a case; for any other scene, music keeps its previous clip.
            switch (control.场景数)
            {
                case 0:
                    music = part0[control.场景部分];
                    break;
                case 1:
                    music = part1[control.场景部分];
                    break;
                case 2:
                    music = part2[control.场景部分];
                    break;
                case 3:
                    music = part3[control.场景部分];
                    break;
                case 4:
                    music = part4[control.场景部分];
                    break;
            }
            if(control.doing=="行走")
            {
                // Playback restarts only when the clip changes; for example, 背景 80 gives volume
                // 0.8.
                if (audio.clip != music)
                {
                    audio.clip = music;
                    audio.Play();
                }
                audio.volume = control.背景 / 100f;
            }
            else
            {
                audio.volume = 0;
            }
        }
    }
    void Start()
    {
        control = GameObject.Find("场景控制器").GetComponent<总控器>();
        audio = GetComponent<AudioSource>();
    }
}
