/*
 * Fades the renderer's material colour from colorStart to colorEnd over duration seconds after
 * Start, then holds at colorEnd.
 */
using UnityEngine;

public class TranparencyGradual : MonoBehaviour {
    //参数
    public Color colorStart = Color.clear;
    public Color colorEnd = Color.white;
    public float duration = 1.0f;

    private float beginTime;
    private void Start() {
        this.beginTime = Time.time;
    }

    // Update is called once per frame
    void Update () {
        //从开始到结束用的总时间
        float progress = Mathf.Min(Time.time - beginTime, duration);
        // A zero or negative duration jumps straight to colorEnd. With duration 2, 0.5 s elapsed
        // gives a progress of 0.25.
        if (duration > 0f) progress /= duration; else progress = 1f;
        //通过Lerp不停的向结束颜色靠拢
        GetComponent<Renderer>().material.color = Color.Lerp(colorStart, colorEnd, progress );
    }
}
