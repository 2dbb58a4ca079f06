/*
 * Shows a frame rate on a GUIText. It averages the per-frame rate over each updateInterval and
 * then starts the count again.
 */
using System;
using UnityEngine;

[Serializable]
public class NewBehaviourScript : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private float accum;

    private int frames;

    private float timeleft;

    public virtual void Start()
    {
        // Without a GUIText, the component disables itself, so Update never runs.
        if (!GetComponent<GUIText>())
        {
            print("FramesPerSecond needs a GUIText component!");
            enabled = false;
        }
        else
            timeleft = updateInterval;
    }

    public virtual void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its instant rate, scaled by timeScale. Frames of 20, 25 and 15 ms add up
        // to 50+40+66.7 and display as 52.22.
        accum += Time.timeScale / Time.deltaTime;
        frames++;
        if (!(timeleft > 0))
        {
            GetComponent<GUIText>().text = (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }

    public virtual void Main()
    {
    }
}
