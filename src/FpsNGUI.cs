/*
 * Shows average frames per second in the UILabel on the same GameObject, recomputed every
 * updateInterval seconds; Awake also asks for a 60 fps target.
 */
using UnityEngine;

/**
 * 计算FPS
 */
public class FpsNGUI : MonoBehaviour
{
    private float accum = 0;
    private int frames = 0;
    private float timeLeft;
    //sets frequency in seconds of FPS calculation & roughly how often a new result is given
    public float updateInterval = 0.5f;
    void Awake()
    {
        Application.targetFrameRate = 60;
    }
    // Use this for initialization
    void Start()
    {
        timeLeft = updateInterval;
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        // Each frame adds its instant rate; e.g. 30 frames of 1/60 s with timeScale 1 sum to 1800,
        // shown as 60.00. Zero-length frames still count in frames but add nothing.
        if (Time.deltaTime > 0f) accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeLeft <= 0f)
        {
            this.gameObject.GetComponent<UILabel>().text = string.Empty + (accum / frames).ToString("f2");//divide by frames number for an average FPS
            //reset variables
            timeLeft = updateInterval;
            accum = 0;
            frames = 0;

        }
    }
}
