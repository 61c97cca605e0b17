/*
 * Reads a number from the keyboard for the 密码 command. Left/right move a cursor over the digits 0
 * to 9, Up appends the selected digit, Down removes the last one, and Space submits. Submitting
 * appends 1 to the named executor's root on a match and 0 otherwise, then sets that executor's
 * work so its queue continues. Finally it hides the box and disables this component until the next
 * 密码 command enables it.
 */
using UnityEngine;

public class 输入密码 : MonoBehaviour
{
    public bool thiscontrol;
    public int password;
    public string 名字;
    string number = "";
    bool shown;
    TextMesh text;
    public AudioClip[] music;
    GameObject child;
    AudioSource audio;
    int chosen;
    事件执行器 worker;
    void Start()
    {
        audio = GetComponent<AudioSource>();
        text = transform.GetChild(0).GetComponent<TextMesh>();
        child = transform.GetChild(1).gameObject;
    }

    void Update()
    {
        // Shows the box on the first frame after being enabled; shown is cleared on submit so the
        // next use shows it again.
        if (!shown)
        {
            shown = true;
            GetComponent<Renderer>().enabled = true;
            child.SetActive(true);
        }

        if (Input.GetKeyDown(KeyCode.Space)&&number!="")
        {
            worker = GameObject.Find(名字).GetComponent<事件执行器>();
            // The entry is parsed as an int, so "007" matches 7. Input beyond the int range fails
            // TryParse and counts as wrong.
            if (int.TryParse(number, out int value) && value == password)
            {
                System.Array.Resize(ref worker.root, worker.root.Length + 1);
                worker.root[^1] = 1;
                // music[2] plays on a match and music[3] otherwise.
                audio.clip = music[2];
                audio.Play();
            }
            else
            {
                System.Array.Resize(ref worker.root, worker.root.Length + 1);
                worker.root[^1] = 0;
                audio.clip = music[3];
                audio.Play();
            }
            number = string.Empty;
            text.text = string.Empty;
            worker.work = true;
            GetComponent<Renderer>().enabled = false;
            enabled = false;
            child.SetActive(false);
            shown = false;
        }

        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
            if (number != "")
            {
                if (number.Length == 0)
                    number = "";
                else
                    number = number[0..^1];
                audio.clip = music[1];
                audio.Play();

            }
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
            if (chosen < 9)
            {
                chosen++;
                audio.clip = music[0];
                audio.Play();
            }
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
            if (chosen > 0)
            {
                chosen--;
                audio.clip = music[0];
                audio.Play();
            }
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            number += chosen.ToString();
            audio.clip = music[1];
            audio.Play();
        }
        // Digit cells sit 0.497 apart starting at -2.24, so digit 9 is at x about 2.23. chosen
        // keeps its value between uses.
        child.transform.localPosition = new Vector2(-2.24f + 0.497f * chosen, -0.24f);
        text.text = number;
    }
}
