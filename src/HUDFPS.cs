/*
 * Shows a frames-per-second readout in a draggable IMGUI window. Update adds each frame's rate,
 * timeScale divided by deltaTime, to a running sum. Every frequency seconds of scaled time, the
 * FPS coroutine turns the average into text and a colour, then clears the sum. OnGUI draws the
 * window using that text and colour.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Utilities/HUDFPS")]
public class HUDFPS : MonoBehaviour
{
    public int nbDecimal;
    public Rect startRect = new Rect(20, 80, 160, 90);
    public bool updateColor = true;
    public bool allowDrag = true;
    public float frequency = 0.5f;
    private Color color = Color.white;
    private string sFPS = string.Empty;

    private void Start()
    {
        StartCoroutine(FPS());
    }



    private float accum;
    private int frames;
    private void Update()
    {
        // A frame with zero deltaTime adds nothing, which avoids a division by zero, but it is
        // still counted.
        if (Time.deltaTime > 0f)
            accum += Time.timeScale / Time.deltaTime;
        ++frames;
    }

    private IEnumerator FPS()
    {
        for (;;)
        {

            var fps = accum / frames;
            // nbDecimal is clamped to 0–10, so a value of 2 gives the format "f2" and 31.456 shows
            // as "31.46".
            sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));

            color = (fps >= 30) ? Color.green : ((fps > 10) ? Color.red : Color.yellow);
            accum = 0.0f;
            frames = 0;

            yield return new WaitForSeconds(frequency);
        }
    }



    private GUIStyle style;
    private void OnGUI()
    {
        if (style == null)
        {
            style = new GUIStyle(GUI.skin.label);
            style.normal.textColor = Color.white;
            style.alignment = TextAnchor.MiddleCenter;
            style.fontSize = 60;
        }

        GUI.color = updateColor ? color : Color.white;
        startRect = GUI.Window(0, startRect, DoMyWindow, string.Empty);
    }

    private void DoMyWindow(int windowID)
    {
        GUI.Label(new Rect(0, 0, startRect.width, startRect.height), sFPS, style);
        if (allowDrag)
            GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
    }
}
